// Stand-in for ZhengJuyin.UI.ZGraph (outside code, not available here). Written from its callers in
// Form1.CalibrationAndReceive.cs / Form1.UnitsParseLanguageAndCanRead.cs: a chart that draws the
// x/y float lists it is given as lines, with auto-scaled axes, a title and axis names (GDI+ only).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZhengJuyin.UI
{
    /// <summary>
    /// Line chart over caller-owned lists. The lists are kept by reference, so values the caller
    /// appends later show up: a timer repaints when their lengths change. Axis ranges grow to take
    /// in new data and only shrink again on f_reXY.
    /// </summary>
    public class ZGraph : UserControl
    {
        private class Series
        {
            public List<float> X;
            public List<float> Y;
            public Color Color;
            public float Width;
        }

        private class SeriesCopy
        {
            public float[] X;
            public float[] Y;
            public Color Color;
            public float Width;
        }

        private readonly List<Series> _series = new List<Series>();
        private readonly object _seriesLock = new object();
        private readonly Timer _watchTimer;
        private long _lastCountSignature = -1;

        // current axis ranges; _hasRange false means "fit the data on the next paint"
        private bool _hasRange;
        private float _xMin, _xMax, _yMin, _yMax;

        private string _nameX = "X";
        private string _nameY = "Y";
        private string _title = "";

        public ZGraph()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
            Size = new Size(400, 250);
            _watchTimer = new Timer { Interval = 200 };
            _watchTimer.Tick += WatchTimer_Tick;
            _watchTimer.Start();
        }

        /// <summary>X 轴名称</summary>
        public string m_SySnameX
        {
            get { return _nameX; }
            set { _nameX = value; Invalidate(); }
        }

        /// <summary>Y 轴名称</summary>
        public string m_SySnameY
        {
            get { return _nameY; }
            set { _nameY = value; Invalidate(); }
        }

        /// <summary>图表标题</summary>
        public string m_SyStitle
        {
            get { return _title; }
            set { _title = value; Invalidate(); }
        }

        /// <summary>
        /// 清除所有曲线
        /// </summary>
        public void f_ClearAllPix()
        {
            lock (_seriesLock)
            {
                _series.Clear();
            }
            _lastCountSignature = -1;
            RequestRepaint();
        }

        /// <summary>
        /// 重置坐标轴：下次绘制时按当前数据重新确定 X/Y 范围
        /// </summary>
        public void f_reXY()
        {
            _hasRange = false;
            RequestRepaint();
        }

        /// <summary>
        /// 只显示这一条曲线（先清除已有曲线）
        /// </summary>
        public void f_LoadOnePix(ref List<float> x, ref List<float> y, Color color, int lineWidth)
        {
            lock (_seriesLock)
            {
                _series.Clear();
            }
            f_AddPix(ref x, ref y, color, lineWidth);
        }

        /// <summary>
        /// 增加一条曲线
        /// </summary>
        public void f_AddPix(ref List<float> x, ref List<float> y, Color color, int lineWidth)
        {
            if (x == null || y == null)
                throw new ArgumentNullException(x == null ? nameof(x) : nameof(y));
            lock (_seriesLock)
            {
                _series.Add(new Series { X = x, Y = y, Color = color, Width = Math.Max(1, lineWidth) });
            }
            _lastCountSignature = -1;
            RequestRepaint();
        }

        private void RequestRepaint()
        {
            if (InvokeRequired)
            {
                if (IsHandleCreated && !IsDisposed)
                    BeginInvoke(new Action(Invalidate));
                return;
            }
            Invalidate();
        }

        private void WatchTimer_Tick(object sender, EventArgs e)
        {
            if (!Visible)
                return;
            long signature = 0;
            lock (_seriesLock)
            {
                foreach (Series s in _series)
                    signature = signature * 31 + s.X.Count * 7919L + s.Y.Count;
            }
            if (signature != _lastCountSignature)
            {
                _lastCountSignature = signature;
                Invalidate();
            }
        }

        /// <summary>
        /// Copies a list the caller may be filling on another thread; a copy torn by a concurrent
        /// resize is retried, and given up (null) after a few attempts.
        /// </summary>
        private static float[] Snapshot(List<float> list)
        {
            for (int attempt = 0; attempt < 3; attempt++)
            {
                try
                {
                    return list.ToArray();
                }
                catch (ArgumentException)
                {
                }
                catch (IndexOutOfRangeException)
                {
                }
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);

            // take copies of the data, then work without touching the caller's lists
            List<SeriesCopy> copies = new List<SeriesCopy>();
            lock (_seriesLock)
            {
                foreach (Series s in _series)
                {
                    float[] xs = Snapshot(s.X);
                    float[] ys = Snapshot(s.Y);
                    if (xs == null || ys == null)
                        continue;
                    copies.Add(new SeriesCopy { X = xs, Y = ys, Color = s.Color, Width = s.Width });
                }
            }

            // data bounds over every finite point
            bool any = false;
            float dxMin = 0, dxMax = 0, dyMin = 0, dyMax = 0;
            foreach (SeriesCopy s in copies)
            {
                int n = Math.Min(s.X.Length, s.Y.Length);
                for (int i = 0; i < n; i++)
                {
                    float px = s.X[i], py = s.Y[i];
                    if (float.IsNaN(px) || float.IsInfinity(px) || float.IsNaN(py) || float.IsInfinity(py))
                        continue;
                    if (!any)
                    {
                        dxMin = dxMax = px; dyMin = dyMax = py; any = true;
                    }
                    else
                    {
                        dxMin = Math.Min(dxMin, px); dxMax = Math.Max(dxMax, px);
                        dyMin = Math.Min(dyMin, py); dyMax = Math.Max(dyMax, py);
                    }
                }
            }
            if (any)
            {
                if (!_hasRange)
                {
                    _xMin = dxMin; _xMax = dxMax; _yMin = dyMin; _yMax = dyMax; _hasRange = true;
                }
                else
                {
                    _xMin = Math.Min(_xMin, dxMin); _xMax = Math.Max(_xMax, dxMax);
                    _yMin = Math.Min(_yMin, dyMin); _yMax = Math.Max(_yMax, dyMax);
                }
            }
            float xMin = _hasRange ? _xMin : 0, xMax = _hasRange ? _xMax : 10;
            float yMin = _hasRange ? _yMin : -1, yMax = _hasRange ? _yMax : 1;
            if (xMax - xMin < 1e-6f) { xMin -= 1; xMax += 1; }
            if (yMax - yMin < 1e-6f) { yMin -= 1; yMax += 1; }
            else
            {
                float pad = (yMax - yMin) * 0.05f;
                yMin -= pad; yMax += pad;
            }

            const int left = 60, right = 15, top = 28, bottom = 42;
            Rectangle area = new Rectangle(left, top, Width - left - right, Height - top - bottom);

            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            using (Font titleFont = new Font(Font, FontStyle.Bold))
            using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(_title ?? "", titleFont, textBrush, new RectangleF(0, 0, Width, top), center);
                if (area.Width < 10 || area.Height < 10)
                    return;

                // grid, frame and tick labels
                const int ticks = 5;
                using (Pen gridPen = new Pen(Color.FromArgb(80, ForeColor)) { DashStyle = DashStyle.Dot })
                using (Pen framePen = new Pen(ForeColor))
                using (StringFormat rightAlign = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
                {
                    for (int i = 0; i <= ticks; i++)
                    {
                        float fx = area.Left + area.Width * i / (float)ticks;
                        float fy = area.Bottom - area.Height * i / (float)ticks;
                        g.DrawLine(gridPen, fx, area.Top, fx, area.Bottom);
                        g.DrawLine(gridPen, area.Left, fy, area.Right, fy);
                        string xl = FormatTick(xMin + (xMax - xMin) * i / ticks, xMax - xMin);
                        string yl = FormatTick(yMin + (yMax - yMin) * i / ticks, yMax - yMin);
                        g.DrawString(xl, Font, textBrush, new RectangleF(fx - 40, area.Bottom + 2, 80, 16), center);
                        g.DrawString(yl, Font, textBrush, new RectangleF(0, fy - 8, left - 4, 16), rightAlign);
                    }
                    g.DrawRectangle(framePen, area);
                }

                // axis names: X under the tick labels, Y turned along the left edge
                g.DrawString(_nameX ?? "", Font, textBrush, new RectangleF(area.Left, area.Bottom + 20, area.Width, bottom - 20), center);
                GraphicsState state = g.Save();
                g.TranslateTransform(10, area.Top + area.Height / 2f);
                g.RotateTransform(-90);
                g.DrawString(_nameY ?? "", Font, textBrush, new RectangleF(-area.Height / 2f, -10, area.Height, 20), center);
                g.Restore(state);
            }

            // the series, clipped to the plot area
            g.SetClip(area);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float sx = area.Width / (xMax - xMin);
            float sy = area.Height / (yMax - yMin);
            foreach (SeriesCopy s in copies)
            {
                int n = Math.Min(s.X.Length, s.Y.Length);
                List<PointF> run = new List<PointF>(n);
                using (Pen pen = new Pen(s.Color, s.Width))
                {
                    for (int i = 0; i < n; i++)
                    {
                        float px = s.X[i], py = s.Y[i];
                        if (float.IsNaN(px) || float.IsInfinity(px) || float.IsNaN(py) || float.IsInfinity(py))
                        {
                            DrawRun(g, pen, run);  // a gap in the data breaks the line
                            run.Clear();
                            continue;
                        }
                        run.Add(new PointF(area.Left + (px - xMin) * sx, area.Bottom - (py - yMin) * sy));
                    }
                    DrawRun(g, pen, run);
                }
            }
            g.ResetClip();
            base.OnPaint(e);
        }

        private static void DrawRun(Graphics g, Pen pen, List<PointF> run)
        {
            if (run.Count >= 2)
                g.DrawLines(pen, run.ToArray());
            else if (run.Count == 1)
            {
                using (SolidBrush dot = new SolidBrush(pen.Color))
                    g.FillRectangle(dot, run[0].X - pen.Width / 2, run[0].Y - pen.Width / 2, pen.Width, pen.Width);
            }
        }

        private static string FormatTick(float value, float span)
        {
            if (span >= 100) return value.ToString("0");
            if (span >= 1) return value.ToString("0.##");
            return value.ToString("0.####");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _watchTimer.Stop();
                _watchTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
