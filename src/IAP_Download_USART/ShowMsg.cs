// Written for this project: the self-closing message box Form1 uses. Plain Windows Forms, no user32
// calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// A message box that closes itself after a given time.
    /// </summary>
    public class ShowMsg
    {
        /// <summary>
        /// Shows text in a box with the given buttons and closes it after timeout ms. Returns the
        /// button the user pressed, or DialogResult.None when the box closed by itself. Called from a
        /// worker thread, as Form1 does, the box is shown without waiting on the main window's
        /// thread and the call returns None at once: under Mono's X11 driver a second thread's
        /// message loop can take the X events that the main window waits for, and it hangs.
        /// </summary>
        public DialogResult ShowMessageBoxTimeout(string text, string caption, MessageBoxButtons buttons, int timeout)
        {
            Form main = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (main != null && main.InvokeRequired)
            {
                main.BeginInvoke(new Action(() => CreateBox(text, caption, buttons, timeout).Show()));
                return DialogResult.None;
            }
            using (Form box = CreateBox(text, caption, buttons, timeout))
            {
                DialogResult pressed = box.ShowDialog();
                return box.Tag != null ? DialogResult.None : pressed;
            }
        }

        /// <summary>
        /// Builds the box; its timer closes it after timeout ms and marks that in Tag.
        /// </summary>
        private static Form CreateBox(string text, string caption, MessageBoxButtons buttons, int timeout)
        {
            Form box = new Form();
            Timer timer = new Timer();
            box.Text = caption;
            box.FormBorderStyle = FormBorderStyle.FixedDialog;
            box.StartPosition = FormStartPosition.CenterScreen;
            box.MinimizeBox = false;
            box.MaximizeBox = false;
            box.ShowInTaskbar = false;
            box.TopMost = true;
            box.AutoSize = true;
            box.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            box.Padding = new Padding(12);

            TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, RowCount = 2, Dock = DockStyle.Fill };
            Label label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(480, 0), Margin = new Padding(3, 3, 3, 12) };
            FlowLayoutPanel buttonRow = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            layout.Controls.Add(label, 0, 0);
            layout.Controls.Add(buttonRow, 0, 1);
            box.Controls.Add(layout);

            // Added right to left, so the list is in reverse reading order.
            foreach (DialogResult result in ButtonsOf(buttons))
            {
                Button button = new Button { Text = result.ToString(), DialogResult = result, AutoSize = true };
                button.Click += (s, e) => box.Close();
                buttonRow.Controls.Add(button);
                if (result == DialogResult.OK || result == DialogResult.Yes || result == DialogResult.Retry || result == DialogResult.Abort)
                    box.AcceptButton = button;
                if (result == DialogResult.Cancel || result == DialogResult.No)
                    box.CancelButton = button;
            }

            timer.Interval = Math.Max(1, timeout);
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                box.Tag = "timeout";
                box.Close();
            };
            box.Shown += (s, e) => timer.Start();
            box.FormClosed += (s, e) => timer.Dispose();
            return box;
        }

        private static DialogResult[] ButtonsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.Cancel, DialogResult.OK };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.No, DialogResult.Yes };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Cancel, DialogResult.Retry };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
