/*
 * Holds GUID values as static fields of a class that cannot be instantiated, so code can name each
 * GUID instead of repeating its literal string. Each string is parsed into a Guid once, when the
 * class's static fields are first initialized, and a malformed string would make that
 * initialization throw.
 */
namespace Vsip.ClearCaseSearch
{
	using System;

	/// <summary>
	/// Helper class that exposes all GUIDs used across VS Package.
	/// </summary>
	internal class GuidList
	{
        /// <summary>
        /// With no other constructor, this private one keeps the class from being instantiated;
        /// every member is static.
        /// </summary>
        private GuidList()
        {
        }

        /// <summary>
        /// These two fields are readonly, so they cannot be reassigned after initialization.
        /// </summary>
        public static readonly Guid guidClearCaseSearchPkg = new Guid("{FE83475A-0904-43c2-844E-4F7801A19682}");
        public static readonly Guid guidClearCaseSearchCmdSet = new Guid("{37a3ae95-dce1-4bef-8364-232264699730}");

        public static readonly Guid guidCTPackageMenuGrp = new Guid("{2AF559B1-0C14-11d6-9E39-52AFAE000000}");
        public static readonly Guid guidCTMainMenuGrp = new Guid("{2AF559BF-0C14-11d6-9E39-52AFAE000000}");

        public static Guid guidIOleInPlaceComponentUIManager = new Guid("{5EFC7973-14BC-11CF-9B2B-00AA00573819}");
        public static Guid guidSOleComponentUIManager = new Guid("{5EFC7974-14BC-11CF-9B2B-00AA00573819}");
        public static Guid guidToolWindowPersistance = new Guid("{015d4393-1739-44c5-95cc-dfcf89e07922}");

        /// <summary>
        /// The Guid constructor accepts the string with or without braces, so this unbraced form
        /// and the braced form above both parse to a valid Guid.
        /// </summary>
        public static Guid guidCTPackage = new Guid("2AF559B0-0C14-11D6-9E39-52AFAE000000");
        public static Guid guidLanService = new Guid("{92A1E2B1-7A7D-44b9-8A3B-9D365A01B7F6}");
        public static Guid guidWanService = new Guid("{75584c84-2d5f-4ecd-ab64-97106c753ecb}");

        public static Guid guidICcSearch = new Guid("{36329B7D-B59B-4E62-93F6-83655F649E44}");
        public static Guid guidICcElmOps = new Guid("{33C6EB3A-192E-4912-B128-039B33E330B5}");
        public static Guid guidICcBaseOps = new Guid("{A7BE6EFE-18C8-4E6E-8DC0-A2F5039BA087}");
        public static Guid guidIClearCase = new Guid("6F8B7CC4-A246-420F-B59B-903125F22930");
        public static Guid guidICcStateChg = new Guid("09B9A120-7495-496F-BB09-E6D089E0A4F4");
        public static Guid guidICcCacheElem = new Guid("5CC332E5-474A-4227-A2E0-716FE7DE9608");
        public static Guid guidICcDynamicViews = new Guid("61BAC068-3A16-48BB-A1EC-767D0B4AA97D");
        public static Guid guidICcCache = new Guid("878236DF-44E5-461e-85A2-C22A6B28B44B");
        public static Guid guidICcWebOps = new Guid("A0E378EA-2AE8-4424-9F15-5E24DA39D3A8");
	}
}
