/*
 * Blocks the calling thread for the given span through Thread.Sleep.
 */
namespace Evmeria.Framework.Threading
{
    using System;
    using System.Threading;

    public static class ThreadHelper
    {
        public static void PauseThread(TimeSpan span)
        {
            Thread.Sleep(span);
        }
    }
}
