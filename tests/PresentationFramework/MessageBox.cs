// Test helper standing in for WPF's MessageBox (PresentationFramework), which does not run on
// Linux: a message the add-on shows is written to standard error and answered OK.
using System;

namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "");
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            Console.Error.WriteLine("MessageBox: " + caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
