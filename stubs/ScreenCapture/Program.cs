// Stand-in for ScreenCapture.exe, the separate screen recorder program that EduPen7's record button
// starts from its own folder and stops by killing the process. The recorder is not part of this
// repository: this stand-in records nothing; it only runs, without a window, until it is stopped.
using System.Threading;

namespace ScreenCapture
{
    static class Program
    {
        static void Main()
        {
            // Nothing ever sets the event: the process waits until it is killed.
            new ManualResetEvent(false).WaitOne();
        }
    }
}
