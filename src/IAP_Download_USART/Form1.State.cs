/*
 * Holds the state that the form's parts share: two static FIFOs for serial and CAN bytes, flags
 * that the worker threads and UI handlers poll, plot data lists with their lock objects, and
 * calibration buffers. The constructor builds four plots and attaches data loggers to three of
 * them. It gives each of those three a 100 ms refresh timer with its lock, then starts the
 * receive, CAN analysis, DataAnalysis and CanFeedbackDisplay threads as background threads, which
 * end with the process. The helpers convert MIT-protocol fixed-point values and hex text, turn raw
 * bytes into structs, and set an ESC_INF field by name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ScottPlot.Plottables;
using ScottPlot.WinForms;
using ZENDETRA;
using ZENDETRA.User;

namespace IAP_Download_USART
{
    /// <summary>
    /// Form1's state: the FIFOs, flags, buffers and threads that the other parts share, the
    /// constructor that joins them, and the small conversion helpers they call.
    /// </summary>
    public partial class Form1 : Form
    {
        #region 串口与CAN的数据池
        /// <summary>
        /// Static, so every Form1 instance shares it. Its capacity is 16 MiB.
        /// </summary>
        private static FIFO comRxFIFO = new FIFO(1024 * 1024 * 16);   //串口原始接收数据
        /// <summary>
        /// At 16 bytes per frame, as noted, its 1 MiB holds 65536 frames.
        /// </summary>
        private static FIFO canRxFIFO = new FIFO(1024 * 1024);        //16字节CAN帧
        private CanAdapter tocan = new CanAdapter();
        private CAN_Frame canFrame_t;
        /// <summary>
        /// Set before the reader thread starts and cleared by ClosePort; SerialReadLoop runs only
        /// while it is true.
        /// </summary>
        private bool comOpenFlag = false;
        private bool _formclosing = false;
        private bool _debug = false;
        private bool Language_switch = false;   //false 中文, true English
        private Thread comReadThread;           //串口读线程，打开串口时启动
        #endregion

        #region CAN 控制与反馈
        private const int CANWAVEPOINTNUM = 500;
        private uint _canmasterid = 0;
        private uint _canslaveid = 1;
        private Dictionary<uint, uint> canDeviceDict = new Dictionary<uint, uint>();
        private bool canDeviceDictRefreshFlag = false;
        private Thread CANIDUpdateThread;
        private byte[] _cansendata = new byte[8];
        private bool _canCtrlFlag = false;
        private bool _cansendflag = false;
        private ushort _canTimes = 1;
        private uint _sendInterval = 1;
        private ushort _timeinterval = 1;
        private bool _canwaveupdate = false;
        private bool _canwaveclear = false;
        private bool disable_wave = false;
        private bool unitConversion = false;    //true: 速度以 RPM 显示
        private float _pos, _vel, _tor;
        private byte _motor_temp, _driver_temp, _motor_err;
        private int canWave_X = 0;
        /// <summary>
        /// Ranges for float_to_uint and uint_to_float. Both sides of a link must use the same
        /// bounds, or the decoded values will be scaled wrongly.
        /// </summary>
        private float P_MIN = -12.5f, P_MAX = 12.5f;
        private float V_MIN = -30f, V_MAX = 30f;
        private float KP_MIN = 0f, KP_MAX = 500f;
        private float KD_MIN = 0f, KD_MAX = 5f;
        private float T_MIN = -10f, T_MAX = 10f;
        private bool _p_scrollBar_change, _v_scrollBar_change, _kp_scrollBar_change, _kd_scrollBar_change, _t_scrollBar_change;
        private List<float> x1 = new List<float>();
        private List<float> y1 = new List<float>();
        private List<float> y2 = new List<float>();
        private List<float> y3 = new List<float>();
        /// <summary>
        /// One lock per plot, handed to InitializeTimer together with that plot.
        /// </summary>
        private readonly object _PositionWaveDataLock = new object();
        private readonly object _VelocityWaveDataLock = new object();
        private readonly object _TorqueWaveDataLock = new object();
        private FormsPlot FormsPositionWavePlot;
        private FormsPlot FormsVelocityWavePlot;
        private FormsPlot FormsTorqueWavePlot;
        #endregion

        #region CAN 参数读写
        private bool _CANFlag = false;
        private bool Read_ReceiveDataFlag = false;
        private bool Write_ReceiveDataFlag = false;
        private bool Store_ReceiveDataFlag = false;
        private bool RIDThreadCancelFlag = false;
        private bool redoFlag = false;
        private bool messageBoxShown = false;
        private int globalIndex = 0;
        private int globalIndex2 = 0;
        private int globalIndex3 = 0;
        private bool[] ridReceived = new bool[38];
        private bool[] ridReceived2 = new bool[37];
        private bool[] ridReceived3 = new bool[256];
        private List<byte[]> receivedFrames = new List<byte[]>();
        private List<byte[]> receivedFrames2 = new List<byte[]>();
        private List<string> Param_fileLines = new List<string>();
        private List<string> Param_cmpResult = new List<string>();
        #endregion

        #region 串口参数读写 (DataAnalysis)
        private bool _ReadMPFlag, _ReadTuneMPFlag, _ReadAllMPFlag;
        private bool _WriteMPFlag, _WriteAllMPFlag, _WriteTuneMPFlag;
        private bool _sendMPFlag, _MPreCalculateFlag;
        private bool old_rwParamFlag = false;
        private Thread DisplayMPThread, DisplayALLMPThread, WriteALLMPThread;
        private TF_PhaseMargin TF_MG = new TF_PhaseMargin();
        #endregion

        #region 校准
        private bool _calibrateFlag, _calibrateOutFlag, _newCalFlag, _newCalJudgmentFlag;
        private bool _waitCalNppFlag, _waitCompDataFlag;
        private bool calibrateDataReady = false;
        private bool sendCalibrateDataFlag = false;
        private bool sendOutCalibrateDataFlag = false;
        private int calibrate_count = 0;
        private int npp = 0;
        /// <summary>
        /// Sets the row count of the calibration array below, so a pole-pair count above 64 has no
        /// rows.
        /// </summary>
        private const int MaxPolePairs = 64;
        /// <summary>
        /// One row per old-layout calibration frame: refer, real, err, raw, count.
        /// </summary>
        private string[,] array = new string[CompensationPoints * 2 * MaxPolePairs, 5];
        private float[] _array;             //新协议下设备回传的补偿表
        private float[] calibrateLut;       //结果面板保存后待下发的补偿表
        /// <summary>
        /// SendOutCalibrateData sends these 4096 ushorts as 8192 bytes after one SOF byte and
        /// before a 4-byte CRC32, 8197 bytes in all.
        /// </summary>
        private ushort[] _hallLut = new ushort[4096];
        private int _hallLutCount, _halOutCount, _halOutGr, _halOutNpp, _halCalibrateDatacount;
        /// <summary>
        /// Computed once; Marshal.SizeOf gives the struct's marshalled byte count.
        /// </summary>
        private static readonly int IdentifiyData_length = Marshal.SizeOf(typeof(IdentifyData));
        private IdentifyData IdentifyData_t;
        private List<float> _x1 = new List<float>(), _y1 = new List<float>();
        private List<float> _x2 = new List<float>(), _y2 = new List<float>();
        private List<float> _x3 = new List<float>(), _y3 = new List<float>();
        private List<float> _x4 = new List<float>(), _y4 = new List<float>();
        private List<float> _x5 = new List<float>(), _y5 = new List<float>();
        private readonly object _zGraph1WaveDataLock = new object();
        private FormsPlot FormszGraph1WavePlot;
        private Thread UpdatezGraph1WaveThread;
        #endregion

        #region 固件升级
        private bool _readversion = false;
        private int _updatecount = 0;
        private string saveReceiveData = "";
        #endregion

        /// <summary>
        /// InitializeComponent must run first so the panels exist for the plots. Each plot must
        /// exist before its DataLogger is added. The threads start last, after every field they
        /// read has been set.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            FormsPositionWavePlot = NewWavePlot(PositionWavePanel, "Position");
            FormsVelocityWavePlot = NewWavePlot(VelocityWavePanel, "Velocity");
            FormsTorqueWavePlot = NewWavePlot(TorqueWavePanel, "Torque");
            FormszGraph1WavePlot = NewWavePlot(zGraph1Panel, "Calibration");
            // Only the three CAN wave plots get a logger; the calibration plot does not.
            PositionWaveLogger = FormsPositionWavePlot.Plot.Add.DataLogger();
            VelocityWaveLogger = FormsVelocityWavePlot.Plot.Add.DataLogger();
            TorqueWaveLogger = FormsTorqueWavePlot.Plot.Add.DataLogger();
            InitializeTimer(PlotPositionWaveData, FormsPositionWavePlot, 100, _PositionWaveDataLock);
            InitializeTimer(PlotVelocityWaveData, FormsVelocityWavePlot, 100, _VelocityWaveDataLock);
            InitializeTimer(PlotTorqueWaveData, FormsTorqueWavePlot, 100, _TorqueWaveDataLock);
            // The tick handler is attached, but the timer is not started here.
            inputTimer = new System.Windows.Forms.Timer { Interval = 500 };
            inputTimer.Tick += InputTimer_Tick;
            StartCalibrateResultTimer();
            ShowUpdateInfo();
            ShowContactInfo();
            // Background threads, so they do not keep the process alive after the form closes.
            receiveThread = new Thread(scomReceiveData) { IsBackground = true };
            processThread = new Thread(CanDataAnalysis) { IsBackground = true };
            new Thread(DataAnalysis) { IsBackground = true }.Start();
            receiveThread.Start();
            processThread.Start();
            new Thread(CanFeedbackDisplay) { IsBackground = true }.Start();
        }

        private FormsPlot NewWavePlot(Panel panel, string title)
        {
            FormsPlot plot = new FormsPlot { Dock = DockStyle.Fill };
            // Gives every wave plot the same shared style before its title is set.
            new PlotConfiguration().ApplyToPlot(plot);
            plot.Plot.Title(title);
            panel.Controls.Add(plot);
            return plot;
        }

        /// <summary>
        /// Copies the shared x/y lists into the logger, so the plot shows exactly what the lists
        /// hold, sliding window included.
        /// </summary>
        private void PlotData(DataLogger logger, List<float> x, List<float> y, FormsPlot plot)
        {
            // Locks the y list itself, so a writer must lock that same list for the copy to see
            // matching x/y pairs.
            lock (y)
            {
                logger.Clear();
                // Bounded by the shorter list, so lists of unequal length copy only complete
                // pairs.
                for (int i = 0; i < x.Count && i < y.Count; i++)
                {
                    logger.Add(x[i], y[i]);
                }
            }
            // Only Y is autoscaled; the X range stays as it was set.
            plot.Plot.Axes.AutoScaleY();
        }

        /// <summary>
        /// MIT 协议的定点数转换：把 bits 位无符号整数映射回 [x_min, x_max]。
        /// </summary>
        private float uint_to_float(int x_int, float x_min, float x_max, int bits)
        {
            float span = x_max - x_min;
            // Example with 16 bits and range ±12.5: 32767 × 25 / 65535 − 12.5 ≈ −0.0002.
            return ((float)x_int) * span / ((float)((1 << bits) - 1)) + x_min;
        }

        /// <summary>
        /// MIT 协议的定点数转换：把 [x_min, x_max] 内的值映射到 bits 位无符号整数，超出范围的值取边界。
        /// </summary>
        private UInt16 float_to_uint(float x, float x_min, float x_max, int bits)
        {
            float span = x_max - x_min;
            // Values out of range are clamped first, so the cast below never sees a negative.
            if (x < x_min) x = x_min;
            else if (x > x_max) x = x_max;
            // The cast truncates: with 16 bits, 0 in ±12.5 gives 12.5 × 65535 / 25 = 32767.5,
            // which becomes 32767, and x_max gives 65535.
            return (UInt16)((x - x_min) * ((float)((1 << bits) - 1)) / span);
        }

        /// <summary>
        /// 十六进制文本转字节数组：PATTERN 匹配的分隔符被去掉，每两个十六进制字符成一个字节。
        /// </summary>
        private static byte[] HexToByte(string hexString)
        {
            // Integer division drops an odd final character: "ABC" yields the single byte 0xAB.
            // Convert.ToByte throws FormatException on a non-hex pair.
            string hex = Regex.Replace(hexString, PATTERN, "");
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// 字节数组转结构体；字节数不足时其余字段为 0。
        /// </summary>
        private static object BytesToStuct(byte[] bytes, Type type)
        {
            // Marshal.SizeOf gives the unmanaged layout size, not the managed one.
            int size = Marshal.SizeOf(type);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                // raw starts zeroed and is padded or cut to size. For example, with size 8 and 5
                // input bytes, the last 3 bytes stay zero.
                byte[] raw = new byte[size];
                Array.Copy(bytes, raw, Math.Min(size, bytes.Length));
                Marshal.Copy(raw, 0, buffer, size);
                return Marshal.PtrToStructure(buffer, type);
            }
            finally
            {
                // Freed in finally, so a failed PtrToStructure does not leak the unmanaged block.
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Sets one public field of the struct by name from its text, as PrintStructDataToTxt
        /// writes it. Unknown names and array fields are left alone.
        /// </summary>
        private static void SetStructFieldValue(ref ESC_INF escInf, string fieldName, string fieldValue)
        {
            // GetField(string) finds public fields only, so private fields count as unknown names.
            FieldInfo field = typeof(ESC_INF).GetField(fieldName);
            if (field == null || field.FieldType.IsArray)
            {
                return;
            }
            // SetValue on the struct variable itself would change a temporary copy. Boxing it,
            // setting the field on the box and unboxing into the ref parameter keeps the change.
            object boxed = escInf;
            // Convert.ChangeType parses in the current culture and throws on text that does not
            // convert; the exception goes to the caller.
            field.SetValue(boxed, Convert.ChangeType(fieldValue, field.FieldType));
            escInf = (ESC_INF)boxed;
        }
    }
}
