/*
 * Platform-invoke declarations for the native FeaturesBridge.DLL, exposed as static methods that
 * ProxyToQB wraps. Each extern binds by its method name to the DLL export of the same name, using
 * default marshalling. In C# this means strings go out as ANSI and bool results come back as a
 * 4-byte Win32 BOOL. The DLL is loaded on the first call. A missing DLL or export therefore raises
 * an exception only at call time, and ProxyToQB catches it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace SetUp.Utils
{
    // this class defines all the functions call made to the FeaturesBridge.dll
    // the unmanaged dll "FeaturesBridge.dll" has to be in the same folder as SetUp.exe
    class FEATURESBRIDGE
    {
        [DllImport("FeaturesBridge.DLL")]
        public static extern void getData();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int QBImportAccounts(String strXML);

        [DllImport("FeaturesBridge.DLL")]
        public static extern int QBImportContacts(String strXML);

        [DllImport("FeaturesBridge.DLL")]
        public static extern int QBImportItems(String strXML, int rbType);

        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksExecuteQBCommand(String cmd);

        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksLaunchBrowser(String url);

        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksWin();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int QBLaunchPadWin();

        [DllImport("FeaturesBridge.DLL")]
        public static extern void QBSetupChecksReminder();

        [DllImport("FeaturesBridge.DLL")]
        public static extern int StartWorksCustomSalesForm();

        /// <summary>
        /// UInt64 lines up with a native unsigned 64-bit parameter, so tracking codes pass through
        /// without truncation.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern void TrackFormObjEvent(UInt64 code); //__uint64

        /// <summary>
        /// The array goes to native code as a pointer with no length of its own, so len must carry
        /// its element count.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern int CreateCompany(String companyName, String businessInfoxmlString, int[] deselectedCOA, int len);

        /// <summary>
        /// The native result is read as a 4-byte BOOL, where zero becomes false and any other value
        /// becomes true.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern bool GetADRContent(String file);

        [DllImport("FeaturesBridge.DLL")]
        public static extern bool QuickSetupInitializeMiscFields();

        [DllImport("FeaturesBridge.DLL")]
        public static extern void TrackUserSelection(String code);

        [DllImport("FeaturesBridge.DLL")]
        public static extern bool HasPayrollLicense();

        /// <summary>
        /// Returns the native int unchanged; the meaning of its values is defined by the DLL.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern int IsJalmelio();
    }
}
