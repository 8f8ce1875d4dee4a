using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// Firmware upgrade and version read over the UART.
    ///
    /// Upgrade: after ESC and "s" the file goes out in frames
    ///   5A A5, index u16, total u16, len u16 (all little-endian), len bytes of the file, CRC32 of
    ///   all the bytes before it;
    /// one frame at a time. scomReceiveData paces them by the board's replies while _downloadmode
    /// is set: "OK" calls sendNextFrame, "ERROR" calls resendFrame, "complete" (the answer to the
    /// last frame, in place of OK) ends the upgrade. _download is set only while the board is woken,
    /// so that scomReceiveData leaves the wake-up bytes to buttonDownload_Click; it must be clear
    /// while frames go out, or the replies never reach the pacing code.
    ///
    /// Version read: after ESC and "s", the text "v"; the board answers 56, bootloader version u32,
    /// application version u32, CRC32 of the 9 bytes before it (13 bytes). A version's four bytes
    /// are major.minor.patch.build from the high byte down.
    /// </summary>
    public partial class Form1 : Form
    {
        private const int FirmwareBlockSize = 1024;
        private const int FirmwareHeaderLength = 8;
        /// <summary>No reply for this many ticks of firmwareTimer (100 ms) ends the upgrade.</summary>
        private const int FirmwareReplyTimeout = 30;
        /// <summary>An upgrade gives up after this many ERROR answers to the same frame.</summary>
        private const int FirmwareMaxResends = 5;
        private const byte VersionRequest = (byte)'v';
        private const byte VersionReplyTag = 0x56;
        private const int VersionReplyLength = 13;

        private int firmwareFrameIndex = 0;     // frame in currentSendFrame
        private int firmwareFrameTotal = 0;
        private int firmwareResends = 0;        // ERROR answers to the current frame
        private bool firmwareFailed = false;    // the upgrade ended by a timeout or by refusals
        private System.Windows.Forms.Timer firmwareTimer;

        /// <summary>
        /// Chooses the firmware file with a dialog that starts in the folder of the last one.
        /// </summary>
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Language_switch ? "Firmware (*.bin)|*.bin|All files (*.*)|*.*" : "固件文件 (*.bin)|*.bin|所有文件 (*.*)|*.*";
                if (datafilePaath != null)
                {
                    ofd.InitialDirectory = datafilePaath;
                }
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    LoadFirmwareFile(ofd.FileName);
                }
            }
        }

        /// <summary>
        /// Reads the firmware file into firmwareData and shows its name in versionSelect. A file
        /// that cannot be read, is empty or needs more frames than a u16 index counts is refused
        /// with a message and leaves the earlier choice in place.
        /// </summary>
        private void LoadFirmwareFile(string path)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception ex)
            {
                ShowFirmwareBox((Language_switch ? "Cannot read the firmware file: " : "固件文件读取失败：") + ex.Message);
                return;
            }
            if (data.Length == 0 || (data.Length + FirmwareBlockSize - 1) / FirmwareBlockSize > ushort.MaxValue)
            {
                ShowFirmwareBox(Language_switch ? "The firmware file is empty or too large!" : "固件文件为空或过大！");
                return;
            }
            firmwareData = data;
            datafilePaath = Path.GetDirectoryName(path);
            versionSelect.Text = (Language_switch ? "Selected firmware: " : "所选固件型号：") + Path.GetFileName(path);
        }

        /// <summary>
        /// Starts the upgrade: wakes the board, sends frame 0 and leaves the rest to the pacing in
        /// scomReceiveData; firmwareTimer shows the progress and notices the end.
        /// </summary>
        private void buttonDownload_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            if (firmwareData == null)
            {
                ShowFirmwareBox(Language_switch ? "Please choose the firmware file first!" : "请先选择固件文件！");
                return;
            }
            if (_downloadmode || _readversion)
            {
                return;
            }
            firmwareFrameTotal = (firmwareData.Length + FirmwareBlockSize - 1) / FirmwareBlockSize;
            foreach (ZENDETRA.textProgressBar bar in new[] { APPUpdateProgressBar, TxProgressBar, RxProgressBar })
            {
                bar.Maximum = firmwareFrameTotal;
                bar.Value = 0;
            }

            // scomReceiveData stays off comRxFIFO while the board wakes; from frame 0 on, the
            // replies are its to pace.
            _download = true;
            try
            {
                WakeBoard();
                saveReceiveData = "";
                _updatecount = 0;
                firmwareFailed = false;
                _downloadmode = true;
                _download = false;
                SendFirmwareFrame(0);
            }
            catch (Exception ex)
            {
                _download = false;
                StopFirmwareUpgrade((Language_switch ? "Firmware upgrade failed: " : "固件升级失败：") + ex.Message);
                return;
            }

            if (firmwareTimer == null)
            {
                firmwareTimer = new System.Windows.Forms.Timer { Interval = 100 };
                firmwareTimer.Tick += firmwareTimer_Tick;
            }
            firmwareTimer.Start();
        }

        /// <summary>
        /// Progress while the upgrade runs: Tx counts the frames sent, Rx and the main bar the
        /// frames the board took. "complete" (which clears _downloadmode) fills the bars; no reply
        /// for FirmwareReplyTimeout ticks ends the upgrade with a message. _updatecount counts the
        /// ticks since the last reply; the pacing code resets it.
        /// </summary>
        private void firmwareTimer_Tick(object sender, EventArgs e)
        {
            if (!_downloadmode)
            {
                firmwareTimer.Stop();
                if (firmwareFailed)
                {
                    return;     // StopFirmwareUpgrade has said why
                }
                APPUpdateProgressBar.Value = TxProgressBar.Value = RxProgressBar.Value = firmwareFrameTotal;
                currentSendFrame = null;
                ShowMsg show = new ShowMsg();
                string text = Language_switch ? "Firmware upgrade complete!" : "固件升级完成！";
                string caption = Language_switch ? "Prompt box" : "提示";
                new Thread(() => show.ShowMessageBoxTimeout(text, caption, MessageBoxButtons.OK, 3000)) { IsBackground = true }.Start();
                return;
            }
            int sent = firmwareFrameIndex + 1;
            TxProgressBar.Value = Math.Min(sent, firmwareFrameTotal);
            APPUpdateProgressBar.Value = RxProgressBar.Value = Math.Min(firmwareFrameIndex, firmwareFrameTotal);
            if (++_updatecount > FirmwareReplyTimeout)
            {
                StopFirmwareUpgrade(Language_switch ? "Firmware upgrade failed: the device does not answer!" : "固件升级失败：设备无应答！");
            }
        }

        /// <summary>
        /// Ends an upgrade that failed and says why.
        /// </summary>
        private void StopFirmwareUpgrade(string text)
        {
            firmwareFailed = true;
            _downloadmode = false;
            currentSendFrame = null;
            saveReceiveData = "";
            ShowFirmwareBox(text);
        }

        /// <summary>
        /// Builds upgrade frame <paramref name="index"/> of firmwareData (see the class comment).
        /// </summary>
        private byte[] BuildFirmwareFrame(int index)
        {
            int offset = index * FirmwareBlockSize;
            int length = Math.Min(FirmwareBlockSize, firmwareData.Length - offset);
            byte[] frame = new byte[FirmwareHeaderLength + length + 4];
            frame[0] = 0x5A;
            frame[1] = 0xA5;
            BitConverter.GetBytes((ushort)index).CopyTo(frame, 2);
            BitConverter.GetBytes((ushort)firmwareFrameTotal).CopyTo(frame, 4);
            BitConverter.GetBytes((ushort)length).CopyTo(frame, 6);
            Array.Copy(firmwareData, offset, frame, FirmwareHeaderLength, length);
            BitConverter.GetBytes(crc.GetCRC32(frame, FirmwareHeaderLength + length)).CopyTo(frame, FirmwareHeaderLength + length);
            return frame;
        }

        private void SendFirmwareFrame(int index)
        {
            firmwareFrameIndex = index;
            firmwareResends = 0;
            currentSendFrame = BuildFirmwareFrame(index);
            serialPort.Write(currentSendFrame, 0, currentSendFrame.Length);
        }

        /// <summary>
        /// The board took the current frame ("OK"): sends the next one. Called by scomReceiveData.
        /// </summary>
        private void sendNextFrame()
        {
            if (currentSendFrame == null || !serialPort.IsOpen || firmwareFrameIndex + 1 >= firmwareFrameTotal)
            {
                return;
            }
            SendFirmwareFrame(firmwareFrameIndex + 1);
        }

        /// <summary>
        /// The board refused the current frame ("ERROR"): sends it again, at most FirmwareMaxResends
        /// times. Called by scomReceiveData.
        /// </summary>
        private void resendFrame()
        {
            if (currentSendFrame == null || !serialPort.IsOpen)
            {
                return;
            }
            if (++firmwareResends > FirmwareMaxResends)
            {
                int index = firmwareFrameIndex;
                StopFirmwareUpgrade(Language_switch ? "Firmware upgrade failed: frame " + index + " was refused!" : "固件升级失败：第 " + index + " 帧被拒收！");
                return;
            }
            serialPort.Write(currentSendFrame, 0, currentSendFrame.Length);
        }

        /// <summary>
        /// Reads the bootloader and application versions (see the class comment) on a worker
        /// thread, with _readversion keeping scomReceiveData off comRxFIFO while it waits.
        /// </summary>
        private void ReadVesion_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            if (_downloadmode || _readversion)
            {
                return;
            }
            _readversion = true;
            new Thread(ReadVersionProc) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Wakes the board for a command (ESC, then "s") and drops what it had sent before.
        /// </summary>
        private void WakeBoard()
        {
            serialPort.Write(new byte[] { protocol_table.POWER_ON }, 0, 1);
            Thread.Sleep(20);
            serialPort.Write("s");
            Thread.Sleep(20);
            lock (comRxFIFO)
            {
                comRxFIFO.Clear();
            }
        }

        private void ReadVersionProc()
        {
            byte[] reply = null;
            try
            {
                WakeBoard();
                serialPort.Write(new byte[] { VersionRequest }, 0, 1);
                // Up to 50 × 10 ms for the 13 bytes.
                for (int wait = 0; wait < 50 && reply == null; wait++)
                {
                    Thread.Sleep(10);
                    reply = FindVersionReply();
                }
            }
            catch (Exception)
            {
                reply = null;   // the port closed while waiting
            }
            finally
            {
                _readversion = false;
            }
            if (reply == null)
            {
                ShowFirmwareBox(Language_switch ? "Reading the version failed: the device does not answer!" : "读取版本失败：设备无应答！");
                return;
            }
            BootloaderVer = BitConverter.ToUInt32(reply, 1);
            uint appVer = BitConverter.ToUInt32(reply, 5);
            _syncContext.Post(state =>
            {
                BootloaderVersion.Text = (Language_switch ? "Bootloader version: " : "Bootloader 版本：") + FormatFirmwareVersion(BootloaderVer);
                APPVersion.Text = (Language_switch ? "APP version: " : "APP 版本：") + FormatFirmwareVersion(appVer);
            }, null);
        }

        /// <summary>
        /// Looks in comRxFIFO for a version reply whose CRC holds and returns it, taking it and
        /// what came before it out of the FIFO; null while there is none yet.
        /// </summary>
        private byte[] FindVersionReply()
        {
            lock (comRxFIFO)
            {
                byte[] data = new byte[comRxFIFO.DataCount];
                comRxFIFO.ReadBuffer(data, 0, data.Length);
                for (int i = 0; i + VersionReplyLength <= data.Length; i++)
                {
                    if (data[i] == VersionReplyTag && crc.GetCRC32(SubArray(data, i, VersionReplyLength - 4), VersionReplyLength - 4) == BitConverter.ToUInt32(data, i + VersionReplyLength - 4))
                    {
                        comRxFIFO.Clear(i + VersionReplyLength);
                        return SubArray(data, i, VersionReplyLength);
                    }
                }
            }
            return null;
        }

        private static byte[] SubArray(byte[] data, int offset, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(data, offset, part, 0, length);
            return part;
        }

        /// <summary>
        /// 0x01060805 gives "1.6.8.5".
        /// </summary>
        private static string FormatFirmwareVersion(uint version)
        {
            return string.Format("{0}.{1}.{2}.{3}", version >> 24, (version >> 16) & 0xFF, (version >> 8) & 0xFF, version & 0xFF);
        }

        /// <summary>
        /// A message on its own thread, as the program's other warning boxes are.
        /// </summary>
        private void ShowFirmwareBox(string text)
        {
            string caption = Language_switch ? "Prompt box" : "提示";
            new Thread(() => MessageBox.Show(text, caption)).Start();
        }
    }
}
