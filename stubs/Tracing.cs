// Stand-in for ManagedCommon.Utils.Tracing, the host program's trace log, which no registry
// serves. It writes through System.Diagnostics.Trace, each line marked info or error.
using System.Diagnostics;

namespace ManagedCommon.Utils.Tracing
{
    public static class TraceMessage
    {
        public static void Info(string message)
        {
            Trace.WriteLine(message, "info");
        }

        public static void Error(string message)
        {
            Trace.WriteLine(message, "error");
        }
    }
}
