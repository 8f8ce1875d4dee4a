/*
 * Runs a motor calibration handshake over the serial link. On worker loops it also splits incoming
 * serial bytes into calibration frames, CAN adapter frames and plain text, then decodes CAN
 * feedback into values, plot points and status labels. calibration_Click sends the start commands
 * and reads the device's first reply itself, while a flag keeps scomReceiveData and
 * CanDataAnalysis away. It then sets _calibrateFlag or _calibrateOutFlag, with _newCalFlag picking
 * old or new frame sizes, and from then on scomReceiveData forwards whole frames to
 * calibrationFIFO. Otherwise scomReceiveData sends framed bytes to canRxFIFO and the rest to
 * serialPortRxFIFO as text, and in download mode watches that text for OK, ERROR and complete. The
 * flag fields are the shared state: code that wants comRxFIFO sets its flag, and the loops test
 * every flag on each pass.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZENDETRA;


namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {

        #region 校准函数  
        /// <summary>
        /// Starts one calibration run along one of two paths chosen by TButCaliSe. When checked, it
        /// sends "Ul" and reads one output frame to learn the layout. When unchecked, it sends
        /// "Uc", reads a 6-byte pole-pair reply and then an identification block. Every wait polls
        /// comRxFIFO each 100 ms with the one counter _count, so the limits 15, 63 and 153 count
        /// polls since the first wait, not per wait. Failures show a message on a separate thread,
        /// so the handler itself is not blocked, and then return.
        /// </summary>
        private async void calibration_Click(object sender, EventArgs e)
        {
            // Sizes come from the marshalled struct layouts, so each buffer matches its struct
            // exactly; three layouts are handled here: new output, old standard and old output.
            ushort outFrame_length = (ushort)Marshal.SizeOf(typeof(calibtationOut_Frame));
            byte[] outBuf = new byte[outFrame_length];
            ushort old_Frame_length = (ushort)Marshal.SizeOf(typeof(old_calibtation_Frame));
            byte[] old_Buf = new byte[old_Frame_length];
            ushort old_outFrame_length = (ushort)Marshal.SizeOf(typeof(old_calibtationOut_Frame));
            byte[] old_outBuf = new byte[old_outFrame_length];
            int _count = 0;
            calibrateProgressBar.Value = 0;
            // Leftover calibration bytes from an earlier run are dropped before any new frame can
            // be written.
            calibrationFIFO.Clear();
            if (serialPort.IsOpen)
            {
                calibrate_count = 0;
                try
                {
                    lock (calibrationFIFO)
                    {
                        // The second clear runs under the calibrationFIFO lock, the same lock
                        // writers take, so it cannot interleave with a write.
                        calibrationFIFO.Clear(calibrationFIFO.DataCount);
                    }
                }
                catch (Exception ex)
                {
                    // Errors here only show up as message boxes when _debug is set; the run
                    // continues either way.
                    if (_debug)
                    {
                        MessageBox.Show(ex.Message);
                        MessageBox.Show("button2_Click->lock (calibrationFIFO)", "button2_Click");
                    }
                }
                // Moves to the plot tab and empties the five trace lists under
                // _zGraph1WaveDataLock, so the clear does not overlap code that takes that lock to
                // read or fill them.
                tabControl1.SelectedIndex = 2;
                lock (_zGraph1WaveDataLock)
                {
                    _x1.Clear(); _y1.Clear();
                    _x2.Clear(); _y2.Clear();
                    _x3.Clear(); _y3.Clear();
                    _x4.Clear(); _y4.Clear();
                    _x5.Clear(); _y5.Clear();
                }
                zGraph1.f_ClearAllPix();
                zGraph1.f_reXY();   //重置ZGraph图表y轴坐标
                // The first trace is loaded with f_LoadOnePix and the other four are added to it,
                // each with its own colour and a width of 2.
                zGraph1.f_LoadOnePix(ref _x1, ref _y1, Color.Red, 2);
                zGraph1.f_AddPix(ref _x2, ref _y2, Color.Green, 2);
                zGraph1.f_AddPix(ref _x3, ref _y3, Color.Blue, 2);
                zGraph1.f_AddPix(ref _x4, ref _y4, Color.Purple, 2);
                zGraph1.f_AddPix(ref _x5, ref _y5, Color.Gray, 2);
                zGraph1WaveData();
                // CAN sending is turned off before the device is told to start.
                disable_can_send();
                byte[] txbuff = new byte[2];
                // Only byte 0 of the 2-byte buffer is written. The 20 ms pauses space the power-on
                // byte, the "s" command and the flush that follows.
                txbuff[0] = protocol_table.POWER_ON; serialPort.Write(txbuff, 0, 1);
                Thread.Sleep(20);
                serialPort.Write("s");
                Thread.Sleep(20);
                // Whatever the device has answered so far is read out and discarded, so the waits
                // below count only bytes that follow the calibration command. DataCount is read
                // twice, so the extra 1024 bytes let the read fit even if that many arrive between
                // the two reads.
                byte[] _buff = new byte[comRxFIFO.DataCount + 1024];
                comRxFIFO.ReadBuffer(_buff, 0, comRxFIFO.DataCount);
                comRxFIFO.Clear(comRxFIFO.DataCount);
                // Checked: output-calibration path, whose frame layout must first be detected from
                // the reply.
                if (TButCaliSe.Checked)
                {
                    serialPort.Write("Ul");
                    // _newCalJudgmentFlag makes scomReceiveData and CanDataAnalysis skip their
                    // passes while this handler reads the reply itself; every exit from this
                    // branch clears it again.
                    _newCalJudgmentFlag = true;
                    await Task.Delay(150);
                    // Waits for one new-size output frame plus one extra byte. After the first 150
                    // ms, 15 polls of 100 ms give the device about 1.5 s; the 131071 bound is not
                    // reached, because the count returns at 15.
                    while (comRxFIFO.DataCount < outFrame_length + 1 && _count < 131071) 
                    { 
                        _count++; 
                        await Task.Delay(100); 
                        if (_count >= 15) 
                        { 
                            _newCalJudgmentFlag = false;
                            if (Language_switch)
                            {
                                Thread t1 = new Thread(() => MessageBox.Show("The device does not answer, please recalibrate！！", "Prompt box"));
                                t1.Start();
                            }
                            else
                            {
                                Thread t2 = new Thread(() => MessageBox.Show("设备无应答，请重新校准！！", "提示"));
                                t2.Start();
                            }
                            return; 
                        } 
                    }
                    // The extra byte decides the layout. If byte 0 is the start marker and the
                    // byte right after a new-size frame is the marker too, frames are new-size and
                    // that byte begins the second frame. If only byte 0 matches, the reply is a
                    // longer old-layout frame still arriving.
                    byte[] _Rxbuff = new byte[outFrame_length + 1];
                    comRxFIFO.ReadBuffer(_Rxbuff, 0, outFrame_length + 1);
                    comRxFIFO.Clear(outFrame_length + 1);
                    // An old frame has no marker at the position where a new frame would end,
                    // which is what this test relies on.
                    if (_Rxbuff[0] == protocol_table.SOF_calibrateOut && _Rxbuff[outFrame_length] != protocol_table.SOF_calibrateOut)
                    {
                        _newCalFlag = false;
                        // The bytes already read become the head of old_outBuf and the rest is
                        // appended after them; old_outFrame_length must be at least
                        // outFrame_length + 1, or this copy throws.
                        Array.Copy(_Rxbuff, 0, old_outBuf, 0, outFrame_length + 1);
                        // _count carries on from the first wait, so 63 is the total for both
                        // waits; if the first wait took 10 polls, this one has 53 left.
                        while (comRxFIFO.DataCount < old_outFrame_length - outFrame_length - 1 && _count < 131071) 
                        { 
                            _count++; 
                            await Task.Delay(100); 
                            if (_count >= 63) 
                            {
                                _newCalJudgmentFlag = false;
                                if (Language_switch)
                                {
                                    Thread t1 = new Thread(() => MessageBox.Show("error！！", "Prompt box"));
                                    t1.Start();
                                }
                                else
                                {
                                    Thread t2 = new Thread(() => MessageBox.Show("新老校准判断失败！！", "提示"));
                                    t2.Start();
                                }
                                return; 
                            } 
                        }  
                        lock (comRxFIFO)
                        {
                            // Fills old_outBuf after the bytes already held; with an old frame of
                            // 40 bytes and a new one of 30, 31 bytes are held and 9 more are read
                            // in at offset 31.
                            comRxFIFO.ReadBuffer(old_outBuf, outFrame_length + 1, old_outFrame_length - outFrame_length - 1);
                            comRxFIFO.Clear(old_outFrame_length - outFrame_length - 1);
                        }
                        lock (calibrationFIFO)
                        {
                            // Only this first old frame is queued by the handler; later frames
                            // reach calibrationFIFO through scomReceiveData once _calibrateOutFlag
                            // is set.
                            calibrationFIFO.WriteBuffer(old_outBuf, 0, old_outFrame_length);
                        }
                        Thread.Sleep(0);
                    }
                    else if (_Rxbuff[0] == protocol_table.SOF_calibrateOut && _Rxbuff[outFrame_length] == protocol_table.SOF_calibrateOut)
                    {
                        // New layout: the first outFrame_length bytes already form one whole frame
                        // and go straight to calibrationFIFO.
                        _newCalFlag = true;
                        lock (calibrationFIFO)
                        {
                            calibrationFIFO.WriteBuffer(_Rxbuff, 0, outFrame_length);
                        }
                        // The extra byte was the second frame's start marker, so it is put back as
                        // byte 0 and only outFrame_length - 1 more bytes are awaited and read in
                        // at offset 1.
                        outBuf[0] = protocol_table.SOF_calibrateOut;
                        while (comRxFIFO.DataCount < outFrame_length - 1 && _count < 131071) 
                        { 
                            _count++; 
                            await Task.Delay(100); 
                            if (_count >= 63) 
                            {
                                _newCalJudgmentFlag = false;
                                if (Language_switch)
                                {
                                    Thread t1 = new Thread(() => MessageBox.Show("error！！", "Prompt box"));
                                    t1.Start();
                                }
                                else
                                {
                                    Thread t2 = new Thread(() => MessageBox.Show("新老校准判断失败！！", "提示"));
                                    t2.Start();
                                }
                                return; 
                            } 
                        }
                        lock (comRxFIFO)
                        {
                            comRxFIFO.ReadBuffer(outBuf, 1, outFrame_length - 1);
                            comRxFIFO.Clear(outFrame_length - 1);
                        }
                        lock (calibrationFIFO)
                        {
                            calibrationFIFO.WriteBuffer(outBuf, 0, outFrame_length);
                        }
                        Thread.Sleep(0);
                    }
                    else
                    {
                        // Byte 0 is not 0x68: neither layout, so no run is started.
                        _newCalJudgmentFlag = false;
                        new Thread(() => MessageBox.Show(Language_switch ? "error！！" : "新老校准判断失败！！", Language_switch ? "Prompt box" : "提示")).Start();
                        return;
                    }
                    // From here on, scomReceiveData forwards whole frames of the chosen layout to
                    // calibrationFIFO.
                    _newCalJudgmentFlag = false;
                    // With the judgment flag cleared, scomReceiveData resumes, and this flag sends
                    // it into its output-frame branch, where _newCalFlag sets the frame size.
                    _calibrateOutFlag =  true;
                }
                else
                {
                    // Unchecked: standard calibration. "Uc" asks for the pole-pair count;
                    // _waitCalNppFlag makes scomReceiveData skip while this handler reads the
                    // reply and the identification block.
                    serialPort.Write("Uc");
                    _waitCalNppFlag = true;
                    await Task.Delay(150);
                    // The 6-byte reply gets up to 63 polls, about 6.3 s after the first 150 ms.
                    while (comRxFIFO.DataCount < 6 && _count < 131071) 
                    { 
                        _count++;
                        await Task.Delay(100);
                        if (_count >= 63)
                        {
                            _waitCalNppFlag = false;
                            if (Language_switch)
                            {
                                Thread t1 = new Thread(() => MessageBox.Show("The device does not answer, please recalibrate！！", "Prompt box"));
                                t1.Start();
                            }
                            else
                            {
                                Thread t2 = new Thread(() => MessageBox.Show("设备无应答，请重新校准！！", "提示"));
                                t2.Start();
                            }
                            return;
                        }
                    }
                    byte[] _Rxbuff = new byte[6];
                    comRxFIFO.ReadBuffer(_Rxbuff, 0, 6);
                    comRxFIFO.Clear(6);
                    // The reply is byte 0 = 0x63, bytes 1 to 4 an Int32 in the machine's byte
                    // order, and byte 5 = 0x55. For example, 63 07 00 00 00 55 on a little-endian
                    // host gives npp = 7.
                    if (_Rxbuff[0] == 0x63 && _Rxbuff[5] == 0x55)
                    {
                        npp = BitConverter.ToInt32(_Rxbuff, 1);
                        string _npp = npp.ToString();
                        // _calibrateFlag stays false while the identification block is awaited, so
                        // scomReceiveData does not begin moving calibration frames too early.
                        _calibrateFlag = false;
                        _waitCalNppFlag = true;
                        if (Language_switch)
                        {
                            // The pole-pair message goes through ShowMsg on its own thread with a
                            // 4000 argument, so polling below carries on while it is shown.
                            ShowMsg show = new ShowMsg();
                            Thread t1 = new Thread(() => show.ShowMessageBoxTimeout("The number of pole pairs of the motor to be calibrated is：" + _npp, "Prompt box", MessageBoxButtons.OK, 4000));
                            t1.Start();
                        }
                        else
                        {
                            ShowMsg show = new ShowMsg();
                            Thread t2 = new Thread(() => show.ShowMessageBoxTimeout("待校准电机极对数为：" + _npp, "提示", MessageBoxButtons.OK, 4000));
                            t2.Start();
                        }
                        // The identification block shares the same _count, so 153 is a total of
                        // about 15.3 s measured from the first wait, not a fresh allowance.
                        while (comRxFIFO.DataCount < IdentifiyData_length && _count < 131071) 
                        { 
                            _count++;
                            await Task.Delay(100);
                            if (_count >= 153) 
                            { 
                                // On this timeout the run still goes ahead in the old layout.
                                // _calibrateFlag is set so scomReceiveData streams old-size
                                // frames, and a five-column header is queued for the text view if
                                // the serialPortRxFIFO lock is won within 100 ms.
                                _newCalFlag = false;
                                _calibrateFlag = true;
                                string _str = "    _refer     _real     _err     _raw   _count " + Environment.NewLine;
                                if (System.Threading.Monitor.TryEnter(serialPortRxFIFO, 100))
                                {
                                    // The byte count passed is _str.Length, which matches the
                                    // UTF-8 length only because the header is plain ASCII.
                                    try { serialPortRxFIFO.WriteBuffer(Encoding.UTF8.GetBytes(_str), 0, _str.Length); }
                                    finally { System.Threading.Monitor.Exit(serialPortRxFIFO); }
                                }
                                _waitCalNppFlag = false;
                                return;
                            }
                        }                  
                        byte[] identifyBuff = new byte[IdentifiyData_length];
                        comRxFIFO.ReadBuffer(identifyBuff, 0, IdentifiyData_length);
                        comRxFIFO.Clear(IdentifiyData_length);
                        // The block is mapped onto IdentifyData. A sof of 0x65 marks
                        // identification results; any other value means the same bytes are treated
                        // as the start of old-layout calibration data.
                        IdentifyData_t = (IdentifyData)BytesToStuct(identifyBuff, typeof(IdentifyData));
                        if (IdentifyData_t.sof == 0x65)
                        {
                            // The identified values are formatted only for the console here;
                            // IdentifyData_t keeps the parsed struct.
                            string identifyText = "Rs: " + IdentifyData_t.Rs.ToString()  + " Ls: "   + IdentifyData_t.Ls.ToString() 
                                        + " Flux: "
                                        + IdentifyData_t.Flux.ToString() + " Damp: " + IdentifyData_t.Damp.ToString()
                                        + " Inertia: " + IdentifyData_t.Inertia.ToString()
                                        + Environment.NewLine;
                            Console.WriteLine(identifyText);
                            // New layout: a two-column header is queued first, and _calibrateFlag
                            // is set after it, so the header comes before any streamed frame.
                            _newCalFlag = true;
                            string _str = "    _refer     _real  " + Environment.NewLine;
                            if (System.Threading.Monitor.TryEnter(serialPortRxFIFO, 100))
                            {
                                try { serialPortRxFIFO.WriteBuffer(Encoding.UTF8.GetBytes(_str), 0, _str.Length); }
                                finally { System.Threading.Monitor.Exit(serialPortRxFIFO); }
                            }
                            _calibrateFlag = true;
                            _waitCalNppFlag = false;
                        }
                        else
                        {
                            // Old layout: the block already read is the first old frame, so it is
                            // queued by hand before streaming starts.
                            _newCalFlag = false;
                            lock (calibrationFIFO)
                            {
                                // Only the first old_Frame_length bytes of identifyBuff are
                                // forwarded as that frame.
                                calibrationFIFO.WriteBuffer(identifyBuff, 0, (int)old_Frame_length);
                            }
                            _calibrateFlag = true;
                            _waitCalNppFlag = false;
                        }
                    }
                    else
                    {
                        // A wrong first or last byte in the pole-pair reply ends the run with both
                        // flags cleared, so scomReceiveData goes back to its CAN/text branch.
                        if (Language_switch)
                        {
                            Thread t1 = new Thread(() => MessageBox.Show("Data transmission error", "Prompt box"));
                            t1.Start();
                        }
                        else
                        {
                            Thread t2 = new Thread(() => MessageBox.Show("数据传输错误！", "提示"));
                            t2.Start();
                        }
                        _waitCalNppFlag = false;
                        _calibrateFlag = false;
                    }
                }
            }
            else
            {
                // With the port closed nothing is sent; only a prompt is shown.
                ShowOpenPortBox();
            }
        }
        #endregion


        #region 串口读线程
        /// <summary>
        /// Worker loop that handles comRxFIFO whenever no operation flag is set. Each pass sleeps 1
        /// ms and then sends bytes one of three ways: standard calibration frames to
        /// calibrationFIFO, output calibration frames to calibrationFIFO, or CAN adapter frames to
        /// canRxFIFO with all other bytes passed as text to serialPortRxFIFO. It never returns.
        /// </summary>
        private void scomReceiveData()
        {
            int frame_Length = Marshal.SizeOf(typeof(calibtation_Frame));
            byte[] frame_buff = new byte[frame_Length];
            ushort outFrame_length = (ushort)Marshal.SizeOf(typeof(calibtationOut_Frame));
            byte[] outframe_buff = new byte[outFrame_length];
            ushort old_frame_length = (ushort)Marshal.SizeOf(typeof(old_calibtation_Frame));
            byte[] old_frame_buff = new byte[old_frame_length];
            ushort old_outFrame_length = (ushort)Marshal.SizeOf(typeof(old_calibtationOut_Frame));

            byte[] canbuff = new byte[CanAdapter.FrameLength];
            byte[] comBuff = new byte[1024];
            byte[] candidateBuff = new byte[CanAdapter.FrameLength];
            byte[] relayBuff = new byte[CanAdapter.FrameLength];
            int read = 0;
            // Scratch buffer made once and reused for every calibration frame copy; each read
            // overwrites its start.
            byte[] readBuff = new byte[10 * 1024 * 1024];
            while (true)
            {
                Thread.Sleep(1);
                // Each test below skips the pass and leaves comRxFIFO untouched while its flag is
                // set; the calibration handshake relies on this through _waitCalNppFlag and
                // _newCalJudgmentFlag.
                if (comRxFIFO.DataCount == 0)
                {
                    continue;
                }
                if (!comOpenFlag)
                {
                    continue;
                }
                if (_closing)
                {
                    continue;
                }
                if (_formclosing)
                {
                    continue;
                }
                if (_download)
                {
                    continue;
                }
                if (sendCalibrateDataFlag)
                {
                    continue;
                }
                if (sendOutCalibrateDataFlag)
                {
                    continue;
                }
                if (_sendMPFlag)
                {
                    continue;
                }
                if (_ReadAllMPFlag)
                {
                    continue;
                }
                if (_WriteAllMPFlag)
                {
                    continue;
                }
                if (_WriteTuneMPFlag)
                {
                    continue;
                }
                if (_MPreCalculateFlag)
                {
                    continue;
                }
                if (_readversion)
                {
                    continue;
                }
                if (_waitCalNppFlag)
                {
                    continue;
                }
                if (_waitCompDataFlag)
                {
                    continue;
                }
                if (_newCalJudgmentFlag)
                {
                    continue;
                }
                string txstr = "";
                // _calibrateFlag is tested before _calibrateOutFlag, and _newCalFlag picks the
                // frame size. Only whole frames move: with 20-byte frames and 45 bytes waiting,
                // two frames go and 5 bytes stay for a later pass.
                if (_calibrateFlag)
                {
                    if (!_newCalFlag)
                    {
                        while (comRxFIFO.DataCount >= old_frame_length)
                        {
                            lock (comRxFIFO)
                            {
                                // ReadBuffer and Clear share one comRxFIFO lock, so the bytes
                                // removed are exactly the ones copied.
                                comRxFIFO.ReadBuffer(readBuff, 0, old_frame_length);
                                comRxFIFO.Clear(old_frame_length);
                            }
                            lock (calibrationFIFO)
                            {
                                calibrationFIFO.WriteBuffer(readBuff, 0, old_frame_length);
                            }

                        }
                        Thread.Sleep(0);
                    }
                    else
                    {
                        while (comRxFIFO.DataCount >= frame_Length)
                        {
                            lock (comRxFIFO)
                            {
                                comRxFIFO.ReadBuffer(readBuff, 0, frame_Length);
                                comRxFIFO.Clear(frame_Length);
                            }
                            lock (calibrationFIFO)
                            {
                                calibrationFIFO.WriteBuffer(readBuff, 0, frame_Length);
                            }

                        }
                        Thread.Sleep(0);
                    }
                }
                else if (_calibrateOutFlag)
                {
                    if (!_newCalFlag)
                    {
                        while (comRxFIFO.DataCount >= old_outFrame_length)
                        {
                            lock (comRxFIFO)
                            {
                                comRxFIFO.ReadBuffer(readBuff, 0, old_outFrame_length);
                                comRxFIFO.Clear(old_outFrame_length);
                            }
                            lock (calibrationFIFO)
                            {
                                calibrationFIFO.WriteBuffer(readBuff, 0, old_outFrame_length);
                            }

                        }
                        Thread.Sleep(0);
                    }
                    else
                    {
                        while (comRxFIFO.DataCount >= outFrame_length)
                        {
                            lock (comRxFIFO)
                            {
                                comRxFIFO.ReadBuffer(readBuff, 0, outFrame_length);
                                comRxFIFO.Clear(outFrame_length);
                            }
                            lock (calibrationFIFO)
                            {
                                calibrationFIFO.WriteBuffer(readBuff, 0, outFrame_length);
                            }

                        }
                        Thread.Sleep(0);
                    }
                }
                else if (comRxFIFO.DataCount > 0)
                {
                    try
                    {
                        int datalen = comRxFIFO.DataCount;
                        // A block of CanAdapter.FrameLength bytes is a frame when byte 0 is
                        // FrameHeader and byte 15 is FrameEnd; otherwise the block is scanned
                        // again to resynchronise.
                        while (comRxFIFO.DataCount >= CanAdapter.FrameLength)
                        {
                            Thread.Sleep(0);
                            lock (comRxFIFO)
                            {
                                comRxFIFO.ReadBuffer(canbuff, 0, CanAdapter.FrameLength);
                                comRxFIFO.Clear(CanAdapter.FrameLength);
                            }
                            if (canbuff[0] == CanAdapter.FrameHeader && canbuff[15] == CanAdapter.FrameEnd)
                            {
                                lock (canRxFIFO)
                                {
                                    canRxFIFO.WriteBuffer(canbuff, 0, CanAdapter.FrameLength);
                                }
                            }
                            else
                            {
                                // Resync scan. The first FrameHeader at index i > 0 means bytes 0
                                // to i-1 are text, and bytes from i onward start a frame that
                                // still needs i more bytes. With i = 3, bytes 0 to 2 go to
                                // serialPortRxFIFO, and bytes 3 onward plus 3 new bytes from
                                // comRxFIFO form the candidate.
                                for (byte i = 0; i < CanAdapter.FrameLength; i++)
                                {
                                    // The while (true) lets continue retry the same index; a
                                    // normal pass leaves through the break below.
                                    while (true)
                                    {
                                        if (canbuff[i] == CanAdapter.FrameHeader)
                                        {
                                            // A header at index 0 without FrameEnd is passed over,
                                            // and the scan moves on to index 1.
                                            if (i == 0)
                                            {
                                                if (canbuff[15] == CanAdapter.FrameEnd)
                                                {
                                                    lock (canRxFIFO)
                                                    {
                                                        canRxFIFO.WriteBuffer(canbuff, 0, CanAdapter.FrameLength);
                                                    }
                                                    i = CanAdapter.FrameLength;
                                                }
                                            }
                                            else if (comRxFIFO.DataCount == 0)
                                            {
                                                // No bytes are left to complete the candidate, so
                                                // the whole block goes out as text.
                                                lock (serialPortRxFIFO)
                                                {
                                                    serialPortRxFIFO.WriteBuffer(canbuff, 0, CanAdapter.FrameLength);
                                                    txstr = Encoding.Default.GetString(canbuff, 0, CanAdapter.FrameLength);
                                                }
                                                i = CanAdapter.FrameLength;
                                            }
                                            else if (comRxFIFO.DataCount >= i)
                                            {
                                                // Takes exactly i bytes, the number the candidate
                                                // still lacks.
                                                lock (comRxFIFO)
                                                {
                                                    comRxFIFO.ReadBuffer(comBuff, 0, i);
                                                    comRxFIFO.Clear(i);
                                                }
                                                // comBuff[i - 1] lands in the candidate's last
                                                // position, so this is the FrameEnd test for the
                                                // joined frame.
                                                if (comBuff[i - 1] == CanAdapter.FrameEnd)
                                                {
                                                    Array.Copy(canbuff, i, candidateBuff, 0, (CanAdapter.FrameLength - i));
                                                    Array.Copy(comBuff, 0, candidateBuff, (CanAdapter.FrameLength - i), i);
                                                    lock (canRxFIFO)
                                                    {
                                                        canRxFIFO.WriteBuffer(candidateBuff, 0, CanAdapter.FrameLength);
                                                    }
                                                    lock (serialPortRxFIFO)
                                                    {
                                                        serialPortRxFIFO.WriteBuffer(canbuff, 0, i);
                                                        txstr += Encoding.Default.GetString(canbuff, 0, i);
                                                    }
                                                    i = CanAdapter.FrameLength;
                                                }
                                                else
                                                {
                                                    // Not a frame. The text before the header is
                                                    // flushed, and the joined bytes become the new
                                                    // block. Setting i = 0 with continue checks that
                                                    // block again: index 0 is the header but its last
                                                    // byte already failed, so the scan goes on from
                                                    // index 1 for another header.
                                                    lock (serialPortRxFIFO)
                                                    {
                                                        serialPortRxFIFO.WriteBuffer(canbuff, 0, i);
                                                        txstr += Encoding.Default.GetString(canbuff, 0, i);
                                                    }
                                                    Array.Copy(canbuff, i, candidateBuff, 0, (CanAdapter.FrameLength - i));
                                                    Array.Copy(comBuff, 0, candidateBuff, (CanAdapter.FrameLength - i), i);
                                                    Array.Copy(candidateBuff, 0, canbuff, 0, CanAdapter.FrameLength);
                                                    i = 0;
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                // Some bytes are there, but fewer than i. After one
                                                // 1 ms wait, continue retries this index if they
                                                // have arrived; otherwise the block is passed as
                                                // text.
                                                Thread.Sleep(1);
                                                if (comRxFIFO.DataCount >= i)
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    lock (serialPortRxFIFO)
                                                    {
                                                        serialPortRxFIFO.WriteBuffer(canbuff, 0, CanAdapter.FrameLength);
                                                        txstr += Encoding.Default.GetString(canbuff, 0, CanAdapter.FrameLength);
                                                    }
                                                    i = CanAdapter.FrameLength;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                    // If the scan reaches index 15 and that index did not end it
                                    // by setting i to FrameLength, no frame was found, and the
                                    // whole block is passed as text.
                                    if (i == 15)
                                    {
                                        lock (serialPortRxFIFO)
                                        {
                                            serialPortRxFIFO.WriteBuffer(canbuff, 0, CanAdapter.FrameLength);
                                            txstr += Encoding.Default.GetString(canbuff, 0, CanAdapter.FrameLength);
                                        }
                                    }
                                }
                            }
                        }
                        // Fewer bytes than one frame remain. After a 1 ms grace for more to
                        // arrive, the remainder is sent as text, such as a short ASCII reply that
                        // never fills a frame.
                        if (comRxFIFO.DataCount < CanAdapter.FrameLength)
                        {
                            Thread.Sleep(1);
                            if (comRxFIFO.DataCount < CanAdapter.FrameLength)
                            {
                                int tailCount = 0;
                                tailCount = comRxFIFO.DataCount;
                                lock (comRxFIFO)
                                {
                                    tailCount = comRxFIFO.DataCount;
                                    // A whole frame's worth that came in meanwhile is left to the
                                    // frame loop above on the next pass, not flushed as text.
                                    if (tailCount >= relayBuff.Length) tailCount = 0;
                                    comRxFIFO.ReadBuffer(relayBuff, 0, tailCount);
                                    comRxFIFO.Clear(tailCount);
                                    lock (serialPortRxFIFO)
                                    {
                                        serialPortRxFIFO.WriteBuffer(relayBuff, 0, tailCount);
                                        txstr += Encoding.Default.GetString(relayBuff, 0, tailCount);
                                    }

                                }

                            }

                        }
                        // Download mode. During a CAN update, one frame is taken from canRxFIFO
                        // per pass: bytes 7 to 14 go to the text view, and the whole frame,
                        // decoded as UTF-8, joins txstr.
                        if (_downloadmode)
                        {
                            if (_canupdate)
                            {
                                if (canRxFIFO.DataCount > 0)
                                {
                                    byte[] replyBuff = new byte[CanAdapter.FrameLength];
                                    lock (canRxFIFO)
                                    {
                                        canRxFIFO.ReadBuffer(replyBuff, 0, CanAdapter.FrameLength);
                                        canRxFIFO.Clear(CanAdapter.FrameLength);
                                        lock (serialPortRxFIFO)
                                        {
                                            serialPortRxFIFO.WriteBuffer(replyBuff, 7, 8);

                                        }
                                    }
                                    txstr += Encoding.UTF8.GetString(replyBuff);
                                }
                            }
                            // saveReceiveData gathers text across passes, so a keyword split over
                            // two reads still matches. OK is tested before ERROR, so if both are
                            // held, OK wins.
                            saveReceiveData += txstr;
                            if (saveReceiveData.Contains("OK"))
                            {
                                // Keeps only the text after the last OK: for "xxOKab", LastIndexOf
                                // gives 2, and Substring(4, 6 - 2 - 2) gives "ab". The next frame
                                // is then sent.
                                saveReceiveData = saveReceiveData.Substring(saveReceiveData.LastIndexOf("OK") + 2, saveReceiveData.Length - saveReceiveData.LastIndexOf("OK") - 2);
                                sendNextFrame();
                                _updatecount = 0;
                            }
                            else if (saveReceiveData.Contains("ERROR"))
                            {
                                // Same trim after the last ERROR (5 characters); a resendFrame
                                // marker is shown, and the current frame is sent again.
                                saveReceiveData = saveReceiveData.Substring(saveReceiveData.LastIndexOf("ERROR") + 5, saveReceiveData.Length - saveReceiveData.LastIndexOf("ERROR") - 5);

                                byte[] str_ar = Encoding.UTF8.GetBytes("\r\nresendFrame\r\n");
                                lock (serialPortRxFIFO)
                                {
                                    serialPortRxFIFO.WriteBuffer(str_ar, 0, str_ar.Length);
                                }
                                resendFrame();
                                _updatecount = 0;
                            }
                            else if (saveReceiveData.Contains("complete"))
                            {
                                // complete leaves download mode and empties the gathered text, so
                                // old keywords cannot fire again.
                                if(_canupdate)_canupdate = false;
                                _downloadmode = false;
                                _updatecount = 0;
                                saveReceiveData = "";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception skips the rest of the pass only; the loop keeps running.
                        if (_debug)
                        {
                            MessageBox.Show(ex.Message);
                            MessageBox.Show("calibrateFlag-出错啦啦啦！", "scomReceiveData");
                        }
                        continue;
                    }
                    Thread.Sleep(0);
                }

            }
        }
        #endregion


        #region CAN数据分析
        /// <summary>
        /// Worker loop that decodes CAN frames from canRxFIFO into position, speed, torque,
        /// temperatures and a status code, and fills the x1, y1, y2 and y3 plot lists. It never
        /// returns.
        /// </summary>
        public void  CanDataAnalysis()
        {
            while (true)
            {
                Thread.Sleep(1);
                // While the form closes, calibration or a CAN update runs, or the handshake flags
                // are set, frames stay queued in canRxFIFO.
                if (_formclosing)
                {
                    continue;
                }
                if (_calibrateFlag)
                {
                    continue;
                }
                if (_calibrateOutFlag)
                {
                    continue;
                }
                if (_canupdate)
                {
                    continue;
                }
               if (_waitCompDataFlag)
                {
                    continue;
                }
                if (_newCalJudgmentFlag)
                {
                    continue;
                }
                while (canRxFIFO.DataCount >= CanAdapter.FrameLength)
                {
                    try
                    {
                        byte[] rx_buff = new byte[CanAdapter.FrameLength];
                        // While Read_ReceiveDataFlag, Write_ReceiveDataFlag or
                        // Store_ReceiveDataFlag is set, no frame is taken here, and the inner loop
                        // repeats until they clear or the frames are taken elsewhere.
                        if ((!Read_ReceiveDataFlag)&&(!Write_ReceiveDataFlag)&&(!Store_ReceiveDataFlag))
                        {
                            lock (canRxFIFO)
                            {
                                canRxFIFO.ReadBuffer(rx_buff, 0, CanAdapter.FrameLength);
                                canRxFIFO.Clear(CanAdapter.FrameLength);
                            }
                            canFrame_t = (CAN_Frame)tocan.BytesToStruct(rx_buff, typeof(CAN_Frame));

                            // 8-byte feedback is accepted when it comes from _canmasterid, the low
                            // nibble of data[0] matches the low nibble of _canslaveid, and
                            // disable_wave is off. The high nibble of data[0] carries the status
                            // code.
                            if ((canFrame_t.CANID == _canmasterid) && (canFrame_t.canDataLen == 8) && ((canFrame_t.canData[0] & 0x0F) == (byte)(_canslaveid & 0x0F)) && !disable_wave)
                            {

                                // Position is 16 bits, data[1] high and data[2] low. Speed is 12
                                // bits, data[3] then the high nibble of data[4]. Torque is 12
                                // bits, the low nibble of data[4] then data[5]. For example,
                                // data[3..5] = 80 08 00 gives speed 0x800 = 2048 and torque 0x800
                                // = 2048.
                                ushort pos_int = (ushort)(canFrame_t.canData[2] | (canFrame_t.canData[1] << 8));
                                ushort vel_int = (ushort)(((canFrame_t.canData[4] & 0xF0) >> 4) | (canFrame_t.canData[3] << 4));
                                ushort tor_int = (ushort)(canFrame_t.canData[5] | ((canFrame_t.canData[4] & 0xF) << 8));

                                // Raw counts pass through uint_to_float with each field's limits
                                // and bit width, 16 for position and 12 for speed and torque;
                                // speed is also multiplied by a fixed factor when unitConversion
                                // is set.
                                _pos = uint_to_float(pos_int, P_MIN, P_MAX, 16);
                                
                                // Speed is scaled only when unitConversion is set, in both
                                // frame lengths.
                                if (unitConversion) _vel = (float)(uint_to_float(vel_int, V_MIN, V_MAX, 12) * 9.549296748407162);
                                else _vel = uint_to_float(vel_int, V_MIN, V_MAX, 12);
                                _tor = uint_to_float(tor_int, T_MIN, T_MAX, 12);
                                // data[7] is stored as the motor temperature and data[6] as the
                                // driver temperature, for TempDataUpdate to show.
                                _motor_temp = canFrame_t.canData[7];
                                _driver_temp = canFrame_t.canData[6];
                                // Once canWave_X reaches CANWAVEPOINTNUM, the window scrolls: each
                                // y list gains the new value and drops its oldest, and x1 stays
                                // fixed. Before that, points are appended with x = canWave_X,
                                // which then counts up.
                                if (canWave_X > CANWAVEPOINTNUM - 1)
                                {

                                    lock (y1)
                                    {
                                        y1.Add(_pos);
                                        y1.RemoveAt(0);
                                    }
                                    lock (y2)
                                    {
                                        y2.Add(_vel);
                                        y2.RemoveAt(0);
                                    }

                                    lock (y3)
                                    {
                                        y3.Add(_tor);
                                        y3.RemoveAt(0);
                                    }
                                    _canwaveclear = true;
                                    _canwaveupdate = true;
                                }
                                else
                                {
                                    x1.Add((float)canWave_X);
                                    y1.Add(_pos);
                                    y2.Add(_vel);
                                    y3.Add(_tor);
                                    canWave_X++;
                                    _canwaveupdate = true;
                                }
                                // Only 8-byte frames update the status code that StateDataUpdate
                                // shows.
                                _motor_err = (byte)(canFrame_t.canData[0] >> 4);
                            }
                            else if ((canFrame_t.CANID == _canmasterid) && (canFrame_t.canDataLen == 6) && (canFrame_t.canData[0] == (byte)_canslaveid))
                            {
                                // 6-byte feedback needs data[0] to equal _canslaveid exactly and
                                // carries no temperatures or status. Both temperatures become 0,
                                // _motor_err keeps its last value, and disable_wave is not tested.
                                ushort pos_int = (ushort)(canFrame_t.canData[2] | (canFrame_t.canData[1] << 8));
                                ushort vel_int = (ushort)(((canFrame_t.canData[4] & 0xF0) >> 4) | (canFrame_t.canData[3] << 4));
                                ushort tor_int = (ushort)(canFrame_t.canData[5] | ((canFrame_t.canData[4] & 0xF) << 8));

                                _pos = uint_to_float(pos_int, P_MIN, P_MAX, 16);
                                if (unitConversion) _vel = (float)(uint_to_float(vel_int, V_MIN, V_MAX, 12) * 9.549296748407162);
                                else _vel = uint_to_float(vel_int, V_MIN, V_MAX, 12);
                                _tor = uint_to_float(tor_int, T_MIN, T_MAX, 12);
                                _motor_temp = 0;
                                _driver_temp = 0;

                                if (canWave_X > CANWAVEPOINTNUM - 1)
                                {
                                    lock (y1)
                                    {
                                        y1.Add(_pos);
                                        y1.RemoveAt(0);
                                    }

                                    lock (y2)
                                    {
                                        y2.Add(_vel);
                                        y2.RemoveAt(0);
                                    }


                                    lock (y3)
                                    {
                                        y3.Add(_tor);
                                        y3.RemoveAt(0);
                                    }

                                    _canwaveclear = true;
                                    _canwaveupdate = true;
                                }
                                else
                                {
                                    x1.Add((float)canWave_X);
                                    y1.Add(_pos);
                                    y2.Add(_vel);
                                    y3.Add(_tor);
                                    canWave_X++;
                                    _canwaveupdate = true;
                                }
                            }
                            else if ((canFrame_t.CANID == 0x7FF) && (canFrame_t.canDataLen == 4) && (canFrame_t.canData[0] == 0x55) && (canFrame_t.canData[3] == 0xAA))
                            {
                                // An ID 0x7FF frame of 4 bytes framed by 0x55 and 0xAA sets the
                                // IDs: data[2] becomes the master ID and data[1] the slave ID, and
                                // the feedback tests above match against them from then on.
                                _canmasterid = canFrame_t.canData[2];
                                _canslaveid = canFrame_t.canData[1];

                                // The device table is updated before the CAN ID display refresh
                                // starts on its own thread.
                                canDeviceDictUpdate(_canslaveid, _canmasterid);
                                CANIDUpdateThread = new Thread(new ThreadStart(CANIDUpdateThreadUpdateThreadProcSafe));
                                CANIDUpdateThread.Start();
                            }

                        }
                    }
                    catch (Exception)
                    {
                        // A frame that fails to convert or decode is dropped, and the loop tries
                        // the next one.
                        continue;

                    }

                    Thread.Sleep(0);
                }


            }
        }
        #endregion


        #region CANID更新  
        /// <summary>
        /// Thread entry started by CanDataAnalysis after an ID frame; it only runs CANIDUpdate.
        /// </summary>
        private void CANIDUpdateThreadUpdateThreadProcSafe()
        {
            this.CANIDUpdate();
        }
        #endregion


        #region CAN位置   
        /// <summary>
        /// Thread entry that only runs PositionDataUpdate; the velocity and torque entries below
        /// follow the same pattern.
        /// </summary>
        private void CANPositionReturnDataUpdateThreadProcSafe()
        {
            this.PositionDataUpdate();
        }
        #endregion


        #region CAN速度   
        private void CANVelocityReturnDataUpdateThreadProcSafe()
        {
            this.VelocityDataUpdate();
        }
        #endregion


        #region CAN力矩   
        private void CANTorqueReturnDataUpdateThreadProcSafe()
        {
            this.TorqueDataUpdate();
        }
        #endregion


        #region CAN温度 
        private void CANTemperaturesDataUpdateThreadProcSafe()
        {
            this.TempDataUpdate();
        }
        /// <summary>
        /// Shows both temperatures. Called off the UI thread, it queues itself with BeginInvoke and
        /// returns at once, so the label change happens later on the UI thread.
        /// </summary>
        private void TempDataUpdate()
        {

            if (this.MotorTemp.InvokeRequired)
            {
                VOIDSetTextCallback d = new VOIDSetTextCallback(this.TempDataUpdate);
                this.BeginInvoke(d, new object[0]);
            }
            else
            {
                // Values 0 to 127 print as they are. Larger values have CompensationPoints
                // subtracted and are cast to sbyte, which wraps: a result of 200 prints as -56.
                if (_motor_temp <= 127)
                {
                    MotorTemp.Text = _motor_temp.ToString() + "℃";
                }
                else
                {
                    sbyte temp = (sbyte)(_motor_temp - CompensationPoints);
                    MotorTemp.Text = temp.ToString() + "℃";
                }
                if (_driver_temp <= 127)
                {
                    DriverTemp.Text = _driver_temp.ToString() + "℃";
                }
                else
                {
                    sbyte temp = (sbyte)(_driver_temp - CompensationPoints);
                    DriverTemp.Text = temp.ToString() + "℃";
                }
            }

        }
        #endregion


        #region CAN状态     
        private void CANStateUpdateThreadProcSafe()
        {
            this.StateDataUpdate();
        }
        /// <summary>
        /// Sets the status image and text from _motor_err on the UI thread, queuing itself through
        /// BeginInvoke when called from another thread.
        /// </summary>
        private void StateDataUpdate()
        {
            if (this.StateIMG.InvokeRequired)
            {
                VOIDSetTextCallback d = new VOIDSetTextCallback(this.StateDataUpdate);
                this.BeginInvoke(d, new object[0]);
            }
            else
            {
                // Codes 0 and 1 get the normal image and green text, and codes 8 to 14 get red
                // text with the error image. Any other code shows the error image.
                if(_motor_err == 0|| _motor_err == 1) StateIMG.Image = ZENDETRA.Properties.Resources.normal;
                else StateIMG.Image = ZENDETRA.Properties.Resources.error;
                // Codes not listed leave the label text and colour as they were.
                if (Language_switch)
                {
                    switch (_motor_err)
                    {
                        case 0: MotorState.ForeColor = Color.Green; MotorState.Text = "normal operation"; break;
                        case 1: MotorState.ForeColor = Color.Green; MotorState.Text = "Motor enabled"; break;
                        case 8: MotorState.ForeColor = Color.Red; MotorState.Text = "Over voltage"; break;
                        case 9: MotorState.ForeColor = Color.Red; MotorState.Text = "Under voltag"; break;
                        case 10: MotorState.ForeColor = Color.Red; MotorState.Text = "Over current"; break;
                        case 11: MotorState.ForeColor = Color.Red; MotorState.Text = "Driver OTP"; break;
                        case 12: MotorState.ForeColor = Color.Red; MotorState.Text = "Motor OTP"; break;
                        case 13: MotorState.ForeColor = Color.Red; MotorState.Text = "CAN TimeOut"; break;
                        case 14: MotorState.ForeColor = Color.Red; MotorState.Text = "Motor overload"; break;
                        default: break;
                    }
                }
                else
                {
                    switch (_motor_err)
                    {
                        case 0: MotorState.ForeColor = Color.Green; MotorState.Text = "电机未使能"; break;
                        case 1: MotorState.ForeColor = Color.Green; MotorState.Text = "电机已使能"; break;
                        case 8: MotorState.ForeColor = Color.Red; MotorState.Text = "电机供电超压"; break;
                        case 9: MotorState.ForeColor = Color.Red; MotorState.Text = "电机供电欠压"; break;
                        case 10: MotorState.ForeColor = Color.Red; MotorState.Text = "电机过流错误"; break;
                        case 11: MotorState.ForeColor = Color.Red; MotorState.Text = "驱动过温错误"; break;
                        case 12: MotorState.ForeColor = Color.Red; MotorState.Text = "电机过温错误"; break;
                        case 13: MotorState.ForeColor = Color.Red; MotorState.Text = "通讯丢失错误"; break;
                        case 14: MotorState.ForeColor = Color.Red; MotorState.Text = "电机过载错误"; break;
                        default: break;
                    }
                }
            }
        }
        #endregion
    }
}
