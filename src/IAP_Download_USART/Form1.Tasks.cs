using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// The pieces that DataAnalysis and scomReceiveData call back into: parameter display and
    /// collection, calibration table sending, and firmware frame pacing.
    /// </summary>
    public partial class Form1 : Form
    {
        #region 参数读写
        private void ReadAllParam_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            _ReadAllMPFlag = true;
        }

        private void WriteAllParam_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            _WriteAllMPFlag = true;
        }

        /// <summary>
        /// Started by DataAnalysis right before a write: fills _esc_inf_t from the text boxes on
        /// the UI thread, by _mode (1 drive parameters, 2 control settings, 0 everything).
        /// </summary>
        private void WritrALLMPThreadProcSafe()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new VOIDSetTextCallback(WritrALLMPThreadProcSafe));
                return;
            }
            try
            {
                if (_mode == 1) DriverParamGet();
                else if (_mode == 2) ControlParamGet();
                else
                {
                    DriverParamGet();
                    ControlParamGet();
                    NewParamGet();
                }
            }
            catch (FormatException)
            {
                ShowEmptyBox();
            }
        }

        /// <summary>
        /// Shows _esc_inf_t by _mode: 1 the drive parameters, 2 the control settings, 0 everything.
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
                if (mode == 1)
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
                }
                else
                {
                    CtrMode.SelectedIndex = Convert.ToInt32(_esc_inf_t.cmode) - 1;
                    I_BW.Text = _esc_inf_t.I_BW.ToString();
                    KP_ASR.Text = _esc_inf_t.KP_ASR.ToString();
                    KP_APR.Text = _esc_inf_t.KP_APR.ToString();
                    KI_APR.Text = _esc_inf_t.KI_APR.ToString();
                    KI_ASR.Text = _esc_inf_t.KI_ASR.ToString();
                    PMAX_Value.Text = _esc_inf_t.PMAX.ToString();
                    VMAX_Value.Text = _esc_inf_t.VMAX.ToString();
                    TMAX_Value.Text = _esc_inf_t.TMAX.ToString();
                    KT_OUT_Value.Text = _esc_inf_t.KT_Value.ToString();
                    GREF_Value.Text = _esc_inf_t.GREF.ToString();
                    GREF_Value2.Text = _esc_inf_t.GREF2.ToString();
                }
            }, null);
        }

        /// <summary>
        /// Shows the motor parameters read or recalculated by the board (_mp_t).
        /// </summary>
        private void displayMPThreadProcSafe()
        {
            _syncContext.Post(state =>
            {
                MPPhaseResistance.Text = ((_mp_t.Rs) * 1000).ToString() + " mR";
                MPPhaseInductance.Text = ((_mp_t.Ls) * 1000000f).ToString() + " uH";
                MPFluxLinkage.Text = _mp_t.Flux.ToString() + " Wb";
                MPDamp.Text = _mp_t.Damp.ToString();
                MPInertia.Text = _mp_t.Inertia.ToString() + " kg*m2";
            }, null);
        }
        #endregion

        #region 校准
        /// <summary>
        /// Redraws the calibration charts from a worker thread.
        /// </summary>
        private void updatezGraph1WaveThreadProcSafe()
        {
            zGraph1WaveData();
            if (zGraph1.InvokeRequired)
            {
                zGraph1.BeginInvoke(new VOIDSetTextCallback(zGraph1.Invalidate));
            }
            else
            {
                zGraph1.Invalidate();
            }
        }

        /// <summary>
        /// Sends the compensation table that the result panel saved, as calibtation_data: sof 210,
        /// 256 floats and the CRC32 of the bytes before it.
        /// </summary>
        private void SendCalibrateData()
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            calibtation_data data = new calibtation_data();
            data.sof = 210;
            data.lut = new float[CompensationPoints];
            Array.Copy(calibrateLut, data.lut, Math.Min(calibrateLut.Length, CompensationPoints));
            int length = Marshal.SizeOf(typeof(calibtation_data));
            byte[] frame = StructToBytes(data, length);
            data.crc32 = (int)crc.GetCRC32(frame, length - 4);
            frame = StructToBytes(data, length);
            serialPort.Write(frame, 0, length);
        }

        /// <summary>
        /// Sends the output-shaft hall table: SOF_hallLut, 4096 little-endian ushorts, then the
        /// CRC32 of the bytes before it.
        /// </summary>
        private void SendOutCalibrateData()
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            byte[] frame = new byte[1 + _hallLut.Length * 2 + 4];
            frame[0] = protocol_table.SOF_hallLut;
            Buffer.BlockCopy(_hallLut, 0, frame, 1, _hallLut.Length * 2);
            BitConverter.GetBytes((uint)crc.GetCRC32(frame, frame.Length - 4)).CopyTo(frame, frame.Length - 4);
            serialPort.Write(frame, 0, frame.Length);
        }

        private static byte[] StructToBytes(object value, int length)
        {
            byte[] bytes = new byte[length];
            IntPtr buffer = Marshal.AllocHGlobal(length);
            try
            {
                Marshal.StructureToPtr(value, buffer, false);
                Marshal.Copy(buffer, bytes, 0, length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }
        #endregion

        #region 固件升级
        /// <summary>
        /// Firmware block size of one upgrade frame.
        /// </summary>
        private const int FirmwareBlockSize = 1024;
        private int firmwareFrameIndex = 0;

        /// <summary>
        /// Builds upgrade frame <paramref name="index"/>: 0x5A 0xA5, index and frame count (both
        /// ushort, little-endian), the block length (ushort), the block, and the CRC32 of all the
        /// bytes before it.
        /// </summary>
        private byte[] BuildFirmwareFrame(int index)
        {
            int total = (readFileStream.Length + FirmwareBlockSize - 1) / FirmwareBlockSize;
            int offset = index * FirmwareBlockSize;
            int length = Math.Min(FirmwareBlockSize, readFileStream.Length - offset);
            byte[] frame = new byte[8 + length + 4];
            frame[0] = 0x5A;
            frame[1] = 0xA5;
            BitConverter.GetBytes((ushort)index).CopyTo(frame, 2);
            BitConverter.GetBytes((ushort)total).CopyTo(frame, 4);
            BitConverter.GetBytes((ushort)length).CopyTo(frame, 6);
            Array.Copy(readFileStream, offset, frame, 8, length);
            BitConverter.GetBytes((uint)crc.GetCRC32(frame, 8 + length)).CopyTo(frame, 8 + length);
            return frame;
        }

        /// <summary>
        /// Sends the next upgrade frame after the device's OK and moves the progress bars.
        /// </summary>
        private void sendNextFrame()
        {
            if (readFileStream == null || !serialPort.IsOpen)
            {
                return;
            }
            int total = (readFileStream.Length + FirmwareBlockSize - 1) / FirmwareBlockSize;
            if (currentSendFrame != null)
            {
                firmwareFrameIndex++;
            }
            if (firmwareFrameIndex >= total)
            {
                return;
            }
            currentSendFrame = BuildFirmwareFrame(firmwareFrameIndex);
            serialPort.Write(currentSendFrame, 0, currentSendFrame.Length);
            int percent = (firmwareFrameIndex + 1) * 100 / total;
            _syncContext.Post(state =>
            {
                APPUpdateProgressBar.Value = percent;
                TxProgressBar.Value = percent;
            }, null);
        }

        /// <summary>
        /// Sends the last frame again after the device's ERROR.
        /// </summary>
        private void resendFrame()
        {
            if (currentSendFrame != null && serialPort.IsOpen)
            {
                serialPort.Write(currentSendFrame, 0, currentSendFrame.Length);
            }
        }
        #endregion
    }
}
