/*
 * Builds a 256-entry encoder compensation table from a recorded calibration table and plots each
 * stage of the calculation. The string-table constructor first unwraps column 2 and then shows
 * columns 0–2 in degrees on graph 1. Cal_calibrate then averages each row of the first run with
 * its mirrored row in the second run and smooths the result. It turns that into a
 * measured-versus-nominal angle map, fits a cubic spline and fills lut, E_OFFSET and PS_OFFSET,
 * drawing graphs 2–4 along the way. button1_Click hands these results to ChangeText, which the
 * caller must assign. The float-array constructor only plots one series on a single-panel layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using ScottPlot;
using ScottPlot.WinForms;

namespace ZENDETRA
{
    /// <summary>
    /// 校准波形面板类，用于显示和处理编码器校准数据
    /// </summary>
    public partial class calibration_wave_panel : Form
    {
        // 补偿表的标准采样点数
        public const int CompensationPoints = 256;

        // 编码器补偿值数组
        private float[] lut = new float[CompensationPoints];
        // 电角度偏移值
        public float E_OFFSET = 0;
        // 位置偏移值
        private float PS_OFFSET = 0;
        // 构造函数接收的字符串数组数据
        private string[,] array;
        // 文件路径
        private string _filePath = null;
        // 接收或传入的值
        public int _npp = 0;

        // 用于存储原始数据的列表
        public List<float> x1 = new List<float>();
        /// <summary>
        /// With x1, the three x/y pairs hold columns 0, 1 and 2 in degrees against sample index;
        /// draw_original_data refills them for graph 1.
        /// </summary>
        public List<float> y1 = new List<float>();
        public List<float> x2 = new List<float>();
        public List<float> y2 = new List<float>();
        public List<float> x3 = new List<float>();
        public List<float> y3 = new List<float>();

        // 用于存储补偿后数据的列表
        public List<float> x4 = new List<float>();
        /// <summary>
        /// x4/y4 hold the 256 lut values; x5/y5 and x6/y6 hold the unfiltered and moving-average
        /// mirrored angle averages in degrees, all rebuilt by Cal_calibrate.
        /// </summary>
        public List<float> y4 = new List<float>();
        public List<float> x5 = new List<float>();
        public List<float> y5 = new List<float>();
        public List<float> x6 = new List<float>();
        public List<float> y6 = new List<float>();

        // 用于存储补偿效果的列表
        public List<float> x7 = new List<float>();
        /// <summary>
        /// Filled by Cal_calibrate for graph 4: y7 is the compensated encoder angle, y8 is column 1
        /// and y9 is column 0, each in degrees per sample index.
        /// </summary>
        public List<float> y7 = new List<float>();
        public List<float> x8 = new List<float>();
        public List<float> y8 = new List<float>();
        public List<float> x9 = new List<float>();
        public List<float> y9 = new List<float>();

        // lock object for thread safety
        private readonly object _zGraph1WaveDataLock = new object();
        /// <summary>
        /// Each plot's clear-add-refresh sequence runs inside its own lock, so two redraws of the
        /// same graph cannot interleave.
        /// </summary>
        private readonly object _zGraph2WaveDataLock = new object();
        private readonly object _zGraph3WaveDataLock = new object();
        private readonly object _zGraph4WaveDataLock = new object();

        // 其他列表用于数据处理
        public List<float> _x1 = new List<float>();
        /// <summary>
        /// Filled only by read_text_data, which appends without clearing, so repeated reads
        /// accumulate.
        /// </summary>
        public List<float> _y1 = new List<float>();
        public List<float> _x2 = new List<float>();
        public List<float> _y2 = new List<float>();
        public List<float> _x3 = new List<float>();
        public List<float> _y3 = new List<float>();
        /// <summary>
        /// raw_offset and ind are passed to ChangeText unchanged; nothing in this class assigns
        /// them, so they stay 0 unless a caller sets them.
        /// </summary>
        public int raw_offset = 0;
        public int ind = 0;

        // ScottPlot和Panel控件用于图形绘制
        private readonly FormsPlot FormszGraph1WavePlot;
        /// <summary>
        /// Graphs 2–4 are created only by the string-table constructor; after the float-array
        /// constructor these fields remain null.
        /// </summary>
        private readonly FormsPlot FormszGraph2WavePlot;
        private readonly FormsPlot FormszGraph3WavePlot;
        private readonly FormsPlot FormszGraph4WavePlot;

        /// <summary>
        /// Arguments in order: lut, E_OFFSET, raw_offset, ind, then the first and last encoder
        /// counts of column 3.
        /// </summary>
        public Action<float[], float, int, int, int, int> ChangeText { get; internal set; }

        /// <summary>
        /// Needs at least 2 * npp * 256 rows, with parseable floats in columns 0–2 and an int in
        /// column 3. The unwrapping loop edits the caller's array in place. An npp of 0 leaves
        /// every series empty, and Cal_calibrate then throws when it takes their maximum.
        /// </summary>
        public calibration_wave_panel(string[,] _array, int npp)
        {
            // The four-panel layout is required here because graphs 2–4 are docked into
            // zGraph2Panel to zGraph4Panel.
            old_InitializeComponent();
            FormszGraph1WavePlot = new FormsPlot { Dock = DockStyle.Fill };

            FormszGraph2WavePlot = new FormsPlot { Dock = DockStyle.Fill };
            FormszGraph3WavePlot = new FormsPlot { Dock = DockStyle.Fill };
            FormszGraph4WavePlot = new FormsPlot { Dock = DockStyle.Fill };
            // Apply common configuration
            var config = new PlotConfiguration();
            // One PlotConfiguration instance styles all four plots.
            config.ApplyToPlot(FormszGraph1WavePlot);
            config.ApplyToPlot(FormszGraph2WavePlot);
            config.ApplyToPlot(FormszGraph3WavePlot);
            config.ApplyToPlot(FormszGraph4WavePlot);
            zGraph1Panel.Controls.Add(FormszGraph1WavePlot);
            zGraph2Panel.Controls.Add(FormszGraph2WavePlot);
            zGraph3Panel.Controls.Add(FormszGraph3WavePlot);
            zGraph4Panel.Controls.Add(FormszGraph4WavePlot);
            // Setup Graph 1
            FormszGraph1WavePlot.Plot.Title("Compensation Data");
            FormszGraph1WavePlot.Plot.XLabel("X axis");
            FormszGraph1WavePlot.Plot.YLabel("Y axis");
            button1.Text = "Save";
            FormszGraph1WavePlot.Plot.Title("Raw Data");
            FormszGraph1WavePlot.Plot.XLabel("X axis");
            FormszGraph1WavePlot.Plot.YLabel("Y axis");

            // Setup Graph 2
            FormszGraph2WavePlot.Plot.Title("Pulsation Data");
            FormszGraph2WavePlot.Plot.XLabel("X axis");
            FormszGraph2WavePlot.Plot.YLabel("Y axis");
            // Setup Graph 3
            FormszGraph3WavePlot.Plot.Title("Compensation Data");
            FormszGraph3WavePlot.Plot.XLabel("X axis");
            FormszGraph3WavePlot.Plot.YLabel("Y axis");
            // Setup Graph 4
            FormszGraph4WavePlot.Plot.Title("Compensation effect");
            FormszGraph4WavePlot.Plot.XLabel("X axis");
            FormszGraph4WavePlot.Plot.YLabel("Y axis");

            _npp = npp;
            array = _array;
            // A record holds two runs of npp * 256 samples, for example 1024 rows when npp is 2.
            int length = _npp * CompensationPoints * 2;

            // 解包校准
            for (int i = 0; i < length; i++)
            {
                // A value is moved 6.28 toward row 0 only if it is more than 3.2 from row 0 and
                // also jumped more than 6 from the previous row. Example: row 0 = 0.1, previous
                // 3.1, current -3.15 gives differences of -3.25 and -6.25, and the negative sign
                // adds 6.28, giving 3.13.
                if (Math.Abs(float.Parse(array[i, 2]) - float.Parse(array[0, 2])) > 3.2)
                {
                    // The previous row may already be shifted, so each comparison uses the
                    // unwrapped neighbour; i >= 1 keeps row 0 from reading index -1.
                    if (i >= 1 && Math.Abs(float.Parse(array[i, 2]) - float.Parse(array[i - 1, 2])) > 6)
                    {
                        if ((float.Parse(array[i, 2]) - float.Parse(array[0, 2])) > 0)
                        {
                            // Stored back as a string so every later float.Parse sees the
                            // unwrapped angle.
                            array[i, 2] = (float.Parse(array[i, 2]) - 6.28).ToString();
                        }
                        else
                        {
                            array[i, 2] = (float.Parse(array[i, 2]) + 6.28).ToString();
                        }
                    }
                }
            }
            // Both steps read the unwrapped column 2, so they must follow the loop.
            draw_original_data();
            Cal_calibrate();
        }

        public calibration_wave_panel(float[] _array, int npp)
        {
            // Single-panel layout: button1 and panels 2–4 are not created on this path.
            InitializeComponent();
            // Initialize ScottPlot Graph 1
            FormszGraph1WavePlot = new FormsPlot { Dock = DockStyle.Fill };
            var config = new PlotConfiguration();
            config.ApplyToPlot(FormszGraph1WavePlot);

            zGraph1Panel.Controls.Add(FormszGraph1WavePlot);
            FormszGraph1WavePlot.Plot.Title("Compensation Data");
            FormszGraph1WavePlot.Plot.XLabel("X axis");
            FormszGraph1WavePlot.Plot.YLabel("Y axis");

            // Clear existing data
            x1.Clear();
            y1.Clear();

            // Draw data on Graph 1
            lock (_zGraph1WaveDataLock)
            {
                FormszGraph1WavePlot.Plot.Clear();
                double[] ys = Array.ConvertAll(_array, f => (double)f);
                double[] xs = new double[ys.Length];
                // X values are sample indices 0, 1, 2, … matching ys.
                for (int i = 0; i < ys.Length; i++) xs[i] = i;
                FormszGraph1WavePlot.Plot.Add.ScatterLine(xs, ys, color: ScottPlot.NamedColors.XkcdColors.BrightRed);
                FormszGraph1WavePlot.Refresh();
            }
        }

        /// <summary>
        /// 窗体加载事件处理
        /// </summary>
        private void calibration_wave_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 从文本文件读取数据并更新数组和相关列表
        /// </summary>
        /// <param name="filePath">文件路径</param>
        private void read_text_data(string filePath)
        {
            // Each line is split on commas into consecutive columns of the row whose index equals
            // the line number, so array must already be large enough for the file.
            FileStream fs1 = File.Open(filePath, FileMode.Open);
            List<string> collections = new List<string>();

            using (StreamReader sr = new StreamReader(fs1))
            {
                while (!sr.EndOfStream)
                {
                    collections.Add(sr.ReadLine());
                }
            }

            int line = 0;
            collections.ForEach(t =>
            {
                int row = 0;
                t.Split(',').ToList().ForEach(p =>
                {
                    array.SetValue(p, line, row);
                    row++;
                });

                _x1.Add(line);
                // 57.3 approximates 180/π, converting radians to degrees as in the plots.
                _y1.Add(float.Parse(array[line, 0]) * 57.3f);
                _x2.Add(line);
                _y2.Add(float.Parse(array[line, 1]) * 57.3f);
                _x3.Add(line);
                _y3.Add(float.Parse(array[line, 2]) * 57.3f);

                line++;
            });

            fs1.Close();
        }

        /// <summary>
        /// 绘制原始数据到Graph 1
        /// </summary>
        private void draw_original_data()
        {
            // Rebuilds all six series over both runs, for example 512 rows when npp is 1.
            int length = CompensationPoints * _npp * 2;
            x1.Clear();
            y1.Clear();
            x2.Clear();
            y2.Clear();
            x3.Clear();
            y3.Clear();

            for (int i = 0; i < length; i++)
            {
                x1.Add(i);
                y1.Add(float.Parse(array[i, 0]) * 57.3f);
                x2.Add(i);
                y2.Add(float.Parse(array[i, 1]) * 57.3f);
                x3.Add(i);
                y3.Add(float.Parse(array[i, 2]) * 57.3f);
            }

            DrawOriginalDataOnGraph1();
        }

        /// <summary>
        /// 绘制原始数据到Graph 1
        /// </summary>
        private void DrawOriginalDataOnGraph1()
        {
            lock (_zGraph1WaveDataLock)
            {

                FormszGraph1WavePlot.Plot.Clear();
                // All three curves use x1 as X values; x2 and x3 hold the same indices.
                FormszGraph1WavePlot.Plot.Add.ScatterLine(x1.Select(x => (double)x).ToArray(), y1.Select(y1 => (double)y1).ToArray(), color: ScottPlot.NamedColors.XkcdColors.BrightRed);
                FormszGraph1WavePlot.Plot.Add.ScatterLine(x1.Select(x => (double)x).ToArray(), y2.Select(y => (double)y).ToArray(), color: ScottPlot.NamedColors.XkcdColors.BrightGreen);
                FormszGraph1WavePlot.Plot.Add.ScatterLine(x1.Select(x => (double)x).ToArray(), y3.Select(y => (double)y).ToArray(), color: ScottPlot.NamedColors.XkcdColors.BrightBlue);
                FormszGraph1WavePlot.Refresh();
            }
        }

        /// <summary>
        /// 执行校准计算并更新Graph 2, Graph 3, Graph 4
        /// </summary>
        private void Cal_calibrate()
        {
            // length and num are equal; both count one run of npp * 256 samples.
            int length = CompensationPoints * _npp;
            float pi = (float)System.Math.PI;
            int num = _npp * CompensationPoints;
            float tmp = 2 * pi * _npp / (num * 40);

            float[] erange = new float[num];
            // Width of the circular moving average applied to erange.
            int range = 128;
            float[] fileter_erange = new float[num];
            float erangeMean = 0;
            float estartmean = 0;

            // erange[i] averages column 2 of row i-1 with the mirrored row 2*num-i-1 in the second
            // run; i = 0 wraps to row num-1. With num 512, i = 1 pairs rows 0 and 1022, and i = 0
            // pairs rows 511 and 1023.
            for (int i = 0; i < num; i++)
            {
                if (i == 0)
                    erange[i] = 0.5f * (float.Parse(array[num - 1, 2]) + float.Parse(array[2 * num - i - 1, 2]));
                else
                    erange[i] = 0.5f * (float.Parse(array[i - 1, 2]) + float.Parse(array[2 * num - i - 1, 2]));

                estartmean += erange[i] / num;
            }

            // C# % keeps the dividend's sign, so both offsets lie in (-2π, 2π); only E_OFFSET is
            // then folded into [-π, π]. Example: estartmean 1.0 and npp 4 give 4.0, which is above
            // π and becomes about -2.283.
            E_OFFSET = estartmean * _npp % (2 * pi);
            PS_OFFSET = estartmean % (2 * pi);

            if (E_OFFSET < -pi)
            {
                E_OFFSET += 2 * pi;
            }
            if (E_OFFSET > pi)
            {
                E_OFFSET -= 2 * pi;
            }

            // The window covers i-64 to i+63 and wraps once at either end, which is enough since
            // num is at least 256. Example: i = 10 with num 256 reads rows 202–255, then 0–73.
            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < range; j++)
                {
                    int idx = -range / 2 + j + i;

                    if (idx < 0)
                    {
                        idx += num;
                    }
                    else if (idx > num - 1)
                    {
                        idx -= num;
                    }

                    fileter_erange[i] += erange[idx] / range;
                }

                erangeMean += fileter_erange[i] / num;
            }
            x5.Clear();
            y5.Clear();
            x6.Clear();
            y6.Clear();

            // Only when every erange value is positive are both graph-2 series shifted by cha =
            // (max - min)/2 - min. Example: max 0.5 and min 0.1 give mid 0.2 and cha 0.1.
            float max = erange.Max();
            float min = erange.Min();
            float mid = (max - min) / 2;
            float cha = mid - min;

            for (int i = 0; i < length; i++)
            {
                if (min > 0)
                {
                    x5.Add(i);
                    y5.Add((erange[i] + cha) * 57.3f);
                    x6.Add(i);
                    y6.Add((fileter_erange[i] + cha) * 57.3f);
                }
                else
                {
                    x5.Add(i);
                    y5.Add(erange[i] * 57.3f);
                    x6.Add(i);
                    y6.Add(fileter_erange[i] * 57.3f);
                }
            }

            DrawPulsationDataOnGraph2();

            // N equals 256 for any npp ≥ 1, so src, diffs (255 steps) and the lut fill all cover
            // one table.
            int N = num / _npp;
            int revolutionDirection = 0;
            double[] src = new double[N];
            double[] xs = new double[3 * N];
            double[] ys = new double[3 * N];
            double[] diffs = new double[N - 1];

            int positiveDiffCount = 0;
            int negativeDiffCount = 0;
            double angularOffsetSum = 0;
            double circleCountsOffSet = 0;
            // 360 / 256 = 1.40625 degrees per table entry.
            double angularResolution = 360.0 / N;

            // y[SPI次数]=滤波值，x[SPI次数]=序列号*angularResolution
            for (int i = 0; i < N; i++)
            {
                // Takes every npp-th filtered sample, negates it, converts it to degrees and adds
                // the entry's nominal angle, then wraps into 0–360. Example: i = 2 with a filtered
                // value of 0 gives 2.8125.
                src[i] = -fileter_erange[i * _npp] / pi * 180 + angularResolution * i;
                if (src[i] > 360) src[i] -= 360;
                if (src[i] < -0.00001) src[i] += 360;
            }

            // Steps within ±0.0001 count as neither direction; all others are tallied as rises or
            // falls.
            for (int i = 0; i < N - 1; i++)
            {
                diffs[i] = src[i + 1] - src[i];

                if (Math.Abs(diffs[i]) <= 0.0001) // 前后差小于闭环值
                {
                    // 保持
                }
                else if (diffs[i] > 0.0001)// 如果反向，累计+1，并对后面的数据全体减360 * count
                    positiveDiffCount++;
                else if (diffs[i] < -0.0001)
                    negativeDiffCount++;
            }

            // With at most one fall, each later point gains 360 per fall seen so far, making the
            // series continuous. Example: 358, 359.4, 0.8 becomes 358, 359.4, 360.8.
            if (negativeDiffCount <= 1)
            {
                negativeDiffCount = 0;
                for (int i = 0; i < N - 1; i++)
                {
                    if (diffs[i] < -0.0001)
                        negativeDiffCount++;
                    src[i + 1] += 360 * negativeDiffCount;
                }
            }
            else if (positiveDiffCount <= 1)
            {
                // Mirror case: with at most one rise, each rise seen so far subtracts 360 from
                // every later point.
                positiveDiffCount = 0;
                for (int i = 0; i < N - 1; i++)
                {
                    if (diffs[i] > 0.0001)
                        positiveDiffCount++;
                    src[i + 1] -= 360 * positiveDiffCount;
                }
            }
            else
            {
                // 什么也不做
            }

            // One fall gives direction 1. One rise negates src so it increases with index and
            // gives -1. Otherwise, for example with no wrap at all, src is unchanged and direction
            // stays 0.
            if (negativeDiffCount == 1)
                revolutionDirection = 1;
            else if (positiveDiffCount == 1)//反向柔和
            {
                for (int i = 0; i < N; i++)
                    src[i] = -src[i];
                revolutionDirection = -1;
            }
            else
            {
                // 什么也不做
            }

            for (int i = 0; i < N; i++)
                angularOffsetSum += src[i] / N;
            // Removes whole turns so the mean lies within 180 ± 180. Example: a mean of 560 gives
            // round(380/360) = 1, so every point drops by 360, leaving a mean of 200.
            circleCountsOffSet = Math.Round((angularOffsetSum - 180) / 360) * 360;

            for (int i = 0; i < N; i++)
                src[i] = src[i] - circleCountsOffSet;

            // 构建数据
            for (int i = 0; i < N; i++)
            {
                // y[SPI次数]=滤波值，x[SPI次数]=序列号*angularResolution
                xs[i] = src[i];
                // Three copies shifted by 0, 360 and 720 degrees; the lookups below stay within
                // the middle copy (360 to about 718.6), away from the natural-spline ends.
                xs[i + N] = src[i] + 360;
                xs[i + 2 * N] = src[i] + 720;

                ys[i] = i * angularResolution;
                ys[i + N] = i * angularResolution + 360;
                ys[i + 2 * N] = i * angularResolution + 720;
            }

            // The spline maps measured angle (xs) back to nominal angle (ys).
            var interp = MathNet.Numerics.Interpolation.CubicSpline.InterpolateNatural(xs, ys);

            for (int i = 0; i < N; i++)
            {
                // Each entry is the spline's deviation at its nominal angle, converted from
                // degrees to counts on a 16384-per-turn scale, minus the mean offset in counts.
                // Example: a 1-degree deviation with estartmean 0 gives about 45.5 counts.
                lut[i] = (float)((interp.Interpolate(i * angularResolution + 360) - (i * angularResolution + 360)) / 360.0 * (16384.0))
                    - estartmean / 2 / pi * 16384;
                // Folds the correction into ±8192 counts, half a turn either way.
                if (lut[i] > 16384 / 2)
                    lut[i] -= 16384;
                if (lut[i] < -16384 / 2)
                    lut[i] += 16384;
            }
            x4.Clear();
            y4.Clear();
            for (int i = 0; i < CompensationPoints; i++)
            {
                x4.Add(i);
                y4.Add(lut[i]);
            }

            DrawCompensationDataOnGraph3();

            int[] encoderValues = new int[length];
            byte idx0 = 0;
            byte idx1 = 0;
            float[] offsetValues = new float[length];
            float[] correctedValues = new float[length];
            float[] phaseErrors = new float[length];
            float[] actualPhaseErrors = new float[length];

            for (int i = 0; i < length; i++)
            {
                encoderValues[i] = int.Parse(array[i, 3]);
                // On the 16384 scale each entry spans 64 counts, so shifting right by 6 gives the
                // entry index 0–255; idx1 is the next entry and wraps 255 to 0.
                idx0 = (byte)(encoderValues[i] >> 6);
                idx1 = (byte)((idx0 + 1) % CompensationPoints);
                float v1 = lut[idx0];
                float v2 = lut[idx1];
                int idx;
                // The position inside the 64-count span drives linear interpolation. Example:
                // count 130 gives idx0 = 2 and fraction 0.03125, so the offset is lut[2] + (lut[3]
                // - lut[2]) × 0.03125.
                idx = (int)(encoderValues[i] / 64f);
                offsetValues[i] = v1 + (v2 - v1) * (encoderValues[i] / 64f - idx);
                // Corrected count = raw count + interpolated offset; the next line turns it into
                // degrees (8192 counts → 180) and adds PS_OFFSET in degrees.
                correctedValues[i] = encoderValues[i] + offsetValues[i];
                // 255圈
                phaseErrors[i] = (float)(correctedValues[i] * 360.0 / 16384.0 + PS_OFFSET * 180.0 / pi);
                // Column 1 gets the same PS_OFFSET so both curves on graph 4 share one reference.
                actualPhaseErrors[i] = (float)(float.Parse(array[i, 1]) * 57.3) + PS_OFFSET * 180f / pi;
                // Each angle is folded by a single turn into [0, 360].
                if (phaseErrors[i] < 0)
                    phaseErrors[i] = phaseErrors[i] + 360;
                if (phaseErrors[i] > 360)
                    phaseErrors[i] = phaseErrors[i] - 360;

                if (actualPhaseErrors[i] > 360)
                    actualPhaseErrors[i] = actualPhaseErrors[i] - 360;
                if (actualPhaseErrors[i] < 0)
                    actualPhaseErrors[i] = actualPhaseErrors[i] + 360;
            }
            x7.Clear();
            y7.Clear();
            x8.Clear();
            y8.Clear();
            x9.Clear();
            y9.Clear();

            // The three graph-4 series share the same sample indices; column 0 is plotted without
            // the offset.
            for (int i = 0; i < length; i++)
            {
                x7.Add(i);
                y7.Add(phaseErrors[i]);
                x8.Add(i);
                y8.Add(actualPhaseErrors[i]);
                x9.Add(i);
                y9.Add(float.Parse(array[i, 0]) * 57.3f);
            }

            DrawCalibrationEffectOnGraph4();
        }

        /// <summary>
        /// 绘制补偿后脉动数据到Graph 2
        /// </summary>
        private void DrawPulsationDataOnGraph2()
        {
            // Raw and filtered averages are drawn as separate scatter series.
            lock (_zGraph2WaveDataLock)
            {
                FormszGraph2WavePlot.Plot.Clear();
                FormszGraph2WavePlot.Plot.Add.ScatterPoints(x5.Select(x => (double)x).ToArray(), y5.Select(y => (double)y).ToArray());
                FormszGraph2WavePlot.Plot.Add.ScatterPoints(x6.Select(x => (double)x).ToArray(), y6.Select(y => (double)y).ToArray());
                FormszGraph2WavePlot.Refresh();
            }
        }

        /// <summary>
        /// 绘制补偿数据到Graph 3
        /// </summary>
        private void DrawCompensationDataOnGraph3()
        {
            lock (_zGraph3WaveDataLock)
            {
                FormszGraph3WavePlot.Plot.Clear();
                FormszGraph3WavePlot.Plot.Add.ScatterPoints(x4.Select(x => (double)x).ToArray(), y4.Select(y => (double)y).ToArray());
                FormszGraph3WavePlot.Refresh();
            }
        }

        /// <summary>
        /// 绘制校准效果数据到Graph 4
        /// </summary>
        private void DrawCalibrationEffectOnGraph4()
        {
            lock (_zGraph4WaveDataLock)
            {
                FormszGraph4WavePlot.Plot.Clear();
                FormszGraph4WavePlot.Plot.Add.ScatterLine(x7.Select(x => (double)x).ToArray(), y7.Select(y => (double)y).ToArray());
                FormszGraph4WavePlot.Plot.Add.ScatterLine(x8.Select(x => (double)x).ToArray(), y8.Select(y => (double)y).ToArray());
                FormszGraph4WavePlot.Plot.Add.ScatterLine(x9.Select(x => (double)x).ToArray(), y9.Select(y => (double)y).ToArray());
                FormszGraph4WavePlot.Refresh();
            }
        }

        /// <summary>
        /// 窗体大小变更事件处理，调整图形面板大小和位置
        /// </summary>
        private void calibration_wave_SizeChanged(object sender, EventArgs e)
        {
            // Only graph 1's panel is resized: half the window width, half its height minus 20, at
            // the origin.
            zGraph1Panel.Width = this.Width / 2; // 将面板的宽度设置为窗体宽度的一半
            zGraph1Panel.Height = this.Height / 2 - 20;
            zGraph1Panel.Location = new Point(0, 0);

        }

        /// <summary>
        /// 确认按钮点击事件处理，调用外部委托
        /// </summary>
        public void button1_Click(object sender, EventArgs e)
        {
            if (ChangeText != null)
            {
                // The last count comes from row 2 * npp * 256 - 1, the final sample of the second
                // run; for npp 1 that is row 511.
                ChangeText(lut, E_OFFSET, raw_offset, ind, int.Parse(array[0, 3]),
                    int.Parse(array[2 * _npp * CompensationPoints - 1, 3]));
            }
        }

        /// <summary>
        /// 保存标定数据为txt文件
        /// </summary>
        private void saveCalData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var sfd = new SaveFileDialog();
            sfd.Filter = "(*.txt)|*.txt|(*.*)|*.*";
            // The default name is the prefix plus the current time to the minute.
            sfd.FileName = "文件" + DateTime.Now.ToString("yyyyMMddHHmm") + ".txt";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Passing true opens the file in append mode, so an existing file is not
                // truncated.
                var sw = new StreamWriter(sfd.FileName, true);

                // 关闭写入流
                sw.Close();
            }
        }
    }
}
