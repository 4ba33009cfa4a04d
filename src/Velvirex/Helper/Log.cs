using System;

namespace Velvirex.Helper
{
    public static class Log
    {
        /// <summary>
        /// Writes one line to standard output: the time, then the formatted text.
        /// </summary>
        public static void D(string format, params object[] args)
        {
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, string.Format(format, args));
        }
    }
}
