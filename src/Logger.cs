/*
 * Writes each log message as one line to standard error.
 */
using System;

namespace Utils
{
    public static class Logger
    {
        public static void Log(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
