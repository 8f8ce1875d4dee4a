using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDETRA
{
    /// <summary>
    /// 带文字的进度条：自绘进度，并在进度条中央显示百分比（例如 "45%"）。
    /// Value / Minimum / Maximum 与 ProgressBar 相同，超出范围的 Value 仍会抛出异常。
    /// </summary>
    public class textProgressBar : ProgressBar
    {
        private Color _barColor = Color.FromArgb(6, 176, 37);

        public textProgressBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// The percentage shown, from Value within Minimum..Maximum.
        /// </summary>
        private int Percent
        {
            get
            {
                int span = Maximum - Minimum;
                return span <= 0 ? 0 : (int)Math.Round((Value - Minimum) * 100.0 / span);
            }
        }

        /// <summary>
        /// Setting Value repaints, so the text follows the bar. The calibration code sets it from
        /// its worker thread, so the whole set is then handed to the UI thread: Mono's ProgressBar
        /// repaints inside its own Value setter, which must not run beside the UI thread's paint.
        /// </summary>
        public new int Value
        {
            get { return base.Value; }
            set
            {
                if (InvokeRequired)
                {
                    if (IsHandleCreated && !IsDisposed)
                        BeginInvoke(new Action(() => Value = value));
                    return;
                }
                base.Value = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = ClientRectangle;
            g.Clear(BackColor);

            int span = Maximum - Minimum;
            int fill = span <= 0 ? 0 : (int)((long)(rect.Width - 2) * (Value - Minimum) / span);
            if (fill > 0)
            {
                using (SolidBrush bar = new SolidBrush(_barColor))
                {
                    g.FillRectangle(bar, 1, 1, fill, rect.Height - 2);
                }
            }
            ControlPaint.DrawBorder(g, rect, SystemColors.ControlDark, ButtonBorderStyle.Solid);

            TextRenderer.DrawText(g, Percent + "%", Font, rect, Color.Black,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }
}
