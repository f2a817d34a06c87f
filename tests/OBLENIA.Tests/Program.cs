using System;
using System.Runtime.InteropServices;
using Xunit.Runner.InProc.SystemConsole;

namespace OBLENIA.Tests
{
    /// <summary>
    /// Runs the tests in process, then ends the process at once: under Mono a timer that the
    /// runner leaves behind can abort an orderly shutdown after the results are in.
    /// </summary>
    public static class Program
    {
        [DllImport("libc")]
        private static extern void _exit(int status);

        public static int Main(string[] args)
        {
            int result = ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Console.Out.Flush();
            Console.Error.Flush();
            _exit(result);
            return result;
        }
    }
}
