using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// The pieces that DataAnalysis and scomReceiveData call back into: parameter display and
    /// collection, and calibration table sending (firmware frame pacing: Form1.Firmware.cs).
    /// </summary>
    public partial class Form1 : Form
    {
        #region 参数读写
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
            BitConverter.GetBytes(crc.GetCRC32(frame, frame.Length - 4)).CopyTo(frame, frame.Length - 4);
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
    }
}
