// Written for this project: the dialog that shows the KP suggestion (TF_PhaseMargin.tf_PM).
using System.Drawing;
using System.Windows.Forms;

namespace FENDEFEN_USART.promptForm
{
    /// <summary>
    /// Shows the text it is given in a read-only multi-line box, with an OK button that closes it.
    /// </summary>
    public class TF_MP : Form
    {
        private readonly TextBox textBoxResult;
        private readonly Button buttonOK;

        public TF_MP(string text)
        {
            textBoxResult = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Text = text,
            };
            buttonOK = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Dock = DockStyle.Bottom,
                Height = 32,
            };
            buttonOK.Click += (s, e) => Close();

            Text = "KP";
            ClientSize = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
            Controls.Add(textBoxResult);
            Controls.Add(buttonOK);
            // Nothing selected, so the text is not shown highlighted when the box opens.
            Shown += (s, e) => { textBoxResult.SelectionStart = 0; textBoxResult.SelectionLength = 0; buttonOK.Focus(); };
        }
    }
}
