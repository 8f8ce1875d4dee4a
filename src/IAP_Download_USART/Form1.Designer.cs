// Windows Forms designer part of Form1: creates and lays out the controls declared in Form1.cs.
// Written in the Visual Studio designer layout (no .resx: the images are left blank).
namespace IAP_Download_USART
{
    partial class Form1
    {
        /// <summary>
        /// 必需的设计器变量。Form1.CanIdsAboutAndParamFile.cs 的 Dispose 释放它。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPage11 = new System.Windows.Forms.TabPage();
            this.tabPage12 = new System.Windows.Forms.TabPage();
            this.tabPage14 = new System.Windows.Forms.TabPage();
            this.tabPage10 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxBaudrate = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.DataBit = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.CheckBit = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.StopBit = new System.Windows.Forms.ComboBox();
            this.buttonFresh = new CustomControls.Controls.RJButton();
            this.buttonOpenPort = new CustomControls.Controls.RJButton();
            this.LED = new System.Windows.Forms.PictureBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonRX = new ZENDETRA.控件.ToggleButton();
            this.RXDisplayASCII = new ZENDETRA.控件.ToggleButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label_RX = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label_TX = new System.Windows.Forms.Label();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.saveData = new System.Windows.Forms.LinkLabel();
            this.clearData = new System.Windows.Forms.LinkLabel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.calibration = new CustomControls.Controls.RJButton();
            this.TButCaliSe = new ZENDETRA.控件.ToggleButton();
            this.label101 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ReadVesion = new CustomControls.Controls.RJButton();
            this.buttonOpenFile = new CustomControls.Controls.RJButton();
            this.buttonDownload = new CustomControls.Controls.RJButton();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.BootloaderVersion = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.APPVersion = new System.Windows.Forms.Label();
            this.versionSelect = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.APPUpdateProgressBar = new ZENDETRA.textProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.upload = new System.Windows.Forms.Label();
            this.TxProgressBar = new ZENDETRA.textProgressBar();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.download = new System.Windows.Forms.Label();
            this.RxProgressBar = new ZENDETRA.textProgressBar();
            this.textBox_receive = new System.Windows.Forms.RichTextBox();
            this.TX_box = new System.Windows.Forms.RichTextBox();
            this.SendText = new CustomControls.Controls.RJButton();
            this.radioButtonASCII = new ZENDETRA.控件.ToggleButton();
            this.lan_TB = new ZENDETRA.控件.ToggleButton();
            this.Version = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.POLE = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.GearRatio = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.ESC_ID = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.MST_ID = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.CANTIMEOUT = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.UV_Value = new System.Windows.Forms.TextBox();
            this.label92 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.OV_Value = new System.Windows.Forms.TextBox();
            this.label93 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.OT_Value = new System.Windows.Forms.TextBox();
            this.label94 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.OC_Value = new System.Windows.Forms.TextBox();
            this.label95 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.MAX_SPD = new System.Windows.Forms.TextBox();
            this.label96 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.ACC_SPEED = new System.Windows.Forms.TextBox();
            this.label97 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.DEC_SPEED = new System.Windows.Forms.TextBox();
            this.label98 = new System.Windows.Forms.Label();
            this.label99 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.CtrMode = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.I_BW = new System.Windows.Forms.TextBox();
            this.label100 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.KP_ASR = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.KI_ASR = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.KP_APR = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.KI_APR = new System.Windows.Forms.TextBox();
            this.label127 = new System.Windows.Forms.Label();
            this.V_BW = new System.Windows.Forms.TextBox();
            this.label128 = new System.Windows.Forms.Label();
            this.IQ_cl = new System.Windows.Forms.TextBox();
            this.label125 = new System.Windows.Forms.Label();
            this.VL_cl = new System.Windows.Forms.TextBox();
            this.label132 = new System.Windows.Forms.Label();
            this.can_br = new System.Windows.Forms.ComboBox();
            this.label105 = new System.Windows.Forms.Label();
            this.sub_ver = new System.Windows.Forms.TextBox();
            this.button8 = new System.Windows.Forms.Button();
            this.button11 = new System.Windows.Forms.Button();
            this.TF_PM_KP = new CustomControls.Controls.RJButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.MPPhaseResistance = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.MPPhaseInductance = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.MPFluxLinkage = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.MPDamp = new System.Windows.Forms.TextBox();
            this.label62 = new System.Windows.Forms.Label();
            this.MPInertia = new System.Windows.Forms.TextBox();
            this.readMPButton = new System.Windows.Forms.Button();
            this.MPreCalculateButton = new System.Windows.Forms.Button();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.label47 = new System.Windows.Forms.Label();
            this.PMAX_Value = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.VMAX_Value = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.TMAX_Value = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.KT_OUT_Value = new System.Windows.Forms.TextBox();
            this.label61 = new System.Windows.Forms.Label();
            this.GREF_Value = new System.Windows.Forms.TextBox();
            this.label63 = new System.Windows.Forms.Label();
            this.GREF_Value2 = new System.Windows.Forms.TextBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label107 = new System.Windows.Forms.Label();
            this.CommOptBut = new ZENDETRA.控件.ToggleButton();
            this.canidLabel = new System.Windows.Forms.Label();
            this.UPDATE_CANID_TB = new ZENDETRA.Controls.TextBoxEx();
            this.ReadAllParam = new CustomControls.Controls.RJButton();
            this.CAN_ReadAllParam = new CustomControls.Controls.RJButton();
            this.WriteAllParam = new CustomControls.Controls.RJButton();
            this.CAN_WriteAllParam = new CustomControls.Controls.RJButton();
            this.button6 = new CustomControls.Controls.RJButton();
            this.button5 = new CustomControls.Controls.RJButton();
            this.label108 = new System.Windows.Forms.Label();
            this.label109 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.ctrlmode1 = new System.Windows.Forms.PictureBox();
            this.ctrlmode2 = new System.Windows.Forms.PictureBox();
            this.ctrlmode3 = new System.Windows.Forms.PictureBox();
            this.ctrlmode4 = new System.Windows.Forms.PictureBox();
            this.ctrlmode5 = new System.Windows.Forms.PictureBox();
            this.zGraph1Panel = new System.Windows.Forms.Panel();
            this.zGraph1 = new ZhengJuyin.UI.ZGraph();
            this.label3 = new System.Windows.Forms.Label();
            this.calibrateProgressBar = new ZENDETRA.textProgressBar();
            this.tabControlEx1 = new ZENDETRA.Controls.TabControlEx.TabControlEx();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.tabPage9 = new System.Windows.Forms.TabPage();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.label34 = new System.Windows.Forms.Label();
            this.PMIN = new System.Windows.Forms.TextBox();
            this.MIT_ScrollBar_pos = new IAP_Download_USART.LScrollBar();
            this.PMAX = new System.Windows.Forms.TextBox();
            this.MIT_pos = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.VMIN = new System.Windows.Forms.TextBox();
            this.MIT_ScrollBar_vel = new IAP_Download_USART.LScrollBar();
            this.VMAX = new System.Windows.Forms.TextBox();
            this.MIT_vel = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.KPMIN = new System.Windows.Forms.TextBox();
            this.MIT_ScrollBar_kp = new IAP_Download_USART.LScrollBar();
            this.KPMAX = new System.Windows.Forms.TextBox();
            this.MIT_KP = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.KDMIN = new System.Windows.Forms.TextBox();
            this.MIT_ScrollBar_kd = new IAP_Download_USART.LScrollBar();
            this.KDMAX = new System.Windows.Forms.TextBox();
            this.MIT_KD = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.TMIN = new System.Windows.Forms.TextBox();
            this.MIT_ScrollBar_tor = new IAP_Download_USART.LScrollBar();
            this.TMAX = new System.Windows.Forms.TextBox();
            this.MIT_tor = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.label83 = new System.Windows.Forms.Label();
            this.POSMODE_POS = new System.Windows.Forms.TextBox();
            this.label73 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.POSMODE_VEL = new System.Windows.Forms.TextBox();
            this.label65 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.POSMODE_VEL_RPM = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.label64 = new System.Windows.Forms.Label();
            this.VELMODE_VEL = new System.Windows.Forms.TextBox();
            this.label81 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.VELMODE_VEL_RPM = new System.Windows.Forms.Label();
            this.label85 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.P_PMIN = new System.Windows.Forms.TextBox();
            this.P_PMAX = new System.Windows.Forms.TextBox();
            this.label79 = new System.Windows.Forms.Label();
            this.P_VMIN = new System.Windows.Forms.TextBox();
            this.P_VMAX = new System.Windows.Forms.TextBox();
            this.label82 = new System.Windows.Forms.Label();
            this.P_TMIN = new System.Windows.Forms.TextBox();
            this.P_TMAX = new System.Windows.Forms.TextBox();
            this.label86 = new System.Windows.Forms.Label();
            this.label88 = new System.Windows.Forms.Label();
            this.V_PMIN = new System.Windows.Forms.TextBox();
            this.V_PMAX = new System.Windows.Forms.TextBox();
            this.label90 = new System.Windows.Forms.Label();
            this.V_VMIN = new System.Windows.Forms.TextBox();
            this.V_VMAX = new System.Windows.Forms.TextBox();
            this.label91 = new System.Windows.Forms.Label();
            this.V_TMIN = new System.Windows.Forms.TextBox();
            this.V_TMAX = new System.Windows.Forms.TextBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.label89 = new System.Windows.Forms.Label();
            this.PVT_pos = new System.Windows.Forms.TextBox();
            this.label119 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.PVT_vel = new System.Windows.Forms.TextBox();
            this.label126 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.PVT_i = new System.Windows.Forms.TextBox();
            this.label120 = new System.Windows.Forms.Label();
            this.label121 = new System.Windows.Forms.Label();
            this.label110 = new System.Windows.Forms.Label();
            this.PVT_PMIN = new System.Windows.Forms.TextBox();
            this.PVT_PMAX = new System.Windows.Forms.TextBox();
            this.label117 = new System.Windows.Forms.Label();
            this.PVT_VMIN = new System.Windows.Forms.TextBox();
            this.PVT_VMAX = new System.Windows.Forms.TextBox();
            this.label118 = new System.Windows.Forms.Label();
            this.PVT_IMIN = new System.Windows.Forms.TextBox();
            this.PVT_IMAX = new System.Windows.Forms.TextBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.label50 = new System.Windows.Forms.Label();
            this.CAN_DataDisplay = new System.Windows.Forms.TextBox();
            this.UpdateData = new System.Windows.Forms.Button();
            this.ClearBt = new System.Windows.Forms.Button();
            this.CANSend = new System.Windows.Forms.CheckBox();
            this.label45 = new System.Windows.Forms.Label();
            this.SendInterval = new System.Windows.Forms.ComboBox();
            this.SendCAN = new System.Windows.Forms.Button();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.enterMotorMode = new System.Windows.Forms.Button();
            this.exitMotorMode = new System.Windows.Forms.Button();
            this.saveZeroPos = new System.Windows.Forms.Button();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.label103 = new System.Windows.Forms.Label();
            this.SlaveID = new System.Windows.Forms.TextBox();
            this.label104 = new System.Windows.Forms.Label();
            this.MasterID = new System.Windows.Forms.TextBox();
            this.button12 = new System.Windows.Forms.Button();
            this.button13 = new System.Windows.Forms.Button();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.label70 = new System.Windows.Forms.Label();
            this.setCanBaudRateCB = new System.Windows.Forms.ComboBox();
            this.setCanBaudRateBtn = new System.Windows.Forms.Button();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.label67 = new System.Windows.Forms.Label();
            this.MotorState = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.MotorTemp = new System.Windows.Forms.Label();
            this.label66 = new System.Windows.Forms.Label();
            this.DriverTemp = new System.Windows.Forms.Label();
            this.StateIMG = new System.Windows.Forms.PictureBox();
            this.label131 = new System.Windows.Forms.Label();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.toggleButton1 = new ZENDETRA.控件.ToggleButton();
            this.label87 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.Position = new System.Windows.Forms.Label();
            this.Velocity = new System.Windows.Forms.Label();
            this.Torque = new System.Windows.Forms.Label();
            this.PositionWavePanel = new System.Windows.Forms.Panel();
            this.VelocityWavePanel = new System.Windows.Forms.Panel();
            this.TorqueWavePanel = new System.Windows.Forms.Panel();
            this.PositionWave = new ZhengJuyin.UI.ZGraph();
            this.VelocityWave = new ZhengJuyin.UI.ZGraph();
            this.TorqueWave = new ZhengJuyin.UI.ZGraph();
            this.label106 = new System.Windows.Forms.Label();
            this.canDataTextBox = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label130 = new System.Windows.Forms.Label();
            this.label122 = new System.Windows.Forms.Label();
            this.tB_PMAX = new ZENDETRA.Controls.TextBoxEx();
            this.label68 = new System.Windows.Forms.Label();
            this.label123 = new System.Windows.Forms.Label();
            this.tB_VMAX = new ZENDETRA.Controls.TextBoxEx();
            this.label71 = new System.Windows.Forms.Label();
            this.label124 = new System.Windows.Forms.Label();
            this.tB_TMAX = new ZENDETRA.Controls.TextBoxEx();
            this.label129 = new System.Windows.Forms.Label();
            this.label102 = new System.Windows.Forms.Label();
            this.label114 = new System.Windows.Forms.Label();
            this.lab_P = new System.Windows.Forms.Label();
            this.label115 = new System.Windows.Forms.Label();
            this.lab_V = new System.Windows.Forms.Label();
            this.label116 = new System.Windows.Forms.Label();
            this.lab_T = new System.Windows.Forms.Label();
            this.label113 = new System.Windows.Forms.Label();
            this.lab_MT = new System.Windows.Forms.Label();
            this.label111 = new System.Windows.Forms.Label();
            this.lab_DriverTemp = new System.Windows.Forms.Label();
            this.label112 = new System.Windows.Forms.Label();
            this.lab_MotorState = new System.Windows.Forms.Label();
            this.pB_StateIMG = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.webSiteLink = new System.Windows.Forms.LinkLabel();
            this.forumLink = new System.Windows.Forms.LinkLabel();
            this.StoreLink = new System.Windows.Forms.LinkLabel();
            this.textBox_UpdataInfo = new System.Windows.Forms.RichTextBox();
            this.textBox_contactInfo = new System.Windows.Forms.RichTextBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.label51 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.FreamStatistics_timer = new System.Windows.Forms.Timer(this.components);
            this.LedList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage11.SuspendLayout();
            this.tabPage12.SuspendLayout();
            this.tabPage14.SuspendLayout();
            this.tabPage10.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.zGraph1Panel.SuspendLayout();
            this.tabControlEx1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.tabPage9.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.PositionWavePanel.SuspendLayout();
            this.VelocityWavePanel.SuspendLayout();
            this.TorqueWavePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StateIMG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pB_StateIMG)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage11);
            this.tabControl1.Controls.Add(this.tabPage12);
            this.tabControl1.Controls.Add(this.tabPage14);
            this.tabControl1.Controls.Add(this.tabPage10);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new System.Drawing.Size(1280, 800);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox6);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.textBox_receive);
            this.tabPage1.Controls.Add(this.TX_box);
            this.tabPage1.Controls.Add(this.SendText);
            this.tabPage1.Controls.Add(this.radioButtonASCII);
            this.tabPage1.Controls.Add(this.lan_TB);
            this.tabPage1.Controls.Add(this.Version);
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(1272, 774);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "串口";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox7);
            this.tabPage2.Controls.Add(this.groupBox9);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox10);
            this.tabPage2.Controls.Add(this.groupBox8);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(1272, 774);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "参数设置";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.zGraph1Panel);
            this.tabPage3.Controls.Add(this.zGraph1);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.calibrateProgressBar);
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(1272, 774);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "校准";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.tabControlEx1);
            this.tabPage4.Controls.Add(this.groupBox13);
            this.tabPage4.Controls.Add(this.groupBox11);
            this.tabPage4.Controls.Add(this.groupBox21);
            this.tabPage4.Controls.Add(this.groupBox20);
            this.tabPage4.Controls.Add(this.groupBox18);
            this.tabPage4.Controls.Add(this.groupBox15);
            this.tabPage4.Controls.Add(this.Position);
            this.tabPage4.Controls.Add(this.Velocity);
            this.tabPage4.Controls.Add(this.Torque);
            this.tabPage4.Controls.Add(this.PositionWavePanel);
            this.tabPage4.Controls.Add(this.VelocityWavePanel);
            this.tabPage4.Controls.Add(this.TorqueWavePanel);
            this.tabPage4.Controls.Add(this.PositionWave);
            this.tabPage4.Controls.Add(this.VelocityWave);
            this.tabPage4.Controls.Add(this.TorqueWave);
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.UseVisualStyleBackColor = true;
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(1272, 774);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "调试";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label106);
            this.tabPage5.Controls.Add(this.canDataTextBox);
            this.tabPage5.Controls.Add(this.button1);
            this.tabPage5.Controls.Add(this.label130);
            this.tabPage5.Controls.Add(this.label122);
            this.tabPage5.Controls.Add(this.tB_PMAX);
            this.tabPage5.Controls.Add(this.label68);
            this.tabPage5.Controls.Add(this.label123);
            this.tabPage5.Controls.Add(this.tB_VMAX);
            this.tabPage5.Controls.Add(this.label71);
            this.tabPage5.Controls.Add(this.label124);
            this.tabPage5.Controls.Add(this.tB_TMAX);
            this.tabPage5.Controls.Add(this.label129);
            this.tabPage5.Controls.Add(this.label102);
            this.tabPage5.Controls.Add(this.label114);
            this.tabPage5.Controls.Add(this.lab_P);
            this.tabPage5.Controls.Add(this.label115);
            this.tabPage5.Controls.Add(this.lab_V);
            this.tabPage5.Controls.Add(this.label116);
            this.tabPage5.Controls.Add(this.lab_T);
            this.tabPage5.Controls.Add(this.label113);
            this.tabPage5.Controls.Add(this.lab_MT);
            this.tabPage5.Controls.Add(this.label111);
            this.tabPage5.Controls.Add(this.lab_DriverTemp);
            this.tabPage5.Controls.Add(this.label112);
            this.tabPage5.Controls.Add(this.lab_MotorState);
            this.tabPage5.Controls.Add(this.pB_StateIMG);
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.UseVisualStyleBackColor = true;
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(1272, 774);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "解析";
            // 
            // tabPage11
            // 
            this.tabPage11.Controls.Add(this.tableLayoutPanel1);
            this.tabPage11.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage11.UseVisualStyleBackColor = true;
            this.tabPage11.Location = new System.Drawing.Point(4, 22);
            this.tabPage11.Name = "tabPage11";
            this.tabPage11.Size = new System.Drawing.Size(1272, 774);
            this.tabPage11.TabIndex = 5;
            this.tabPage11.Text = "关于";
            // 
            // tabPage12
            // 
            this.tabPage12.Controls.Add(this.textBox_UpdataInfo);
            this.tabPage12.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage12.UseVisualStyleBackColor = true;
            this.tabPage12.Location = new System.Drawing.Point(4, 22);
            this.tabPage12.Name = "tabPage12";
            this.tabPage12.Size = new System.Drawing.Size(1272, 774);
            this.tabPage12.TabIndex = 6;
            this.tabPage12.Text = "更新说明";
            // 
            // tabPage14
            // 
            this.tabPage14.Controls.Add(this.textBox_contactInfo);
            this.tabPage14.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage14.UseVisualStyleBackColor = true;
            this.tabPage14.Location = new System.Drawing.Point(4, 22);
            this.tabPage14.Name = "tabPage14";
            this.tabPage14.Size = new System.Drawing.Size(1272, 774);
            this.tabPage14.TabIndex = 7;
            this.tabPage14.Text = "联系方式";
            // 
            // tabPage10
            // 
            this.tabPage10.Controls.Add(this.groupBox14);
            this.tabPage10.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage10.UseVisualStyleBackColor = true;
            this.tabPage10.Location = new System.Drawing.Point(4, 22);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Size = new System.Drawing.Size(1272, 774);
            this.tabPage10.TabIndex = 8;
            this.tabPage10.Text = "版本信息";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.comboBoxPort);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.comboBoxBaudrate);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.DataBit);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.CheckBit);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.StopBit);
            this.groupBox1.Controls.Add(this.buttonFresh);
            this.groupBox1.Controls.Add(this.buttonOpenPort);
            this.groupBox1.Controls.Add(this.LED);
            this.groupBox1.Location = new System.Drawing.Point(8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 236);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.Text = "通讯设定";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 28);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "串口号:";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(96, 24);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(190, 23);
            this.comboBoxPort.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 58);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "波特率:";
            // 
            // comboBoxBaudrate
            // 
            this.comboBoxBaudrate.FormattingEnabled = true;
            this.comboBoxBaudrate.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400",
            "460800",
            "921600",
            "1000000",
            "2000000"});
            this.comboBoxBaudrate.Location = new System.Drawing.Point(96, 54);
            this.comboBoxBaudrate.Name = "comboBoxBaudrate";
            this.comboBoxBaudrate.Size = new System.Drawing.Size(190, 23);
            this.comboBoxBaudrate.TabIndex = 3;
            this.comboBoxBaudrate.Text = "115200";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 88);
            this.label5.Name = "label5";
            this.label5.TabIndex = 4;
            this.label5.Text = "数据位:";
            // 
            // DataBit
            // 
            this.DataBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DataBit.FormattingEnabled = true;
            this.DataBit.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
            this.DataBit.Location = new System.Drawing.Point(96, 84);
            this.DataBit.Name = "DataBit";
            this.DataBit.Size = new System.Drawing.Size(190, 23);
            this.DataBit.TabIndex = 5;
            this.DataBit.SelectedIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 118);
            this.label7.Name = "label7";
            this.label7.TabIndex = 6;
            this.label7.Text = "校验位:";
            // 
            // CheckBit
            // 
            this.CheckBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CheckBit.FormattingEnabled = true;
            this.CheckBit.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.CheckBit.Location = new System.Drawing.Point(96, 114);
            this.CheckBit.Name = "CheckBit";
            this.CheckBit.Size = new System.Drawing.Size(190, 23);
            this.CheckBit.TabIndex = 7;
            // 顺序与 System.IO.Ports.Parity 的取值一致（按 SelectedIndex 取校验方式）
            this.CheckBit.SelectedIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 148);
            this.label8.Name = "label8";
            this.label8.TabIndex = 8;
            this.label8.Text = "停止位:";
            // 
            // StopBit
            // 
            this.StopBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.StopBit.FormattingEnabled = true;
            this.StopBit.Items.AddRange(new object[] {
            "1",
            "1.5",
            "2"});
            this.StopBit.Location = new System.Drawing.Point(96, 144);
            this.StopBit.Name = "StopBit";
            this.StopBit.Size = new System.Drawing.Size(190, 23);
            this.StopBit.TabIndex = 9;
            this.StopBit.SelectedIndex = 0;
            // 
            // buttonFresh
            // 
            this.buttonFresh.Location = new System.Drawing.Point(14, 186);
            this.buttonFresh.Name = "buttonFresh";
            this.buttonFresh.Size = new System.Drawing.Size(80, 32);
            this.buttonFresh.TabIndex = 10;
            this.buttonFresh.Text = "刷新";
            this.buttonFresh.Click += new System.EventHandler(this.buttonFresh_Click);
            // 
            // buttonOpenPort
            // 
            this.buttonOpenPort.Location = new System.Drawing.Point(104, 186);
            this.buttonOpenPort.Name = "buttonOpenPort";
            this.buttonOpenPort.Size = new System.Drawing.Size(110, 32);
            this.buttonOpenPort.TabIndex = 11;
            this.buttonOpenPort.Text = "打开串口";
            this.buttonOpenPort.Click += new System.EventHandler(this.buttonOpenPort_Click);
            // 
            // LED
            // 
            this.LED.BackColor = System.Drawing.Color.Gray;
            this.LED.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.LED.TabStop = false;
            this.LED.Location = new System.Drawing.Point(236, 190);
            this.LED.Name = "LED";
            this.LED.Size = new System.Drawing.Size(24, 24);
            this.LED.TabIndex = 12;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.buttonRX);
            this.groupBox5.Controls.Add(this.RXDisplayASCII);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.label_RX);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.label_TX);
            this.groupBox5.Controls.Add(this.linkLabel3);
            this.groupBox5.Controls.Add(this.saveData);
            this.groupBox5.Controls.Add(this.clearData);
            this.groupBox5.Location = new System.Drawing.Point(8, 248);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(300, 132);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.Text = "串口接收";
            // 
            // buttonRX
            // 
            this.buttonRX.TextOff = "显示接收";
            this.buttonRX.TextON = "   暂停";
            this.buttonRX.UseVisualStyleBackColor = true;
            this.buttonRX.Location = new System.Drawing.Point(14, 24);
            this.buttonRX.Name = "buttonRX";
            this.buttonRX.Size = new System.Drawing.Size(120, 26);
            this.buttonRX.TabIndex = 0;
            // 
            // RXDisplayASCII
            // 
            this.RXDisplayASCII.TextOff = "文本显示";
            this.RXDisplayASCII.TextON = "HEX显示";
            this.RXDisplayASCII.UseVisualStyleBackColor = true;
            this.RXDisplayASCII.Location = new System.Drawing.Point(156, 24);
            this.RXDisplayASCII.Name = "RXDisplayASCII";
            this.RXDisplayASCII.Size = new System.Drawing.Size(120, 26);
            this.RXDisplayASCII.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 66);
            this.label4.Name = "label4";
            this.label4.TabIndex = 2;
            this.label4.Text = "接收:";
            // 
            // label_RX
            // 
            this.label_RX.AutoSize = true;
            this.label_RX.Location = new System.Drawing.Point(58, 66);
            this.label_RX.Name = "label_RX";
            this.label_RX.TabIndex = 3;
            this.label_RX.Text = "0";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(156, 66);
            this.label6.Name = "label6";
            this.label6.TabIndex = 4;
            this.label6.Text = "发送:";
            // 
            // label_TX
            // 
            this.label_TX.AutoSize = true;
            this.label_TX.Location = new System.Drawing.Point(200, 66);
            this.label_TX.Name = "label_TX";
            this.label_TX.TabIndex = 5;
            this.label_TX.Text = "0";
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Location = new System.Drawing.Point(14, 98);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.TabIndex = 6;
            this.linkLabel3.Text = "清空计数";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // saveData
            // 
            this.saveData.AutoSize = true;
            this.saveData.TabStop = true;
            this.saveData.Location = new System.Drawing.Point(110, 98);
            this.saveData.Name = "saveData";
            this.saveData.TabIndex = 7;
            this.saveData.Text = "保存数据";
            this.saveData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.saveData_LinkClicked);
            // 
            // clearData
            // 
            this.clearData.AutoSize = true;
            this.clearData.TabStop = true;
            this.clearData.Location = new System.Drawing.Point(206, 98);
            this.clearData.Name = "clearData";
            this.clearData.TabIndex = 8;
            this.clearData.Text = "清空数据";
            this.clearData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.clearData_LinkClicked);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.calibration);
            this.groupBox6.Controls.Add(this.TButCaliSe);
            this.groupBox6.Controls.Add(this.label101);
            this.groupBox6.Location = new System.Drawing.Point(8, 386);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(300, 100);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.Text = "校准";
            // 
            // calibration
            // 
            this.calibration.Location = new System.Drawing.Point(14, 26);
            this.calibration.Name = "calibration";
            this.calibration.Size = new System.Drawing.Size(90, 32);
            this.calibration.TabIndex = 0;
            this.calibration.Text = "校准";
            this.calibration.Click += new System.EventHandler(this.calibration_Click);
            // 
            // TButCaliSe
            // 
            this.TButCaliSe.TextOff = "";
            this.TButCaliSe.TextON = "";
            this.TButCaliSe.UseVisualStyleBackColor = true;
            this.TButCaliSe.Location = new System.Drawing.Point(116, 30);
            this.TButCaliSe.Name = "TButCaliSe";
            this.TButCaliSe.Size = new System.Drawing.Size(56, 24);
            this.TButCaliSe.TabIndex = 1;
            this.TButCaliSe.CheckedChanged += new System.EventHandler(this.TButCaliSe_CheckedChanged);
            // 
            // label101
            // 
            this.label101.AutoSize = true;
            this.label101.ForeColor = System.Drawing.Color.DarkGreen;
            this.label101.Location = new System.Drawing.Point(180, 35);
            this.label101.Name = "label101";
            this.label101.TabIndex = 2;
            this.label101.Text = "电机侧编码器";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ReadVesion);
            this.groupBox3.Controls.Add(this.buttonOpenFile);
            this.groupBox3.Controls.Add(this.buttonDownload);
            this.groupBox3.Controls.Add(this.pictureBox3);
            this.groupBox3.Controls.Add(this.BootloaderVersion);
            this.groupBox3.Controls.Add(this.pictureBox4);
            this.groupBox3.Controls.Add(this.APPVersion);
            this.groupBox3.Controls.Add(this.versionSelect);
            this.groupBox3.Controls.Add(this.label60);
            this.groupBox3.Controls.Add(this.APPUpdateProgressBar);
            this.groupBox3.Controls.Add(this.pictureBox1);
            this.groupBox3.Controls.Add(this.upload);
            this.groupBox3.Controls.Add(this.TxProgressBar);
            this.groupBox3.Controls.Add(this.pictureBox2);
            this.groupBox3.Controls.Add(this.download);
            this.groupBox3.Controls.Add(this.RxProgressBar);
            this.groupBox3.Location = new System.Drawing.Point(8, 492);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(300, 272);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.Text = "固件升级";
            // 
            // ReadVesion
            // 
            this.ReadVesion.Location = new System.Drawing.Point(12, 24);
            this.ReadVesion.Name = "ReadVesion";
            this.ReadVesion.Size = new System.Drawing.Size(88, 32);
            this.ReadVesion.TabIndex = 0;
            this.ReadVesion.Text = "读版本";
            this.ReadVesion.Click += new System.EventHandler(this.ReadVesion_Click);
            // 
            // buttonOpenFile
            // 
            this.buttonOpenFile.Location = new System.Drawing.Point(106, 24);
            this.buttonOpenFile.Name = "buttonOpenFile";
            this.buttonOpenFile.Size = new System.Drawing.Size(88, 32);
            this.buttonOpenFile.TabIndex = 1;
            this.buttonOpenFile.Text = "固件选择";
            this.buttonOpenFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
            // 
            // buttonDownload
            // 
            this.buttonDownload.Location = new System.Drawing.Point(200, 24);
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.Size = new System.Drawing.Size(88, 32);
            this.buttonDownload.TabIndex = 2;
            this.buttonDownload.Text = "固件升级";
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Location = new System.Drawing.Point(12, 68);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 3;
            // 
            // BootloaderVersion
            // 
            this.BootloaderVersion.AutoSize = true;
            this.BootloaderVersion.Location = new System.Drawing.Point(34, 69);
            this.BootloaderVersion.Name = "BootloaderVersion";
            this.BootloaderVersion.TabIndex = 4;
            this.BootloaderVersion.Text = "Bootloader 版本：--";
            // 
            // pictureBox4
            // 
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Location = new System.Drawing.Point(12, 96);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.TabIndex = 5;
            // 
            // APPVersion
            // 
            this.APPVersion.AutoSize = true;
            this.APPVersion.Location = new System.Drawing.Point(34, 97);
            this.APPVersion.Name = "APPVersion";
            this.APPVersion.TabIndex = 6;
            this.APPVersion.Text = "APP 版本：--";
            // 
            // versionSelect
            // 
            this.versionSelect.AutoSize = true;
            this.versionSelect.Location = new System.Drawing.Point(34, 125);
            this.versionSelect.Name = "versionSelect";
            this.versionSelect.TabIndex = 7;
            this.versionSelect.Text = "所选固件型号：--";
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(12, 156);
            this.label60.Name = "label60";
            this.label60.TabIndex = 8;
            this.label60.Text = "升级进度";
            // 
            // APPUpdateProgressBar
            // 
            this.APPUpdateProgressBar.Location = new System.Drawing.Point(12, 178);
            this.APPUpdateProgressBar.Name = "APPUpdateProgressBar";
            this.APPUpdateProgressBar.Size = new System.Drawing.Size(276, 22);
            this.APPUpdateProgressBar.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Location = new System.Drawing.Point(12, 210);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 10;
            // 
            // upload
            // 
            this.upload.AutoSize = true;
            this.upload.Location = new System.Drawing.Point(34, 211);
            this.upload.Name = "upload";
            this.upload.TabIndex = 11;
            this.upload.Text = "发送";
            // 
            // TxProgressBar
            // 
            this.TxProgressBar.Location = new System.Drawing.Point(76, 208);
            this.TxProgressBar.Name = "TxProgressBar";
            this.TxProgressBar.Size = new System.Drawing.Size(212, 18);
            this.TxProgressBar.TabIndex = 12;
            // 
            // pictureBox2
            // 
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Location = new System.Drawing.Point(12, 238);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 13;
            // 
            // download
            // 
            this.download.AutoSize = true;
            this.download.Location = new System.Drawing.Point(34, 239);
            this.download.Name = "download";
            this.download.TabIndex = 14;
            this.download.Text = "接收";
            // 
            // RxProgressBar
            // 
            this.RxProgressBar.Location = new System.Drawing.Point(76, 236);
            this.RxProgressBar.Name = "RxProgressBar";
            this.RxProgressBar.Size = new System.Drawing.Size(212, 18);
            this.RxProgressBar.TabIndex = 15;
            // 
            // textBox_receive
            // 
            this.textBox_receive.BackColor = System.Drawing.Color.White;
            this.textBox_receive.Location = new System.Drawing.Point(316, 8);
            this.textBox_receive.Name = "textBox_receive";
            this.textBox_receive.Size = new System.Drawing.Size(948, 500);
            this.textBox_receive.TabIndex = 4;
            this.textBox_receive.Text = "";
            // 
            // TX_box
            // 
            this.TX_box.Location = new System.Drawing.Point(316, 516);
            this.TX_box.Name = "TX_box";
            this.TX_box.Size = new System.Drawing.Size(812, 120);
            this.TX_box.TabIndex = 5;
            this.TX_box.Text = "";
            // 
            // SendText
            // 
            this.SendText.Location = new System.Drawing.Point(1136, 516);
            this.SendText.Name = "SendText";
            this.SendText.Size = new System.Drawing.Size(128, 40);
            this.SendText.TabIndex = 6;
            this.SendText.Text = "发送";
            this.SendText.Click += new System.EventHandler(this.SendText_Click);
            // 
            // radioButtonASCII
            // 
            this.radioButtonASCII.TextOff = "文本发送";
            this.radioButtonASCII.TextON = "HEX发送";
            this.radioButtonASCII.UseVisualStyleBackColor = true;
            this.radioButtonASCII.Location = new System.Drawing.Point(1136, 566);
            this.radioButtonASCII.Name = "radioButtonASCII";
            this.radioButtonASCII.Size = new System.Drawing.Size(128, 26);
            this.radioButtonASCII.TabIndex = 7;
            // 
            // lan_TB
            // 
            this.lan_TB.TextOff = "中文";
            this.lan_TB.TextON = "English";
            this.lan_TB.UseVisualStyleBackColor = true;
            this.lan_TB.Location = new System.Drawing.Point(1136, 606);
            this.lan_TB.Name = "lan_TB";
            this.lan_TB.Size = new System.Drawing.Size(128, 26);
            this.lan_TB.TabIndex = 8;
            this.lan_TB.CheckedChanged += new System.EventHandler(this.lan_TB_CheckedChanged);
            // 
            // Version
            // 
            this.Version.AutoSize = true;
            this.Version.Location = new System.Drawing.Point(316, 648);
            this.Version.Name = "Version";
            this.Version.TabIndex = 9;
            this.Version.Text = "调试助手 V1.6.8.5";
            this.Version.Click += new System.EventHandler(this.Version_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label15);
            this.groupBox7.Controls.Add(this.POLE);
            this.groupBox7.Controls.Add(this.label14);
            this.groupBox7.Controls.Add(this.GearRatio);
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.ESC_ID);
            this.groupBox7.Controls.Add(this.label17);
            this.groupBox7.Controls.Add(this.MST_ID);
            this.groupBox7.Controls.Add(this.label18);
            this.groupBox7.Controls.Add(this.CANTIMEOUT);
            this.groupBox7.Controls.Add(this.label30);
            this.groupBox7.Controls.Add(this.UV_Value);
            this.groupBox7.Controls.Add(this.label92);
            this.groupBox7.Controls.Add(this.label31);
            this.groupBox7.Controls.Add(this.OV_Value);
            this.groupBox7.Controls.Add(this.label93);
            this.groupBox7.Controls.Add(this.label28);
            this.groupBox7.Controls.Add(this.OT_Value);
            this.groupBox7.Controls.Add(this.label94);
            this.groupBox7.Controls.Add(this.label25);
            this.groupBox7.Controls.Add(this.OC_Value);
            this.groupBox7.Controls.Add(this.label95);
            this.groupBox7.Controls.Add(this.label29);
            this.groupBox7.Controls.Add(this.MAX_SPD);
            this.groupBox7.Controls.Add(this.label96);
            this.groupBox7.Controls.Add(this.label19);
            this.groupBox7.Controls.Add(this.ACC_SPEED);
            this.groupBox7.Controls.Add(this.label97);
            this.groupBox7.Controls.Add(this.label23);
            this.groupBox7.Controls.Add(this.DEC_SPEED);
            this.groupBox7.Controls.Add(this.label98);
            this.groupBox7.Controls.Add(this.label99);
            this.groupBox7.Controls.Add(this.button3);
            this.groupBox7.Controls.Add(this.button4);
            this.groupBox7.Location = new System.Drawing.Point(8, 6);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(300, 424);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.Text = "驱动参数";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 28);
            this.label15.Name = "label15";
            this.label15.TabIndex = 0;
            this.label15.Text = "极对数:";
            // 
            // POLE
            // 
            this.POLE.Location = new System.Drawing.Point(104, 24);
            this.POLE.Name = "POLE";
            this.POLE.Size = new System.Drawing.Size(120, 23);
            this.POLE.TabIndex = 1;
            this.POLE.Text = "";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 56);
            this.label14.Name = "label14";
            this.label14.TabIndex = 2;
            this.label14.Text = "减速比:";
            // 
            // GearRatio
            // 
            this.GearRatio.Location = new System.Drawing.Point(104, 52);
            this.GearRatio.Name = "GearRatio";
            this.GearRatio.Size = new System.Drawing.Size(120, 23);
            this.GearRatio.TabIndex = 3;
            this.GearRatio.Text = "";
            this.GearRatio.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 84);
            this.label16.Name = "label16";
            this.label16.TabIndex = 4;
            this.label16.Text = "CAN ID:";
            // 
            // ESC_ID
            // 
            this.ESC_ID.Location = new System.Drawing.Point(104, 80);
            this.ESC_ID.Name = "ESC_ID";
            this.ESC_ID.Size = new System.Drawing.Size(120, 23);
            this.ESC_ID.TabIndex = 5;
            this.ESC_ID.Text = "";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(12, 112);
            this.label17.Name = "label17";
            this.label17.TabIndex = 6;
            this.label17.Text = "Master ID:";
            // 
            // MST_ID
            // 
            this.MST_ID.Location = new System.Drawing.Point(104, 108);
            this.MST_ID.Name = "MST_ID";
            this.MST_ID.Size = new System.Drawing.Size(120, 23);
            this.MST_ID.TabIndex = 7;
            this.MST_ID.Text = "";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(12, 140);
            this.label18.Name = "label18";
            this.label18.TabIndex = 8;
            this.label18.Text = "超时:";
            // 
            // CANTIMEOUT
            // 
            this.CANTIMEOUT.Location = new System.Drawing.Point(104, 136);
            this.CANTIMEOUT.Name = "CANTIMEOUT";
            this.CANTIMEOUT.Size = new System.Drawing.Size(120, 23);
            this.CANTIMEOUT.TabIndex = 9;
            this.CANTIMEOUT.Text = "";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(12, 168);
            this.label30.Name = "label30";
            this.label30.TabIndex = 10;
            this.label30.Text = "欠压:";
            // 
            // UV_Value
            // 
            this.UV_Value.Location = new System.Drawing.Point(104, 164);
            this.UV_Value.Name = "UV_Value";
            this.UV_Value.Size = new System.Drawing.Size(120, 23);
            this.UV_Value.TabIndex = 11;
            this.UV_Value.Text = "";
            this.UV_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label92
            // 
            this.label92.AutoSize = true;
            this.label92.Location = new System.Drawing.Point(230, 168);
            this.label92.Name = "label92";
            this.label92.TabIndex = 12;
            this.label92.Text = "V";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(12, 196);
            this.label31.Name = "label31";
            this.label31.TabIndex = 13;
            this.label31.Text = "过压:";
            // 
            // OV_Value
            // 
            this.OV_Value.Location = new System.Drawing.Point(104, 192);
            this.OV_Value.Name = "OV_Value";
            this.OV_Value.Size = new System.Drawing.Size(120, 23);
            this.OV_Value.TabIndex = 14;
            this.OV_Value.Text = "";
            this.OV_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label93
            // 
            this.label93.AutoSize = true;
            this.label93.Location = new System.Drawing.Point(230, 196);
            this.label93.Name = "label93";
            this.label93.TabIndex = 15;
            this.label93.Text = "V";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(12, 224);
            this.label28.Name = "label28";
            this.label28.TabIndex = 16;
            this.label28.Text = "过温:";
            // 
            // OT_Value
            // 
            this.OT_Value.Location = new System.Drawing.Point(104, 220);
            this.OT_Value.Name = "OT_Value";
            this.OT_Value.Size = new System.Drawing.Size(120, 23);
            this.OT_Value.TabIndex = 17;
            this.OT_Value.Text = "";
            this.OT_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label94
            // 
            this.label94.AutoSize = true;
            this.label94.Location = new System.Drawing.Point(230, 224);
            this.label94.Name = "label94";
            this.label94.TabIndex = 18;
            this.label94.Text = "℃";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(12, 252);
            this.label25.Name = "label25";
            this.label25.TabIndex = 19;
            this.label25.Text = "限流t:";
            // 
            // OC_Value
            // 
            this.OC_Value.Location = new System.Drawing.Point(104, 248);
            this.OC_Value.Name = "OC_Value";
            this.OC_Value.Size = new System.Drawing.Size(120, 23);
            this.OC_Value.TabIndex = 20;
            this.OC_Value.Text = "";
            this.OC_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label95
            // 
            this.label95.AutoSize = true;
            this.label95.Location = new System.Drawing.Point(230, 252);
            this.label95.Name = "label95";
            this.label95.TabIndex = 21;
            this.label95.Text = "A";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(12, 280);
            this.label29.Name = "label29";
            this.label29.TabIndex = 22;
            this.label29.Text = "限速:";
            // 
            // MAX_SPD
            // 
            this.MAX_SPD.Location = new System.Drawing.Point(104, 276);
            this.MAX_SPD.Name = "MAX_SPD";
            this.MAX_SPD.Size = new System.Drawing.Size(120, 23);
            this.MAX_SPD.TabIndex = 23;
            this.MAX_SPD.Text = "";
            this.MAX_SPD.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label96
            // 
            this.label96.AutoSize = true;
            this.label96.Location = new System.Drawing.Point(230, 280);
            this.label96.Name = "label96";
            this.label96.TabIndex = 24;
            this.label96.Text = "rad/s";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 308);
            this.label19.Name = "label19";
            this.label19.TabIndex = 25;
            this.label19.Text = "加速度:";
            // 
            // ACC_SPEED
            // 
            this.ACC_SPEED.Location = new System.Drawing.Point(104, 304);
            this.ACC_SPEED.Name = "ACC_SPEED";
            this.ACC_SPEED.Size = new System.Drawing.Size(120, 23);
            this.ACC_SPEED.TabIndex = 26;
            this.ACC_SPEED.Text = "";
            this.ACC_SPEED.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label97
            // 
            this.label97.AutoSize = true;
            this.label97.Location = new System.Drawing.Point(230, 308);
            this.label97.Name = "label97";
            this.label97.TabIndex = 27;
            this.label97.Text = "rad/s²";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 336);
            this.label23.Name = "label23";
            this.label23.TabIndex = 28;
            this.label23.Text = "减速度:";
            // 
            // DEC_SPEED
            // 
            this.DEC_SPEED.Location = new System.Drawing.Point(104, 332);
            this.DEC_SPEED.Name = "DEC_SPEED";
            this.DEC_SPEED.Size = new System.Drawing.Size(120, 23);
            this.DEC_SPEED.TabIndex = 29;
            this.DEC_SPEED.Text = "";
            this.DEC_SPEED.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label98
            // 
            this.label98.AutoSize = true;
            this.label98.Location = new System.Drawing.Point(230, 336);
            this.label98.Name = "label98";
            this.label98.TabIndex = 30;
            this.label98.Text = "rad/s²";
            // 
            // label99
            // 
            this.label99.AutoSize = true;
            this.label99.Location = new System.Drawing.Point(230, 84);
            this.label99.Name = "label99";
            this.label99.TabIndex = 31;
            this.label99.Text = "HEX";
            // 
            // button3
            // 
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Location = new System.Drawing.Point(12, 370);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(120, 34);
            this.button3.TabIndex = 32;
            this.button3.Text = "读取";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Location = new System.Drawing.Point(150, 370);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(120, 34);
            this.button4.TabIndex = 33;
            this.button4.Text = "写入";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label22);
            this.groupBox9.Controls.Add(this.CtrMode);
            this.groupBox9.Controls.Add(this.label21);
            this.groupBox9.Controls.Add(this.I_BW);
            this.groupBox9.Controls.Add(this.label100);
            this.groupBox9.Controls.Add(this.label20);
            this.groupBox9.Controls.Add(this.KP_ASR);
            this.groupBox9.Controls.Add(this.label24);
            this.groupBox9.Controls.Add(this.KI_ASR);
            this.groupBox9.Controls.Add(this.label32);
            this.groupBox9.Controls.Add(this.KP_APR);
            this.groupBox9.Controls.Add(this.label33);
            this.groupBox9.Controls.Add(this.KI_APR);
            this.groupBox9.Controls.Add(this.label127);
            this.groupBox9.Controls.Add(this.V_BW);
            this.groupBox9.Controls.Add(this.label128);
            this.groupBox9.Controls.Add(this.IQ_cl);
            this.groupBox9.Controls.Add(this.label125);
            this.groupBox9.Controls.Add(this.VL_cl);
            this.groupBox9.Controls.Add(this.label132);
            this.groupBox9.Controls.Add(this.can_br);
            this.groupBox9.Controls.Add(this.label105);
            this.groupBox9.Controls.Add(this.sub_ver);
            this.groupBox9.Controls.Add(this.button8);
            this.groupBox9.Controls.Add(this.button11);
            this.groupBox9.Controls.Add(this.TF_PM_KP);
            this.groupBox9.Location = new System.Drawing.Point(316, 6);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(300, 424);
            this.groupBox9.TabIndex = 1;
            this.groupBox9.Text = "控制设置";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 28);
            this.label22.Name = "label22";
            this.label22.TabIndex = 0;
            this.label22.Text = "控制模式:";
            // 
            // CtrMode
            // 
            this.CtrMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CtrMode.FormattingEnabled = true;
            this.CtrMode.Items.AddRange(new object[] {
            "1:MIT模式",
            "2:位置速度模式",
            "3:速度模式",
            "4:PVT模式"});
            this.CtrMode.Location = new System.Drawing.Point(104, 24);
            this.CtrMode.Name = "CtrMode";
            this.CtrMode.Size = new System.Drawing.Size(180, 23);
            this.CtrMode.TabIndex = 1;
            this.CtrMode.SelectedIndex = 0;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(12, 56);
            this.label21.Name = "label21";
            this.label21.TabIndex = 2;
            this.label21.Text = "电流带宽:";
            // 
            // I_BW
            // 
            this.I_BW.Location = new System.Drawing.Point(104, 52);
            this.I_BW.Name = "I_BW";
            this.I_BW.Size = new System.Drawing.Size(120, 23);
            this.I_BW.TabIndex = 3;
            this.I_BW.Text = "";
            this.I_BW.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label100
            // 
            this.label100.AutoSize = true;
            this.label100.Location = new System.Drawing.Point(230, 56);
            this.label100.Name = "label100";
            this.label100.TabIndex = 4;
            this.label100.Text = "Hz";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(12, 84);
            this.label20.Name = "label20";
            this.label20.TabIndex = 5;
            this.label20.Text = "速度 KP:";
            // 
            // KP_ASR
            // 
            this.KP_ASR.Location = new System.Drawing.Point(104, 80);
            this.KP_ASR.Name = "KP_ASR";
            this.KP_ASR.Size = new System.Drawing.Size(120, 23);
            this.KP_ASR.TabIndex = 6;
            this.KP_ASR.Text = "";
            this.KP_ASR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(12, 112);
            this.label24.Name = "label24";
            this.label24.TabIndex = 7;
            this.label24.Text = "速度 KI:";
            // 
            // KI_ASR
            // 
            this.KI_ASR.Location = new System.Drawing.Point(104, 108);
            this.KI_ASR.Name = "KI_ASR";
            this.KI_ASR.Size = new System.Drawing.Size(120, 23);
            this.KI_ASR.TabIndex = 8;
            this.KI_ASR.Text = "";
            this.KI_ASR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(12, 140);
            this.label32.Name = "label32";
            this.label32.TabIndex = 9;
            this.label32.Text = "位置 KP:";
            // 
            // KP_APR
            // 
            this.KP_APR.Location = new System.Drawing.Point(104, 136);
            this.KP_APR.Name = "KP_APR";
            this.KP_APR.Size = new System.Drawing.Size(120, 23);
            this.KP_APR.TabIndex = 10;
            this.KP_APR.Text = "";
            this.KP_APR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(12, 168);
            this.label33.Name = "label33";
            this.label33.TabIndex = 11;
            this.label33.Text = "位置 KI:";
            // 
            // KI_APR
            // 
            this.KI_APR.Location = new System.Drawing.Point(104, 164);
            this.KI_APR.Name = "KI_APR";
            this.KI_APR.Size = new System.Drawing.Size(120, 23);
            this.KI_APR.TabIndex = 12;
            this.KI_APR.Text = "";
            this.KI_APR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label127
            // 
            this.label127.AutoSize = true;
            this.label127.Location = new System.Drawing.Point(12, 196);
            this.label127.Name = "label127";
            this.label127.TabIndex = 13;
            this.label127.Text = "速度带宽:";
            // 
            // V_BW
            // 
            this.V_BW.Location = new System.Drawing.Point(104, 192);
            this.V_BW.Name = "V_BW";
            this.V_BW.Size = new System.Drawing.Size(120, 23);
            this.V_BW.TabIndex = 14;
            this.V_BW.Text = "";
            this.V_BW.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label128
            // 
            this.label128.AutoSize = true;
            this.label128.Location = new System.Drawing.Point(12, 224);
            this.label128.Name = "label128";
            this.label128.TabIndex = 15;
            this.label128.Text = "电流限幅:";
            // 
            // IQ_cl
            // 
            this.IQ_cl.Location = new System.Drawing.Point(104, 220);
            this.IQ_cl.Name = "IQ_cl";
            this.IQ_cl.Size = new System.Drawing.Size(120, 23);
            this.IQ_cl.TabIndex = 16;
            this.IQ_cl.Text = "";
            this.IQ_cl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label125
            // 
            this.label125.AutoSize = true;
            this.label125.Location = new System.Drawing.Point(12, 252);
            this.label125.Name = "label125";
            this.label125.TabIndex = 17;
            this.label125.Text = "速度限幅:";
            // 
            // VL_cl
            // 
            this.VL_cl.Location = new System.Drawing.Point(104, 248);
            this.VL_cl.Name = "VL_cl";
            this.VL_cl.Size = new System.Drawing.Size(120, 23);
            this.VL_cl.TabIndex = 18;
            this.VL_cl.Text = "";
            this.VL_cl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label132
            // 
            this.label132.AutoSize = true;
            this.label132.Location = new System.Drawing.Point(12, 280);
            this.label132.Name = "label132";
            this.label132.TabIndex = 19;
            this.label132.Text = "CAN波特率:";
            // 
            // can_br
            // 
            this.can_br.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.can_br.FormattingEnabled = true;
            this.can_br.Items.AddRange(new object[] {
            "125K",
            "200K",
            "250K",
            "500K",
            "1M"});
            this.can_br.Location = new System.Drawing.Point(104, 276);
            this.can_br.Name = "can_br";
            this.can_br.Size = new System.Drawing.Size(120, 23);
            this.can_br.TabIndex = 20;
            // SelectedIndex 即写入设备的 CAN 波特率代码
            this.can_br.SelectedIndex = 4;
            // 
            // label105
            // 
            this.label105.AutoSize = true;
            this.label105.Location = new System.Drawing.Point(12, 308);
            this.label105.Name = "label105";
            this.label105.TabIndex = 21;
            this.label105.Text = "子版本:";
            // 
            // sub_ver
            // 
            this.sub_ver.Location = new System.Drawing.Point(104, 304);
            this.sub_ver.Name = "sub_ver";
            this.sub_ver.Size = new System.Drawing.Size(120, 23);
            this.sub_ver.TabIndex = 22;
            this.sub_ver.Text = "";
            // 
            // button8
            // 
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Location = new System.Drawing.Point(12, 370);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(84, 34);
            this.button8.TabIndex = 23;
            this.button8.Text = "读取";
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // button11
            // 
            this.button11.UseVisualStyleBackColor = true;
            this.button11.Location = new System.Drawing.Point(104, 370);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(84, 34);
            this.button11.TabIndex = 24;
            this.button11.Text = "暂存";
            this.button11.Click += new System.EventHandler(this.button11_Click);
            // 
            // TF_PM_KP
            // 
            this.TF_PM_KP.Location = new System.Drawing.Point(196, 370);
            this.TF_PM_KP.Name = "TF_PM_KP";
            this.TF_PM_KP.Size = new System.Drawing.Size(92, 34);
            this.TF_PM_KP.TabIndex = 25;
            this.TF_PM_KP.Text = "计算KP";
            this.TF_PM_KP.Visible = false;
            this.TF_PM_KP.Click += new System.EventHandler(this.TF_PM_KP_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.MPPhaseResistance);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.MPPhaseInductance);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.MPFluxLinkage);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.MPDamp);
            this.groupBox2.Controls.Add(this.label62);
            this.groupBox2.Controls.Add(this.MPInertia);
            this.groupBox2.Controls.Add(this.readMPButton);
            this.groupBox2.Controls.Add(this.MPreCalculateButton);
            this.groupBox2.Location = new System.Drawing.Point(624, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(320, 214);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.Text = "电机参数";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 28);
            this.label10.Name = "label10";
            this.label10.TabIndex = 0;
            this.label10.Text = "相电阻(R):";
            // 
            // MPPhaseResistance
            // 
            this.MPPhaseResistance.Location = new System.Drawing.Point(104, 24);
            this.MPPhaseResistance.Name = "MPPhaseResistance";
            this.MPPhaseResistance.Size = new System.Drawing.Size(180, 23);
            this.MPPhaseResistance.TabIndex = 1;
            this.MPPhaseResistance.Text = "";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(12, 56);
            this.label11.Name = "label11";
            this.label11.TabIndex = 2;
            this.label11.Text = "相电感(L):";
            // 
            // MPPhaseInductance
            // 
            this.MPPhaseInductance.Location = new System.Drawing.Point(104, 52);
            this.MPPhaseInductance.Name = "MPPhaseInductance";
            this.MPPhaseInductance.Size = new System.Drawing.Size(180, 23);
            this.MPPhaseInductance.TabIndex = 3;
            this.MPPhaseInductance.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 84);
            this.label12.Name = "label12";
            this.label12.TabIndex = 4;
            this.label12.Text = "磁 链(λ):";
            // 
            // MPFluxLinkage
            // 
            this.MPFluxLinkage.Location = new System.Drawing.Point(104, 80);
            this.MPFluxLinkage.Name = "MPFluxLinkage";
            this.MPFluxLinkage.Size = new System.Drawing.Size(180, 23);
            this.MPFluxLinkage.TabIndex = 5;
            this.MPFluxLinkage.Text = "";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 112);
            this.label13.Name = "label13";
            this.label13.TabIndex = 6;
            this.label13.Text = "粘滞系数:";
            // 
            // MPDamp
            // 
            this.MPDamp.Location = new System.Drawing.Point(104, 108);
            this.MPDamp.Name = "MPDamp";
            this.MPDamp.Size = new System.Drawing.Size(180, 23);
            this.MPDamp.TabIndex = 7;
            this.MPDamp.Text = "";
            this.MPDamp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.Location = new System.Drawing.Point(12, 140);
            this.label62.Name = "label62";
            this.label62.TabIndex = 8;
            this.label62.Text = "转动惯量:";
            // 
            // MPInertia
            // 
            this.MPInertia.Location = new System.Drawing.Point(104, 136);
            this.MPInertia.Name = "MPInertia";
            this.MPInertia.Size = new System.Drawing.Size(180, 23);
            this.MPInertia.TabIndex = 9;
            this.MPInertia.Text = "";
            // 
            // readMPButton
            // 
            this.readMPButton.UseVisualStyleBackColor = true;
            this.readMPButton.Location = new System.Drawing.Point(12, 168);
            this.readMPButton.Name = "readMPButton";
            this.readMPButton.Size = new System.Drawing.Size(130, 34);
            this.readMPButton.TabIndex = 10;
            this.readMPButton.Text = "读取";
            this.readMPButton.Click += new System.EventHandler(this.readMPButton_Click);
            // 
            // MPreCalculateButton
            // 
            this.MPreCalculateButton.UseVisualStyleBackColor = true;
            this.MPreCalculateButton.Location = new System.Drawing.Point(170, 168);
            this.MPreCalculateButton.Name = "MPreCalculateButton";
            this.MPreCalculateButton.Size = new System.Drawing.Size(130, 34);
            this.MPreCalculateButton.TabIndex = 11;
            this.MPreCalculateButton.Text = "参数标定";
            this.MPreCalculateButton.Click += new System.EventHandler(this.MPreCalculateButton_Click);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.label47);
            this.groupBox10.Controls.Add(this.PMAX_Value);
            this.groupBox10.Controls.Add(this.label27);
            this.groupBox10.Controls.Add(this.label69);
            this.groupBox10.Controls.Add(this.VMAX_Value);
            this.groupBox10.Controls.Add(this.label46);
            this.groupBox10.Controls.Add(this.label48);
            this.groupBox10.Controls.Add(this.TMAX_Value);
            this.groupBox10.Controls.Add(this.label49);
            this.groupBox10.Controls.Add(this.label26);
            this.groupBox10.Controls.Add(this.KT_OUT_Value);
            this.groupBox10.Controls.Add(this.label61);
            this.groupBox10.Controls.Add(this.GREF_Value);
            this.groupBox10.Controls.Add(this.label63);
            this.groupBox10.Controls.Add(this.GREF_Value2);
            this.groupBox10.Location = new System.Drawing.Point(624, 226);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(320, 204);
            this.groupBox10.TabIndex = 3;
            this.groupBox10.Text = "控制幅值";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(12, 26);
            this.label47.Name = "label47";
            this.label47.TabIndex = 0;
            this.label47.Text = "位置:";
            // 
            // PMAX_Value
            // 
            this.PMAX_Value.Location = new System.Drawing.Point(104, 22);
            this.PMAX_Value.Name = "PMAX_Value";
            this.PMAX_Value.Size = new System.Drawing.Size(140, 23);
            this.PMAX_Value.TabIndex = 1;
            this.PMAX_Value.Text = "";
            this.PMAX_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(250, 26);
            this.label27.Name = "label27";
            this.label27.TabIndex = 2;
            this.label27.Text = "rad";
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Location = new System.Drawing.Point(12, 54);
            this.label69.Name = "label69";
            this.label69.TabIndex = 3;
            this.label69.Text = "转速";
            // 
            // VMAX_Value
            // 
            this.VMAX_Value.Location = new System.Drawing.Point(104, 50);
            this.VMAX_Value.Name = "VMAX_Value";
            this.VMAX_Value.Size = new System.Drawing.Size(140, 23);
            this.VMAX_Value.TabIndex = 4;
            this.VMAX_Value.Text = "";
            this.VMAX_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(250, 54);
            this.label46.Name = "label46";
            this.label46.TabIndex = 5;
            this.label46.Text = "rad/s";
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(12, 82);
            this.label48.Name = "label48";
            this.label48.TabIndex = 6;
            this.label48.Text = "扭矩:";
            // 
            // TMAX_Value
            // 
            this.TMAX_Value.Location = new System.Drawing.Point(104, 78);
            this.TMAX_Value.Name = "TMAX_Value";
            this.TMAX_Value.Size = new System.Drawing.Size(140, 23);
            this.TMAX_Value.TabIndex = 7;
            this.TMAX_Value.Text = "";
            this.TMAX_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(250, 82);
            this.label49.Name = "label49";
            this.label49.TabIndex = 8;
            this.label49.Text = "N·m";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(12, 110);
            this.label26.Name = "label26";
            this.label26.TabIndex = 9;
            this.label26.Text = "KT:";
            // 
            // KT_OUT_Value
            // 
            this.KT_OUT_Value.Location = new System.Drawing.Point(104, 106);
            this.KT_OUT_Value.Name = "KT_OUT_Value";
            this.KT_OUT_Value.Size = new System.Drawing.Size(140, 23);
            this.KT_OUT_Value.TabIndex = 10;
            this.KT_OUT_Value.Text = "";
            this.KT_OUT_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(12, 138);
            this.label61.Name = "label61";
            this.label61.TabIndex = 11;
            this.label61.Text = "齿轮系数:";
            // 
            // GREF_Value
            // 
            this.GREF_Value.Location = new System.Drawing.Point(104, 134);
            this.GREF_Value.Name = "GREF_Value";
            this.GREF_Value.Size = new System.Drawing.Size(140, 23);
            this.GREF_Value.TabIndex = 12;
            this.GREF_Value.Text = "";
            this.GREF_Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(12, 166);
            this.label63.Name = "label63";
            this.label63.TabIndex = 13;
            this.label63.Text = "阻尼因子";
            // 
            // GREF_Value2
            // 
            this.GREF_Value2.Location = new System.Drawing.Point(104, 162);
            this.GREF_Value2.Name = "GREF_Value2";
            this.GREF_Value2.Size = new System.Drawing.Size(140, 23);
            this.GREF_Value2.TabIndex = 14;
            this.GREF_Value2.Text = "";
            this.GREF_Value2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label107);
            this.groupBox8.Controls.Add(this.CommOptBut);
            this.groupBox8.Controls.Add(this.canidLabel);
            this.groupBox8.Controls.Add(this.UPDATE_CANID_TB);
            this.groupBox8.Controls.Add(this.ReadAllParam);
            this.groupBox8.Controls.Add(this.CAN_ReadAllParam);
            this.groupBox8.Controls.Add(this.WriteAllParam);
            this.groupBox8.Controls.Add(this.CAN_WriteAllParam);
            this.groupBox8.Controls.Add(this.button6);
            this.groupBox8.Controls.Add(this.button5);
            this.groupBox8.Controls.Add(this.label108);
            this.groupBox8.Controls.Add(this.label109);
            this.groupBox8.Location = new System.Drawing.Point(952, 6);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(312, 424);
            this.groupBox8.TabIndex = 4;
            this.groupBox8.Text = "参数读写";
            // 
            // label107
            // 
            this.label107.AutoSize = true;
            this.label107.Location = new System.Drawing.Point(12, 32);
            this.label107.Name = "label107";
            this.label107.TabIndex = 0;
            this.label107.Text = "通讯方式:";
            // 
            // CommOptBut
            // 
            this.CommOptBut.TextOff = "串口";
            this.CommOptBut.TextON = "CAN";
            this.CommOptBut.UseVisualStyleBackColor = true;
            this.CommOptBut.Location = new System.Drawing.Point(104, 28);
            this.CommOptBut.Name = "CommOptBut";
            this.CommOptBut.Size = new System.Drawing.Size(90, 26);
            this.CommOptBut.TabIndex = 1;
            this.CommOptBut.CheckedChanged += new System.EventHandler(this.CommOptBut_CheckedChanged);
            // 
            // canidLabel
            // 
            this.canidLabel.AutoSize = true;
            this.canidLabel.Visible = false;
            this.canidLabel.Location = new System.Drawing.Point(12, 70);
            this.canidLabel.Name = "canidLabel";
            this.canidLabel.TabIndex = 2;
            this.canidLabel.Text = "CAN ID:";
            // 
            // UPDATE_CANID_TB
            // 
            this.UPDATE_CANID_TB.Visible = false;
            this.UPDATE_CANID_TB.Location = new System.Drawing.Point(104, 66);
            this.UPDATE_CANID_TB.Name = "UPDATE_CANID_TB";
            this.UPDATE_CANID_TB.Size = new System.Drawing.Size(120, 23);
            this.UPDATE_CANID_TB.TabIndex = 3;
            this.UPDATE_CANID_TB.Text = "";
            this.UPDATE_CANID_TB.TextChanged += new System.EventHandler(this.UPDATE_CANID_TB_TextChanged);
            // 
            // ReadAllParam
            // 
            this.ReadAllParam.Location = new System.Drawing.Point(12, 108);
            this.ReadAllParam.Name = "ReadAllParam";
            this.ReadAllParam.Size = new System.Drawing.Size(136, 38);
            this.ReadAllParam.TabIndex = 4;
            this.ReadAllParam.Text = "读参数";
            this.ReadAllParam.Click += new System.EventHandler(this.ReadAllParam_Click);
            // 
            // CAN_ReadAllParam
            // 
            this.CAN_ReadAllParam.Location = new System.Drawing.Point(12, 108);
            this.CAN_ReadAllParam.Name = "CAN_ReadAllParam";
            this.CAN_ReadAllParam.Size = new System.Drawing.Size(136, 38);
            this.CAN_ReadAllParam.TabIndex = 5;
            this.CAN_ReadAllParam.Text = "读参数";
            this.CAN_ReadAllParam.Click += new System.EventHandler(this.CAN_ReadAllParam_Click);
            // 
            // WriteAllParam
            // 
            this.WriteAllParam.Location = new System.Drawing.Point(160, 108);
            this.WriteAllParam.Name = "WriteAllParam";
            this.WriteAllParam.Size = new System.Drawing.Size(136, 38);
            this.WriteAllParam.TabIndex = 6;
            this.WriteAllParam.Text = "写参数";
            this.WriteAllParam.Click += new System.EventHandler(this.WriteAllParam_Click);
            // 
            // CAN_WriteAllParam
            // 
            this.CAN_WriteAllParam.Location = new System.Drawing.Point(160, 108);
            this.CAN_WriteAllParam.Name = "CAN_WriteAllParam";
            this.CAN_WriteAllParam.Size = new System.Drawing.Size(136, 38);
            this.CAN_WriteAllParam.TabIndex = 7;
            this.CAN_WriteAllParam.Text = "写参数";
            this.CAN_WriteAllParam.Click += new System.EventHandler(this.CAN_WriteAllParam_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(12, 158);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(136, 38);
            this.button6.TabIndex = 8;
            this.button6.Text = "参数导出";
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(160, 158);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(136, 38);
            this.button5.TabIndex = 9;
            this.button5.Text = "参数导入";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // label108
            // 
            this.label108.AutoSize = true;
            this.label108.Location = new System.Drawing.Point(12, 214);
            this.label108.Name = "label108";
            this.label108.TabIndex = 10;
            this.label108.Text = "读写参数前请先打开串口。";
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.Location = new System.Drawing.Point(12, 240);
            this.label109.Name = "label109";
            this.label109.TabIndex = 11;
            this.label109.Text = "CAN 方式读写时需填写目标 CAN ID。";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.ctrlmode1);
            this.groupBox4.Controls.Add(this.ctrlmode2);
            this.groupBox4.Controls.Add(this.ctrlmode3);
            this.groupBox4.Controls.Add(this.ctrlmode4);
            this.groupBox4.Controls.Add(this.ctrlmode5);
            this.groupBox4.Location = new System.Drawing.Point(8, 436);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(1256, 330);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.Text = "电机模式";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 24);
            this.label9.Name = "label9";
            this.label9.TabIndex = 0;
            this.label9.Text = "控制模式框图（读取参数后按控制模式显示）";
            // 
            // ctrlmode1
            // 
            this.ctrlmode1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlmode1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ctrlmode1.TabStop = false;
            this.ctrlmode1.Location = new System.Drawing.Point(12, 48);
            this.ctrlmode1.Name = "ctrlmode1";
            this.ctrlmode1.Size = new System.Drawing.Size(1230, 270);
            this.ctrlmode1.TabIndex = 1;
            // 
            // ctrlmode2
            // 
            this.ctrlmode2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlmode2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ctrlmode2.TabStop = false;
            this.ctrlmode2.Visible = false;
            this.ctrlmode2.Location = new System.Drawing.Point(12, 48);
            this.ctrlmode2.Name = "ctrlmode2";
            this.ctrlmode2.Size = new System.Drawing.Size(1230, 270);
            this.ctrlmode2.TabIndex = 2;
            // 
            // ctrlmode3
            // 
            this.ctrlmode3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlmode3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ctrlmode3.TabStop = false;
            this.ctrlmode3.Visible = false;
            this.ctrlmode3.Location = new System.Drawing.Point(12, 48);
            this.ctrlmode3.Name = "ctrlmode3";
            this.ctrlmode3.Size = new System.Drawing.Size(1230, 270);
            this.ctrlmode3.TabIndex = 3;
            // 
            // ctrlmode4
            // 
            this.ctrlmode4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlmode4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ctrlmode4.TabStop = false;
            this.ctrlmode4.Visible = false;
            this.ctrlmode4.Location = new System.Drawing.Point(12, 48);
            this.ctrlmode4.Name = "ctrlmode4";
            this.ctrlmode4.Size = new System.Drawing.Size(1230, 270);
            this.ctrlmode4.TabIndex = 4;
            // 
            // ctrlmode5
            // 
            this.ctrlmode5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlmode5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ctrlmode5.TabStop = false;
            this.ctrlmode5.Visible = false;
            this.ctrlmode5.Location = new System.Drawing.Point(12, 48);
            this.ctrlmode5.Name = "ctrlmode5";
            this.ctrlmode5.Size = new System.Drawing.Size(1230, 270);
            this.ctrlmode5.TabIndex = 5;
            // 
            // zGraph1Panel
            // 
            this.zGraph1Panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zGraph1Panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zGraph1Panel.Location = new System.Drawing.Point(8, 8);
            this.zGraph1Panel.Name = "zGraph1Panel";
            this.zGraph1Panel.Size = new System.Drawing.Size(1256, 712);
            this.zGraph1Panel.TabIndex = 0;
            // 
            // zGraph1
            // 
            this.zGraph1.Visible = false;
            this.zGraph1.Location = new System.Drawing.Point(8, 8);
            this.zGraph1.Name = "zGraph1";
            this.zGraph1.Size = new System.Drawing.Size(1256, 712);
            this.zGraph1.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.Location = new System.Drawing.Point(8, 734);
            this.label3.Name = "label3";
            this.label3.TabIndex = 2;
            this.label3.Text = "校准进度";
            // 
            // calibrateProgressBar
            // 
            this.calibrateProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.calibrateProgressBar.Location = new System.Drawing.Point(80, 730);
            this.calibrateProgressBar.Name = "calibrateProgressBar";
            this.calibrateProgressBar.Size = new System.Drawing.Size(1184, 24);
            this.calibrateProgressBar.TabIndex = 3;
            // 
            // tabControlEx1
            // 
            this.tabControlEx1.Controls.Add(this.tabPage6);
            this.tabControlEx1.Controls.Add(this.tabPage7);
            this.tabControlEx1.Controls.Add(this.tabPage8);
            this.tabControlEx1.Controls.Add(this.tabPage9);
            this.tabControlEx1.Location = new System.Drawing.Point(8, 6);
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.Size = new System.Drawing.Size(512, 300);
            this.tabControlEx1.TabIndex = 0;
            this.tabControlEx1.SelectedIndex = 0;
            this.tabControlEx1.SelectedIndexChanged += new System.EventHandler(this.tabControlEx1_SelectedIndexChanged);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.groupBox12);
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.UseVisualStyleBackColor = true;
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(504, 274);
            this.tabPage6.TabIndex = 0;
            this.tabPage6.Text = "MIT";
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.groupBox16);
            this.tabPage7.Controls.Add(this.label84);
            this.tabPage7.Controls.Add(this.label78);
            this.tabPage7.Controls.Add(this.P_PMIN);
            this.tabPage7.Controls.Add(this.P_PMAX);
            this.tabPage7.Controls.Add(this.label79);
            this.tabPage7.Controls.Add(this.P_VMIN);
            this.tabPage7.Controls.Add(this.P_VMAX);
            this.tabPage7.Controls.Add(this.label82);
            this.tabPage7.Controls.Add(this.P_TMIN);
            this.tabPage7.Controls.Add(this.P_TMAX);
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.UseVisualStyleBackColor = true;
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Size = new System.Drawing.Size(504, 274);
            this.tabPage7.TabIndex = 1;
            this.tabPage7.Text = "位置";
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.groupBox17);
            this.tabPage8.Controls.Add(this.label86);
            this.tabPage8.Controls.Add(this.label88);
            this.tabPage8.Controls.Add(this.V_PMIN);
            this.tabPage8.Controls.Add(this.V_PMAX);
            this.tabPage8.Controls.Add(this.label90);
            this.tabPage8.Controls.Add(this.V_VMIN);
            this.tabPage8.Controls.Add(this.V_VMAX);
            this.tabPage8.Controls.Add(this.label91);
            this.tabPage8.Controls.Add(this.V_TMIN);
            this.tabPage8.Controls.Add(this.V_TMAX);
            this.tabPage8.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage8.UseVisualStyleBackColor = true;
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Size = new System.Drawing.Size(504, 274);
            this.tabPage8.TabIndex = 2;
            this.tabPage8.Text = "速度";
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.groupBox19);
            this.tabPage9.Controls.Add(this.label121);
            this.tabPage9.Controls.Add(this.label110);
            this.tabPage9.Controls.Add(this.PVT_PMIN);
            this.tabPage9.Controls.Add(this.PVT_PMAX);
            this.tabPage9.Controls.Add(this.label117);
            this.tabPage9.Controls.Add(this.PVT_VMIN);
            this.tabPage9.Controls.Add(this.PVT_VMAX);
            this.tabPage9.Controls.Add(this.label118);
            this.tabPage9.Controls.Add(this.PVT_IMIN);
            this.tabPage9.Controls.Add(this.PVT_IMAX);
            this.tabPage9.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage9.UseVisualStyleBackColor = true;
            this.tabPage9.Location = new System.Drawing.Point(4, 22);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Size = new System.Drawing.Size(504, 274);
            this.tabPage9.TabIndex = 3;
            this.tabPage9.Text = "PVT";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.label34);
            this.groupBox12.Controls.Add(this.PMIN);
            this.groupBox12.Controls.Add(this.MIT_ScrollBar_pos);
            this.groupBox12.Controls.Add(this.PMAX);
            this.groupBox12.Controls.Add(this.MIT_pos);
            this.groupBox12.Controls.Add(this.label39);
            this.groupBox12.Controls.Add(this.label35);
            this.groupBox12.Controls.Add(this.VMIN);
            this.groupBox12.Controls.Add(this.MIT_ScrollBar_vel);
            this.groupBox12.Controls.Add(this.VMAX);
            this.groupBox12.Controls.Add(this.MIT_vel);
            this.groupBox12.Controls.Add(this.label40);
            this.groupBox12.Controls.Add(this.label36);
            this.groupBox12.Controls.Add(this.KPMIN);
            this.groupBox12.Controls.Add(this.MIT_ScrollBar_kp);
            this.groupBox12.Controls.Add(this.KPMAX);
            this.groupBox12.Controls.Add(this.MIT_KP);
            this.groupBox12.Controls.Add(this.label41);
            this.groupBox12.Controls.Add(this.label37);
            this.groupBox12.Controls.Add(this.KDMIN);
            this.groupBox12.Controls.Add(this.MIT_ScrollBar_kd);
            this.groupBox12.Controls.Add(this.KDMAX);
            this.groupBox12.Controls.Add(this.MIT_KD);
            this.groupBox12.Controls.Add(this.label42);
            this.groupBox12.Controls.Add(this.label38);
            this.groupBox12.Controls.Add(this.TMIN);
            this.groupBox12.Controls.Add(this.MIT_ScrollBar_tor);
            this.groupBox12.Controls.Add(this.TMAX);
            this.groupBox12.Controls.Add(this.MIT_tor);
            this.groupBox12.Controls.Add(this.label43);
            this.groupBox12.Location = new System.Drawing.Point(6, 4);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(492, 262);
            this.groupBox12.TabIndex = 0;
            this.groupBox12.Text = "控制参数";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(8, 32);
            this.label34.Name = "label34";
            this.label34.TabIndex = 0;
            this.label34.Text = "位置:";
            // 
            // PMIN
            // 
            this.PMIN.Location = new System.Drawing.Point(52, 28);
            this.PMIN.Name = "PMIN";
            this.PMIN.Size = new System.Drawing.Size(60, 23);
            this.PMIN.TabIndex = 1;
            this.PMIN.Text = "-12.5";
            this.PMIN.TextChanged += new System.EventHandler(this.PMIN_TextChanged);
            this.PMIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_ScrollBar_pos
            // 
            this.MIT_ScrollBar_pos.L_DocSize = 100F;
            this.MIT_ScrollBar_pos.L_PageSize = 10F;
            this.MIT_ScrollBar_pos.Location = new System.Drawing.Point(118, 28);
            this.MIT_ScrollBar_pos.Name = "MIT_ScrollBar_pos";
            this.MIT_ScrollBar_pos.Size = new System.Drawing.Size(168, 22);
            this.MIT_ScrollBar_pos.TabIndex = 2;
            this.MIT_ScrollBar_pos.L_ShowPosition = 45F;
            this.MIT_ScrollBar_pos.L_Scroll += new System.EventHandler<IAP_Download_USART.LScrollEventArgs>(this.P_scrollBar_Change);
            this.MIT_ScrollBar_pos.MouseUp += new System.Windows.Forms.MouseEventHandler(this.P_scrollBar_Change);
            // 
            // PMAX
            // 
            this.PMAX.Location = new System.Drawing.Point(292, 28);
            this.PMAX.Name = "PMAX";
            this.PMAX.Size = new System.Drawing.Size(60, 23);
            this.PMAX.TabIndex = 3;
            this.PMAX.Text = "12.5";
            this.PMAX.TextChanged += new System.EventHandler(this.PMAX_TextChanged);
            this.PMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_pos
            // 
            this.MIT_pos.Location = new System.Drawing.Point(358, 28);
            this.MIT_pos.Name = "MIT_pos";
            this.MIT_pos.Size = new System.Drawing.Size(62, 23);
            this.MIT_pos.TabIndex = 4;
            this.MIT_pos.Text = "0";
            this.MIT_pos.TextChanged += new System.EventHandler(this.P_Value_scrollBar_Change);
            this.MIT_pos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MIT_POS_TextBoxFloat_KeyPress);
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(424, 32);
            this.label39.Name = "label39";
            this.label39.TabIndex = 5;
            this.label39.Text = "rad";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(8, 78);
            this.label35.Name = "label35";
            this.label35.TabIndex = 6;
            this.label35.Text = "速度:";
            // 
            // VMIN
            // 
            this.VMIN.Location = new System.Drawing.Point(52, 74);
            this.VMIN.Name = "VMIN";
            this.VMIN.Size = new System.Drawing.Size(60, 23);
            this.VMIN.TabIndex = 7;
            this.VMIN.Text = "-30";
            this.VMIN.TextChanged += new System.EventHandler(this.VMIN_TextChanged);
            this.VMIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_ScrollBar_vel
            // 
            this.MIT_ScrollBar_vel.L_DocSize = 100F;
            this.MIT_ScrollBar_vel.L_PageSize = 10F;
            this.MIT_ScrollBar_vel.Location = new System.Drawing.Point(118, 74);
            this.MIT_ScrollBar_vel.Name = "MIT_ScrollBar_vel";
            this.MIT_ScrollBar_vel.Size = new System.Drawing.Size(168, 22);
            this.MIT_ScrollBar_vel.TabIndex = 8;
            this.MIT_ScrollBar_vel.L_ShowPosition = 45F;
            this.MIT_ScrollBar_vel.L_Scroll += new System.EventHandler<IAP_Download_USART.LScrollEventArgs>(this.V_scrollBar_Change);
            this.MIT_ScrollBar_vel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.V_scrollBar_Change);
            // 
            // VMAX
            // 
            this.VMAX.Location = new System.Drawing.Point(292, 74);
            this.VMAX.Name = "VMAX";
            this.VMAX.Size = new System.Drawing.Size(60, 23);
            this.VMAX.TabIndex = 9;
            this.VMAX.Text = "30";
            this.VMAX.TextChanged += new System.EventHandler(this.VMAX_TextChanged);
            this.VMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_vel
            // 
            this.MIT_vel.Location = new System.Drawing.Point(358, 74);
            this.MIT_vel.Name = "MIT_vel";
            this.MIT_vel.Size = new System.Drawing.Size(62, 23);
            this.MIT_vel.TabIndex = 10;
            this.MIT_vel.Text = "0";
            this.MIT_vel.TextChanged += new System.EventHandler(this.V_Value_scrollBar_Change);
            this.MIT_vel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MIT_VEL_TextBoxFloat_KeyPress);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(424, 78);
            this.label40.Name = "label40";
            this.label40.TabIndex = 11;
            this.label40.Text = "rad/s";
            this.label40.Click += new System.EventHandler(this.label40_Click);
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(8, 124);
            this.label36.Name = "label36";
            this.label36.TabIndex = 12;
            this.label36.Text = "KP:";
            // 
            // KPMIN
            // 
            this.KPMIN.Location = new System.Drawing.Point(52, 120);
            this.KPMIN.Name = "KPMIN";
            this.KPMIN.Size = new System.Drawing.Size(60, 23);
            this.KPMIN.TabIndex = 13;
            this.KPMIN.Text = "0";
            this.KPMIN.TextChanged += new System.EventHandler(this.KPMIN_TextChanged);
            this.KPMIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_ScrollBar_kp
            // 
            this.MIT_ScrollBar_kp.L_DocSize = 100F;
            this.MIT_ScrollBar_kp.L_PageSize = 10F;
            this.MIT_ScrollBar_kp.Location = new System.Drawing.Point(118, 120);
            this.MIT_ScrollBar_kp.Name = "MIT_ScrollBar_kp";
            this.MIT_ScrollBar_kp.Size = new System.Drawing.Size(168, 22);
            this.MIT_ScrollBar_kp.TabIndex = 14;
            this.MIT_ScrollBar_kp.L_ShowPosition = 0F;
            this.MIT_ScrollBar_kp.L_Scroll += new System.EventHandler<IAP_Download_USART.LScrollEventArgs>(this.KP_scrollBar_Change);
            this.MIT_ScrollBar_kp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KP_scrollBar_Change);
            // 
            // KPMAX
            // 
            this.KPMAX.Location = new System.Drawing.Point(292, 120);
            this.KPMAX.Name = "KPMAX";
            this.KPMAX.Size = new System.Drawing.Size(60, 23);
            this.KPMAX.TabIndex = 15;
            this.KPMAX.Text = "500";
            this.KPMAX.TextChanged += new System.EventHandler(this.KPMAX_TextChanged);
            this.KPMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_KP
            // 
            this.MIT_KP.Location = new System.Drawing.Point(358, 120);
            this.MIT_KP.Name = "MIT_KP";
            this.MIT_KP.Size = new System.Drawing.Size(62, 23);
            this.MIT_KP.TabIndex = 16;
            this.MIT_KP.Text = "0";
            this.MIT_KP.TextChanged += new System.EventHandler(this.MIT_KP_TextChanged);
            this.MIT_KP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MIT_KP_TextBoxFloat_KeyPress);
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(424, 124);
            this.label41.Name = "label41";
            this.label41.TabIndex = 17;
            this.label41.Text = "N·m/rad";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(8, 170);
            this.label37.Name = "label37";
            this.label37.TabIndex = 18;
            this.label37.Text = "KD:";
            // 
            // KDMIN
            // 
            this.KDMIN.Location = new System.Drawing.Point(52, 166);
            this.KDMIN.Name = "KDMIN";
            this.KDMIN.Size = new System.Drawing.Size(60, 23);
            this.KDMIN.TabIndex = 19;
            this.KDMIN.Text = "0";
            this.KDMIN.TextChanged += new System.EventHandler(this.KDMIN_TextChanged);
            this.KDMIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_ScrollBar_kd
            // 
            this.MIT_ScrollBar_kd.L_DocSize = 100F;
            this.MIT_ScrollBar_kd.L_PageSize = 10F;
            this.MIT_ScrollBar_kd.Location = new System.Drawing.Point(118, 166);
            this.MIT_ScrollBar_kd.Name = "MIT_ScrollBar_kd";
            this.MIT_ScrollBar_kd.Size = new System.Drawing.Size(168, 22);
            this.MIT_ScrollBar_kd.TabIndex = 20;
            this.MIT_ScrollBar_kd.L_ShowPosition = 0F;
            this.MIT_ScrollBar_kd.L_Scroll += new System.EventHandler<IAP_Download_USART.LScrollEventArgs>(this.KD_scrollBar_Change);
            this.MIT_ScrollBar_kd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KD_scrollBar_Change);
            // 
            // KDMAX
            // 
            this.KDMAX.Location = new System.Drawing.Point(292, 166);
            this.KDMAX.Name = "KDMAX";
            this.KDMAX.Size = new System.Drawing.Size(60, 23);
            this.KDMAX.TabIndex = 21;
            this.KDMAX.Text = "5";
            this.KDMAX.TextChanged += new System.EventHandler(this.KDMAX_TextChanged);
            this.KDMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_KD
            // 
            this.MIT_KD.Location = new System.Drawing.Point(358, 166);
            this.MIT_KD.Name = "MIT_KD";
            this.MIT_KD.Size = new System.Drawing.Size(62, 23);
            this.MIT_KD.TabIndex = 22;
            this.MIT_KD.Text = "0";
            this.MIT_KD.TextChanged += new System.EventHandler(this.MIT_KD_TextChanged);
            this.MIT_KD.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MIT_KD_TextBoxFloat_KeyPress);
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(424, 170);
            this.label42.Name = "label42";
            this.label42.TabIndex = 23;
            this.label42.Text = "N·m·s/rad";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(8, 216);
            this.label38.Name = "label38";
            this.label38.TabIndex = 24;
            this.label38.Text = "转矩:";
            // 
            // TMIN
            // 
            this.TMIN.Location = new System.Drawing.Point(52, 212);
            this.TMIN.Name = "TMIN";
            this.TMIN.Size = new System.Drawing.Size(60, 23);
            this.TMIN.TabIndex = 25;
            this.TMIN.Text = "-10";
            this.TMIN.TextChanged += new System.EventHandler(this.TMIN_TextChanged);
            this.TMIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_ScrollBar_tor
            // 
            this.MIT_ScrollBar_tor.L_DocSize = 100F;
            this.MIT_ScrollBar_tor.L_PageSize = 10F;
            this.MIT_ScrollBar_tor.Location = new System.Drawing.Point(118, 212);
            this.MIT_ScrollBar_tor.Name = "MIT_ScrollBar_tor";
            this.MIT_ScrollBar_tor.Size = new System.Drawing.Size(168, 22);
            this.MIT_ScrollBar_tor.TabIndex = 26;
            this.MIT_ScrollBar_tor.L_ShowPosition = 45F;
            this.MIT_ScrollBar_tor.L_Scroll += new System.EventHandler<IAP_Download_USART.LScrollEventArgs>(this.TOR_scrollBar_Change);
            this.MIT_ScrollBar_tor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TOR_scrollBar_Change);
            // 
            // TMAX
            // 
            this.TMAX.Location = new System.Drawing.Point(292, 212);
            this.TMAX.Name = "TMAX";
            this.TMAX.Size = new System.Drawing.Size(60, 23);
            this.TMAX.TabIndex = 27;
            this.TMAX.Text = "10";
            this.TMAX.TextChanged += new System.EventHandler(this.TMAX_TextChanged);
            this.TMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // MIT_tor
            // 
            this.MIT_tor.Location = new System.Drawing.Point(358, 212);
            this.MIT_tor.Name = "MIT_tor";
            this.MIT_tor.Size = new System.Drawing.Size(62, 23);
            this.MIT_tor.TabIndex = 28;
            this.MIT_tor.Text = "0";
            this.MIT_tor.TextChanged += new System.EventHandler(this.MIT_tor_TextChanged);
            this.MIT_tor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MIT_T_TextBoxFloat_KeyPress);
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(424, 216);
            this.label43.Name = "label43";
            this.label43.TabIndex = 29;
            this.label43.Text = "N·m";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.label83);
            this.groupBox16.Controls.Add(this.POSMODE_POS);
            this.groupBox16.Controls.Add(this.label73);
            this.groupBox16.Controls.Add(this.label77);
            this.groupBox16.Controls.Add(this.POSMODE_VEL);
            this.groupBox16.Controls.Add(this.label65);
            this.groupBox16.Controls.Add(this.label74);
            this.groupBox16.Controls.Add(this.POSMODE_VEL_RPM);
            this.groupBox16.Controls.Add(this.label75);
            this.groupBox16.Location = new System.Drawing.Point(6, 4);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(492, 112);
            this.groupBox16.TabIndex = 0;
            this.groupBox16.Text = "位置";
            // 
            // label83
            // 
            this.label83.AutoSize = true;
            this.label83.Location = new System.Drawing.Point(12, 30);
            this.label83.Name = "label83";
            this.label83.TabIndex = 0;
            this.label83.Text = "位置:";
            // 
            // POSMODE_POS
            // 
            this.POSMODE_POS.Location = new System.Drawing.Point(70, 26);
            this.POSMODE_POS.Name = "POSMODE_POS";
            this.POSMODE_POS.Size = new System.Drawing.Size(100, 23);
            this.POSMODE_POS.TabIndex = 1;
            this.POSMODE_POS.Text = "0";
            this.POSMODE_POS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label73
            // 
            this.label73.AutoSize = true;
            this.label73.Location = new System.Drawing.Point(176, 30);
            this.label73.Name = "label73";
            this.label73.TabIndex = 2;
            this.label73.Text = "rad";
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Location = new System.Drawing.Point(12, 66);
            this.label77.Name = "label77";
            this.label77.TabIndex = 3;
            this.label77.Text = "速度:";
            // 
            // POSMODE_VEL
            // 
            this.POSMODE_VEL.Location = new System.Drawing.Point(70, 62);
            this.POSMODE_VEL.Name = "POSMODE_VEL";
            this.POSMODE_VEL.Size = new System.Drawing.Size(100, 23);
            this.POSMODE_VEL.TabIndex = 4;
            this.POSMODE_VEL.Text = "1";
            this.POSMODE_VEL.TextChanged += new System.EventHandler(this.POSMODE_VEL_TextChanged);
            this.POSMODE_VEL.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label65
            // 
            this.label65.AutoSize = true;
            this.label65.Location = new System.Drawing.Point(176, 66);
            this.label65.Name = "label65";
            this.label65.TabIndex = 5;
            this.label65.Text = "rad/s";
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.Location = new System.Drawing.Point(240, 66);
            this.label74.Name = "label74";
            this.label74.TabIndex = 6;
            this.label74.Text = "转速";
            // 
            // POSMODE_VEL_RPM
            // 
            this.POSMODE_VEL_RPM.AutoSize = true;
            this.POSMODE_VEL_RPM.Location = new System.Drawing.Point(284, 66);
            this.POSMODE_VEL_RPM.Name = "POSMODE_VEL_RPM";
            this.POSMODE_VEL_RPM.TabIndex = 7;
            this.POSMODE_VEL_RPM.Text = "9.5493";
            // 
            // label75
            // 
            this.label75.AutoSize = true;
            this.label75.Location = new System.Drawing.Point(360, 66);
            this.label75.Name = "label75";
            this.label75.TabIndex = 8;
            this.label75.Text = "RPM";
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.label64);
            this.groupBox17.Controls.Add(this.VELMODE_VEL);
            this.groupBox17.Controls.Add(this.label81);
            this.groupBox17.Controls.Add(this.label72);
            this.groupBox17.Controls.Add(this.VELMODE_VEL_RPM);
            this.groupBox17.Controls.Add(this.label85);
            this.groupBox17.Location = new System.Drawing.Point(6, 4);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(492, 112);
            this.groupBox17.TabIndex = 0;
            this.groupBox17.Text = "控制参数";
            // 
            // label64
            // 
            this.label64.AutoSize = true;
            this.label64.Location = new System.Drawing.Point(12, 30);
            this.label64.Name = "label64";
            this.label64.TabIndex = 0;
            this.label64.Text = "速度:";
            // 
            // VELMODE_VEL
            // 
            this.VELMODE_VEL.Location = new System.Drawing.Point(70, 26);
            this.VELMODE_VEL.Name = "VELMODE_VEL";
            this.VELMODE_VEL.Size = new System.Drawing.Size(100, 23);
            this.VELMODE_VEL.TabIndex = 1;
            this.VELMODE_VEL.Text = "1";
            this.VELMODE_VEL.TextChanged += new System.EventHandler(this.VELMODE_VEL_TextChanged);
            this.VELMODE_VEL.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label81
            // 
            this.label81.AutoSize = true;
            this.label81.Location = new System.Drawing.Point(176, 30);
            this.label81.Name = "label81";
            this.label81.TabIndex = 2;
            this.label81.Text = "rad/s";
            // 
            // label72
            // 
            this.label72.AutoSize = true;
            this.label72.Location = new System.Drawing.Point(12, 66);
            this.label72.Name = "label72";
            this.label72.TabIndex = 3;
            this.label72.Text = "转速";
            // 
            // VELMODE_VEL_RPM
            // 
            this.VELMODE_VEL_RPM.AutoSize = true;
            this.VELMODE_VEL_RPM.Location = new System.Drawing.Point(70, 66);
            this.VELMODE_VEL_RPM.Name = "VELMODE_VEL_RPM";
            this.VELMODE_VEL_RPM.TabIndex = 4;
            this.VELMODE_VEL_RPM.Text = "9.5493";
            // 
            // label85
            // 
            this.label85.AutoSize = true;
            this.label85.Location = new System.Drawing.Point(176, 66);
            this.label85.Name = "label85";
            this.label85.TabIndex = 5;
            this.label85.Text = "RPM";
            // 
            // label84
            // 
            this.label84.AutoSize = true;
            this.label84.Location = new System.Drawing.Point(12, 124);
            this.label84.Name = "label84";
            this.label84.TabIndex = 1;
            this.label84.Text = "控制幅值（读取参数后更新）";
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.Location = new System.Drawing.Point(12, 152);
            this.label78.Name = "label78";
            this.label78.TabIndex = 2;
            this.label78.Text = "位置范围:";
            // 
            // P_PMIN
            // 
            this.P_PMIN.ReadOnly = true;
            this.P_PMIN.Location = new System.Drawing.Point(90, 148);
            this.P_PMIN.Name = "P_PMIN";
            this.P_PMIN.Size = new System.Drawing.Size(80, 23);
            this.P_PMIN.TabIndex = 3;
            this.P_PMIN.Text = "-12.5";
            // 
            // P_PMAX
            // 
            this.P_PMAX.ReadOnly = true;
            this.P_PMAX.Location = new System.Drawing.Point(190, 148);
            this.P_PMAX.Name = "P_PMAX";
            this.P_PMAX.Size = new System.Drawing.Size(80, 23);
            this.P_PMAX.TabIndex = 4;
            this.P_PMAX.Text = "12.5";
            // 
            // label79
            // 
            this.label79.AutoSize = true;
            this.label79.Location = new System.Drawing.Point(12, 182);
            this.label79.Name = "label79";
            this.label79.TabIndex = 5;
            this.label79.Text = "速度范围:";
            // 
            // P_VMIN
            // 
            this.P_VMIN.ReadOnly = true;
            this.P_VMIN.Location = new System.Drawing.Point(90, 178);
            this.P_VMIN.Name = "P_VMIN";
            this.P_VMIN.Size = new System.Drawing.Size(80, 23);
            this.P_VMIN.TabIndex = 6;
            this.P_VMIN.Text = "-30";
            // 
            // P_VMAX
            // 
            this.P_VMAX.ReadOnly = true;
            this.P_VMAX.Location = new System.Drawing.Point(190, 178);
            this.P_VMAX.Name = "P_VMAX";
            this.P_VMAX.Size = new System.Drawing.Size(80, 23);
            this.P_VMAX.TabIndex = 7;
            this.P_VMAX.Text = "30";
            // 
            // label82
            // 
            this.label82.AutoSize = true;
            this.label82.Location = new System.Drawing.Point(12, 212);
            this.label82.Name = "label82";
            this.label82.TabIndex = 8;
            this.label82.Text = "扭矩范围:";
            // 
            // P_TMIN
            // 
            this.P_TMIN.ReadOnly = true;
            this.P_TMIN.Location = new System.Drawing.Point(90, 208);
            this.P_TMIN.Name = "P_TMIN";
            this.P_TMIN.Size = new System.Drawing.Size(80, 23);
            this.P_TMIN.TabIndex = 9;
            this.P_TMIN.Text = "-10";
            // 
            // P_TMAX
            // 
            this.P_TMAX.ReadOnly = true;
            this.P_TMAX.Location = new System.Drawing.Point(190, 208);
            this.P_TMAX.Name = "P_TMAX";
            this.P_TMAX.Size = new System.Drawing.Size(80, 23);
            this.P_TMAX.TabIndex = 10;
            this.P_TMAX.Text = "10";
            // 
            // label86
            // 
            this.label86.AutoSize = true;
            this.label86.Location = new System.Drawing.Point(12, 124);
            this.label86.Name = "label86";
            this.label86.TabIndex = 1;
            this.label86.Text = "控制幅值（读取参数后更新）";
            // 
            // label88
            // 
            this.label88.AutoSize = true;
            this.label88.Location = new System.Drawing.Point(12, 152);
            this.label88.Name = "label88";
            this.label88.TabIndex = 2;
            this.label88.Text = "位置范围:";
            // 
            // V_PMIN
            // 
            this.V_PMIN.ReadOnly = true;
            this.V_PMIN.Location = new System.Drawing.Point(90, 148);
            this.V_PMIN.Name = "V_PMIN";
            this.V_PMIN.Size = new System.Drawing.Size(80, 23);
            this.V_PMIN.TabIndex = 3;
            this.V_PMIN.Text = "-12.5";
            // 
            // V_PMAX
            // 
            this.V_PMAX.ReadOnly = true;
            this.V_PMAX.Location = new System.Drawing.Point(190, 148);
            this.V_PMAX.Name = "V_PMAX";
            this.V_PMAX.Size = new System.Drawing.Size(80, 23);
            this.V_PMAX.TabIndex = 4;
            this.V_PMAX.Text = "12.5";
            // 
            // label90
            // 
            this.label90.AutoSize = true;
            this.label90.Location = new System.Drawing.Point(12, 182);
            this.label90.Name = "label90";
            this.label90.TabIndex = 5;
            this.label90.Text = "速度范围:";
            // 
            // V_VMIN
            // 
            this.V_VMIN.ReadOnly = true;
            this.V_VMIN.Location = new System.Drawing.Point(90, 178);
            this.V_VMIN.Name = "V_VMIN";
            this.V_VMIN.Size = new System.Drawing.Size(80, 23);
            this.V_VMIN.TabIndex = 6;
            this.V_VMIN.Text = "-30";
            // 
            // V_VMAX
            // 
            this.V_VMAX.ReadOnly = true;
            this.V_VMAX.Location = new System.Drawing.Point(190, 178);
            this.V_VMAX.Name = "V_VMAX";
            this.V_VMAX.Size = new System.Drawing.Size(80, 23);
            this.V_VMAX.TabIndex = 7;
            this.V_VMAX.Text = "30";
            // 
            // label91
            // 
            this.label91.AutoSize = true;
            this.label91.Location = new System.Drawing.Point(12, 212);
            this.label91.Name = "label91";
            this.label91.TabIndex = 8;
            this.label91.Text = "扭矩范围:";
            // 
            // V_TMIN
            // 
            this.V_TMIN.ReadOnly = true;
            this.V_TMIN.Location = new System.Drawing.Point(90, 208);
            this.V_TMIN.Name = "V_TMIN";
            this.V_TMIN.Size = new System.Drawing.Size(80, 23);
            this.V_TMIN.TabIndex = 9;
            this.V_TMIN.Text = "-10";
            // 
            // V_TMAX
            // 
            this.V_TMAX.ReadOnly = true;
            this.V_TMAX.Location = new System.Drawing.Point(190, 208);
            this.V_TMAX.Name = "V_TMAX";
            this.V_TMAX.Size = new System.Drawing.Size(80, 23);
            this.V_TMAX.TabIndex = 10;
            this.V_TMAX.Text = "10";
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.label89);
            this.groupBox19.Controls.Add(this.PVT_pos);
            this.groupBox19.Controls.Add(this.label119);
            this.groupBox19.Controls.Add(this.label80);
            this.groupBox19.Controls.Add(this.PVT_vel);
            this.groupBox19.Controls.Add(this.label126);
            this.groupBox19.Controls.Add(this.label76);
            this.groupBox19.Controls.Add(this.PVT_i);
            this.groupBox19.Controls.Add(this.label120);
            this.groupBox19.Location = new System.Drawing.Point(6, 4);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(492, 112);
            this.groupBox19.TabIndex = 0;
            this.groupBox19.Text = "控制参数";
            // 
            // label89
            // 
            this.label89.AutoSize = true;
            this.label89.Location = new System.Drawing.Point(12, 26);
            this.label89.Name = "label89";
            this.label89.TabIndex = 0;
            this.label89.Text = "位置";
            // 
            // PVT_pos
            // 
            this.PVT_pos.Location = new System.Drawing.Point(70, 22);
            this.PVT_pos.Name = "PVT_pos";
            this.PVT_pos.Size = new System.Drawing.Size(100, 23);
            this.PVT_pos.TabIndex = 1;
            this.PVT_pos.Text = "0";
            this.PVT_pos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label119
            // 
            this.label119.AutoSize = true;
            this.label119.Location = new System.Drawing.Point(176, 26);
            this.label119.Name = "label119";
            this.label119.TabIndex = 2;
            this.label119.Text = "rad";
            // 
            // label80
            // 
            this.label80.AutoSize = true;
            this.label80.Location = new System.Drawing.Point(12, 54);
            this.label80.Name = "label80";
            this.label80.TabIndex = 3;
            this.label80.Text = "速度";
            // 
            // PVT_vel
            // 
            this.PVT_vel.Location = new System.Drawing.Point(70, 50);
            this.PVT_vel.Name = "PVT_vel";
            this.PVT_vel.Size = new System.Drawing.Size(100, 23);
            this.PVT_vel.TabIndex = 4;
            this.PVT_vel.Text = "10";
            this.PVT_vel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label126
            // 
            this.label126.AutoSize = true;
            this.label126.Location = new System.Drawing.Point(176, 54);
            this.label126.Name = "label126";
            this.label126.TabIndex = 5;
            this.label126.Text = "rad/s";
            // 
            // label76
            // 
            this.label76.AutoSize = true;
            this.label76.Location = new System.Drawing.Point(12, 82);
            this.label76.Name = "label76";
            this.label76.TabIndex = 6;
            this.label76.Text = "扭矩";
            // 
            // PVT_i
            // 
            this.PVT_i.Location = new System.Drawing.Point(70, 78);
            this.PVT_i.Name = "PVT_i";
            this.PVT_i.Size = new System.Drawing.Size(100, 23);
            this.PVT_i.TabIndex = 7;
            this.PVT_i.Text = "0.5";
            this.PVT_i.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label120
            // 
            this.label120.AutoSize = true;
            this.label120.Location = new System.Drawing.Point(176, 82);
            this.label120.Name = "label120";
            this.label120.TabIndex = 8;
            this.label120.Text = "A";
            // 
            // label121
            // 
            this.label121.AutoSize = true;
            this.label121.Location = new System.Drawing.Point(12, 124);
            this.label121.Name = "label121";
            this.label121.TabIndex = 1;
            this.label121.Text = "控制幅值（读取参数后更新）";
            // 
            // label110
            // 
            this.label110.AutoSize = true;
            this.label110.Location = new System.Drawing.Point(12, 152);
            this.label110.Name = "label110";
            this.label110.TabIndex = 2;
            this.label110.Text = "位置范围:";
            // 
            // PVT_PMIN
            // 
            this.PVT_PMIN.ReadOnly = true;
            this.PVT_PMIN.Location = new System.Drawing.Point(90, 148);
            this.PVT_PMIN.Name = "PVT_PMIN";
            this.PVT_PMIN.Size = new System.Drawing.Size(80, 23);
            this.PVT_PMIN.TabIndex = 3;
            this.PVT_PMIN.Text = "-12.5";
            // 
            // PVT_PMAX
            // 
            this.PVT_PMAX.ReadOnly = true;
            this.PVT_PMAX.Location = new System.Drawing.Point(190, 148);
            this.PVT_PMAX.Name = "PVT_PMAX";
            this.PVT_PMAX.Size = new System.Drawing.Size(80, 23);
            this.PVT_PMAX.TabIndex = 4;
            this.PVT_PMAX.Text = "12.5";
            // 
            // label117
            // 
            this.label117.AutoSize = true;
            this.label117.Location = new System.Drawing.Point(12, 182);
            this.label117.Name = "label117";
            this.label117.TabIndex = 5;
            this.label117.Text = "速度范围:";
            // 
            // PVT_VMIN
            // 
            this.PVT_VMIN.ReadOnly = true;
            this.PVT_VMIN.Location = new System.Drawing.Point(90, 178);
            this.PVT_VMIN.Name = "PVT_VMIN";
            this.PVT_VMIN.Size = new System.Drawing.Size(80, 23);
            this.PVT_VMIN.TabIndex = 6;
            this.PVT_VMIN.Text = "-30";
            // 
            // PVT_VMAX
            // 
            this.PVT_VMAX.ReadOnly = true;
            this.PVT_VMAX.Location = new System.Drawing.Point(190, 178);
            this.PVT_VMAX.Name = "PVT_VMAX";
            this.PVT_VMAX.Size = new System.Drawing.Size(80, 23);
            this.PVT_VMAX.TabIndex = 7;
            this.PVT_VMAX.Text = "30";
            // 
            // label118
            // 
            this.label118.AutoSize = true;
            this.label118.Location = new System.Drawing.Point(12, 212);
            this.label118.Name = "label118";
            this.label118.TabIndex = 8;
            this.label118.Text = "电流范围:";
            // 
            // PVT_IMIN
            // 
            this.PVT_IMIN.ReadOnly = true;
            this.PVT_IMIN.Location = new System.Drawing.Point(90, 208);
            this.PVT_IMIN.Name = "PVT_IMIN";
            this.PVT_IMIN.Size = new System.Drawing.Size(80, 23);
            this.PVT_IMIN.TabIndex = 9;
            this.PVT_IMIN.Text = "0";
            // 
            // PVT_IMAX
            // 
            this.PVT_IMAX.ReadOnly = true;
            this.PVT_IMAX.Location = new System.Drawing.Point(190, 208);
            this.PVT_IMAX.Name = "PVT_IMAX";
            this.PVT_IMAX.Size = new System.Drawing.Size(80, 23);
            this.PVT_IMAX.TabIndex = 10;
            this.PVT_IMAX.Text = "1";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.label50);
            this.groupBox13.Controls.Add(this.CAN_DataDisplay);
            this.groupBox13.Controls.Add(this.UpdateData);
            this.groupBox13.Controls.Add(this.ClearBt);
            this.groupBox13.Controls.Add(this.CANSend);
            this.groupBox13.Controls.Add(this.label45);
            this.groupBox13.Controls.Add(this.SendInterval);
            this.groupBox13.Controls.Add(this.SendCAN);
            this.groupBox13.Location = new System.Drawing.Point(8, 312);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(512, 94);
            this.groupBox13.TabIndex = 1;
            this.groupBox13.Text = "CAN发送";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(10, 28);
            this.label50.Name = "label50";
            this.label50.TabIndex = 0;
            this.label50.Text = "CAN数据帧";
            // 
            // CAN_DataDisplay
            // 
            this.CAN_DataDisplay.ReadOnly = true;
            this.CAN_DataDisplay.Location = new System.Drawing.Point(84, 24);
            this.CAN_DataDisplay.Name = "CAN_DataDisplay";
            this.CAN_DataDisplay.Size = new System.Drawing.Size(262, 23);
            this.CAN_DataDisplay.TabIndex = 1;
            this.CAN_DataDisplay.Text = "";
            // 
            // UpdateData
            // 
            this.UpdateData.UseVisualStyleBackColor = true;
            this.UpdateData.Location = new System.Drawing.Point(354, 22);
            this.UpdateData.Name = "UpdateData";
            this.UpdateData.Size = new System.Drawing.Size(70, 28);
            this.UpdateData.TabIndex = 2;
            this.UpdateData.Text = "更新";
            this.UpdateData.Click += new System.EventHandler(this.UpdateData_Click);
            // 
            // ClearBt
            // 
            this.ClearBt.UseVisualStyleBackColor = true;
            this.ClearBt.Location = new System.Drawing.Point(432, 22);
            this.ClearBt.Name = "ClearBt";
            this.ClearBt.Size = new System.Drawing.Size(70, 28);
            this.ClearBt.TabIndex = 3;
            this.ClearBt.Text = "清除";
            // 
            // CANSend
            // 
            this.CANSend.AutoSize = true;
            this.CANSend.UseVisualStyleBackColor = true;
            this.CANSend.Location = new System.Drawing.Point(10, 60);
            this.CANSend.Name = "CANSend";
            this.CANSend.TabIndex = 4;
            this.CANSend.Text = "定时发送：";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(120, 62);
            this.label45.Name = "label45";
            this.label45.TabIndex = 5;
            this.label45.Text = "间隔(ms):";
            // 
            // SendInterval
            // 
            this.SendInterval.FormattingEnabled = true;
            this.SendInterval.Items.AddRange(new object[] {
            "1",
            "2",
            "5",
            "10",
            "20",
            "50",
            "100",
            "200",
            "500"});
            this.SendInterval.Location = new System.Drawing.Point(190, 58);
            this.SendInterval.Name = "SendInterval";
            this.SendInterval.Size = new System.Drawing.Size(80, 23);
            this.SendInterval.TabIndex = 6;
            this.SendInterval.Text = "10";
            this.SendInterval.SelectedIndexChanged += new System.EventHandler(this.SendInterval_SelectedIndexChanged);
            // 
            // SendCAN
            // 
            this.SendCAN.UseVisualStyleBackColor = true;
            this.SendCAN.Location = new System.Drawing.Point(354, 54);
            this.SendCAN.Name = "SendCAN";
            this.SendCAN.Size = new System.Drawing.Size(148, 32);
            this.SendCAN.TabIndex = 7;
            this.SendCAN.Text = "发送";
            this.SendCAN.Click += new System.EventHandler(this.SendCAN_Click);
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.enterMotorMode);
            this.groupBox11.Controls.Add(this.exitMotorMode);
            this.groupBox11.Controls.Add(this.saveZeroPos);
            this.groupBox11.Location = new System.Drawing.Point(8, 412);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(512, 64);
            this.groupBox11.TabIndex = 2;
            this.groupBox11.Text = "控制参数";
            // 
            // enterMotorMode
            // 
            this.enterMotorMode.UseVisualStyleBackColor = true;
            this.enterMotorMode.Location = new System.Drawing.Point(10, 22);
            this.enterMotorMode.Name = "enterMotorMode";
            this.enterMotorMode.Size = new System.Drawing.Size(150, 32);
            this.enterMotorMode.TabIndex = 0;
            this.enterMotorMode.Text = "使能";
            this.enterMotorMode.Click += new System.EventHandler(this.enterMotorMode_Click);
            // 
            // exitMotorMode
            // 
            this.exitMotorMode.UseVisualStyleBackColor = true;
            this.exitMotorMode.Location = new System.Drawing.Point(180, 22);
            this.exitMotorMode.Name = "exitMotorMode";
            this.exitMotorMode.Size = new System.Drawing.Size(150, 32);
            this.exitMotorMode.TabIndex = 1;
            this.exitMotorMode.Text = "失能";
            this.exitMotorMode.Click += new System.EventHandler(this.exitMotorMode_Click);
            // 
            // saveZeroPos
            // 
            this.saveZeroPos.UseVisualStyleBackColor = true;
            this.saveZeroPos.Location = new System.Drawing.Point(350, 22);
            this.saveZeroPos.Name = "saveZeroPos";
            this.saveZeroPos.Size = new System.Drawing.Size(150, 32);
            this.saveZeroPos.TabIndex = 2;
            this.saveZeroPos.Text = "保存零点";
            this.saveZeroPos.Click += new System.EventHandler(this.saveZeroPos_Click);
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.label103);
            this.groupBox21.Controls.Add(this.SlaveID);
            this.groupBox21.Controls.Add(this.label104);
            this.groupBox21.Controls.Add(this.MasterID);
            this.groupBox21.Controls.Add(this.button12);
            this.groupBox21.Controls.Add(this.button13);
            this.groupBox21.Location = new System.Drawing.Point(8, 482);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(252, 116);
            this.groupBox21.TabIndex = 3;
            this.groupBox21.Text = "CAN ID";
            // 
            // label103
            // 
            this.label103.AutoSize = true;
            this.label103.Location = new System.Drawing.Point(10, 26);
            this.label103.Name = "label103";
            this.label103.TabIndex = 0;
            this.label103.Text = "电机 ID:";
            // 
            // SlaveID
            // 
            this.SlaveID.Location = new System.Drawing.Point(80, 22);
            this.SlaveID.Name = "SlaveID";
            this.SlaveID.Size = new System.Drawing.Size(160, 23);
            this.SlaveID.TabIndex = 1;
            this.SlaveID.Text = "0x01";
            this.SlaveID.TextChanged += new System.EventHandler(this.SlaveID_TextChanged);
            // 
            // label104
            // 
            this.label104.AutoSize = true;
            this.label104.Location = new System.Drawing.Point(10, 54);
            this.label104.Name = "label104";
            this.label104.TabIndex = 2;
            this.label104.Text = "主机 ID:";
            // 
            // MasterID
            // 
            this.MasterID.Location = new System.Drawing.Point(80, 50);
            this.MasterID.Name = "MasterID";
            this.MasterID.Size = new System.Drawing.Size(160, 23);
            this.MasterID.TabIndex = 3;
            this.MasterID.Text = "0x00";
            this.MasterID.TextChanged += new System.EventHandler(this.textBox7_TextChanged);
            // 
            // button12
            // 
            this.button12.UseVisualStyleBackColor = true;
            this.button12.Location = new System.Drawing.Point(10, 80);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(110, 28);
            this.button12.TabIndex = 4;
            this.button12.Text = "读取";
            this.button12.Click += new System.EventHandler(this.button12_Click);
            // 
            // button13
            // 
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Location = new System.Drawing.Point(130, 80);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(110, 28);
            this.button13.TabIndex = 5;
            this.button13.Text = "设定";
            this.button13.Click += new System.EventHandler(this.button13_Click);
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.label70);
            this.groupBox20.Controls.Add(this.setCanBaudRateCB);
            this.groupBox20.Controls.Add(this.setCanBaudRateBtn);
            this.groupBox20.Location = new System.Drawing.Point(268, 482);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(252, 116);
            this.groupBox20.TabIndex = 4;
            this.groupBox20.Text = "CAN 波特率";
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.Location = new System.Drawing.Point(10, 30);
            this.label70.Name = "label70";
            this.label70.TabIndex = 0;
            this.label70.Text = "波特率:";
            // 
            // setCanBaudRateCB
            // 
            this.setCanBaudRateCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.setCanBaudRateCB.FormattingEnabled = true;
            // 列表中的位置即下发给 USB 转 CAN 模块的波特率代码
            this.setCanBaudRateCB.Items.AddRange(new object[] {
            "125K",
            "200K",
            "250K",
            "500K",
            "1M"});
            this.setCanBaudRateCB.Location = new System.Drawing.Point(70, 26);
            this.setCanBaudRateCB.Name = "setCanBaudRateCB";
            this.setCanBaudRateCB.Size = new System.Drawing.Size(170, 23);
            this.setCanBaudRateCB.TabIndex = 1;
            this.setCanBaudRateCB.SelectedIndex = 4;
            // 
            // setCanBaudRateBtn
            // 
            this.setCanBaudRateBtn.UseVisualStyleBackColor = true;
            this.setCanBaudRateBtn.Location = new System.Drawing.Point(70, 62);
            this.setCanBaudRateBtn.Name = "setCanBaudRateBtn";
            this.setCanBaudRateBtn.Size = new System.Drawing.Size(170, 32);
            this.setCanBaudRateBtn.TabIndex = 2;
            this.setCanBaudRateBtn.Text = "设置";
            this.setCanBaudRateBtn.Click += new System.EventHandler(this.setCanBaudRateBtn_Click);
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.label67);
            this.groupBox18.Controls.Add(this.MotorState);
            this.groupBox18.Controls.Add(this.label44);
            this.groupBox18.Controls.Add(this.MotorTemp);
            this.groupBox18.Controls.Add(this.label66);
            this.groupBox18.Controls.Add(this.DriverTemp);
            this.groupBox18.Controls.Add(this.StateIMG);
            this.groupBox18.Controls.Add(this.label131);
            this.groupBox18.Location = new System.Drawing.Point(8, 604);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(360, 160);
            this.groupBox18.TabIndex = 5;
            this.groupBox18.Text = "电机状态";
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.Location = new System.Drawing.Point(10, 28);
            this.label67.Name = "label67";
            this.label67.TabIndex = 0;
            this.label67.Text = "状态";
            // 
            // MotorState
            // 
            this.MotorState.AutoSize = true;
            this.MotorState.Location = new System.Drawing.Point(80, 28);
            this.MotorState.Name = "MotorState";
            this.MotorState.TabIndex = 1;
            this.MotorState.Text = "--";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(10, 58);
            this.label44.Name = "label44";
            this.label44.TabIndex = 2;
            this.label44.Text = "电机温度";
            // 
            // MotorTemp
            // 
            this.MotorTemp.AutoSize = true;
            this.MotorTemp.Location = new System.Drawing.Point(80, 58);
            this.MotorTemp.Name = "MotorTemp";
            this.MotorTemp.TabIndex = 3;
            this.MotorTemp.Text = "--";
            // 
            // label66
            // 
            this.label66.AutoSize = true;
            this.label66.Location = new System.Drawing.Point(10, 88);
            this.label66.Name = "label66";
            this.label66.TabIndex = 4;
            this.label66.Text = "线圈温度";
            // 
            // DriverTemp
            // 
            this.DriverTemp.AutoSize = true;
            this.DriverTemp.Location = new System.Drawing.Point(80, 88);
            this.DriverTemp.Name = "DriverTemp";
            this.DriverTemp.TabIndex = 5;
            this.DriverTemp.Text = "--";
            // 
            // StateIMG
            // 
            this.StateIMG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.StateIMG.TabStop = false;
            this.StateIMG.Location = new System.Drawing.Point(280, 22);
            this.StateIMG.Name = "StateIMG";
            this.StateIMG.Size = new System.Drawing.Size(64, 64);
            this.StateIMG.TabIndex = 6;
            // 
            // label131
            // 
            this.label131.AutoSize = true;
            this.label131.Location = new System.Drawing.Point(10, 124);
            this.label131.Name = "label131";
            this.label131.TabIndex = 7;
            this.label131.Text = "位置、速度、扭矩的实时值见右侧波形。";
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.toggleButton1);
            this.groupBox15.Controls.Add(this.label87);
            this.groupBox15.Controls.Add(this.pictureBox5);
            this.groupBox15.Location = new System.Drawing.Point(376, 604);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(144, 160);
            this.groupBox15.TabIndex = 6;
            this.groupBox15.Text = "转速单位";
            // 
            // toggleButton1
            // 
            this.toggleButton1.TextOff = "rad/s";
            this.toggleButton1.TextON = "RPM";
            this.toggleButton1.UseVisualStyleBackColor = true;
            this.toggleButton1.Location = new System.Drawing.Point(10, 26);
            this.toggleButton1.Name = "toggleButton1";
            this.toggleButton1.Size = new System.Drawing.Size(90, 26);
            this.toggleButton1.TabIndex = 0;
            this.toggleButton1.CheckedChanged += new System.EventHandler(this.toggleButton1_CheckedChanged);
            // 
            // label87
            // 
            this.label87.AutoSize = true;
            this.label87.Location = new System.Drawing.Point(10, 64);
            this.label87.Name = "label87";
            this.label87.TabIndex = 1;
            this.label87.Text = "rad/s";
            // 
            // pictureBox5
            // 
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.Location = new System.Drawing.Point(10, 90);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(48, 48);
            this.pictureBox5.TabIndex = 2;
            // 
            // Position
            // 
            this.Position.AutoSize = true;
            this.Position.BackColor = System.Drawing.Color.White;
            this.Position.Location = new System.Drawing.Point(636, 14);
            this.Position.Name = "Position";
            this.Position.TabIndex = 7;
            this.Position.Text = "Position: 0";
            // 
            // Velocity
            // 
            this.Velocity.AutoSize = true;
            this.Velocity.BackColor = System.Drawing.Color.White;
            this.Velocity.Location = new System.Drawing.Point(636, 262);
            this.Velocity.Name = "Velocity";
            this.Velocity.TabIndex = 8;
            this.Velocity.Text = "Velocity: 0";
            // 
            // Torque
            // 
            this.Torque.AutoSize = true;
            this.Torque.BackColor = System.Drawing.Color.White;
            this.Torque.Location = new System.Drawing.Point(636, 510);
            this.Torque.Name = "Torque";
            this.Torque.TabIndex = 9;
            this.Torque.Text = "Torque: 0";
            // 
            // PositionWavePanel
            // 
            this.PositionWavePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PositionWavePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PositionWavePanel.Location = new System.Drawing.Point(528, 4);
            this.PositionWavePanel.Name = "PositionWavePanel";
            this.PositionWavePanel.Size = new System.Drawing.Size(736, 242);
            this.PositionWavePanel.TabIndex = 10;
            // 
            // VelocityWavePanel
            // 
            this.VelocityWavePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.VelocityWavePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VelocityWavePanel.Location = new System.Drawing.Point(528, 252);
            this.VelocityWavePanel.Name = "VelocityWavePanel";
            this.VelocityWavePanel.Size = new System.Drawing.Size(736, 242);
            this.VelocityWavePanel.TabIndex = 11;
            // 
            // TorqueWavePanel
            // 
            this.TorqueWavePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TorqueWavePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TorqueWavePanel.Location = new System.Drawing.Point(528, 500);
            this.TorqueWavePanel.Name = "TorqueWavePanel";
            this.TorqueWavePanel.Size = new System.Drawing.Size(736, 242);
            this.TorqueWavePanel.TabIndex = 12;
            // 
            // PositionWave
            // 
            this.PositionWave.Visible = false;
            this.PositionWave.Location = new System.Drawing.Point(528, 4);
            this.PositionWave.Name = "PositionWave";
            this.PositionWave.Size = new System.Drawing.Size(736, 242);
            this.PositionWave.TabIndex = 13;
            // 
            // VelocityWave
            // 
            this.VelocityWave.Visible = false;
            this.VelocityWave.Location = new System.Drawing.Point(528, 252);
            this.VelocityWave.Name = "VelocityWave";
            this.VelocityWave.Size = new System.Drawing.Size(736, 242);
            this.VelocityWave.TabIndex = 14;
            // 
            // TorqueWave
            // 
            this.TorqueWave.Visible = false;
            this.TorqueWave.Location = new System.Drawing.Point(528, 500);
            this.TorqueWave.Name = "TorqueWave";
            this.TorqueWave.Size = new System.Drawing.Size(736, 242);
            this.TorqueWave.TabIndex = 15;
            // 
            // label106
            // 
            this.label106.AutoSize = true;
            this.label106.Location = new System.Drawing.Point(20, 26);
            this.label106.Name = "label106";
            this.label106.TabIndex = 0;
            this.label106.Text = "CAN 数据";
            // 
            // canDataTextBox
            // 
            this.canDataTextBox.Location = new System.Drawing.Point(100, 22);
            this.canDataTextBox.Name = "canDataTextBox";
            this.canDataTextBox.Size = new System.Drawing.Size(400, 23);
            this.canDataTextBox.TabIndex = 1;
            this.canDataTextBox.Text = "";
            // 
            // button1
            // 
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Location = new System.Drawing.Point(510, 18);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 30);
            this.button1.TabIndex = 2;
            this.button1.Text = "解析";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label130
            // 
            this.label130.AutoSize = true;
            this.label130.Location = new System.Drawing.Point(20, 64);
            this.label130.Name = "label130";
            this.label130.TabIndex = 3;
            this.label130.Text = "解析范围（±MAX）:";
            // 
            // label122
            // 
            this.label122.AutoSize = true;
            this.label122.Location = new System.Drawing.Point(20, 94);
            this.label122.Name = "label122";
            this.label122.TabIndex = 4;
            this.label122.Text = "位置";
            // 
            // tB_PMAX
            // 
            this.tB_PMAX.Location = new System.Drawing.Point(100, 90);
            this.tB_PMAX.Name = "tB_PMAX";
            this.tB_PMAX.Size = new System.Drawing.Size(120, 23);
            this.tB_PMAX.TabIndex = 5;
            this.tB_PMAX.Text = "12.5";
            this.tB_PMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Location = new System.Drawing.Point(226, 94);
            this.label68.Name = "label68";
            this.label68.TabIndex = 6;
            this.label68.Text = "rad";
            // 
            // label123
            // 
            this.label123.AutoSize = true;
            this.label123.Location = new System.Drawing.Point(20, 124);
            this.label123.Name = "label123";
            this.label123.TabIndex = 7;
            this.label123.Text = "速度";
            // 
            // tB_VMAX
            // 
            this.tB_VMAX.Location = new System.Drawing.Point(100, 120);
            this.tB_VMAX.Name = "tB_VMAX";
            this.tB_VMAX.Size = new System.Drawing.Size(120, 23);
            this.tB_VMAX.TabIndex = 8;
            this.tB_VMAX.Text = "30";
            this.tB_VMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Location = new System.Drawing.Point(226, 124);
            this.label71.Name = "label71";
            this.label71.TabIndex = 9;
            this.label71.Text = "rad/s";
            // 
            // label124
            // 
            this.label124.AutoSize = true;
            this.label124.Location = new System.Drawing.Point(20, 154);
            this.label124.Name = "label124";
            this.label124.TabIndex = 10;
            this.label124.Text = "扭矩";
            // 
            // tB_TMAX
            // 
            this.tB_TMAX.Location = new System.Drawing.Point(100, 150);
            this.tB_TMAX.Name = "tB_TMAX";
            this.tB_TMAX.Size = new System.Drawing.Size(120, 23);
            this.tB_TMAX.TabIndex = 11;
            this.tB_TMAX.Text = "10";
            this.tB_TMAX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxFlaot_KeyPress);
            // 
            // label129
            // 
            this.label129.AutoSize = true;
            this.label129.Location = new System.Drawing.Point(226, 154);
            this.label129.Name = "label129";
            this.label129.TabIndex = 12;
            this.label129.Text = "N·m";
            // 
            // label102
            // 
            this.label102.AutoSize = true;
            this.label102.Location = new System.Drawing.Point(20, 192);
            this.label102.Name = "label102";
            this.label102.TabIndex = 13;
            this.label102.Text = "解析数据";
            // 
            // label114
            // 
            this.label114.AutoSize = true;
            this.label114.Location = new System.Drawing.Point(20, 220);
            this.label114.Name = "label114";
            this.label114.TabIndex = 14;
            this.label114.Text = "位置";
            // 
            // lab_P
            // 
            this.lab_P.AutoSize = true;
            this.lab_P.Location = new System.Drawing.Point(100, 220);
            this.lab_P.Name = "lab_P";
            this.lab_P.TabIndex = 15;
            this.lab_P.Text = "--";
            // 
            // label115
            // 
            this.label115.AutoSize = true;
            this.label115.Location = new System.Drawing.Point(20, 250);
            this.label115.Name = "label115";
            this.label115.TabIndex = 16;
            this.label115.Text = "速度";
            // 
            // lab_V
            // 
            this.lab_V.AutoSize = true;
            this.lab_V.Location = new System.Drawing.Point(100, 250);
            this.lab_V.Name = "lab_V";
            this.lab_V.TabIndex = 17;
            this.lab_V.Text = "--";
            // 
            // label116
            // 
            this.label116.AutoSize = true;
            this.label116.Location = new System.Drawing.Point(20, 280);
            this.label116.Name = "label116";
            this.label116.TabIndex = 18;
            this.label116.Text = "扭矩";
            // 
            // lab_T
            // 
            this.lab_T.AutoSize = true;
            this.lab_T.Location = new System.Drawing.Point(100, 280);
            this.lab_T.Name = "lab_T";
            this.lab_T.TabIndex = 19;
            this.lab_T.Text = "--";
            // 
            // label113
            // 
            this.label113.AutoSize = true;
            this.label113.Location = new System.Drawing.Point(20, 310);
            this.label113.Name = "label113";
            this.label113.TabIndex = 20;
            this.label113.Text = "电机温度";
            // 
            // lab_MT
            // 
            this.lab_MT.AutoSize = true;
            this.lab_MT.Location = new System.Drawing.Point(100, 310);
            this.lab_MT.Name = "lab_MT";
            this.lab_MT.TabIndex = 21;
            this.lab_MT.Text = "--";
            // 
            // label111
            // 
            this.label111.AutoSize = true;
            this.label111.Location = new System.Drawing.Point(20, 340);
            this.label111.Name = "label111";
            this.label111.TabIndex = 22;
            this.label111.Text = "线圈温度";
            // 
            // lab_DriverTemp
            // 
            this.lab_DriverTemp.AutoSize = true;
            this.lab_DriverTemp.Location = new System.Drawing.Point(100, 340);
            this.lab_DriverTemp.Name = "lab_DriverTemp";
            this.lab_DriverTemp.TabIndex = 23;
            this.lab_DriverTemp.Text = "--";
            // 
            // label112
            // 
            this.label112.AutoSize = true;
            this.label112.Location = new System.Drawing.Point(20, 370);
            this.label112.Name = "label112";
            this.label112.TabIndex = 24;
            this.label112.Text = "状态";
            // 
            // lab_MotorState
            // 
            this.lab_MotorState.AutoSize = true;
            this.lab_MotorState.Location = new System.Drawing.Point(100, 370);
            this.lab_MotorState.Name = "lab_MotorState";
            this.lab_MotorState.TabIndex = 25;
            this.lab_MotorState.Text = "--";
            // 
            // pB_StateIMG
            // 
            this.pB_StateIMG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pB_StateIMG.TabStop = false;
            this.pB_StateIMG.Location = new System.Drawing.Point(260, 366);
            this.pB_StateIMG.Name = "pB_StateIMG";
            this.pB_StateIMG.Size = new System.Drawing.Size(64, 64);
            this.pB_StateIMG.TabIndex = 26;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Controls.Add(this.webSiteLink, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.forumLink, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.StoreLink, 0, 2);
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Location = new System.Drawing.Point(20, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Size = new System.Drawing.Size(400, 120);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // webSiteLink
            // 
            this.webSiteLink.AutoSize = true;
            this.webSiteLink.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.webSiteLink.TabStop = true;
            this.webSiteLink.Location = new System.Drawing.Point(3, 3);
            this.webSiteLink.Name = "webSiteLink";
            this.webSiteLink.TabIndex = 0;
            this.webSiteLink.Text = "点击访问官网";
            this.webSiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webSiteLink_LinkClicked);
            // 
            // forumLink
            // 
            this.forumLink.AutoSize = true;
            this.forumLink.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.forumLink.TabStop = true;
            this.forumLink.Location = new System.Drawing.Point(3, 43);
            this.forumLink.Name = "forumLink";
            this.forumLink.TabIndex = 1;
            this.forumLink.Text = "点击访问论坛";
            this.forumLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.forumLink_LinkClicked);
            // 
            // StoreLink
            // 
            this.StoreLink.AutoSize = true;
            this.StoreLink.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.StoreLink.TabStop = true;
            this.StoreLink.Location = new System.Drawing.Point(3, 83);
            this.StoreLink.Name = "StoreLink";
            this.StoreLink.TabIndex = 2;
            this.StoreLink.Text = "点击访问淘宝店";
            this.StoreLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.StoreLink_LinkClicked);
            // 
            // textBox_UpdataInfo
            // 
            this.textBox_UpdataInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_UpdataInfo.ReadOnly = true;
            this.textBox_UpdataInfo.BackColor = System.Drawing.Color.White;
            this.textBox_UpdataInfo.Location = new System.Drawing.Point(3, 3);
            this.textBox_UpdataInfo.Name = "textBox_UpdataInfo";
            this.textBox_UpdataInfo.Size = new System.Drawing.Size(1266, 768);
            this.textBox_UpdataInfo.TabIndex = 0;
            this.textBox_UpdataInfo.Text = "";
            // 
            // textBox_contactInfo
            // 
            this.textBox_contactInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_contactInfo.ReadOnly = true;
            this.textBox_contactInfo.BackColor = System.Drawing.Color.White;
            this.textBox_contactInfo.Location = new System.Drawing.Point(3, 3);
            this.textBox_contactInfo.Name = "textBox_contactInfo";
            this.textBox_contactInfo.Size = new System.Drawing.Size(1266, 768);
            this.textBox_contactInfo.TabIndex = 0;
            this.textBox_contactInfo.Text = "";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.label51);
            this.groupBox14.Controls.Add(this.label52);
            this.groupBox14.Controls.Add(this.label53);
            this.groupBox14.Controls.Add(this.label54);
            this.groupBox14.Controls.Add(this.label55);
            this.groupBox14.Controls.Add(this.label56);
            this.groupBox14.Controls.Add(this.label57);
            this.groupBox14.Controls.Add(this.label58);
            this.groupBox14.Controls.Add(this.label59);
            this.groupBox14.Location = new System.Drawing.Point(20, 20);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(520, 200);
            this.groupBox14.TabIndex = 0;
            this.groupBox14.Text = "版本信息";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(16, 30);
            this.label51.Name = "label51";
            this.label51.TabIndex = 0;
            this.label51.Text = "软件名称：";
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(110, 30);
            this.label52.Name = "label52";
            this.label52.TabIndex = 1;
            this.label52.Text = "调试助手";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(16, 62);
            this.label53.Name = "label53";
            this.label53.TabIndex = 2;
            this.label53.Text = "软件版本：";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(110, 62);
            this.label54.Name = "label54";
            this.label54.TabIndex = 3;
            this.label54.Text = "V1.6.8.5";
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(16, 94);
            this.label55.Name = "label55";
            this.label55.TabIndex = 4;
            this.label55.Text = "固件版本：";
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Location = new System.Drawing.Point(110, 94);
            this.label56.Name = "label56";
            this.label56.TabIndex = 5;
            this.label56.Text = "在“串口”页点击“读版本”读取";
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(16, 126);
            this.label57.Name = "label57";
            this.label57.TabIndex = 6;
            this.label57.Text = "运行环境：";
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Location = new System.Drawing.Point(110, 126);
            this.label58.Name = "label58";
            this.label58.TabIndex = 7;
            this.label58.Text = ".NET Framework 4.8";
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(16, 158);
            this.label59.Name = "label59";
            this.label59.TabIndex = 8;
            this.label59.Text = "通讯方式：串口 / USB 转 CAN";
            // 
            // serialPort
            // 
            this.serialPort.BaudRate = 115200;
            // 
            // FreamStatistics_timer
            // 
            this.FreamStatistics_timer.Interval = 100;
            this.FreamStatistics_timer.Enabled = true;
            this.FreamStatistics_timer.Tick += new System.EventHandler(this.FreamStatistics_timer_Tick);
            // 
            // LedList
            // 
            this.LedList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.LedList.ImageSize = new System.Drawing.Size(16, 16);
            this.LedList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.tabControl1);
            this.MinimumSize = new System.Drawing.Size(1024, 700);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "调试助手";
            this.ClientSizeChanged += new System.EventHandler(this.Form1_ClientSizeChanged);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pB_StateIMG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StateIMG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlmode1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LED)).EndInit();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.TorqueWavePanel.ResumeLayout(false);
            this.TorqueWavePanel.PerformLayout();
            this.VelocityWavePanel.ResumeLayout(false);
            this.VelocityWavePanel.PerformLayout();
            this.PositionWavePanel.ResumeLayout(false);
            this.PositionWavePanel.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.groupBox20.ResumeLayout(false);
            this.groupBox20.PerformLayout();
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox19.ResumeLayout(false);
            this.groupBox19.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.tabPage9.ResumeLayout(false);
            this.tabPage9.PerformLayout();
            this.tabPage8.ResumeLayout(false);
            this.tabPage8.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.tabControlEx1.ResumeLayout(false);
            this.zGraph1Panel.ResumeLayout(false);
            this.zGraph1Panel.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage10.ResumeLayout(false);
            this.tabPage10.PerformLayout();
            this.tabPage14.ResumeLayout(false);
            this.tabPage14.PerformLayout();
            this.tabPage12.ResumeLayout(false);
            this.tabPage12.PerformLayout();
            this.tabPage11.ResumeLayout(false);
            this.tabPage11.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
