using ScottPlot;
using ScottPlot.WinForms;
using System.Windows.Forms;

namespace ZENDETRA
{
    /// <summary>
    /// 绘图配置类，用于配置波形图的显示样式
    /// </summary>
    public class PlotConfiguration
    {
        /// <summary>
        /// 数据区域背景色
        /// </summary>
        public Color DataBackgroundColor { get; set; }

        /// <summary>
        /// 图形区域背景色
        /// </summary>
        public Color FigureBackgroundColor { get; set; }

        /// <summary>
        /// 坐标轴颜色
        /// </summary>
        public Color AxisColor { get; set; }

        /// <summary>
        /// 网格填充色
        /// </summary>
        public Color GridFillColor { get; set; }

        /// <summary>
        /// 网格主线颜色
        /// </summary>
        public Color GridMajorLineColor { get; set; }

        /// <summary>
        /// 网格主线透明度
        /// </summary>
        public int GridMajorLineAlpha { get; set; }

        /// <summary>
        /// 网格次线颜色
        /// </summary>
        public Color GridMinorLineColor { get; set; }

        /// <summary>
        /// 网格次线透明度
        /// </summary>
        public int GridMinorLineAlpha { get; set; }

        /// <summary>
        /// 构造函数，初始化默认配置
        /// </summary>
        public PlotConfiguration()
        {
            DataBackgroundColor = new Color("#000000");
            FigureBackgroundColor = new Color("#FFFFFF");
            AxisColor = new Color("#555555");
            GridFillColor = new Color("#000000");
            GridMajorLineColor = new Color("#AAAAAA");
            GridMajorLineAlpha = 60;
            GridMinorLineColor = new Color("#AAAAAA");
            GridMinorLineAlpha = 60;
        }

        /// <summary>
        /// 将配置应用到指定的绘图对象
        /// </summary>
        /// <param name="plot">要应用配置的绘图对象</param>
        public void ApplyToPlot(FormsPlot plot)
        {
            plot.Plot.DataBackground.Color = DataBackgroundColor;
            plot.Plot.FigureBackground.Color = FigureBackgroundColor;
            plot.Plot.Axes.Color(AxisColor);
            // Grid fill uses the same black as the data background by default. Only styles change
            // here; the control shows them on its next refresh, and a null plot throws at the
            // first access.
            plot.Plot.Grid.XAxisStyle.FillColor1 = GridFillColor;
            plot.Plot.Grid.YAxisStyle.FillColor1 = GridFillColor;
            // Whatever alpha the colour carries is replaced by the configured one (60 of 255 by
            // default, about 24% opacity over the data background).
            plot.Plot.Grid.YAxisStyle.MajorLineStyle.Color = GridMajorLineColor.WithAlpha((byte)GridMajorLineAlpha);
            // Line colours go only to the Y-axis grid style; X-axis grid lines keep their current
            // style.
            plot.Plot.Grid.YAxisStyle.MinorLineStyle.Color = GridMinorLineColor.WithAlpha((byte)GridMinorLineAlpha);
        }
    }
}
