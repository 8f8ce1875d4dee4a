/*
 * Adds no members: the constructor hands the Graphics and clip rectangle straight to
 * PaintEventArgs, which exposes them as Graphics and ClipRectangle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENDETRA.Controls.TabControlEx
{
    /// <summary>
    /// 绘制选项卡左右滚动按钮时的参数（UpDownButtonPaintEventHandler 用）：画布和按钮区域。
    /// </summary>
    public class UpDownButtonPaintEventArgs : PaintEventArgs
    {
        public UpDownButtonPaintEventArgs(Graphics graphics, Rectangle clipRect)
            : base(graphics, clipRect)
        {
        }
    }
}
