/*
 * Maps a position in 0 .. L_DocSize − L_PageSize linearly onto a thumb pixel start in 0 ..
 * TrackLength − ThumbLength, with the thumb length in proportion to page over doc. Property
 * setters clamp and repaint but raise no event. Mouse input goes through MoveThumbTo, which
 * converts pixels back to a position and raises L_Scroll only when the position changes. A mouse
 * status field, set on hover, press and release, picks the thumb shade in OnPaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// 自绘滚动条（GDI+）。文档长度 L_DocSize，页长度 L_PageSize，显示位置 L_ShowPosition 取
    /// 0 .. L_DocSize - L_PageSize。代码设置 L_ShowPosition 只重绘、不触发事件；鼠标拖动滑块或点击
    /// 轨道时移动滑块并触发 L_Scroll（SliderPosition 为滑块在轨道上的像素位置）。
    /// </summary>
    public class LScrollBar : Control
    {
        /// <summary>
        /// Floor that keeps the thumb grabbable: a 200 px track with doc 10000 and page 10 would
        /// give 0.2 px, so 12 is used.
        /// </summary>
        private const int MinThumbLength = 12;

        private OrientationScrollBar _orientation = OrientationScrollBar.Horizontal;
        private float _docSize = 100f;
        private float _pageSize = 10f;
        private float _showPosition = 0f;

        private MouseStatus _thumbStatus = MouseStatus.Leave;
        private bool _dragging;
        private int _dragOffset;   // 按下时鼠标到滑块起点的像素距离

        private Color _trackColor = Color.FromArgb(225, 225, 225);
        private Color _thumbColor = Color.FromArgb(160, 160, 160);

        /// <summary>
        /// 用户拖动或点击改变位置时触发
        /// </summary>
        public event EventHandler<LScrollEventArgs> L_Scroll;

        public LScrollBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Size = new Size(200, 16);
        }

        /// <summary>
        /// 滚动条方向
        /// </summary>
        [DefaultValue(OrientationScrollBar.Horizontal)]
        public OrientationScrollBar L_Orientation
        {
            get { return _orientation; }
            set { _orientation = value; Invalidate(); }
        }

        /// <summary>
        /// 文档总长度（大于 0）
        /// </summary>
        [DefaultValue(100f)]
        public float L_DocSize
        {
            get { return _docSize; }
            set
            {
                // Zero or negative sizes become 1, so ThumbLength never divides by zero.
                _docSize = value > 0 ? value : 1f;
                // A smaller doc can shrink the page and MaxPosition, so the position is clamped
                // again.
                if (_pageSize > _docSize) _pageSize = _docSize;
                _showPosition = Clamp(_showPosition);
                Invalidate();
            }
        }

        /// <summary>
        /// 一页的长度，决定滑块长度（0 .. L_DocSize）
        /// </summary>
        [DefaultValue(10f)]
        public float L_PageSize
        {
            get { return _pageSize; }
            set
            {
                // A page longer than the doc is cut to the doc, which makes MaxPosition 0.
                _pageSize = Math.Max(0f, Math.Min(value, _docSize));
                _showPosition = Clamp(_showPosition);
                Invalidate();
            }
        }

        /// <summary>
        /// 当前显示位置（0 .. L_DocSize - L_PageSize）；设置时只重绘，不触发 L_Scroll
        /// </summary>
        [DefaultValue(0f)]
        public float L_ShowPosition
        {
            get { return _showPosition; }
            set
            {
                // Math.Max and Math.Min pass NaN through, so Clamp cannot catch it and it is
                // rejected here.
                if (float.IsNaN(value)) return;
                _showPosition = Clamp(value);
                Invalidate();
            }
        }

        private float MaxPosition
        {
            // 0 when the page covers the whole doc. ThumbStart and MoveThumbTo then pin the thumb
            // at 0.
            get { return Math.Max(0f, _docSize - _pageSize); }
        }

        private float Clamp(float position)
        {
            return Math.Max(0f, Math.Min(position, MaxPosition));
        }

        private bool IsHorizontal
        {
            get { return _orientation == OrientationScrollBar.Horizontal; }
        }

        private int TrackLength
        {
            // At least 1, so a control of zero size still yields usable lengths.
            get { return Math.Max(1, IsHorizontal ? ClientSize.Width : ClientSize.Height); }
        }

        private int ThumbLength
        {
            get
            {
                // Example: a 200 px track with doc 100 and page 10 gives a 20 px thumb.
                int len = (int)(TrackLength * (_docSize > 0 ? _pageSize / _docSize : 1f));
                return Math.Min(TrackLength, Math.Max(MinThumbLength, len));
            }
        }

        /// <summary>
        /// 滑块起点在轨道上的像素位置
        /// </summary>
        private int ThumbStart
        {
            get
            {
                float max = MaxPosition;
                // Guards the division below when there is nothing to scroll.
                if (max <= 0) return 0;
                // Example: track 200, thumb 20, position 45 of max 90 gives 180 × 45 / 90 = 90 px.
                return (int)Math.Round((TrackLength - ThumbLength) * _showPosition / max);
            }
        }

        private Rectangle ThumbRectangle
        {
            get
            {
                return IsHorizontal
                    ? new Rectangle(ThumbStart, 0, ThumbLength, ClientSize.Height)
                    : new Rectangle(0, ThumbStart, ClientSize.Width, ThumbLength);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush track = new SolidBrush(_trackColor))
            {
                g.FillRectangle(track, ClientRectangle);
            }

            // Hover and release darken the thumb by 0.1 and pressing by 0.4; disabled overrides
            // both with a lighter shade.
            Color thumb = _thumbColor;
            switch (_thumbStatus)
            {
                case MouseStatus.Enter:
                case MouseStatus.Up:
                    thumb = ControlPaint.Dark(_thumbColor, 0.1f);
                    break;
                case MouseStatus.Down:
                    thumb = ControlPaint.Dark(_thumbColor, 0.4f);
                    break;
            }
            if (!Enabled) thumb = ControlPaint.Light(_thumbColor, 0.5f);

            Rectangle r = ThumbRectangle;
            // Insets the thumb 2 px on each side across the bar's thickness, so track shows around
            // it.
            r.Inflate(IsHorizontal ? 0 : -2, IsHorizontal ? -2 : 0);
            // Skips drawing when the inset leaves no area, as on a bar 4 px thick or less.
            if (r.Width > 0 && r.Height > 0)
            {
                using (SolidBrush brush = new SolidBrush(thumb))
                {
                    g.FillRectangle(brush, r);
                }
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Enabled)
                return;
            int p = IsHorizontal ? e.X : e.Y;
            if (ThumbRectangle.Contains(e.Location))
            {
                // The grab offset is kept so the thumb does not jump under the cursor when
                // dragging begins.
                _dragOffset = p - ThumbStart;
            }
            else
            {
                // 点击轨道：滑块中心移到点击处，然后可以继续拖动
                _dragOffset = ThumbLength / 2;
                // Example: a 20 px thumb and a click at x = 150 give start 140, so the thumb's
                // centre lands on the click.
                MoveThumbTo(p - _dragOffset);
            }
            _dragging = true;
            // Capture keeps move and up events coming while the cursor is outside the control.
            Capture = true;
            SetStatus(MouseStatus.Down);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
            {
                MoveThumbTo((IsHorizontal ? e.X : e.Y) - _dragOffset);
                return;
            }
            // Without a drag, only hover shading is tracked.
            SetStatus(ThumbRectangle.Contains(e.Location) ? MouseStatus.Enter : MouseStatus.Leave);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_dragging)
            {
                _dragging = false;
                Capture = false;
                // Uses the Up shade if the cursor is still over the thumb on release, otherwise
                // Leave.
                SetStatus(ThumbRectangle.Contains(e.Location) ? MouseStatus.Up : MouseStatus.Leave);
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // During a drag the thumb keeps its pressed shade even after the cursor leaves.
            if (!_dragging)
                SetStatus(MouseStatus.Leave);
            base.OnMouseLeave(e);
        }

        private void SetStatus(MouseStatus status)
        {
            // Repaints only on a real change, so mouse moves do not redraw constantly.
            if (_thumbStatus == status) return;
            _thumbStatus = status;
            Invalidate();
        }

        /// <summary>
        /// 把滑块起点移到像素位置 start（限制在轨道内），换算成显示位置并触发 L_Scroll
        /// </summary>
        private void MoveThumbTo(int start)
        {
            int room = TrackLength - ThumbLength;
            // Clamped to the room left by the thumb, so dragging past either end stops at the
            // edge.
            start = Math.Max(0, Math.Min(start, room));
            // Inverse of ThumbStart: with room 180 and max 90, start 90 gives 45. A drag can yield
            // fractional positions.
            float position = room > 0 ? MaxPosition * start / room : 0f;
            // No event when nothing changed, such as repeated moves past an end.
            if (position == _showPosition)
                return;
            _showPosition = position;
            Invalidate();
            // The event carries the clamped pixel start and the new position.
            L_Scroll?.Invoke(this, new LScrollEventArgs(start, _showPosition));
        }
    }
}
