using System.CodeDom.Compiler;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.IO.Ports;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using FENDEFEN_USART;
using ZENDETRA;
using MathNet.Numerics.Interpolation;
using ScottPlot;
using ScottPlot.WinForms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using Color = ScottPlot.Color;

namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        #region 全局变量

        private delegate void SetTextCallback(string text);

        private delegate void SetText2Callback(string text1, string text2);

        private delegate void SetText3Callback(string text1, string text2, string text3);

        private delegate void VOIDSetTextCallback();

        private delegate void pressBarUpdate();
        private delegate void MessageBoxShow(string msg);

        /// <summary>
        /// 设置数字
        /// </summary>
        private delegate void SetNumCallback(int num);

        /// <summary>
        /// 设置BOOL值的函数指针
        /// </summary>
        private delegate void SetBoolCallback(bool _bool);

        //标定帧FIFO
        private static FIFO calibrationFIFO = new FIFO(Marshal.SizeOf(new calibtation_Frame()) * 51200);
        /// <summary>
        /// Static, so every Form1 instance shares one receive buffer. Capacity is 1024 * 1024 * 16
        /// = 16,777,216 bytes.
        /// </summary>
        private static FIFO serialPortRxFIFO = new FIFO(1024 * 1024 * 16); //串口接收数据存储池,16MB
        /// <summary>
        /// Holds one chart colour scheme. The constructor sets a black data area on a white figure,
        /// and ApplyToPlot copies the scheme onto a FormsPlot.
        /// </summary>
        public class PlotConfiguration
        {
            /// <summary>
            /// 绘图数据区的背景颜色
            /// </summary>
            public Color DataBackgroundColor
            {
                get;
                set;
            }

            /// <summary>
            /// 图片区的纹理背景
            /// </summary>
            public Color FigureBackgroundColor
            {
                get;
                set;
            }

            /// <summary>
            /// 坐标轴上的颜色 ; 
            /// </summary>
            public Color AxisColor
            {
                get;
                set;
            }

            /// <summary>
            /// 最新 ScottPlot 版本只有 Y 轴主网格区域的网格背景色
            /// </summary>
            public Color GridFillColor
            {
                get;
                set;
            }

            /// <summary>
            /// 主网格 X 和 Y 轴颜色
            /// </summary>
            public Color GridMajorLineColor
            {
                get;
                set;
            }

            /// <summary>
            /// 主网格透明度
            /// </summary>
            public int GridMajorLineAlpha
            {
                // Both alpha properties start at 60 (set by the constructor).
                get;
                set;
            }

            /// <summary>
            /// 副网格 X 和 Y 轴颜色
            /// </summary>
            public Color GridMinorLineColor
            {
                get;
                set;
            }

            /// <summary>
            /// 副网格透明度
            /// </summary>
            public int GridMinorLineAlpha
            {
                get;
                set;
            }
            /// <summary>
            /// 默认配色
            /// </summary>
            public PlotConfiguration()
            {
                //绘图数据区背景颜色
                DataBackgroundColor = new Color("#000000");
                //图片区的背景颜色
                FigureBackgroundColor = new Color("#FFFFFF");
                //X/Y坐标轴的颜色
                AxisColor = new Color("#555555");
                //背景色代替网格
                GridFillColor = new Color("#000000");
                //网格主线的颜色
                GridMajorLineColor = new Color("#AAAAAA");
                GridMajorLineAlpha = 60;
                //网格副线的颜色
                GridMinorLineColor = new Color("#AAAAAA");
                GridMinorLineAlpha = 60;
            }

            /// <summary>
            /// 将配置应用于绘图对象
            /// </summary>
            /// <param name="plot"></param>
            public void ApplyToPlot(FormsPlot plot)
            {
                //DataBackground 是图标数据的背景色
                plot.Plot.DataBackground.Color = this.DataBackgroundColor;
                //FigureBackground 是图标整个图片的背景色
                plot.Plot.FigureBackground.Color = this.FigureBackgroundColor;
                //上下左右的边框以及文字的颜色
                plot.Plot.Axes.Color(this.AxisColor);
                //这是设置网格背景颜色，ScottPlot网格分X和Y轴两个方向
                plot.Plot.Grid.XAxisStyle.FillColor1 = this.GridFillColor;
                // The X and Y grid styles get the same fill, so the bands from both directions
                // show one colour.
                plot.Plot.Grid.YAxisStyle.FillColor1 = this.GridFillColor;
                //这是设置网格的颜色
                plot.Plot.Grid.YAxisStyle.MajorLineStyle.Color = this.GridMajorLineColor.WithAlpha((byte)this.GridMajorLineAlpha);
                // Only the Y axis grid lines are restyled here. Both take their configured alpha
                // (60 out of 255 by default), whatever alpha the colour held, and the X axis grid
                // lines keep ScottPlot's defaults.
                plot.Plot.Grid.YAxisStyle.MinorLineStyle.Color = this.GridMinorLineColor.WithAlpha((byte)this.GridMinorLineAlpha);
            }
        }

        #endregion
    }
}
