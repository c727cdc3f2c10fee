/*
 * Pairs a function name with a message and writes both, with an exception, to a given log4net
 * logger as an error or a warning.
 */
using System;
using System.Runtime.CompilerServices;
using log4net;

namespace PrinoVex.Web.Common
{
    public class LogInformation
    {
        public string FunctionName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string Message { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteErrorLog(Exception Exception, ILog Logger)
        {
            // The logged text is "FunctionName : Message", with the exception passed to log4net to
            // print after it.
            Logger.Error(FunctionName + " : " + Message, Exception);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteWarningLog(Exception Exception, ILog Logger)
        {
            Logger.Warn(FunctionName + " : " + Message, Exception);
        }
    }
}
