// PkgCmdID.cs
// MUST match PkgCmdID.h

namespace Vsip.ClearCaseSearch
{
    /// <summary>
    /// Holds command, menu, group and bitmap identifiers as uint constants. Const values are copied
    /// into the code that uses them at compile time, so a change here reaches that code only once
    /// it is rebuilt.
    /// </summary>
    class PkgCmdIDList
    {
        /// <summary>
        /// Values are hexadecimal: 0x101 is 257 decimal and 0x2001 is 8193.
        /// </summary>
        public const uint cmdidMyTool = 0x101;

        public const uint IDM_TLB_CCS = 0x2001;

        public const uint bmpCCSearch = 1;

        /// <summary>
        /// These menu item identifiers run from 0x300 to 0x307, except this first one, 0x100, which
        /// sits outside that run.
        /// </summary>
        public const uint cmdidccAddSrcMnuItm = 0x100;
        public const uint cmdidccChkOutMnuItm = 0x301;
        public const uint cmdidccChkinMnuItm = 0x302;
        public const uint cmdidccUndoChkOutMnuItm = 0x303;
        public const uint cmdidccHijackMnuItm = 0x304;
        public const uint cmdidccUndoHijackMnuItm = 0x305;
        public const uint cmdidccReserveMnuItm = 0x306;       
        public const uint cmdidccUnreserveMnuItm = 0x307;       
        public const uint cmdidccSearch = 0x300;

        //
        // ccGrp
        //
        public const uint MyMenu = 0x1021;      // our dynamic submenu
        public const uint CtxtMenu = 0x2021;    // our dynamic context submenu

        //
        // ccViewMenu
        //
        public const uint ccViewMenu = 0x1100;   // dynamic ccGrp view menu

        public const uint IDG_CCS_Commands = 0x2000;
        
        public const uint cmdidCriteriaButton = 0x102;
        public const uint cmdidCheckinButton = 0x103;
        public const uint cmdidUndoChkoutButton = 0x104;
        public const uint cmdidReserveButton = 0x105;
        public const uint cmdidUnreserveButton = 0x106;
        public const uint cmdidCompareButton = 0x107;
        public const uint cmdidVersionTreeButton = 0x108;
        public const uint cmdidHistoryButton = 0x109;

        /// <summary>
        /// Hexadecimal again: after 0x109 the next value is 0x110, so 0x10A through 0x10F are not
        /// used by these buttons.
        /// </summary>
        public const uint cmdidPropertiesButton = 0x110;
        public const uint cmdidLeafnameButton = 0x111;
        public const uint cmdidColumnsettingsButton = 0x112;

        public const uint cmdidAddsrcButton = 0x250;
        public const uint cmdidCheckoutButton = 0x251;
        public const uint cmdidRefreshButton = 0x252;    

        // Image starts here
        //
        public const uint cmdidCO = 0x130;
        /// <summary>
        /// This block is not in numeric order: 0x136 and 0x137 are interleaved with 0x130 to 0x132,
        /// and 0x133 to 0x135 are not assigned.
        /// </summary>
        public const uint cmdidReserve = 0x136;
        public const uint cmdidCheckin = 0x131;
        public const uint cmdidUndochkout = 0x132;
        public const uint cmdidUnreserve = 0x137;
        /// <summary>
        /// These three are below the 0x130 run: 0x128, 0x129 and 0x120.
        /// </summary>
        public const uint cmdidHijack = 0x128;
        public const uint cmdidUnhijack = 0x129;
        public const uint cmdidAddSrc = 0x120;


        public const uint cmdidOpenCtxt = 0x200;
        public const uint cmdidOpenWithCtxt = 0x201;
        public const uint cmdidAddtoSrcCtrlCtxt = 0x202;
        public const uint cmdidCheckinCtxt = 0x203;
        public const uint cmdidCheckoutCtxt = 0x204;
        public const uint cmdidUndoCheckoutCtxt = 0x205;
        public const uint cmdidHijackCtxt = 0x206;
        public const uint cmdidUndoHijackCtxt = 0x207;
        public const uint cmdidHistoryCtxt = 0x208;
        public const uint cmdidCompareCtxt = 0x209;
        /// <summary>
        /// After 0x209 comes 0x210, skipping 0x20A to 0x20F, so the context identifiers are 0x200
        /// to 0x209 and 0x210 to 0x215, sixteen in all.
        /// </summary>
        public const uint cmdidVersionCtxt = 0x210;
        public const uint cmdidCopyPathCtxt = 0x211;
        public const uint cmdidCopyFileCtxt = 0x212;
        public const uint cmdidUnreserveCtxt = 0x213;
        public const uint cmdidReserveCtxt = 0x214;
        public const uint cmdidRefreshCtxt = 0x215;     

        public const uint IDM_CTX_CCS = 0x1002;

        public const uint IDM_TLB_CO = 0x1003;

        //
        // Command groups
        //
        public const uint ccOpsMenuGroup = 0x1110;
        /// <summary>
        /// Group values are not contiguous: 0x1023 and 0x1026 to 0x1029 sit near MyMenu's 0x1021,
        /// while ccOpsMenuGroup is 0x1110.
        /// </summary>
        public const uint ccOpsMenuGroup1 = 0x1023;
        public const uint CtxtMenuPropsGrp = 0x1026;
        public const uint CtxtMenuCopyOpsGrp = 0x1027;
        public const uint CtxtMenuGeneralOpsGrp = 0x1028;
        public const uint CtxtMenuRefreshOpGrp = 0x1029;

        /// <summary>
        /// Private constructor, so this constants-only class is never instantiated.
        /// </summary>
        private PkgCmdIDList()
        {
        }
    };
}
