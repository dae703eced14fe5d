/*
 * Writes an information message to the System.Diagnostics trace listeners.
 */
using System.Diagnostics;

namespace RalroVia.Util
{
    public class LogSollaVik
    {
        public static void Info(string message)
        {
            Trace.TraceInformation(message);
        }
    }
}
