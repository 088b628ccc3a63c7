/*
 * Gives derived forms helpers that set a control's text, image, enabled state or focus from any
 * thread. Each helper wraps its change in a delegate for Apply, which runs it at once when already
 * on the control's thread and otherwise hands it to Invoke.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MEdiaSpaceCore
{
    // A form whose helpers may be called from any thread: each change is applied on the
    // control's UI thread.
    public class CustomForm : Form
    {
        protected void DisplayTextInControl(Control control, string text)
        {
            Apply(control, delegate { control.Text = text; });
        }

        protected void AppendTextInControl(Control control, string text)
        {
            // The read of the old text and the append run in the one delegate on the UI thread, so
            // no other update can come between them.
            Apply(control, delegate { control.Text += text; });
        }

        protected void DisplayImageInPictureBox(PictureBox pictureBox, Image image)
        {
            Apply(pictureBox, delegate { pictureBox.Image = image; });
        }

        protected void DisplayImageInButton(ButtonBase button, Image image)
        {
            Apply(button, delegate { button.Image = image; });
        }

        protected void EnableControl(Control control, bool enabled)
        {
            Apply(control, delegate { control.Enabled = enabled; });
        }

        protected void FocusOnControl(Control control)
        {
            Apply(control, delegate { control.Focus(); });
        }

        private static void Apply(Control control, MethodInvoker change)
        {
            if (control.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the change, so the
                // UI thread must not be waiting on that caller.
                control.Invoke(change);
            }
            else
            {
                change();
            }
        }
    }
}
