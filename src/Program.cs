/*
 * Starts the application on MainForm and sends unhandled exceptions from both the app domain and
 * the window thread to one handler, which shows them in a message box.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace MobileWallet
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Mono hands failures in the window's own events to Application.ThreadException instead,
            // and there the program carries on after the message.
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                // Passing false for isTerminating marks these as failures that the program
                // survives.
                CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, false));
            };
            // Blocks until the main form closes.
            Application.Run(new Gui.MainForm());
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This is an exact type match, so a subclass of OutOfMemoryException gets the generic
            // message instead.
            if (e.ExceptionObject.GetType() == typeof(OutOfMemoryException))
            {
                string message = "Out of memory.\r\n" +
                    "Please close some open applications and try again.";
                MessageBox.Show(message, "Beldatra's Mobile Wallet",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // ExceptionObject is typed as object, so it is cast to Exception to read Message.
                MessageBox.Show(((Exception)e.ExceptionObject).Message,
                    "Beldatra's Mobile Wallet",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
