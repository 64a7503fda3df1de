/*
 * Lets tests drive WinForms forms from outside: Raise calls a private event handler by name with a
 * null sender, Get reads a private field, and PumpUntil runs the message loop until a condition
 * holds.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Raises a form's private handlers and reads its private fields, as its events would.</summary>
    static class Gui
    {
        /// <summary>
        /// Matches instance and static members of any visibility, so private handlers and fields
        /// are found.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        public static void UseFormsContext()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public static void Raise(object target, string handler, EventArgs e = null)
        {
            // A handler name that does not exist makes GetMethod return null, so the Invoke throws
            // NullReferenceException; a null e is passed as EventArgs.Empty.
            target.GetType().GetMethod(handler, Any).Invoke(target, new object[] { null, e ?? EventArgs.Empty });
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        public static void PumpUntil(Func<bool> done, int seconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Pending messages are run every 10 ms until done holds or the limit passes; the final
            // check fails the test with "timed out" if done never held.
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), "timed out");
        }
    }
}
