/*
 * Writes one Trace line per call for method entry, method exit, a named value or a warning, each
 * prefixed with the full name of the caller's runtime type. Every method calls GetType on caller,
 * so a null caller throws NullReferenceException.
 */
namespace Evmeria.Framework.Diagnostics
{
    using System.Diagnostics;

    public static class Logging
    {
        public static void LogEnterMethod(object caller, string method)
        {
            Trace.WriteLine(string.Format("{0}: enter {1}", caller.GetType().FullName, method));
        }

        public static void LogExitMethod(object caller, string method)
        {
            Trace.WriteLine(string.Format("{0}: exit {1}", caller.GetType().FullName, method));
        }

        public static void LogVariable(object caller, object value, string name)
        {
            Trace.WriteLine(string.Format("{0}: {1} = {2}", caller.GetType().FullName, name, value));
        }

        public static void LogWarning(object caller, string message)
        {
            Trace.WriteLine(string.Format("{0}: warning: {1}", caller.GetType().FullName, message));
        }
    }
}
