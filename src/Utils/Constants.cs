/*
 * Holds shared folder-name strings, one error code and the TrackingCode enum. The StartWorking
 * control passes a TrackingCode to ProxyToQB.TrackFormObjEvent before it runs a QuickBooks command
 * or opens a link. Nothing here holds state; every member is a compile-time constant or an enum
 * value.
 */
namespace SetUp.Utils
{
    public static class Constants
    {
        /// <summary>
        /// These four strings are const, so callers compile the literal text into their own code;
        /// changing a value needs a rebuild of every assembly that uses it.
        /// </summary>
        public const string PUBLIC_FOLDERS = "Public Folders";
        public const string SEARCH_FOLDERS = "Search Folders";
        public const string SYNCH_ISSUES = "Sync Issues";
        public const string DELETED_ITEMS = "Deleted Items";
        /// <summary>
        /// Declared as a negative int, so it only matches error codes held as signed 32-bit values.
        /// </summary>
        public const int ERRORCODE_PASSWORD_CANCEL = -2147221229; //comes if you press cancel on redemption dialog.
        /// <summary>
        /// Every member sets its number explicitly, and the numbers run without gaps from 37 to 91
        /// across the groups, so a new member needs an unused number.
        /// </summary>
        public enum TrackingCode : ulong
        {
            AddPeopleLinkClick = 37,
            SeeHowAddPeopleVideoLinkClick = 38,
            AddItemsLinkClick = 39,
            SeeHowAddItemsVideoLinkClick = 40,
            AddBankAcctsLinkClick = 41,
            SeeHowAddBanksAcctsVideoLinkClick = 42,
            StartWorkLinkClick = 43,
            SeeHowEasyLinkClick = 44,

            //Add people window
            ImportContactsFromOutlook = 45,
            ImportContactsFromYahoo = 46,
            ImportContactsFromGmail = 47,
            ImportContactsFromExcelOrManual = 48,
            ImportContactsContinueClick = 49,
            ImportContactsCancelClick = 50,

            //Add Items window
            AddItemsService = 51,
            AddItemsNonInventoryPart = 52,
            AddItemsInventory = 53,
            AddItemsContinue = 54,
            AddItemsCancel = 55,

            //Add Bank Acct window
            AddBankAcctOrderChecksRemindMe = 56,
            AddBankAcctOrderChecksNotNow = 57,
            AddBankAcctOrderNow = 58,
            AddBankAcctContinue = 59,
            AddBankAcctCancel = 60,

            //Quick start window
            QuickStartGoToSetup = 61,
            QuickStartTrackMoneyInVideoLinkClick = 62,
            QuickStartTrackMoneyOutVideoLinkClick = 63,
            QuickStartCreateInvoicesLinkClick = 64,
            QuickStartEnterSalesReceiptsLinkClick = 65,
            QuickStartViewCustomersLinkClick = 66,
            QuickStartEnterBillsLinkClick = 67,
            QuickStartWriteChecksLinkClick = 68,
            QuickStartGetStartedRightLinkClick = 69,
            QuickStartNewUserResourceCenterLinkClick = 70,
            QuickStartTopMistakesToAvoidLinkClick = 71,
            QuickStartDownloadTxnLinkClick = 72,
            QuickStartRunReportLinkClick = 73,
            QuickStartBackupLinkClick = 74,
            QuickStartGetAroundQuickBooksLinkClick = 75,
            QuickStartCheckRegisterLinkClick = 76,
            QuickStartViewVendorsLinkClick = 77,
            QuickStartLearnCenterTutorials = 78,

            //Setup dialog
            QuickBooksSetupGuidedStart = 79,
            QuickBooksSetupExpressStart = 80,
            QuickBooksSetupOpenExistingFile = 81,
            QuickBooksSetupQuicken = 82,
            QuickBooksSetupOthers = 83,
            QuickBooksSetupVideoLinkClick = 84,
            QuickBooksSetupPreviewYourSettings = 85,
            QuickBooksSetupCreateCompanyFile = 86,
            QuickBooksSetupChangeLocation = 87,
            QuickBooksSetupHelpLinkClick = 88,
            QuickBooksSetupSeeDescriptions = 89,
            QuickBooksSetupBackToHome = 90,
            /// <summary>
            /// This is the highest code, 91, so the next free number is 92.
            /// </summary>
            QuickBooksSetupBackToBusinessInfo = 91
        }
    }
}
