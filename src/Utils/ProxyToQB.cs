/*
 * A wrapper class whose instance methods forward each call to the matching FEATURESBRIDGE native
 * function. Most methods turn the native result into a bool, where a return code of 0 means
 * success and any other code means failure. They catch any exception, show its text in a
 * MessageBox and return their default of false or 0. CreateCompany works differently: it counts
 * only a positive return code as success, and it shows a fixed error message. getData has no try
 * block, so its exceptions reach the caller.
 */
using System;
using System.Windows;
// this class servers like a facade class to handle all callbacks from
// JS to the FeaturesBridge.dll
using System.Windows.Interop;

namespace SetUp.Utils
{
    class ProxyToQB
    {
        public ProxyToQB()
        {
        }

        public void accountsWindowClosed()
        {
        }

        /// <summary>
        /// The enum value is cast to UInt64 to fit the native signature; failures are only shown in
        /// a MessageBox, not returned.
        /// </summary>
        public void TrackFormObjEvent(Constants.TrackingCode code)
        {
            try
            {
                FEATURESBRIDGE.TrackFormObjEvent((UInt64)code);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        public void TrackUserSelection(String eventString)
        {
            try
            {
                FEATURESBRIDGE.TrackUserSelection(eventString);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Unlike the other wrappers, this one has no try block, so a missing DLL or export throws
        /// to the caller.
        /// </summary>
        public void getData()
        {
            FEATURESBRIDGE.getData();
        }

        public void SetChecksReminder()
        {
            try
            {
                FEATURESBRIDGE.QBSetupChecksReminder();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Returns true only when the native import returns 0, for example 0 gives true and 1 or -1
        /// gives false.
        /// </summary>
        public bool SaveQBContacts(String strXML)
        {
            //Make the call to the DLL
            bool retValue = false;
            try
            {
                //make a call to the function in the features Bridge 
                int retCode = FEATURESBRIDGE.QBImportContacts(strXML);
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }
            }
            catch (Exception ex)
            {
                // After the exception is shown, retValue keeps its initial false.
                MessageBox.Show(ex.ToString());
            }
            return retValue;
        }

        /// <summary>
        /// Uses the same 0-means-success mapping; an exception also gives false.
        /// </summary>
        public bool ExecQBCommand(String cmd)
        {
            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.StartWorksExecuteQBCommand(cmd);
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;

        }

        /// <summary>
        /// Passes the url through unchanged; only a native return of 0 gives true.
        /// </summary>
        public bool LaunchBrowser(String url)
        {

            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.StartWorksLaunchBrowser(url);
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// The native call takes no arguments, and only a return of 0 gives true.
        /// </summary>
        public bool CustomSalesForm()
        {
            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.StartWorksCustomSalesForm();
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;

        }

        /// <summary>
        /// Returns true only when the native launchpad call returns 0.
        /// </summary>
        public bool LaunchQBLaunchPad()
        {
            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.QBLaunchPadWin();
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;
        }
        /// <summary>
        /// Returns true only when the native call returns 0; an exception is shown and gives false.
        /// </summary>
        public bool LaunchStartWorksWin()
        {
            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.StartWorksWin();
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// rbType is passed through unchanged; only a native return of 0 gives true.
        /// </summary>
        public bool SaveQBItems(String strXML, int rbType)
        {
            //Make the call to the DLL
            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.QBImportItems(strXML, rbType);
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;
        }

        /// <summary>
        /// Returns true only when the native account import returns 0.
        /// </summary>
        public bool SaveQBAccounts(String strXML)
        {
            //Make the call to the DLL
            bool retValue = false;

            try
            {
                int retCode = FEATURESBRIDGE.QBImportAccounts(strXML);
                if (retCode == 0)
                {
                    retValue = true;
                }
                else
                {
                    retValue = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return retValue;

        }

        /// <summary>
        /// len must match the number of elements in deselectedCOA, since the native side sees only
        /// a pointer.
        /// </summary>
        public bool CreateCompany(String companyName, String businessInfoxmlString, int[] deselectedCOA, int len)
        {
            bool result = false;
            // Starts at 0, so after an exception the positive check below yields false.
            int retCode = 0;
            try
            {
                retCode = FEATURESBRIDGE.CreateCompany(companyName, businessInfoxmlString, deselectedCOA, len);
            }
            catch (Exception)
            {

                // The exception is discarded; the user sees only this fixed text and caption.
                MessageBox.Show("Unfortunately QuickBooks encountered an unexpected error while creating this company file. Close and restart QuickBooks and create a new company file again.", "Error creating company file");
            }

            // The opposite of the other wrappers: only a positive code succeeds, so 1 gives true
            // while 0 and -1 give false.
            result = retCode > 0;
            return result;

        }

        public bool GetADRContent(String file)
        {
            bool result = false;
            //Make the call to the DLL
            try
            {
                // Passes the native BOOL result through directly; it is false if the call throws.
                result = FEATURESBRIDGE.GetADRContent(file);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return result;
        }

        public bool QuickSetupInitializeMiscFields()
        {
            bool result = false;
            //Make the call to the DLL
            try
            {
                // Passes the native result through directly; it is false if the call throws.
                result = FEATURESBRIDGE.QuickSetupInitializeMiscFields();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return result;
        }

        public bool HasPayrollLicense()
        {
            bool result = false;
            //Make the call to the DLL
            try
            {
                // Passes the native license result through directly; it is false if the call
                // throws.
                result = FEATURESBRIDGE.HasPayrollLicense();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return result;
        }

        public int IsJalmelio()
        {
            int result = 0;
            try
            {
                // The native int is returned as it is, and 0 is returned if the call throws.
                result = FEATURESBRIDGE.IsJalmelio();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return result;
        }
    }
}
