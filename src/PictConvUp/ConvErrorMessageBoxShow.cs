/*
 * Shows a conversion error in a message box from any thread. The public entry moves the call onto
 * the caller form's UI thread when needed. The text is an optional prefix, then a blank line, then
 * a message chosen by exception type.
 */
using PictConvUp.Properties;
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using System.Windows.Forms;

namespace PictConvUp
{
    internal static class ConvErrorMessageBoxShow
    {
        //・Caller.Invokeが必要なら再度この関数を呼んで実行し、returnする
        public static void ShowMessageBoxConvertError(Form caller, string messagePrefix, string title, Exception e)
            => ShowMessageBoxConvertError(caller, messagePrefix, title, e, false);

        /// <summary>
        /// alreadyCalled keeps the marshalled call from checking InvokeRequired again. Invoke
        /// blocks the worker thread until the box has been closed.
        /// </summary>
        private static void ShowMessageBoxConvertError(Form caller, string messagePrefix, string title, Exception e, bool alreadyCalled)
        {
            if (caller.InvokeRequired && !alreadyCalled)
            {
                caller.Invoke(new MethodInvoker(() => ShowMessageBoxConvertError(caller, messagePrefix, title, e, true)));
                return;
            }
            if (title == null)
            {
                title = "";
            }
            StringBuilder builder = new System.Text.StringBuilder();
            if (messagePrefix != null)
            {
                builder.AppendLine(messagePrefix);
                builder.AppendLine();
            }
            builder.Append(CreateMessage(e));
            MessageBox.Show(builder.ToString(), title);
        }

        /// <summary>
        /// Known exception types yield only their Message, or, for a missing file, a resource
        /// format filled with FileName. Anything else yields the full ToString, with type and
        /// stack. FileNotFoundException is tested before IOException because it derives from
        /// IOException, so the file-name branch would otherwise never be reached.
        /// </summary>
        private static string CreateMessage(Exception e)
        {
            if (e == null)
            {
                return Resources.ConvertErrorMessageUnknown;
            }
            if (e is NotSupportedException)
            {
                return e.Message;
            }
            if (e is FileNotFoundException)
            {
                return string.Format(Resources.ConvertErrorMessageNotFoundTheFile, ((FileNotFoundException)e).FileName);
            }
            if (e is IOException)
            {
                return e.Message;
            }
            if (e is DllNotFoundException)
            {
                return e.Message;
            }
            if (e is UnauthorizedAccessException)
            {
                return e.Message;
            }
            return e.ToString();
        }
    }
}
