/*
 * Handles the serial side of a motor tool: a calibration handshake started from a button, a
 * background loop that splits incoming serial bytes into calibration frames, 16-byte CAN frames
 * and plain text, and a second loop that decodes CAN feedback into position, velocity, torque,
 * temperatures and a state code. Bytes flow from comRxFIFO through scomReceiveData into
 * calibrationFIFO, canRxFIFO or serialPortRxFIFO, and CanDataAnalysis then drains canRxFIFO into
 * shared fields and plot lists. The loops coordinate only through shared flags: while
 * _waitCalNppFlag is set the receive loop leaves comRxFIFO untouched so calibration_Click can read
 * its reply. While _calibrateFlag, _calibrateOutFlag or _canupdate is set, CanDataAnalysis leaves
 * canRxFIFO alone. The label update methods re-post themselves to the form's thread with
 * BeginInvoke when called from a worker thread.
 */
using FENDEFEN_USART.Controller;
using FENDEFEN_USART.Model;
using FENDEFEN_USART.Properties;
using MathNet.Numerics.LinearAlgebra;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using evvorio;

namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Starts a calibration run. It resets the progress bar, the calibration buffer and the
        /// five plot series, then sends the power-on byte and "s" and drains stale input. After
        /// that it either starts the second calibration mode ("Ul") or asks the device for a count
        /// with "Uc" and waits for a 6-byte reply. When the port is closed, only ShowOpenPortBox
        /// runs.
        /// </summary>
        private void calibration_Click(object sender, EventArgs e)
        {
            
            // Counts 100 ms polls while waiting for the "Uc" reply; it is reset on every click.
            int waitTime = 0;
            calibrateProgressBar.Value = 0;
            calibrationFIFO.Clear();
            if (this.serialPort.IsOpen)
            {
                calibrate_count = 0;
                try
                {
                    lock (calibrationFIFO)
                    {
                        // The buffer was already cleared above; this clears it again by its
                        // current count while holding its lock, so bytes written by the receive
                        // thread in between are dropped too.
                        calibrationFIFO.Clear(calibrationFIFO.DataCount);
                    }
                }
                catch (Exception ex)
                {
                    if (_debug)
                    {
                        MessageBox.Show(ex.Message);
                        MessageBox.Show("button2_Click->lock (calibrationFIFO)","button2_Click");
                    }
                    
                }
                // Switches to the third tab, where zGraph1 draws the calibration curves.
                tabControl1.SelectedIndex = 2;
                _x1.Clear();
                _y1.Clear();
                _x2.Clear();
                _y2.Clear();
                _x3.Clear();
                _y3.Clear();
                _x4.Clear();
                _y4.Clear();
                _x5.Clear();
                _y5.Clear();

                // The graph is reset first. Series one is loaded with f_LoadOnePix, which starts a
                // fresh set, and the other four are added to it, each with its own colour and
                // width 2.
                this.zGraph1.f_ClearAllPix();
                this.zGraph1.f_reXY();
                this.zGraph1.f_LoadOnePix(ref _x1, ref _y1, Color.Red, 2);
                this.zGraph1.f_AddPix(ref _x2, ref _y2, Color.Green, 2);
                this.zGraph1.f_AddPix(ref _x3, ref _y3, Color.Blue, 2);
                this.zGraph1.f_AddPix(ref _x4, ref _y4, Color.Purple, 2);
                this.zGraph1.f_AddPix(ref _x5, ref _y5, Color.Gray, 2);

                //关闭CAN 设备上传
                disable_can_send();

                byte[] _stopbyte = new byte[2];
                // Only the first byte of this two-byte array is written below.
                _stopbyte[0] = protocol_table.POWER_ON;


                serialPort.Write(_stopbyte, 0, 1);

                // The 20 ms pauses give the device time to act on each command before the next one
                // is sent.
                Thread.Sleep(20);
                serialPort.Write("s");
                Thread.Sleep(20);
                // Whatever the device sent in reply to the commands above is read out and
                // discarded. This keeps those bytes from being taken as part of the calibration
                // reply. The array is 1024 bytes larger than the count, so it fits even if the
                // count grows before the read.
                byte[] _clear_b = new byte[comRxFIFO.DataCount + 1024];
                comRxFIFO.ReadBuffer(_clear_b, 0, comRxFIFO.DataCount);
                comRxFIFO.Clear(comRxFIFO.DataCount);

                // In this mode no reply is waited for here. Setting _calibrateOutFlag sends later
                // input into calibrationFIFO, which scomReceiveData does in whole frames.
                if (TButCaliSe.Checked == true)
                {
                    serialPort.Write("Ul");
                    _calibrateOutFlag = true;
                    return;
                }



                serialPort.Write("Uc");
                // While this flag is set, scomReceiveData skips comRxFIFO entirely, so the 6-byte
                // reply stays in the buffer for this method to read.
                _waitCalNppFlag = true;
                Thread.Sleep(20);

                while (this.comRxFIFO.DataCount < 6)   // 接收字节数大于n字节，可解析数据
                {
                    waitTime++;
                    // With 63 polls of 100 ms each, the device has about 6.3 seconds to deliver 6
                    // bytes before the run is dropped.
                    Thread.Sleep(Int32.Parse("100"));
                    if (waitTime >= 63)
                    {
                        // The flag is cleared before returning so the receive loop resumes
                        // handling serial input.
                        _waitCalNppFlag = false;
                        // The message box is shown on its own thread so this handler returns
                        // without waiting for the user to close it.
                        Thread _threadMsg_overtime = new Thread(new ThreadStart(delegate ()
                        {
                            MessageBox.Show("设备无应答，请重新校准！！","提示");

                        }
                        ));
                        _threadMsg_overtime.Start();
                        return;  // 超时
                    }
                }
                //判断是否是预期格式数据
                byte[] _receivebuffer = new byte[6];

                // Exactly 6 bytes are taken out, so any later bytes stay in comRxFIFO for the
                // receive loop.
                comRxFIFO.ReadBuffer(_receivebuffer, 0, 6);
                comRxFIFO.Clear(6);

                // The reply must start with 'c' and end with 'U'; the four bytes between them are
                // the payload.
                if (_receivebuffer[0] == 'c' && _receivebuffer[5] == 'U')
                {


                    // Reads bytes 1 to 4 as an Int32 in the machine's byte order. For example, on
                    // a little-endian PC the reply 'c',0x0E,0,0,0,'U' gives 14.
                    npp = BitConverter.ToInt32(_receivebuffer, 1);

                    string _npp = npp.ToString();

                    string header = "    _refer     _real     _err     _raw   _count " + Environment.NewLine;

                    // If the text buffer's lock can't be taken within 100 ms, the column header is
                    // skipped and calibration still goes on.
                    if (Monitor.TryEnter(serialPortRxFIFO, 100))       // 超时退出转递，避免死锁， 获取互斥锁
                    {
                        try
                        {
                            // header is pure ASCII, so its character count equals its UTF-8 byte
                            // count.
                            serialPortRxFIFO.WriteBuffer(Encoding.UTF8.GetBytes(header), 0, header.Length);

                        }
                        finally
                        {
                            Monitor.Exit(serialPortRxFIFO);  // 释放互斥锁
                        }
                    }

                    // _calibrateFlag is set before _waitCalNppFlag is cleared, so when the receive
                    // loop resumes it already takes the calibration path and doesn't parse the
                    // incoming frames as text.
                    _calibrateFlag = true;
                    _waitCalNppFlag = false;
                    // The count is shown in a box that closes itself after 4000 ms, on a separate
                    // thread so the handler does not block.
                    ShowMsg _msgshow = new ShowMsg();
                    Thread _threadMsg = new Thread(new ThreadStart(delegate ()
                    {
                        _msgshow.ShowMessageBoxTimeout("待校准电机极对数为：" + _npp, "提示", MessageBoxButtons.OK, 4000);

                    }
                    ));
                    _threadMsg.Start();



                }
                else
                {
                    Thread _threadMsg_format = new Thread(new ThreadStart(delegate ()
                    {
                        MessageBox.Show("数据传输错误！", "提示");

                    }
                    ));
                    _threadMsg_format.Start();

                    // A reply with the wrong first or last byte ends the run with both flags
                    // cleared, so the receive loop goes back to text and CAN parsing.
                    _waitCalNppFlag = false;
                    _calibrateFlag = false;
                    return;
                }
            }
            else
            {
                ShowOpenPortBox();
            }
        }

        /// <summary>
        /// Runs as an endless polling loop on a worker thread. Every 1 ms it checks comRxFIFO and
        /// routes the bytes by mode. In calibration modes it moves fixed-size frames into
        /// calibrationFIFO. Otherwise it scans 16-byte blocks for CAN frames that start with 0xaa
        /// and end with 0x55, sends other bytes to serialPortRxFIFO as text, and in download mode
        /// watches that text for the device's progress words.
        /// </summary>
        private void scomReceiveData()
        {
            // The calibration frame size comes from the unmanaged layout of calibtation_Fream, so
            // frames are moved in exactly that many bytes.
            int len = Marshal.SizeOf(default(calibtation_Fream));
            byte[] rxbuffer = new byte[16];
            byte[] headebuffer = new byte[16];
            byte[] buffer = new byte[1024];
            byte[] relayBuff = new byte[16];
            // These buffers are allocated once and reused on every pass. readBuff only ever
            // receives one calibration frame at a time.
            byte[] readBuff = new byte[10485760];
            while (true)
            {
                Thread.Sleep(1);
                if (this.comRxFIFO.DataCount != 0)  // 判断是否串口是否有数据
                {
                    // Input is parsed only while the port is open and no other operation is using
                    // the serial stream. If any of these flags is set, bytes simply stay in
                    // comRxFIFO until they are cleared.
                    if ((comOpenFlag == true) && (_closing == false) && (_formclosing == false) && (_download == false) && (sendCalibrateDataFlag == false) && (sendOutCalibrateDataFlag == false) && (_sendMPFlag == false) && (_ReadAllMPFlag == false) && (_WriteAllMPFlag == false) && (_WriteTuneMPFlag == false) && (_MPreCalculateFlag == false) && (_readversion == false) && (_waitCalNppFlag == false))
                    {
                        string saveMsg = "";

                        if ((_calibrateFlag == true) || (_calibrateOutFlag == true))
                        {
                            // Only whole frames are moved. A partial frame waits in comRxFIFO for
                            // the next pass, so frame boundaries stay aligned.
                            while (this.comRxFIFO.DataCount >= len)  // 判断是否串口数据足够一帧
                            {
                                lock (comRxFIFO)
                                {
                                    comRxFIFO.ReadBuffer(readBuff, 0, len);  // 存储字符串数据到缓冲区中
                                    comRxFIFO.Clear(len);
                                }

                                // The FIFOs are locked one after the other, not nested, so this
                                // thread never holds both locks at once.
                                lock (calibrationFIFO)
                                {
                                    calibrationFIFO.WriteBuffer(readBuff, 0, len);  // 存储字符串数据到缓冲区中
                                }
                            }

                            Thread.Sleep(0);  // 用于当前线程的降级
                        }
                        else
                        {
                            if (this.comRxFIFO.DataCount > 0)  // 判断是否串口是否有数据
                            {
                                try
                                {
                                    // dataLen is only read here and has no effect on the parsing
                                    // below.
                                    int dataLen = comRxFIFO.DataCount;

                                    // Each pass removes one 16-byte block. A block that starts
                                    // with 0xaa and ends with 0x55 is taken as a CAN frame as it
                                    // stands; any other block is scanned for a frame start that is
                                    // not at offset 0.
                                    while (comRxFIFO.DataCount >= 16)
                                    {
                                        Thread.Sleep(0);
                                        lock (comRxFIFO)
                                        {
                                            comRxFIFO.ReadBuffer(rxbuffer, 0, 16);  // 存储字符串数据到缓冲区中
                                            comRxFIFO.Clear(16);
                                        }

                                        // The aligned case: the whole block goes to canRxFIFO, and
                                        // the next block is handled.
                                        if ((rxbuffer[0] == 0xaa) && (rxbuffer[15] == 0x55))
                                        {
                                            lock (canRxFIFO)
                                            {
                                                canRxFIFO.WriteBuffer(rxbuffer, 0, 16);
                                            }
                                            continue;
                                        }

                                        //扫描帧头数据
                                        byte i = 0;
                                        // Scans for a 0xaa byte. Once one is found at offset i,
                                        // the block's last 16 - i bytes plus the next i bytes from
                                        // comRxFIFO may form a frame. For i = 3, bytes 3 to 15
                                        // plus three new bytes are tested.
                                        while (i < 16)
                                        {
                                            if (rxbuffer[i] == 0xaa)
                                            {
                                                // A 0xaa at offset 0 without a 0x55 at offset 15
                                                // isn't taken as a frame; the scan just moves on to
                                                // the next offset.
                                                if (i == 0)     //帧头是完整的     
                                                {
                                                    if (rxbuffer[15] == 0x55)
                                                    {
                                                        lock (canRxFIFO)
                                                        {
                                                            canRxFIFO.WriteBuffer(rxbuffer, 0, 16);
                                                        }

                                                        i = 16;
                                                    }
                                                }
                                                else if (comRxFIFO.DataCount == 0)  //剩余数据不完整
                                                {
                                                    lock (serialPortRxFIFO)
                                                    {
                                                        serialPortRxFIFO.WriteBuffer(rxbuffer, 0, 16);
                                                        saveMsg += Encoding.Default.GetString(rxbuffer, 0, 16);
                                                    }
                                                    i = 16;
                                                    break;
                                                }
                                                else if (comRxFIFO.DataCount >= i)  //剩余数据判断  数据包含帧头
                                                {
                                                    lock (comRxFIFO)
                                                    {
                                                        comRxFIFO.ReadBuffer(buffer, 0, i);  // 存储字符串数据到缓冲区中

                                                        comRxFIFO.Clear(i);
                                                    }
                                                    // The candidate frame is accepted only if its last
                                                    // byte, the i-th byte read, is 0x55. In that case
                                                    // the rebuilt 16 bytes go to canRxFIFO and the first
                                                    // i bytes of the block go out as text.
                                                    if (buffer[i - 1] == 0x55)
                                                    {
                                                        Array.Copy(rxbuffer, i, headebuffer, 0, 16 - i);
                                                        Array.Copy(buffer, 0, headebuffer, 16 - i, i);
                                                        lock (canRxFIFO)
                                                        {
                                                            canRxFIFO.WriteBuffer(headebuffer, 0, 16);
                                                        }
                                                        lock (serialPortRxFIFO)
                                                        {
                                                            serialPortRxFIFO.WriteBuffer(rxbuffer, 0, i);
                                                            saveMsg += Encoding.Default.GetString(rxbuffer, 0, i);
                                                        }
                                                        i = 16;
                                                        break;
                                                    }
                                                    // No 0x55 at the end. The i leading bytes are
                                                    // treated as text, the block is replaced by the
                                                    // realigned 16 bytes, and the scan starts again from
                                                    // offset 0 to look for a later 0xaa.
                                                    lock (serialPortRxFIFO)
                                                    {
                                                        serialPortRxFIFO.WriteBuffer(rxbuffer, 0, i);
                                                        saveMsg += Encoding.Default.GetString(rxbuffer, 0, i);
                                                    }
                                                    Array.Copy(rxbuffer, i, headebuffer, 0, 16 - i);
                                                    Array.Copy(buffer, 0, headebuffer, 16 - i, i);
                                                    Array.Copy(headebuffer, 0, rxbuffer, 0, 16);
                                                    i = 0;
                                                    continue;
                                                }
                                                else
                                                {
                                                    // Too few bytes are waiting to complete the frame.
                                                    // After a 1 ms pause the same offset is tried again
                                                    // if enough have arrived; otherwise the whole block
                                                    // is sent out as text.
                                                    Thread.Sleep(1);

                                                    //数据包含帧头
                                                    if (comRxFIFO.DataCount >= i)
                                                    {
                                                        // This continue skips i++, so the same 0xaa offset
                                                        // is checked again with the new data.
                                                        continue;
                                                    }
                                                    lock (serialPortRxFIFO)
                                                    {
                                                        serialPortRxFIFO.WriteBuffer(rxbuffer, 0, 16);
                                                        saveMsg += Encoding.Default.GetString(rxbuffer, 0, 16);
                                                    }
                                                    i = 16;
                                                }
                                            }
                                            // Reaching offset 15 without any branch ending the
                                            // scan means the block held no usable frame, so all 16
                                            // bytes go out as text.
                                            if (i == 15)
                                            {
                                                lock (serialPortRxFIFO)
                                                {
                                                    serialPortRxFIFO.WriteBuffer(rxbuffer, 0, 16);
                                                    saveMsg += Encoding.Default.GetString(rxbuffer, 0, 16);

                                                }
                                            }
                                            i++;
                                        }
                                    }

                                    //剩余数据不是16整数倍
                                    if (comRxFIFO.DataCount < 16)  // 判断是否串口是否有数据
                                    {
                                        // A tail shorter than a block is given 1 ms to grow. If it
                                        // is still under 16 bytes, it is sent out as text rather
                                        // than held back for frame parsing.
                                        Thread.Sleep(1);

                                        //数据包含帧头
                                        if (comRxFIFO.DataCount < 16)  // 判断是否串口是否有数据
                                        {
                                            int tailCount = 0;
                                            tailCount = comRxFIFO.DataCount;
                                            lock (comRxFIFO)
                                            {
                                                // The count is read again under the lock, since more
                                                // bytes may have arrived after the first read. A whole
                                                // frame's worth is left to the frame loop instead.
                                                tailCount = comRxFIFO.DataCount;
                                                // Guards relayBuff's 16-byte size: if 16 or more
                                                // bytes are now waiting, nothing is read and the
                                                // frame loop handles them next pass.
                                                if (tailCount >= relayBuff.Length) tailCount = 0;
                                                comRxFIFO.ReadBuffer(relayBuff, 0, tailCount);  // 存储字符串数据到缓冲区中
                                                comRxFIFO.Clear(tailCount);
                                                lock (serialPortRxFIFO)
                                                {
                                                    serialPortRxFIFO.WriteBuffer(relayBuff, 0, tailCount);
                                                    saveMsg += Encoding.Default.GetString(relayBuff, 0, tailCount);
                                                }

                                            }
                                        }
                                    }

                                    //判断数据是否是下载信息
                                    if (_downloadmode == true)
                                    {
                                        // During a CAN-side update one frame is taken from
                                        // canRxFIFO. Its bytes 7 to 14 are logged, and the whole
                                        // frame is decoded as UTF-8 into saveMsg so the keyword
                                        // checks below can see it.
                                        if ((_canupdate == true) && (canRxFIFO.DataCount > 0))
                                        {
                                            byte[] temprxbuffer = new byte[16];
                                            lock (canRxFIFO)
                                            {
                                                canRxFIFO.ReadBuffer(temprxbuffer, 0, 16);  // 存储字符串数据到缓冲区中
                                                canRxFIFO.Clear(16);
                                                lock (serialPortRxFIFO)
                                                {
                                                    serialPortRxFIFO.WriteBuffer(temprxbuffer, 7, 8);
                                                }

                                            }
                                            saveMsg += Encoding.UTF8.GetString(temprxbuffer);
                                        }

                                        // Text is gathered across passes so that a keyword split
                                        // over two reads is still found.
                                        saveReceiveData = saveReceiveData + saveMsg;
                                        // "OK" is checked first, so text that holds both "OK" and
                                        // "ERROR" counts as OK. Only the text after the last "OK"
                                        // is kept: "aOKbOKc" leaves "c". Then the next frame is
                                        // sent.
                                        if (saveReceiveData.Contains("OK"))
                                        {
                                            saveReceiveData = saveReceiveData.Substring(saveReceiveData.LastIndexOf("OK") + 2, saveReceiveData.Length - (saveReceiveData.LastIndexOf("OK") + 2));
                                            sendNextFrame();
                                            this._updatecount = 0;
                                        }
                                        else if (saveReceiveData.Contains("ERROR"))
                                        {
                                            // Keeps only the text after the last "ERROR", logs a
                                            // resendFrame marker to the text stream, and sends the
                                            // frame again.
                                            saveReceiveData = saveReceiveData.Substring(saveReceiveData.LastIndexOf("ERROR") + 5, saveReceiveData.Length - (saveReceiveData.LastIndexOf("ERROR") + 5));

                                            byte[] arr = Encoding.UTF8.GetBytes("\r\nresendFrame\r\n");
                                            lock (serialPortRxFIFO)
                                            {
                                                serialPortRxFIFO.WriteBuffer(arr, 0, arr.Length);
                                            }
                                            resendFrame();
                                            this._updatecount = 0;
                                        }
                                        else if (saveReceiveData.Contains("complete"))
                                        {
                                            // "complete" ends download mode and the CAN update,
                                            // and clears the gathered text so old keywords can't
                                            // trigger again.
                                            if (_canupdate == true)
                                            {
                                                _canupdate = false;
                                                
                                            }
                                            _downloadmode = false;
                                            this._updatecount = 0;
                                            saveReceiveData = "";
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception ends only the current pass; the loop goes on
                                    // polling. Details are shown only when _debug is set.
                                    if (_debug)
                                    {
                                        MessageBox.Show(ex.Message);
                                        MessageBox.Show("calibrateFlag-出错啦啦啦！", "scomReceiveData");
                                    }
                                    continue;
                                }
                                Thread.Sleep(0);  // 用于当前线程的降级
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs as an endless loop that turns 16-byte frames from canRxFIFO into motor feedback. It
        /// stays idle while calibration or a CAN update owns the stream. Each frame becomes a
        /// CAN_Fream and is matched against three layouts: 8-byte feedback, 6-byte feedback, or a
        /// reply that sets the master and slave IDs. Decoded values go into shared fields and the
        /// plot lists x1, y1, y2 and y3.
        /// </summary>
        public void CanDataAnalysis()
        {
            while (true)
            {
                Thread.Sleep(1);
                if (this._formclosing == false)
                {
                    if ((this._calibrateFlag == false) && (_calibrateOutFlag == false) && (this._canupdate == false))
                    {
                        // Only whole 16-byte frames are removed; a shorter remainder waits for
                        // more input.
                        while (this.canRxFIFO.DataCount >= 16)  // 判断是否串口是否有数据
                        {
                            try
                            {
                                byte[] rxbuffer = new byte[16];
                                lock (this.canRxFIFO)
                                {
                                    this.canRxFIFO.ReadBuffer(rxbuffer, 0, 16);  // 存储字符串数据到缓冲区中
                                    this.canRxFIFO.Clear(16);
                                }
                                // The raw bytes are mapped onto the CAN_Fream layout. CANID,
                                // canDataLen and canData are read from that struct.
                                canFream_t = (CAN_Fream)tocan.BytesToStruct(rxbuffer, typeof(CAN_Fream));


                                // 8-byte feedback is accepted only from the master ID. The slave
                                // is matched on the low nibble of the first data byte, since its
                                // high nibble holds the state code read below.
                                if ((canFream_t.CANID == _canmasterid) &&
                                    (canFream_t.canDataLen == 8) && (((byte)(canFream_t.canData[0] & 0x0F)) == ((byte)(this._canslaveid & 0x0F))))
                                {
                                    // CAN解码
                                    ushort pos_tmp, vel_tmp, tor_tmp;

                                    // Position takes 16 bits from bytes 1 and 2. Velocity takes 12
                                    // bits: byte 3 and the high nibble of byte 4. Torque takes 12
                                    // bits: the low nibble of byte 4 and byte 5. For bytes 3 to 5
                                    // = 0x12,0x34,0x56, velocity is 0x123 and torque is 0x456.
                                    pos_tmp = (ushort)((canFream_t.canData[1]) << 8 | canFream_t.canData[2]);
                                    vel_tmp = (ushort)((canFream_t.canData[3] << 4) | ((canFream_t.canData[4] & 0xF0) >> 4));
                                    tor_tmp = (ushort)(((canFream_t.canData[4] & 0xF) << 8) | canFream_t.canData[5]);

                                    //数据转换
                                    _pos = uint_to_float(pos_tmp, this.P_MIN, this.P_MAX, 16);

                                    // Each raw value is passed to uint_to_float with its
                                    // configured min and max and its bit width, 16 for position
                                    // and 12 for the others.
                                    if (unitConversion == false)
                                    {
                                        _vel = uint_to_float(vel_tmp, this.V_MIN, this.V_MAX, 12);
                                    }
                                    else
                                    {
                                        // Multiplying by 60/(2π), about 9.549, turns rad/s into
                                        // RPM, the unit VelocityDataUpdate shows when
                                        // unitConversion is set.
                                        _vel = (float)(uint_to_float(vel_tmp, this.V_MIN, this.V_MAX, 12) * 9.5492967484071620);
                                    }
                                    _tor = uint_to_float(tor_tmp, this.T_MIN, this.T_MAX, 12);
                                    // Byte 7 holds the motor temperature and byte 6 the driver
                                    // temperature, read as raw byte values.
                                    _motor_temp = canFream_t.canData[7];
                                    _driver_temp = canFream_t.canData[6];
                                    // When the plot is full, it scrolls: each series adds the new
                                    // point and drops its oldest one, so its length stays the
                                    // same. x1 isn't changed. _canwaveclear tells the drawing side
                                    // to redraw the plot.
                                    if (canWave_X > CANWAVEPOINTNUM - 1)
                                    {
                                        lock (this.y1)
                                        {
                                            this.y1.Add(_pos);
                                            this.y1.RemoveAt(0);
                                        }

                                        lock (this.y2)
                                        {
                                            this.y2.Add(_vel);
                                            this.y2.RemoveAt(0);
                                        }

                                        lock (this.y3)
                                        {
                                            this.y3.Add(_tor);
                                            this.y3.RemoveAt(0);
                                        }

                                        _canwaveclear = true;
                                        _canwaveupdate = true;
                                    }
                                    else
                                    {
                                        // Until the window is full, each frame adds one point, and
                                        // canWave_X counts the points.
                                        x1.Add(canWave_X);
                                        y1.Add(_pos);
                                        y2.Add(_vel);
                                        y3.Add(_tor);
                                        canWave_X++;

                                        _canwaveupdate = true;



                                    }

                                    // The high nibble of data byte 0 becomes the state code that
                                    // StateDataUpdate shows.
                                    _motor_err = (byte)(canFream_t.canData[0] >> 4);
                                }
                                else if ((canFream_t.CANID == _canmasterid) &&
                                    (canFream_t.canDataLen == 6) && (canFream_t.canData[0] == (byte)this._canslaveid))
                                {
                                    ushort pos_tmp, vel_tmp, tor_tmp;

                                    pos_tmp = (ushort)((canFream_t.canData[1]) << 8 | canFream_t.canData[2]);
                                    vel_tmp = (ushort)((canFream_t.canData[3] << 4) | ((canFream_t.canData[4] & 0xF0) >> 4));
                                    tor_tmp = (ushort)(((canFream_t.canData[4] & 0xF) << 8) | canFream_t.canData[5]);

                                    //数据转换
                                    _pos = uint_to_float(pos_tmp, this.P_MIN, this.P_MAX, 16);
                                    _vel = uint_to_float(vel_tmp, this.V_MIN, this.V_MAX, 12);
                                    // Scaled to RPM like the 8-byte frame, for VelocityDataUpdate's label.
                                    if (unitConversion) _vel = (float)(_vel * 9.5492967484071620);
                                    _tor = uint_to_float(tor_tmp, this.T_MIN, this.T_MAX, 12);
                                    // This layout has no temperature bytes, so both are set to 0.
                                    // _motor_err isn't updated, so the last state code stays.
                                    _motor_temp = 0;
                                    _driver_temp = 0;
                                    if (canWave_X > CANWAVEPOINTNUM - 1)
                                    {
                                        lock (this.y1)
                                        {
                                            this.y1.Add(_pos);
                                            this.y1.RemoveAt(0);
                                        }

                                        lock (this.y2)
                                        {
                                            this.y2.Add(_vel);
                                            this.y2.RemoveAt(0);
                                        }

                                        lock (this.y3)
                                        {
                                            this.y3.Add(_tor);
                                            this.y3.RemoveAt(0);
                                        }

                                        _canwaveclear = true;
                                        _canwaveupdate = true;
                                    }
                                    else
                                    {
                                        x1.Add(canWave_X);
                                        y1.Add(_pos);
                                        y2.Add(_vel);
                                        y3.Add(_tor);
                                        canWave_X++;

                                        _canwaveupdate = true;
                                    }

                                }
                                else if ((canFream_t.CANID == 0x7FF) && (canFream_t.canDataLen == 4))   //主机ID反馈
                                {
                                    // An ID reply on 0x7FF must carry 0x55 first and 0xAA last.
                                    // Bytes 1 and 2 become the slave and master IDs, which the
                                    // frame filters above then use.
                                    if ((canFream_t.canData[0] == 0x55) && (canFream_t.canData[3] == 0xAA))
                                    {
                                        this._canmasterid = canFream_t.canData[2];
                                        this._canslaveid = canFream_t.canData[1];
                                        // The labels are refreshed on a new thread that posts to
                                        // the form, so this loop doesn't wait for the UI.
                                        CANIDUpdateThread = new Thread(new ThreadStart(CANIDUpdateThreadUpdateThreadProcSafe));
                                        CANIDUpdateThread.Start();
                                    }

                                }
                            }
                            catch (Exception)
                            {
                                // A frame that fails to convert or decode is dropped. It was
                                // already removed from canRxFIFO, so the loop moves on to the next
                                // one.
                                continue;
                            }

                            Thread.Sleep(0);  // 用于当前线程的降级
                        }
                    }
                }
            }
        }

        private void CANIDUpdateThreadUpdateThreadProcSafe()
        {
            CANIDUpdate();

        }

        /// <summary>
        /// Shows both IDs as two-digit hex, so 0x5 appears as "0x05". When called off the UI
        /// thread, it posts itself back through BeginInvoke and returns at once.
        /// </summary>
        private void CANIDUpdate()
        {
            if (this.Position.InvokeRequired)
            {
                VOIDSetTextCallback VOIDSetText = new VOIDSetTextCallback(CANIDUpdate);
                this.BeginInvoke(VOIDSetText, new object[] { });
            }
            else
            {
                this.MasterID.Text = string.Format("0x{0:X2}", this._canmasterid);
                this.SlaveID.Text = string.Format("0x{0:X2}", this._canslaveid);
            }
        }

        /// <summary>
        /// These wrappers are thread entry points. Each one calls an update method, and that method
        /// moves itself to the UI thread.
        /// </summary>
        private void CANPositionReturnDataUpdateThreadProcSafe()
        {
            PositionDataUpdate();
        }
        private void CANVelocityReturnDataUpdateThreadProcSafe()
        {
            VelocityDataUpdate();
        }
        private void CANTorqueReturnDataUpdateThreadProcSafe()
        {

            TorqueDataUpdate();
        }
        private void CANTemperaturesDataUpdateThreadProcSafe()
        {

            TempDataUpdate();
        }

        #region 反馈数据刷新
        /// <summary>
        /// Shows the last stored temperatures. BeginInvoke runs it later on the UI thread, so it
        /// shows the values current at that time, not when it was queued.
        /// </summary>
        private void TempDataUpdate()
        {
            if (this.MotorTemp.InvokeRequired)
            {
                VOIDSetTextCallback VOIDSetText = new VOIDSetTextCallback(TempDataUpdate);
                this.BeginInvoke(VOIDSetText, new object[] { });
            }
            else
            {
                MotorTemp.Text = _motor_temp.ToString() + "℃";
                DriverTemp.Text = _driver_temp.ToString() + "℃";
            }
        }

        private void CANStateUpdateThreadProcSafe()
        {
            StateDataUpdate();
        }

        /// <summary>
        /// Codes 0 and 1 get the normal image, and any other code the error image. The label turns
        /// green for 0 and 1 and red for 0x08 to 0x0E. Any other code changes only the image and
        /// leaves the label's text and colour as they were.
        /// </summary>
        private void StateDataUpdate()
        {
            if (this.StateIMG.InvokeRequired)
            {
                VOIDSetTextCallback VOIDSetText = new VOIDSetTextCallback(StateDataUpdate);
                this.BeginInvoke(VOIDSetText, new object[] { });
            }
            else
            {
                if ((_motor_err == 0) || (_motor_err == 0x01))
                {
                    StateIMG.Image = FENDEFEN_USART.Properties.Resources.normal;

                }
                else
                {
                    StateIMG.Image = FENDEFEN_USART.Properties.Resources.error;
                }
                switch (_motor_err)
                {
                    case 0x00:
                        MotorState.ForeColor = System.Drawing.Color.Green;
                        MotorState.Text = "电机未使能";
                        break;
                    case 0x01:
                        MotorState.ForeColor = System.Drawing.Color.Green;
                        MotorState.Text = "电机已使能";
                        break;
                    case 0x08:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "电机供电超压";
                        break;
                    case 0x09:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "电机供电欠压";
                        break;
                    case 0x0A:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "电机过流错误";
                        break;
                    case 0x0B:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "驱动过温错误";
                        break;
                    case 0x0C:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "电机过温错误";
                        break;
                    case 0x0D:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "通讯丢失错误";
                        break;
                    case 0x0E:
                        MotorState.ForeColor = System.Drawing.Color.Red;
                        MotorState.Text = "电机过载错误";
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Shows _pos in radians, read on the UI thread when the queued call runs.
        /// </summary>
        private void PositionDataUpdate()
        {
            if (this.Position.InvokeRequired)
            {
                VOIDSetTextCallback VOIDSetText = new VOIDSetTextCallback(PositionDataUpdate);
                this.BeginInvoke(VOIDSetText, new object[] { });
            }
            else
            {
                this.Position.Text = "Position: " + _pos.ToString() + " rad";
            }
        }

        /// <summary>
        /// The unit suffix follows the same unitConversion flag that decided whether
        /// CanDataAnalysis scaled the velocity to RPM.
        /// </summary>
        private void VelocityDataUpdate()
        {
            if (this.Velocity.InvokeRequired)
            {
                VOIDSetTextCallback VOIDSetText = new VOIDSetTextCallback(VelocityDataUpdate);
                this.BeginInvoke(VOIDSetText, new object[] { });
            }
            else
            {
                if (unitConversion == false)
                {
                    this.Velocity.Text = "Velocity: " + _vel.ToString() + " rad/s";
                }
                else
                {
                    this.Velocity.Text = "Velocity: " + _vel.ToString() + "  RPM";
                }
            }
        }

        /// <summary>
        /// Shows _tor in N-m, read on the UI thread when the queued call runs.
        /// </summary>
        private void TorqueDataUpdate()
        {
            if (this.Torque.InvokeRequired)
            {
                VOIDSetTextCallback VOIDSetText = new VOIDSetTextCallback(TorqueDataUpdate);
                this.BeginInvoke(VOIDSetText, new object[] { });
            }
            else
            {
                this.Torque.Text = "Torque: " + _tor.ToString() + " N-m";
            }
        }



        #endregion
    }
}
