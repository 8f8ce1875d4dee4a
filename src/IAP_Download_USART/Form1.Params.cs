using System;
using System.Linq;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// Parameters over the UART: the buttons set the request flags that DataAnalysis polls (read
    /// all, write all, drive parameters, control settings, motor parameters), and the pieces it
    /// calls back: the text boxes into _esc_inf_t before a write, _esc_inf_t into the boxes after
    /// a read.
    /// </summary>
    public partial class Form1 : Form
    {
        #region 参数读写按钮
        private void ReadAllParam_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            // 读全部：不带驱动参数/控制设置的子标志，显示全部
            _ReadMPFlag = false;
            _ReadTuneMPFlag = false;
            _ReadAllMPFlag = true;
        }

        private void WriteAllParam_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            if (!ParamsFromTextBoxes(0)) return;
            _WriteMPFlag = false;
            _WriteAllMPFlag = true;
        }

        // 驱动参数 读取
        private void button3_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            _ReadMPFlag = true;
            _ReadAllMPFlag = true;
        }

        // 驱动参数 写入
        private void button4_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            if (!ParamsFromTextBoxes(1)) return;
            _WriteMPFlag = true;
            _WriteAllMPFlag = true;
        }

        // 控制设置 读取
        private void button8_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            _ReadTuneMPFlag = true;
            _ReadAllMPFlag = true;
        }

        // 控制设置 暂存（写调谐参数）
        private void button11_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            if (!ParamsFromTextBoxes(2)) return;
            _WriteTuneMPFlag = true;
        }

        // 电机参数 读取
        private void readMPButton_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            _sendMPFlag = true;
        }

        // 电机参数 标定（重新计算）
        private void MPreCalculateButton_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            _MPreCalculateFlag = true;
        }
        #endregion

        #region DataAnalysis 回调
        /// <summary>
        /// Fills _esc_inf_t from the text boxes for a write of one kind: 1 the drive parameters
        /// (DriverParamGet), 2 the control settings (ControlParamGet), 0 everything. An empty or
        /// unreadable box leaves _esc_inf_t as it was, shows the empty-parameter message and
        /// gives false.
        /// </summary>
        private bool ParamsFromTextBoxes(int mode)
        {
            ESC_INF before = _esc_inf_t;
            try
            {
                if (mode != 2) DriverParamGet();
                if (mode != 1) ControlParamGet();
                if (mode == 0) NewParamGet();
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                _esc_inf_t = before;
                // For an empty drive parameter DriverParamGet (isParamEmpty) has shown it already.
                Control[] driveBoxes = { POLE, GearRatio, ESC_ID, MST_ID, CANTIMEOUT, UV_Value, OV_Value, OT_Value, OC_Value, MAX_SPD, ACC_SPEED, DEC_SPEED };
                if (mode == 2 || !driveBoxes.Any(box => box.Text == ""))
                {
                    ShowEmptyBox();
                }
                return false;
            }
        }

        /// <summary>
        /// Started by DataAnalysis right before a write: fills _esc_inf_t from the text boxes on
        /// the UI thread. The write-all branch has set _mode (1 drive parameters, 0 everything);
        /// the tuning write (_WriteTuneMPFlag) takes the control settings.
        /// </summary>
        private void WritrALLMPThreadProcSafe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new VOIDSetTextCallback(WritrALLMPThreadProcSafe));
                return;
            }
            ParamsFromTextBoxes(_WriteAllMPFlag ? _mode : 2);
        }

        /// <summary>
        /// Shows _esc_inf_t after a read by _mode: 1 what the drive-parameter write takes back
        /// (DriverParamGet), 2 what the tuning write takes back (ControlParamGet), 0 everything.
        /// </summary>
        private void displayALLMPThreadProcSafe()
        {
            if (_mode == 0)
            {
                WriteParamsToTextBoxes();
                return;
            }
            int mode = _mode;
            _syncContext.Post(state =>
            {
                POLE.Text = _esc_inf_t.POLE.ToString();
                GearRatio.Text = _esc_inf_t.Gr.ToString();
                ESC_ID.Text = string.Format("0x{0:X2}", (_esc_inf_t.ESC_ID));
                MST_ID.Text = string.Format("0x{0:X2}", (_esc_inf_t.MST_ID));
                CANTIMEOUT.Text = _esc_inf_t.TIMEOUT.ToString();
                UV_Value.Text = _esc_inf_t.UV_Value.ToString();
                OV_Value.Text = _esc_inf_t.OV_Value.ToString();
                OT_Value.Text = _esc_inf_t.OT_Value.ToString();
                OC_Value.Text = _esc_inf_t.OC_Value.ToString();
                MAX_SPD.Text = _esc_inf_t.MAX_SPD.ToString();
                ACC_SPEED.Text = _esc_inf_t.ACC.ToString();
                DEC_SPEED.Text = _esc_inf_t.DEC.ToString();
                if (mode != 2)
                {
                    return;
                }
                CtrMode.SelectedIndex = Convert.ToInt32(_esc_inf_t.cmode) - 1;
                I_BW.Text = _esc_inf_t.I_BW.ToString();
                KP_ASR.Text = _esc_inf_t.KP_ASR.ToString();
                KP_APR.Text = _esc_inf_t.KP_APR.ToString();
                KI_APR.Text = _esc_inf_t.KI_APR.ToString();
                KI_ASR.Text = _esc_inf_t.KI_ASR.ToString();
                MPPhaseResistance.Text = ((_esc_inf_t.Rs) * 1000).ToString() + " mR";
                MPPhaseInductance.Text = ((_esc_inf_t.Ls) * 1000000f).ToString() + " uH";
                MPFluxLinkage.Text = _esc_inf_t.Flux.ToString() + " Wb";
                MPDamp.Text = _esc_inf_t.Damp.ToString();
                MPInertia.Text = _esc_inf_t.Inertia.ToString() + " kg*m2";
                PMAX_Value.Text = _esc_inf_t.PMAX.ToString();
                VMAX_Value.Text = _esc_inf_t.VMAX.ToString();
                TMAX_Value.Text = _esc_inf_t.TMAX.ToString();
                KT_OUT_Value.Text = _esc_inf_t.KT_Value.ToString();
                GREF_Value.Text = _esc_inf_t.GREF.ToString();
                GREF_Value2.Text = _esc_inf_t.GREF2.ToString();
            }, null);
        }
        #endregion
    }
}
