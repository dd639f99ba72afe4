/*
 * Process-wide holder for quick-setup settings: file paths, content strings, a country, a file
 * name and a warning flag. One lazily created instance is shared by all callers. The properties
 * only store and return values, with no validation or change notification. The public fields
 * behind them can be set directly with the same effect.
 */
using System;

namespace SetUp.ViewModel
{
    /// <summary>
    /// Description of QuickSetupViewModel.
    /// </summary>
    public class QuickSetupViewModel 
    {

        static QuickSetupViewModel _ViewModel = null ;

        public string _interviewADR;
        public string _starterFilesADR;
        public string _SKU;
        public string _flavor;
        public string _defaultFilePath;
        public string _defaultCountry;
        public string _ADRContent;

        public bool _showWarn;


        private QuickSetupViewModel()
        {
        }


        /// <summary>
        /// Built on first read and kept for the life of the process; nothing here resets it.
        /// </summary>
        public static QuickSetupViewModel Instance
        {
            get
            {
                if (_ViewModel == null)
                {
                    _ViewModel = new QuickSetupViewModel();
                }
                return _ViewModel;
            }
        }


        public String interviewADR
        {
            get { return _interviewADR; }
            set { _interviewADR = value; }
        }

        public String starterFilesADR
        {
            get { return _starterFilesADR; }
            set { _starterFilesADR = value; }
        }

        public String SKU
        {
            get { return _SKU; }
            set { _SKU = value; }
        }

        public String flavor
        {
            get { return _flavor; }
            set { _flavor = value; }
        }

        public String defaultFilePath
        {
            get { return _defaultFilePath; }
            set { _defaultFilePath = value; }
        }

        public String defaultCountry
        {
            get { return _defaultCountry; }
            set { _defaultCountry = value; }
        }

        public String ADRContent
        {
            get { return _ADRContent; }
            set { _ADRContent = value; }
        }

        /// <summary>
        /// Auto-property, the only setting here without a public backing field.
        /// </summary>
        public String FileName { get; set; }

        public bool showWarn
        {
            get { return _showWarn; }
            set { _showWarn = value; }
        }

    }
}
