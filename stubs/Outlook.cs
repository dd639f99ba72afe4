// Stand-in for Microsoft Outlook's interop (Microsoft.Office.Interop.Outlook). Outlook is a host
// program that is not on the build machines; this holds only what the add-on calls. Outlook's
// logged-on MAPI profile is whatever the host (a test, or the example) hands in through
// ApplicationClass.MAPIProfile; with none, Outlook counts as not installed.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olContactItem = 2
    }

    public interface Application
    {
        NameSpace Session { get; }
    }

    public class NameSpace
    {
        /// <summary>The MAPI session of the profile, handed on to Redemption.</summary>
        public object MAPIOBJECT { get; internal set; }
    }

    public class ApplicationClass : Application
    {
        /// <summary>The profile Outlook logs on to; set by whoever plays the host.</summary>
        public static object MAPIProfile { get; set; }

        private readonly NameSpace _session;

        public ApplicationClass()
        {
            if (MAPIProfile == null)
                throw new COMException("Outlook is not installed", unchecked((int)0x80040154));
            _session = new NameSpace { MAPIOBJECT = MAPIProfile };
        }

        public NameSpace Session
        {
            get { return _session; }
        }
    }
}
