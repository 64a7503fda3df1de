// Stand-in for the Windows shell (Shell32, reached through COM), which is not here: it shows no
// dialog and only says that one was asked for.
using System;

namespace Shell32
{
    public class Shell
    {
        public void ShutdownWindows()
        {
            Console.WriteLine("Shell32: the shutdown dialog was asked for");
        }
    }
}
