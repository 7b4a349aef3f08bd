// Stand-in, at run time on Mono only, for the WPF assembly PresentationFramework, which Mono does
// not have: DorteNex's non-WPF jobs show their notes through System.Windows.MessageBox.Show(string).
// The projects compile against the real reference assembly; runs load this one instead (MONO_PATH,
// or an AssemblyResolve handler in the tests). A message box is a window: here the text is written
// to the console and the box answers OK at once.
using System;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public sealed class MessageBox
    {
        MessageBox() { }

        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine("message: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
