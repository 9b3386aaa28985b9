/*
 * Holds fixed GUIDs as static fields, so other code can name the package, two services and a set
 * of interop interfaces by one shared value.
 */
using System;

namespace CCToolWindow
{
    public static class CCGuids
    {
        public static Guid guidCTPackage = new Guid("2AF559B0-0C14-11D6-9E39-52AFAE000000");

        /// <summary>
        /// Service identifiers, kept apart from the interface identifiers that follow.
        /// </summary>
        public static Guid guidLanService = new Guid("{92A1E2B1-7A7D-44b9-8A3B-9D365A01B7F6}");
        public static Guid guidWanService = new Guid("{75584c84-2d5f-4ecd-ab64-97106c753ecb}");

        /// <summary>
        /// Interface identifiers; the Guid constructor accepts both the braced and the bare hex
        /// spelling, so the mixed forms here all parse to ordinary Guid values.
        /// </summary>
        public static Guid guidICcSearch = new Guid("{36329B7D-B59B-4E62-93F6-83655F649E44}");
        public static Guid guidICcElmOps = new Guid("{33C6EB3A-192E-4912-B128-039B33E330B5}");
        public static Guid guidICcBaseOps = new Guid("{A7BE6EFE-18C8-4E6E-8DC0-A2F5039BA087}");
        public static Guid guidIClearCase = new Guid("6F8B7CC4-A246-420F-B59B-903125F22930");
        public static Guid guidICcStateChg = new Guid("09B9A120-7495-496F-BB09-E6D089E0A4F4");
        public static Guid guidICcCacheElem = new Guid("5CC332E5-474A-4227-A2E0-716FE7DE9608");
        public static Guid guidICcDynamicViews = new Guid("61BAC068-3A16-48BB-A1EC-767D0B4AA97D");
        public static Guid guidICcCache = new Guid("878236DF-44E5-461e-85A2-C22A6B28B44B"); // VSI_IID_ICcCache;
        public static Guid guidICcWebOps = new Guid("A0E378EA-2AE8-4424-9F15-5E24DA39D3A8");
    }
}
