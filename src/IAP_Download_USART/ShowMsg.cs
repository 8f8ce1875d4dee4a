// Written for this project: the self-closing message box Form1 uses, whose source was not part of
// the first commit. Plain Windows Forms, no user32 calls.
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
        /// Shows text in a modal box with the given buttons and closes it after timeout ms. Returns the
        /// button the user pressed, or DialogResult.None when the box closed by itself. Runs its own
        /// message loop, so it may be called from a worker thread, as Form1 does.
        /// </summary>
        public DialogResult ShowMessageBoxTimeout(string text, string caption, MessageBoxButtons buttons, int timeout)
        {
            using (Form box = new Form())
            using (Timer timer = new Timer())
            {
                bool timedOut = false;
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
                    timedOut = true;
                    box.Close();
                };
                box.Shown += (s, e) => timer.Start();

                DialogResult pressed = box.ShowDialog();
                return timedOut ? DialogResult.None : pressed;
            }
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
