/*
 * Draws a CheckBox as a rounded on/off switch: a pill-shaped track, a round knob, and a text label
 * chosen by Checked. Each appearance property setter stores its value and calls Invalidate, so the
 * next OnPaint shows the change. OnPaint clears to the parent's color, fills or outlines the track
 * from GetFigurePath, and places the knob on the right when checked and the left when not. It then
 * draws TextON or TextOff in TextFont and TextColor, roughly centred vertically.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ZENDETRA.控件
{
    public class ToggleButton : CheckBox
    {
        [DllImport("user32.dll ",EntryPoint = "GetWindowDC")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);
	    [DllImport("user32.dll ",EntryPoint = "ReleaseDC")]
	    private static extern int ReleaseDC(IntPtr hWnd,IntPtr hDC);


        /// <summary>
        /// Default colors for the track and knob in the on and off states.
        /// </summary>
        private Color onBackColor = Color.MediumSlateBlue;
        private Color onToggleColor = Color.WhiteSmoke;
        private Color offBackColor = Color.Gray;
        private Color offToggleColor = Color.Gainsboro;
        /// <summary>
        /// True fills the track; false draws only a 2 px outline in the same color.
        /// </summary>
        private bool solidStyle = true;

        /// <summary>
        /// Labels drawn inside the track in place of the CheckBox text.
        /// </summary>
        private string _TextOff;
        private string _TextOn;
        private System.Drawing.Font _TextFont = new System.Drawing.Font("SimSun ", 8.0f);
        private System.Drawing.Color _TextColor = Color.Black;


        public String TextOff {
            get {
                return _TextOff;
            }
            set {
                _TextOff = value;
                Invalidate();
            }
        }
        public String TextON {
            get {
                return _TextOn;
            }
            set {
                _TextOn = value;
                Invalidate();
            }
        }
        public Color TextColor {
            get {
                return _TextColor;
            }
            set {
                _TextColor = value;
                Invalidate();
            }
        }

        public Font TextFont {
            get {
                return _TextFont;
            }
            set {
                _TextFont = value;
                Invalidate();
            }
        }

        [Category("Code Advance")]
        public Color OnBackColor
        {
            get
            {
                return onBackColor;
            }
            set
            {
                onBackColor = value;
                Invalidate();
            }
        }

        [Category("Code Advance")]
        public Color OnToggleColor
        {
            get
            {
                return onToggleColor;
            }
            set
            {
                onToggleColor = value;
                Invalidate();
            }
        }

        [Category("Code Advance")]
        public Color OffBackColor
        {
            get
            {
                return offBackColor;
            }
            set
            {
                offBackColor = value;
                Invalidate();
            }
        }

        [Category("Code Advance")]
        public Color OffToggleColor
        {
            get
            {
                return offToggleColor;
            }
            set
            {
                offToggleColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Hidden from the designer, and its setter drops the value, so only TextON and TextOff
        /// appear on the control.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // do nothing
            }
        }
         
        [Category("Code Advance"), DefaultValue(true)]
        public bool SolidStyle
        {
            get
            {
                return solidStyle;
            }
            set
            {
                solidStyle = value;
                Invalidate();
            }
        }


        public event EventHandler ValueChanged;

        public ToggleButton()
        {
            // Keeps the pill geometry from collapsing; at 22 px high the knob is 17 px across.
            this.MinimumSize = new Size(45, 22);
        }

        /// <summary>
        /// Two half circles of diameter Height - 1 form the pill ends. In GDI+ angles, 90 is the
        /// bottom, so the left arc sweeps 180 degrees up to the top and the right arc sweeps from
        /// the top back down. CloseFigure joins them with the straight edges. At 45 x 22 the right
        /// arc's box starts at x = 22.
        /// </summary>
        private GraphicsPath GetFigurePath()
        {

            int arcSize = Height - 1;
            Rectangle leftArc = new Rectangle(0, 0, arcSize, arcSize);
            Rectangle rightArc = new Rectangle(Width - arcSize - 2, 0, arcSize, arcSize);
        
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(leftArc, 90, 180);
            path.AddArc(rightArc, 270, 180);

            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// The brushes and pens are created from the current fields on every paint, so property
        /// changes take effect as soon as Invalidate triggers a repaint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {

            int toggleSize = Height - 5;
            pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Clearing to the parent's color paints the corners outside the rounded track so the
            // control blends with its container.
            pevent.Graphics.Clear(this.Parent.BackColor);
            SizeF drawtext;
            float drawpos_X,drawpos_Y;
            // Draw the background track
            if (Checked)
            {
                // When checked, the knob is placed at x = Width - Height + 1, which is 24 for a 45
                // x 22 control, so its 17 px circle ends 4 px inside the right edge.
                if (solidStyle)
                    pevent.Graphics.FillPath(new SolidBrush(onBackColor), GetFigurePath());
                else
                    pevent.Graphics.DrawPath(new Pen(onBackColor, 2), GetFigurePath());

                // Draw the toggle
                pevent.Graphics.FillEllipse(new SolidBrush(onToggleColor), new Rectangle(Width - Height + 1, 2, toggleSize, toggleSize));
                drawtext = pevent.Graphics.MeasureString(_TextOn, _TextFont);
                // On text starts at the left edge, the side the knob has moved away from.
                drawpos_X = 0;
                // Centres the text vertically using its measured height, then lifts it 1 px.
                drawpos_Y = (Height - drawtext.Height) / 2 - 1;
                pevent.Graphics.DrawString(_TextOn, _TextFont, new SolidBrush(_TextColor), drawpos_X, drawpos_Y);
            }
            else
            {
                // When unchecked, the knob is drawn at x = 2, leaving the right side of the track
                // for the off text.
                if (solidStyle)
                    pevent.Graphics.FillPath(new SolidBrush(offBackColor), GetFigurePath());
                else
                    pevent.Graphics.DrawPath(new Pen(offBackColor, 2), GetFigurePath());

                // Draw the toggle
                pevent.Graphics.FillEllipse(new SolidBrush(offToggleColor), new Rectangle(2, 2, toggleSize, toggleSize));
                drawtext = pevent.Graphics.MeasureString(_TextOff, _TextFont);
                // The offset uses three text heights rather than the text width: with Width 45 and
                // a measured height of 12, x = (45 - 36) / 2 = 4.5.
                drawpos_X = ( Width - 3 * drawtext.Height) / 2;
                drawpos_Y = (Height - drawtext.Height) / 2 - 1;
                pevent.Graphics.DrawString(_TextOff, _TextFont, new SolidBrush(_TextColor), drawpos_X, drawpos_Y);
            }
        }
    }

}
