/*
 * The constructor switches the control to owner-drawn, fixed-size tabs, so WinForms raises
 * OnDrawItem for each tab header. OnDrawItem fills the header, adds the accent bar when the tab is
 * selected, draws the centred caption and then calls the base handler.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENDETRA.Controls.TabControlEx
{
    /// <summary>
    /// 扁平风格的 TabControl：选项卡标题自绘，选中的一页白底并在底部画一条强调色。
    /// </summary>
    public class TabControlEx : TabControl
    {
        private static readonly Color HeaderBack = Color.FromArgb(235, 235, 235);
        private static readonly Color SelectedBack = Color.White;
        private static readonly Color Accent = Color.MediumSlateBlue;

        public TabControlEx()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
            SizeMode = TabSizeMode.Fixed;
            ItemSize = new Size(80, 26);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Indexes outside TabPages are skipped, since GetTabRect and the TabPages indexer
            // would fail for them.
            if (e.Index < 0 || e.Index >= TabPages.Count)
                return;
            bool selected = e.Index == SelectedIndex;
            Rectangle r = GetTabRect(e.Index);
            using (SolidBrush back = new SolidBrush(selected ? SelectedBack : HeaderBack))
            {
                e.Graphics.FillRectangle(back, r);
            }
            if (selected)
            {
                using (SolidBrush bar = new SolidBrush(Accent))
                {
                    // The bar is the bottom 3 pixels of the tab rectangle: with Top 2 and Height
                    // 26, Bottom is 28, so it covers y 25 to 27.
                    e.Graphics.FillRectangle(bar, r.Left, r.Bottom - 3, r.Width, 3);
                }
            }
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, r,
                selected ? Accent : ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            base.OnDrawItem(e);
        }
    }
}
