/*
 * Holds the state and plotting code of the main window: a serial port, two worker thread handles,
 * mode and download flags, two parameter structures, firmware bytes, and the WinForms controls the
 * designer part of the class wires up. Three live waveforms for position, velocity and torque are
 * drawn by three parallel methods. Each locks its own data object and then the ScottPlot plot's
 * Sync object, passes one shared x series and its own y series to PlotData, sets the X axis to the
 * sample count and repaints on the UI thread. InitializeTimer is what runs such a method
 * repeatedly: it starts a timer whose Tick takes a caller-supplied lock and calls the method plus
 * a Refresh. The calibration chart is rebuilt from scratch by zGraph1WaveData, which uses a toggle
 * and a flag to choose which float series to draw, and scales the Y axis to cover all five. Timer
 * is aliased to the WinForms timer because System.Threading, also imported, declares its own Timer
 * type.
 */
using CustomControls.Controls;
using ZENDETRA.控件;
using ZhengJuyin.UI;
using ScottPlot.Plottables;
using ScottPlot.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        bool _closing = false;

        bool _listening = false;    //是否没有执行完invoke相关操作
        bool _download;
        bool _downloadmode=false;
        bool _canupdate;
        private MotorParameter _mp_t;
        private ESC_INF _esc_inf_t;

        private int _mode;

        private byte[] currentSendFrame;
        private byte[] firmwareData=null;  // 声明一个字节数组来接收文件读取的数据
        private string datafilePaath;  // 声明一个字符串来接收文件所在的目录
        private string stopDisplay=""; //标记是否停止显示的字符串
        /// <summary>
        /// Being const, the 256 is compiled into every place in this assembly that uses it, so
        /// changing it needs a rebuild rather than a runtime setting.
        /// </summary>
        private const int CompensationPoints = 256;  // 补偿前 256 个点位的数量，自定义设置
        private System.Windows.Forms.Timer inputTimer;
        #region Mainform variables
        /// <summary>
        /// High-resolution tick counter from kernel32; elapsed seconds are the difference of two
        /// readings divided by the frequency below, e.g. 30,000 counts at 10,000,000 counts per
        /// second is 3 ms.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern Int16 QueryPerformanceCounter(ref Int64 x);
        /// <summary>
        /// Counts per second of the counter above, fixed while the system runs, so it can be read
        /// once and reused for every conversion.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern Int16 QueryPerformanceFrequency(ref Int64 x);
        #endregion

        /// <summary>
        /// Captured once by the field initializer, from the thread that constructs the form, and
        /// kept for later posting back to that context.
        /// </summary>
        private SynchronizationContext _syncContext = SynchronizationContext.Current;

        #region 示波器
        /// <summary>
        /// Each live waveform has its own logger; the three Plot...WaveData methods each pass their
        /// own logger to PlotData together with the shared x1 series.
        /// </summary>
        private DataLogger PositionWaveLogger;
        private DataLogger VelocityWaveLogger;
        private DataLogger TorqueWaveLogger;

        /// <summary>
        /// zGraph1WaveData draws from the _x1 and _y1 to _y5 lists directly rather than through
        /// this logger.
        /// </summary>
        private DataLogger zGraph1WaveLogger;//校准过程图

        /// <summary>
        /// Starts a repeating timer that calls plotMethod and then repaints plotControl every
        /// interval milliseconds; lockObject is taken around both, so ticks are serialised with any
        /// other code that locks the same object.
        /// </summary>
        private void InitializeTimer(Action plotMethod, FormsPlot plotControl, int interval, object lockObject)
        {
            // Timer resolves to the WinForms timer through the alias, so Tick is raised on the
            // thread that created it, which must run a message loop for any tick to fire.
            Timer timer = new Timer();
            timer.Interval = interval;
            timer.Tick += (sender, e) =>
            {
                // If lockObject is the same object plotMethod locks, the nested lock succeeds
                // because Monitor locks are reentrant on the same thread.
                lock (lockObject)
                {
                    // When the timer was created on the UI thread this check is false and the else
                    // branch runs; the Invoke branch covers a plot control owned by another
                    // thread.
                    if (plotControl.InvokeRequired)
                    {
                        plotControl.Invoke(new Action(() =>
                        {
                            plotMethod();
                            plotControl.Refresh();
                        }));
                    }
                    else
                    {
                        plotMethod();
                        plotControl.Refresh();
                    }
                }
            };
            timer.Start();
        }
        /// <summary>
        /// Redraws the position plot from PositionWaveLogger, x1 and y1, then repaints it on the UI
        /// thread; can be called from a worker thread or from InitializeTimer's Tick.
        /// </summary>
        private void PlotPositionWaveData()
        {
            // Lock order is the data lock first, then Plot.Sync; code elsewhere that takes both
            // must use the same order, or two threads can block each other.
            lock (_PositionWaveDataLock)
            {
                // Plot.Sync keeps ScottPlot from rendering while PlotData changes the plottables.
                lock (FormsPositionWavePlot.Plot.Sync)
                {
                    PlotData(PositionWaveLogger, x1, y1, FormsPositionWavePlot);
                }
                // The X axis spans 0 to the number of shared x samples, e.g. 500 samples give 0 to
                // 500; this runs after Plot.Sync is released but still under the data lock.
                FormsPositionWavePlot.Plot.Axes.SetLimitsX(0, x1.Count);

                try
                {
                    // Invoke blocks the calling thread until the UI thread finishes Refresh, so
                    // the data lock stays held across the repaint.
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() =>
                        {
                            FormsPositionWavePlot.Refresh();
                        }));
                    }
                    else
                    {
                        FormsPositionWavePlot.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    // A failed repaint is reported in a dialog rather than rethrown, so the
                    // exception does not leave this method.
                    MessageBox.Show("显示校准波形面板时出现错误: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same steps as PlotPositionWaveData, but with the velocity logger, y2 and the velocity
        /// plot; since x1 is shared, all three live plots get the same X range.
        /// </summary>
        private void PlotVelocityWaveData()
        {
            lock (_VelocityWaveDataLock)
            {
                lock (FormsVelocityWavePlot.Plot.Sync)
                {
                    PlotData(VelocityWaveLogger, x1, y2, FormsVelocityWavePlot);
                }
                FormsVelocityWavePlot.Plot.Axes.SetLimitsX(0, x1.Count);

                try
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() =>
                        {
                            FormsVelocityWavePlot.Refresh();
                        }));
                    }
                    else
                    {
                        FormsVelocityWavePlot.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("显示校准波形面板时出现错误: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same steps again for torque, using y3; all three live-plot methods read x1 for their X
        /// limit.
        /// </summary>
        private void PlotTorqueWaveData()
        {
            lock (_TorqueWaveDataLock)
            {
                lock (FormsTorqueWavePlot.Plot.Sync)
                {
                    PlotData(TorqueWaveLogger, x1, y3, FormsTorqueWavePlot);
                }
                FormsTorqueWavePlot.Plot.Axes.SetLimitsX(0, x1.Count);

                try
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new Action(() =>
                        {
                            FormsTorqueWavePlot.Refresh();
                        }));
                    }
                    else
                    {
                        FormsTorqueWavePlot.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("显示校准波形面板时出现错误: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
       
        /// <summary>
        /// Rebuilds the calibration chart on each call: it clears it, draws a subset of the five
        /// series, sets the X range from the _x1 count and the Y range from every series, then
        /// repaints.
        /// </summary>
        private void zGraph1WaveData()
        {
            lock (_zGraph1WaveDataLock)
            {

                // The whole rebuild happens under Plot.Sync, so a render never sees the plot half
                // cleared.
                lock (FormszGraph1WavePlot.Plot.Sync)
                {
                    // Without the clear, each call would add its signals on top of the previous
                    // ones.
                    FormszGraph1WavePlot.Plot.Clear();
                    // RTLSupport is set on the LabelStyle type, so it is a static setting and
                    // affects every ScottPlot label in the process, not only this chart.
                    ScottPlot.LabelStyle.RTLSupport = true;
                    // These locals are references to the same lists, not copies.
                    var x = _x1;
                    var ref_0 = _y1;
                    var fbk_0 = _y2;
                    var err = _y3;
                    var l1 = _y4;
                    var l2 = _y5;

                    // Four cases: toggle off and flag false draws ref, raw and err; toggle off and
                    // flag true leaves out err; toggle on adds l1 and l2 and labels the second
                    // series fbk instead of raw; there the flag again decides whether err is
                    // drawn.
                    if (!TButCaliSe.Checked)
                    {
                        if (_newCalFlag == false)
                        {
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(err);
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0).LegendText = "ref";
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0).LegendText = "raw";
                            FormszGraph1WavePlot.Plot.Add.Signal(err).LegendText = "err";
                        }
                        if (_newCalFlag == true)
                        {
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0).LegendText = "ref";
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0).LegendText = "raw";
                        }
                    }
                    else
                    {
                        if (_newCalFlag == false)
                        {
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(err);
                            FormszGraph1WavePlot.Plot.Add.Signal(l1);
                            FormszGraph1WavePlot.Plot.Add.Signal(l2);
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0).LegendText = "ref";
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0).LegendText = "fbk";
                            FormszGraph1WavePlot.Plot.Add.Signal(err).LegendText = "err";
                            FormszGraph1WavePlot.Plot.Add.Signal(l1).LegendText = "l1";
                            FormszGraph1WavePlot.Plot.Add.Signal(l2).LegendText = "l2";
                        }
                        if (_newCalFlag == true)
                        {
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0);
                            FormszGraph1WavePlot.Plot.Add.Signal(l1);
                            FormszGraph1WavePlot.Plot.Add.Signal(l2);
                            FormszGraph1WavePlot.Plot.Add.Signal(ref_0).LegendText = "ref";
                            FormszGraph1WavePlot.Plot.Add.Signal(fbk_0).LegendText = "fbk";
                            FormszGraph1WavePlot.Plot.Add.Signal(l1).LegendText = "l1";
                            FormszGraph1WavePlot.Plot.Add.Signal(l2).LegendText = "l2";
                        }
                    }
                    // Set on every rebuild because the clear above resets the plot contents.
                    FormszGraph1WavePlot.Plot.Legend.FontSize = 30;
                    // X runs from 0 to the count of _x1, whatever the lengths of the y lists are.
                    FormszGraph1WavePlot.Plot.Axes.SetLimitsX(0, x.Count);

                    // Both extremes start at 0, so 0 is always inside the Y range; with values 3
                    // to 5 the minimum stays 0, not 3.
                    float maxValue = 0, minValue = 0;
                    // All five lists are scanned even when only some are drawn, so an undrawn err,
                    // l1 or l2 still widens the Y axis.
                    var signals = new List<List<float>> {
        ref_0, fbk_0, err, l1, l2 };

                    foreach (var signal in signals)
                    {
                        foreach (var value in signal)
                        {
                            if (value < minValue)
                            {
                                minValue = value;
                            }
                            if (value > maxValue)
                            {
                                maxValue = value;
                            }
                        }
                    }

                    // Pads the range by 10% on each side, e.g. values from -2 to 8 give a range of
                    // 10, padding 1 and limits -3 to 9; if all lists are empty the limits are 0 to
                    // 0.
                    float valueRange = maxValue - minValue;
                    float extraSpace = valueRange * 0.1f;
                    float newMinValue = minValue - extraSpace;
                    float newMaxValue = maxValue + extraSpace;

                    FormszGraph1WavePlot.Plot.Axes.SetLimitsY(newMinValue, newMaxValue);

                    // Unlike the live-plot methods, this calls Refresh without an InvokeRequired
                    // check, so callers need to be on the UI thread, as a Tick from a UI-thread
                    // timer is.
                    FormszGraph1WavePlot.Refresh();


                }


            }



        }
        #endregion
        #region Waveform variables
    
        /// <summary>
        /// Each match is a run of one or more characters that are not hexadecimal digits; for "1A
        /// 2b,3C" the matches are " " and ",", so replacing matches with empty text leaves
        /// "1A2b3C".
        /// </summary>
        public const string PATTERN = "([^A-Fa-f0-9]|\\s+?)+";  // 声明一个常量字符串，用来接收匹配的样式
        private ZENDETRA.calibration_wave_panel calibrationWaveWindow;  // 声明一个标定波形的窗口 ==================================
        private ZENDETRA.calibration_wave_panel calibrationWavePanel;  // 声明一个标定波形的面板 ==================================
       private  uint BootloaderVer;
        //------------------------------------------------------------------------------------------------------------------
        // 声明一些状态量
        // 这些都是方便上位机标定时候保证控制下位机的
        //------------------------------------------------------------------------------------------------------------------
        ushort pos_tmp;
         /// <summary>
         /// pos_tmp, vel_tmp, kp_tmp, kd_tmp and tor_tmp are unsigned 16-bit, so each holds 0 to
         /// 65535, and arithmetic past that wraps in an unchecked context.
         /// </summary>
         ushort vel_tmp;
         ushort kp_tmp;
         ushort kd_tmp;
         ushort tor_tmp;
        #endregion
        #region MainFom varables
        /// <summary>
        /// 测试用变量
        /// </summary>
        Size originalFormSize;
        /// <summary>
        /// Stored with originalFormSize as a set of starting geometry values for the form and its
        /// tab control.
        /// </summary>
        Point originalTabControlLocation;
        Size originalTabControlSize;
        /// <summary>
        /// Thread handles only; a Thread does nothing until Start is called on it.
        /// </summary>
        Thread receiveThread;
        Thread processThread;
        private ComboBox comboBoxPort;
        private Label label1;
        private Label label2;
        private ComboBox comboBoxBaudrate;
        private GroupBox groupBox1;
        /// <summary>
        /// Written with its full namespace because System.IO.Ports is not among the imports.
        /// </summary>
        private System.IO.Ports.SerialPort serialPort;
        private GroupBox groupBox2;
        private LinkLabel clearData;
        private LinkLabel saveData;
        private GroupBox groupBox3;
        private Label label4;
        private Label label_RX;
        private Label label6;
        private Label label_TX;
        private LinkLabel linkLabel3;
        private Label Version;
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private ComboBox StopBit;
        private ComboBox CheckBit;
        private ComboBox DataBit;
        private Label label8;
        private Label label7;
        private Label label5;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private Label upload;
        private Label download;
        private PictureBox pictureBox4;
        
        private Label BootloaderVersion;
        private Label APPVersion;
        private ImageList LedList;
        /// <summary>
        /// Public, unlike most controls here, so code outside the form can reach it; the same holds
        /// for ctrlmode1 to ctrlmode3, StateIMG and pB_StateIMG.
        /// </summary>
        public PictureBox LED;
        private GroupBox groupBox15;
        private PictureBox pictureBox5;
        private ComboBox CtrMode;
        private Label label9;
        /// <summary>
        /// RJButton comes from the imported CustomControls.Controls namespace and is used for many
        /// of the action buttons below.
        /// </summary>
        private RJButton TF_PM_KP;
        private LScrollBar MIT_ScrollBar_tor;
        private TextBox TMAX;
        private LScrollBar MIT_ScrollBar_kd;
        private TextBox KDMAX;
        private LScrollBar MIT_ScrollBar_kp;
        private TextBox KPMAX;
        private TextBox TMIN;
        private LScrollBar MIT_ScrollBar_vel;
        private TextBox KDMIN;
        private TextBox VMAX;
        private TextBox KPMIN;
        private LScrollBar MIT_ScrollBar_pos;
        private TextBox VMIN;
        private TextBox PMAX;
        private TextBox PMIN;
        private TextBox MIT_tor;
        private TextBox MIT_KD;
        private TextBox MIT_KP;
        private TextBox MIT_vel;
        private TextBox MIT_pos;
        private Label label38;
        private Label label37;
        private Label label36;
        private Label label35;
        private Label label43;
        private Label label42;
        private Label label41;
        private Label label40;
        private Label label39;
        private Label label34;
        private Label label33;
        private TextBox KI_APR;
        private TextBox KP_APR;
        private TextBox KI_ASR;
        private Label label32;
        private TextBox I_BW;
        private Label label20;
        private Label label24;
        private Label label22;
        private Label label21;
        private Label label14;
        private Label label15;
        private Label label18;
        private Label label17;
        private Label label16;
        private GroupBox groupBox10;
        private TextBox TMAX_Value;
        private Label label61;
        private Label label49;
        private Label label47;
        private Label label48;
        private Label label31;
        private TextBox OC_Value;
        private Label label30;
        private TextBox UV_Value;
        private Label label19;
        private TextBox MST_ID;
        private TextBox OT_Value;
        private TextBox ESC_ID;
        private Label label29;
        private GroupBox groupBox7;
        private TextBox CANTIMEOUT;
        private TextBox ACC_SPEED;
        private TextBox OV_Value;
        private Label label23;
        private TextBox GearRatio;
        private Label label28;
        private Label label25;
        private TextBox PMAX_Value;
        private TextBox VMAX_Value;
        private Label label46;
        private TextBox GREF_Value2;
        private TextBox GREF_Value;
        private Label label27;
        private Label label26;
        private TextBox KT_OUT_Value;
        private Label label63;
        private GroupBox groupBox8;
        private Label label13;
        private Label label12;
        private Label label11;
        private Label label10;
        private GroupBox groupBox9;
        private RJButton WriteAllParam;
        private RJButton ReadAllParam;
        private ComboBox SendInterval;
        private Label label44;
        private TextBox CAN_DataDisplay;
        private Label label50;
        private Button ClearBt;
        private Button UpdateData;
        private CheckBox CANSend;
        private TextBox MasterID;
        private TextBox SlaveID;
        private Button button12;
        private Button button13;
        private Panel zGraph1Panel;
        private TextBox canDataTextBox;
        private Label label102;
        private Button button1;
        private GroupBox groupBox11;
        private Button enterMotorMode;
        private Button exitMotorMode;
        private Button saveZeroPos;
        private Label label103;
        private Label label104;
        private Label label105;
        private Label label106;
        private RJButton CAN_ReadAllParam;
        private RJButton CAN_WriteAllParam;
        private Panel PositionWavePanel;
        private Panel VelocityWavePanel;
        private Panel TorqueWavePanel;
        /// <summary>
        /// The live-plot methods above draw on FormsPositionWavePlot, FormsVelocityWavePlot and
        /// FormsTorqueWavePlot, not on these three ZGraph fields.
        /// </summary>
        private ZGraph PositionWave;
        private ZGraph VelocityWave;
        private ZGraph TorqueWave;
        private TextBox KP_ASR;
        private PictureBox ctrlmode4;
        /// <summary>
        /// ctrlmode1 to ctrlmode3 are public while ctrlmode4 and ctrlmode5 are private, so only the
        /// first three are reachable from outside the form.
        /// </summary>
        public PictureBox ctrlmode3;
        public  PictureBox ctrlmode2;
        public PictureBox ctrlmode1;
        private RJButton SendText;
        private RichTextBox TX_box;
        private RichTextBox textBox_receive;
        /// <summary>
        /// Typed as a ToggleButton despite its name, so it has an on or off state rather than
        /// radio-group behaviour.
        /// </summary>
        private ToggleButton radioButtonASCII;
        private GroupBox groupBox12;
        public  PictureBox StateIMG;
        private GroupBox groupBox13;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private Label label70;
        private Button setCanBaudRateBtn;
        private TextBox DEC_SPEED;
        private TextBox POLE;
        private RJButton ReadVesion;
        private PictureBox ctrlmode5;
       
        #endregion
        /// <summary>
        /// Qualified in full because its namespace is not among the imports.
        /// </summary>
        private ZENDETRA.Controls.TabControlEx.TabControlEx tabControlEx1;
        private TabPage tabPage6;
        private TabPage tabPage7;
        private TabPage tabPage8;
        private TabPage tabPage9;
        private TabPage tabPage10;
        private GroupBox groupBox14;
        private Label label51;
        private Label label53;
        private Label label55;
        private Label label52;
        private Label label54;
        private Label label56;
        private Label label57;
        private Label label58;
        private Label label59;
        private RJButton calibration;
        private ToggleButton CommOptBut;
        private Label label60;
        private ZENDETRA.Controls.TextBoxEx tB_VMAX;
        private ZENDETRA.Controls.TextBoxEx tB_PMAX;
        private ZENDETRA.Controls.TextBoxEx tB_TMAX;
        private Label label68;
        private Label label69;
        private Label label71;
        private Label label72;
        private TextBox P_TMAX;
        private TextBox P_TMIN;
        private TextBox P_VMAX;
        private TextBox P_VMIN;
        private TextBox P_PMAX;
        private TextBox P_PMIN;
        private TextBox V_TMAX;
        private TextBox V_TMIN;
        private TextBox V_VMAX;
        private TextBox V_VMIN;
        private TextBox V_PMAX;
        private TextBox V_PMIN;
        private Label label73;
        private Label label74;
        private Label label75;
        private Label label76;
        private Label label77;
        private Label label78;
        private Label label79;
        private Label label80;
        private Label label81;
        private Label label82;
        private Label label83;
        private Label label84;
        private Label label85;
        private Label label86;
        private Label label87;
        private Label label88;
        private Label label89;
        private Label label90;
        private Label label91;
        private Label POSMODE_VEL_RPM;
        private Label VELMODE_VEL_RPM;
        private TextBox POSMODE_VEL;
        private Label label65;
        private TextBox POSMODE_POS;
        private TextBox VELMODE_VEL;
        private Label label64;
        private Label label67;
        private ZENDETRA.控件.ToggleButton lan_TB;
        private ZENDETRA.Controls.TextBoxEx UPDATE_CANID_TB;
        private Label label101;
        /// <summary>
        /// zGraph1WaveData reads its Checked state to choose between the two- or three-series and
        /// the four- or five-series calibration views.
        /// </summary>
        private ZENDETRA.控件.ToggleButton TButCaliSe;
        /// <summary>
        /// Qualified as the WinForms timer, so its Tick runs on the thread that created it, like
        /// the timers started by InitializeTimer.
        /// </summary>
        private System.Windows.Forms.Timer FreamStatistics_timer;
        private ZENDETRA.控件.ToggleButton RXDisplayASCII;
        private RJButton buttonOpenPort;
        private Button button3;
        /// <summary>
        /// Progress bar type from the ZENDETRA namespace; the three bars at the end of the field
        /// list use the same type.
        /// </summary>
        private ZENDETRA.textProgressBar calibrateProgressBar;
        private Label label92;
        private Label label93;
        private Label label99;
        private Label label98;
        private Label label97;
        private Label label96;
        private Label label95;
        private Label label94;
        private Label label100;
        private Label label107;
        private Label label108;
        private Label label109;
        private Label versionSelect;
        private GroupBox groupBox21;
        private Label canidLabel;
     
        /// <summary>
        /// Min, max and value text boxes kept together in this group; their contents are text, so
        /// any numeric use needs parsing.
        /// </summary>
        private TextBox PVT_IMAX;
        private TextBox PVT_IMIN;
        private TextBox PVT_i;
        private TextBox VL_cl;
        private TextBox IQ_cl;
        private TextBox V_BW;
        private Label label128;
        private Label label127;
        private Label label126;
        private Label label124;
        private Label label123;
        private Label label122;
        private TextBox PVT_vel;
        private TextBox PVT_pos;
        private Label label119;
        private Label label120;
        private Label label121;
        private Label label125;
        private GroupBox groupBox4;
        private Label label66;
        private GroupBox groupBox19;
        private TextBox PVT_PMAX;
        private TextBox PVT_PMIN;
        private Label label110;
        private Label label117;
        private Label label118;
        private TextBox PVT_VMAX;
        private TextBox PVT_VMIN;
   
        private GroupBox groupBox18;
        private Label MotorState;
        private Label DriverTemp;
        private Label MotorTemp;
        private Label label129;
        private Label label130;
        private Label label131;
        private Button button4;
        private ZENDETRA.控件.ToggleButton toggleButton1;
        private Label label132;
        private ComboBox can_br;
        private TabControl tabControl1;
        private Label label115;
        private Label lab_P;
        private Label lab_V;
        private Label lab_T;
        private Label label116;
        private Label label114;

        private Label lab_MT;

        private Label label111;
        private Label label112;
        private Label label113;
        private Label lab_DriverTemp;
        private Label lab_MotorState;
        public PictureBox pB_StateIMG;

        /// <summary>
        /// Three separate progress bars; each is its own control, so updates to one do not change
        /// the others.
        /// </summary>
        private ZENDETRA.textProgressBar APPUpdateProgressBar;
        private ZENDETRA.textProgressBar TxProgressBar;
        private ZENDETRA.textProgressBar RxProgressBar;
        private RJButton buttonFresh;
        private RJButton buttonDownload;
        private RJButton buttonOpenFile;
        private ZENDETRA.控件.ToggleButton buttonRX;
        private RJButton button5;
        private RJButton button6;
        private TabPage tabPage14;
        private TabPage tabPage12;
        private TabPage tabPage11;
        private LinkLabel StoreLink;
        private LinkLabel forumLink;
        private LinkLabel webSiteLink;
        private TableLayoutPanel tableLayoutPanel1;
        private RichTextBox textBox_contactInfo;
        private RichTextBox textBox_UpdataInfo;
        private Label Velocity;
        private Label Torque;
        private Label Position;
        private GroupBox groupBox16;
        private GroupBox groupBox17;
        private Button SendCAN;
        private Label label45;
        private GroupBox groupBox20;
        private ComboBox setCanBaudRateCB;
        private Button button11;
        private Button button8;
        private TextBox MAX_SPD;
        private TextBox MPInertia;
        private TextBox MPDamp;
        private TextBox MPFluxLinkage;
        private Button MPreCalculateButton;
        private Button readMPButton;
        private TextBox MPPhaseInductance;
        private TextBox MPPhaseResistance;
        private Label label62;
        /// <summary>
        /// A ZGraph control separate from FormszGraph1WavePlot, which is the plot zGraph1WaveData
        /// redraws.
        /// </summary>
        private ZGraph zGraph1;
        private Label label3;
        private TextBox sub_ver;
    }
}
