/*
 * Runs an endless polling loop that serves one request per pass: it receives compensation tables,
 * input- and output-axis calibration streams, and reads or writes motor and drive parameters over
 * the serial port. Each request is a flag set elsewhere on the form. The flags are checked in a
 * fixed priority order, and every handled branch ends in `continue`, so a pass never serves two
 * requests. Incoming bytes come from comRxFIFO (command replies) and calibrationFIFO (calibration
 * frames). Text and leftover bytes go to serialPortRxFIFO, and plot points go to the _x/_y lists
 * under _zGraph1WaveDataLock. Some branches hand off by setting a later flag: SOF_OVER and
 * SOF_WAIT set _waitCompDataFlag, and a finished output-axis table sets sendOutCalibrateDataFlag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Never returns. Each pass sleeps 10 ms and does nothing while the form is closing or the
        /// port flag is off. Otherwise it takes the first raised flag in this order: compensation
        /// wait, input calibration, output calibration, send calibration data, read motor
        /// parameters, recalculate motor parameters, read all, write all, write tune. The request
        /// parsers all share one pattern: read a fixed number of bytes, then clear that same count
        /// from the FIFO, then map the bytes onto a struct with BytesToStuct.
        /// </summary>
        public void DataAnalysis()
        {
            // Marshal.SizeOf gives the struct's unmanaged layout size. That size is the exact
            // frame length on the wire, so each read consumes one whole frame and the next read
            // starts on the next frame.
            ushort calibrateFrameLength = (ushort)Marshal.SizeOf(new calibtation_Frame());
            ushort calibrateOutFrameLength = (ushort)Marshal.SizeOf(new calibtationOut_Frame());
            // These buffers and structs are allocated once outside the loop and reused for every
            // frame. Each read overwrites the whole buffer, because the read length equals the
            // buffer length.
            byte[] ByteData = new byte[calibrateFrameLength];
            byte[] ByteDataOut = new byte[calibrateOutFrameLength];
            calibtation_Frame calibrate_frame = new calibtation_Frame();
            calibtationOut_Frame calibrateOut_frame = new calibtationOut_Frame();
            // The "old" frame layouts are used when _newCalFlag is false. Only they carry a crc32
            // field, and the input one also carries a cnt field, so only these paths check
            // integrity and order.
            ushort shortCalibrateFrameLength = (ushort)Marshal.SizeOf(new old_calibtation_Frame());
            ushort shortCalibrateOutFrameLength = (ushort)Marshal.SizeOf(new old_calibtationOut_Frame());
            byte[] shortByteData = new byte[shortCalibrateFrameLength];
            byte[] shortByteDataOut = new byte[shortCalibrateOutFrameLength];
            old_calibtation_Frame short_calibrate_frame = new old_calibtation_Frame();
            old_calibtationOut_Frame short_calibrateOut_frame = new old_calibtationOut_Frame();

            // The instance's only use before parsing is to be measured. After a successful receive
            // it is replaced by the parsed table.
            compensationTable compensationTableTemp = new compensationTable();
            ushort compensationTableTempLength = (ushort)Marshal.SizeOf(compensationTableTemp);

            string refer_str;
            string real_str;
            string err_str;
            string newRefer_str;
            string num_str;
            // These lists persist across loop passes so that an old-format output-axis run can
            // collect samples over many passes. They receive err and fbk from SOF_ST frames only.
            // They are emptied by the start frame and by a failed run.
            List<float> _filteringY = new List<float>();
            List<float> _filteringFbk = new List<float>();
            // dy tracks the smallest fbk seen and _hallMinIndex tracks where it occurred. Both are
            // reset when an end frame is handled, before the search.
            float dy = 0;
            int _hallMinIndex = 0;
            // The loop has no exit condition, so whichever thread calls DataAnalysis stays inside
            // it for good.
            while (true)
            {
                // This 10 ms pause paces every pass, including idle ones, so an idle loop wakes
                // about 100 times a second.
                Thread.Sleep(10);
                // While the form is closing, the loop only sleeps. No serial traffic or FIFO
                // access happens, but the loop itself keeps running.
                if (_formclosing)
                {
                    continue;
                }
                // Every request needs the port marked open. Flags raised while it is closed stay
                // set and are served once it opens.
                if (!comOpenFlag) continue;

                //-------------------接收补偿数据-----------------
                if (_waitCompDataFlag)
                {
                    // The whole compensation receive sits in one try. Any failure, including a bad
                    // parse, drops the request through the catch below.
                    try
                    {
                        // A fixed 1 s wait before the first length check. Together with the polls
                        // below it, the table gets about 1 + 15 × 0.3 = 5.5 s to arrive.
                        Thread.Sleep(1000);
                        // The loop waits until a whole compensationTable is buffered. It polls
                        // every 300 ms and gives up on the 15th poll.
                        int waitTimes = 0;
                        while (comRxFIFO.DataCount < compensationTableTempLength)
                        {
                            ++waitTimes;
                            Thread.Sleep(300);
                            if (waitTimes >= 15)
                            {
                                if (Language_switch)
                                {
                                    // The message box runs on its own thread, so the loop goes on
                                    // without waiting for the user to press OK.
                                    Thread t3 = new Thread(() => MessageBox.Show("The compensation of data fails to be received！！", "Prompt box"));
                                    t3.Start();
                                }
                                else
                                {
                                    Thread t3 = new Thread(() => MessageBox.Show("补偿数据接收失败！！", "提示"));
                                    t3.Start();
                                }
                                break;
                            }
                        }
                        // A table that did not arrive in time is not parsed; what came of it stays
                        // in comRxFIFO for the console.
                        if (waitTimes >= 15)
                        {
                            // Clearing the flag ends the request. A new table needs the flag
                            // raised again, for example by another SOF_OVER or SOF_WAIT frame.
                            _waitCompDataFlag = false;
                            continue;
                        }
                        byte[] compensationData = new byte[compensationTableTempLength];
                        // The read and the clear of the same count run under one lock. No other
                        // holder of comRxFIFO can change the buffer between copying the table and
                        // dropping its bytes.
                        lock (comRxFIFO)
                        {
                            comRxFIFO.ReadBuffer(compensationData, 0, compensationTableTempLength);
                            comRxFIFO.Clear(compensationTableTempLength);
                        }
                        // BytesToStuct lays the bytes over the compensationTable layout. A wrong
                        // start byte therefore surfaces only in the sof check that follows.
                        compensationTableTemp = (compensationTable)BytesToStuct(compensationData, typeof(compensationTable));
                        // Both start values, SOF_JS and SOF_ST, are accepted and handled the same
                        // way. The table's comp field becomes _array, and calibrateDataReady marks
                        // the data as available.
                        if (compensationTableTemp.sof == protocol_table.SOF_JS)
                        {
                            _array = compensationTableTemp.comp;
                            calibrateDataReady = true;
                        }
                        else if (compensationTableTemp.sof == protocol_table.SOF_ST)
                        {
                            _array = compensationTableTemp.comp;
                            calibrateDataReady = true;
                        }
                        else
                        {
                            // For any other start value, _array and calibrateDataReady are left as
                            // they were and only the error is shown.
                            if (Language_switch)
                            {
                                Thread t3 = new Thread(() => MessageBox.Show("The compensation of data transmission error！！", "Prompt box"));
                                t3.Start();
                            }
                            else
                            {
                                Thread t3 = new Thread(() => MessageBox.Show("补偿数据传输错误！！", "提示"));
                                t3.Start();
                            }
                        }
                        // The flag is cleared on every path, success or error, so one request
                        // reads at most one table.
                        _waitCompDataFlag = false;
                    }
                    catch (Exception ex)
                    {
                        // The flag is cleared before anything else, so an exception cannot leave
                        // the loop stuck retrying the same receive.
                        _waitCompDataFlag = false;
                        if (_debug)
                        {
                            MessageBox.Show(ex.Message, "DataAnalysis");
                            MessageBox.Show("出错啦啦啦！", "DataAnalysis");
                        }
                        // The loop goes on, so later requests are still handled.
                        continue;
                    }
                    // Without this, the same pass would fall through to the calibration and
                    // parameter branches.
                    continue;
                }

                //-------------------接收及显示输入轴校准数据-----------------
                if (_calibrateFlag)
                {
                    // The old input-axis format carries a crc32 and a running cnt. A frame is
                    // accepted only if its start byte, checksum and count all match.
                    if (!_newCalFlag)
                    {
                        try
                        {
                            // Drains every whole frame already buffered in this pass. The loop
                            // stops when fewer than a frame's bytes remain, when the port closes,
                            // or at a break.
                            while (calibrationFIFO.DataCount >= shortCalibrateFrameLength && serialPort.IsOpen)
                            {
                                try
                                {
                                    // The lock waits at most 100 ms. If it is still held,
                                    // `continue` re-tests the loop condition and tries the same
                                    // frame again, without parsing a stale buffer.
                                    if (Monitor.TryEnter(calibrationFIFO, 100))
                                    {
                                        try
                                        {
                                            calibrationFIFO.ReadBuffer(shortByteData, 0, shortCalibrateFrameLength);
                                            calibrationFIFO.Clear(shortCalibrateFrameLength);
                                        }
                                        finally
                                        {
                                            Monitor.Exit(calibrationFIFO);
                                        }
                                    }
                                    else continue;  // FIFO busy: this frame is tried again, no old buffer is parsed twice
                                    short_calibrate_frame = (old_calibtation_Frame)BytesToStuct(shortByteData, typeof(old_calibtation_Frame));
                                    // The checksum from crc.GetCRC32 covers every byte but the
                                    // last four. cnt must equal calibrate_count, so frames must
                                    // arrive in order with none lost or repeated. For example,
                                    // with calibrate_count 5, a frame with cnt 6 fails the run
                                    // through the else branch.
                                    if (short_calibrate_frame.sof == protocol_table.SOF_calibrate && short_calibrate_frame.crc32 == crc.GetCRC32(shortByteData, shortCalibrateFrameLength - 4) && calibrate_count == short_calibrate_frame.cnt)
                                    {
                                        // All five values are formatted once as strings. They
                                        // serve both the table row and the console line below.
                                        refer_str = short_calibrate_frame.refer.ToString();
                                        real_str = short_calibrate_frame.real.ToString();
                                        err_str = short_calibrate_frame.err.ToString();
                                        newRefer_str = short_calibrate_frame.raw.ToString();
                                        num_str = calibrate_count.ToString();

                                        // The row index is the running frame count. Columns 0 to 4
                                        // hold refer, real, err, raw and the count, as strings.
                                        array.SetValue(refer_str, calibrate_count, 0);
                                        array.SetValue(real_str, calibrate_count, 1);
                                        array.SetValue(err_str, calibrate_count, 2);
                                        array.SetValue(newRefer_str, calibrate_count, 3);
                                        array.SetValue(num_str, calibrate_count, 4);

                                        // The plot lists are shared with the graph-update code
                                        // under this lock. Holding it keeps each x and its y added
                                        // as a pair.
                                        lock (_zGraph1WaveDataLock)
                                        {
                                            _x1.Add(calibrate_count);
                                            _y1.Add(short_calibrate_frame.refer);
                                            _x2.Add(calibrate_count);
                                            _y2.Add(short_calibrate_frame.real);
                                            _x3.Add(calibrate_count);
                                            _y3.Add(short_calibrate_frame.err);
                                        }
                                        // Builds a fixed-width console line: three 10-character
                                        // columns and two 8-character ones, separated by two
                                        // spaces.
                                        string dataStr = string.Format("{0,-10}", refer_str) + "  " + string.Format("{0,-10}", real_str) + "  " + string.Format("{0,-10}", err_str) + "  " + string.Format("{0,-8}", newRefer_str) + "  " + string.Format("{0,-8}", num_str) + Environment.NewLine;
                                        // The console write waits at most 10 ms for
                                        // serialPortRxFIFO. If the lock is busy the line is
                                        // dropped, but the row and plot points above are already
                                        // stored.
                                        if (Monitor.TryEnter(serialPortRxFIFO, 10))
                                        {
                                            try
                                            {
                                                serialPortRxFIFO.WriteBuffer(Encoding.UTF8.GetBytes(dataStr), 0, dataStr.Length);
                                            }
                                            finally
                                            {
                                                Monitor.Exit(serialPortRxFIFO);
                                            }
                                        }
                                        // The graph redraws and the progress bar updates when the
                                        // count before incrementing is 1, 101, 201 and so on. For
                                        // example, with 2000 frames expected and count 1001, the
                                        // bar shows (int)(1001 / 2000 × 100) = 50.
                                        if (calibrate_count % 100 == 1)
                                        {
                                            UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                            UpdatezGraph1WaveThread.Start();
                                            // The progress fraction uses the same total as the end
                                            // test below, CompensationPoints × npp × 2 frames.
                                            calibrateProgressBar.Value = (int)((calibrate_count * 1.0 / (CompensationPoints * npp * 2)) * 100);
                                        }
                                        // Incrementing before the end test means the run ends
                                        // right after frame number total − 1. For a total of 2000,
                                        // that is the frame with cnt 1999.
                                        calibrate_count++;
                                        // Completion is reached only by counting frames. No
                                        // end-marker frame is used in this format.
                                        if ((calibrate_count) == (CompensationPoints * npp * 2))//校准结束判断
                                        {
                                            // A final redraw shows the last frames, because the
                                            // periodic redraw fires only every 100 frames.
                                            UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                            UpdatezGraph1WaveThread.Start();
                                            // Gives the redraw thread 50 ms before the run state
                                            // is reset.
                                            Thread.Sleep(50);
                                            // Clearing _calibrateFlag ends the request. Resetting
                                            // calibrate_count makes the next run start its rows
                                            // and cnt check at 0.
                                            _calibrateFlag = false;
                                            calibrate_count = 0;
                                            // calibrateDataReady is set the same way as after a
                                            // compensation table arrives.
                                            calibrateDataReady = true;
                                            calibrateProgressBar.Value = 100;
                                            // Discard any bytes beyond the last frame so the next
                                            // run starts on a frame boundary. The clear waits for
                                            // the FIFO's own lock, which its writer takes.
                                            if (Monitor.TryEnter(calibrationFIFO, Timeout.Infinite))
                                            {
                                                try
                                                {
                                                    // Clear() with no count empties the whole FIFO, not
                                                    // one frame's worth.
                                                    calibrationFIFO.Clear();
                                                }
                                                finally
                                                {
                                                    Monitor.Exit(calibrationFIFO);
                                                }
                                            }
                                            // Leaves the drain loop at once. Anything buffered
                                            // after the last frame was already discarded above.
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Any frame failing a check ends the run. The FIFO is
                                        // emptied so a later run does not start mid-frame.
                                        // calibrate_count is not reset here.
                                        _calibrateFlag = false;
                                        try
                                        {
                                            if (Monitor.TryEnter(calibrationFIFO, Timeout.Infinite))
                                            {
                                                try
                                                {
                                                    calibrationFIFO.Clear();
                                                }
                                                finally
                                                {
                                                    Monitor.Exit(calibrationFIFO);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            if (_debug)
                                            {
                                                MessageBox.Show(ex.Message, "DataAnalysis");
                                                MessageBox.Show("DataAnalysis->lock (calibrationFIFO)！", "DataAnalysis");
                                            }
                                        }
                                        // MessageBox.Show is called on this thread here, so the
                                        // loop blocks until the user closes the box.
                                        if (Language_switch)
                                            MessageBox.Show("Data transfer failed！", "Prompt box");
                                        else
                                            MessageBox.Show("数据传输失败！", "提示");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure inside one frame is caught here, so the drain loop
                                    // goes on to the next frame.
                                    if (_debug)
                                    {
                                        MessageBox.Show(ex.Message, "DataAnalysis");
                                        MessageBox.Show("出错啦啦啦！", "DataAnalysis"); ;
                                    }
                                }
                                // Thread.Sleep(0) gives up the rest of the time slice between
                                // frames.
                                Thread.Sleep(0);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This outer catch covers failures in the loop condition itself, such
                            // as a DataCount or IsOpen call that throws.
                            if (_debug)
                            {
                                MessageBox.Show(ex.Message, "DataAnalysis");
                                MessageBox.Show("出错啦啦啦！", "DataAnalysis"); ;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // The new input-axis format has no checksum and no count. The start
                            // byte alone decides between a data frame, the end frame SOF_OVER, and
                            // a failed run.
                            while (calibrationFIFO.DataCount >= calibrateFrameLength && serialPort.IsOpen)
                            {
                                try
                                {
                                    if (Monitor.TryEnter(calibrationFIFO, 100))
                                    {
                                        try
                                        {
                                            calibrationFIFO.ReadBuffer(ByteData, 0, calibrateFrameLength);
                                            calibrationFIFO.Clear(calibrateFrameLength);
                                        }
                                        finally
                                        {
                                            Monitor.Exit(calibrationFIFO);
                                        }
                                    }
                                    else continue;
                                    // The frame is parsed only after the lock is released.
                                    // ByteData is used by this thread alone.
                                    calibrate_frame = (calibtation_Frame)BytesToStuct(ByteData, typeof(calibtation_Frame));
                                    if (calibrate_frame.sof == protocol_table.SOF_calibrate)
                                    {
                                        // Only refer and real are kept in this format. They fill
                                        // table columns 0 and 1 and plot series 1 and 2.
                                        refer_str = calibrate_frame.refer.ToString();
                                        real_str = calibrate_frame.real.ToString();

                                        array.SetValue(refer_str, calibrate_count, 0);
                                        array.SetValue(real_str, calibrate_count, 1);
                                        lock (_zGraph1WaveDataLock)
                                        {
                                            _x1.Add(calibrate_count);
                                            _y1.Add(calibrate_frame.refer);
                                            _x2.Add(calibrate_count);
                                            _y2.Add(calibrate_frame.real);
                                        }
                                        // The console line has two 10-character columns, matching
                                        // the two values kept.
                                        string dataStr = string.Format("{0,-10}", refer_str) + "  " + string.Format("{0,-10}", real_str) + Environment.NewLine;
                                        if (Monitor.TryEnter(serialPortRxFIFO, 10))
                                        {
                                            try { serialPortRxFIFO.WriteBuffer(Encoding.UTF8.GetBytes(dataStr), 0, dataStr.Length); }
                                            finally { Monitor.Exit(serialPortRxFIFO); }
                                        }
                                        // Redraws when the count is 1, 101, 201 and so on. This
                                        // format has no progress bar update.
                                        if (calibrate_count % 100 == 1)
                                        {
                                            UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                            UpdatezGraph1WaveThread.Start();
                                        }
                                        ++calibrate_count;
                                    }
                                    else if (calibrate_frame.sof == protocol_table.SOF_OVER)
                                    {
                                        UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                        UpdatezGraph1WaveThread.Start();
                                        // Gives the final redraw thread 50 ms before the counters
                                        // are reset.
                                        Thread.Sleep(50);
                                        _waitCompDataFlag = true;
                                        _calibrateFlag = false;
                                        calibrate_count = 0;
                                        // Empties calibrationFIFO so any bytes after the end frame
                                        // do not become the first frame of a later run.
                                        if (Monitor.TryEnter(calibrationFIFO, Timeout.Infinite))
                                        {
                                            try { calibrationFIFO.Clear(); }
                                            finally { Monitor.Exit(calibrationFIFO); }
                                        }
                                    }
                                    else
                                    {
                                        // An unknown start byte fails the run, with the same FIFO
                                        // flush and blocking message as the old format.
                                        _calibrateFlag = false;
                                        try
                                        {
                                            if (Monitor.TryEnter(calibrationFIFO, Timeout.Infinite))
                                            {
                                                try { calibrationFIFO.Clear(); }
                                                finally { Monitor.Exit(calibrationFIFO); }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            if (_debug)
                                            {
                                                MessageBox.Show(ex.Message, "DataAnalysis");
                                                MessageBox.Show("DataAnalysis->lock (calibrationFIFO)！", "DataAnalysis");
                                            }
                                        }
                                        if (Language_switch)
                                            MessageBox.Show("Data transfer failed！", "Prompt box");
                                        else
                                            MessageBox.Show("数据传输失败！", "提示");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Catches per-frame failures, so one bad frame does not stop
                                    // draining the rest.
                                    if (_debug)
                                    {
                                        MessageBox.Show(ex.Message, "DataAnalysis");
                                        MessageBox.Show("出错啦啦啦！", "DataAnalysis"); ;
                                    }
                                }
                                Thread.Sleep(0);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (_debug)
                            {
                                MessageBox.Show(ex.Message, "DataAnalysis");
                                MessageBox.Show("出错啦啦啦！", "DataAnalysis"); ;
                            }
                        }
                    }
                    continue;
                }

                //-------------------接收及显示输出轴校准数据-----------------
                if (_calibrateOutFlag)
                {
                    // The old output-axis format. Frames carry a crc32 and a start byte that
                    // selects one of five cases: plain data, SOF_ST samples, the end frame, the
                    // start frame, or failure.
                    if (!_newCalFlag)
                    {
                        try
                        {
                            // The loop also tests _calibrateOutFlag. The end and failure branches
                            // clear it, and that stops the draining right after the frame that
                            // caused it.
                            while (calibrationFIFO.DataCount >= shortCalibrateOutFrameLength && _calibrateOutFlag)
                            {
                                // If the lock is not obtained within 100 ms, the same frame is
                                // tried again on the next loop check.
                                if (Monitor.TryEnter(calibrationFIFO, 100))
                                {
                                    try
                                    {
                                        calibrationFIFO.ReadBuffer(shortByteDataOut, 0, shortCalibrateOutFrameLength);
                                        calibrationFIFO.Clear(shortCalibrateOutFrameLength);
                                    }
                                    finally
                                    {
                                        Monitor.Exit(calibrationFIFO);
                                    }
                                }
                                else continue;
                                short_calibrateOut_frame = (old_calibtationOut_Frame)BytesToStuct(shortByteDataOut, typeof(old_calibtationOut_Frame));
                                // SOF_calibrateOut frames are only plotted. They are not collected
                                // for the lookup table built at the end.
                                if (short_calibrateOut_frame.sof == protocol_table.SOF_calibrateOut && short_calibrateOut_frame.crc32 == crc.GetCRC32(shortByteDataOut, shortCalibrateOutFrameLength - 4))
                                {
                                    lock (_zGraph1WaveDataLock)
                                    {
                                        _x1.Add(calibrate_count);
                                        _y1.Add(short_calibrateOut_frame.refer);
                                        _x2.Add(calibrate_count);
                                        _y2.Add(short_calibrateOut_frame.fbk);
                                        _x3.Add(calibrate_count);
                                        _y3.Add(short_calibrateOut_frame.err);
                                        _x4.Add(calibrate_count);
                                        _y4.Add(short_calibrateOut_frame.ad_h1 / 800.0f);
                                        _x5.Add(calibrate_count);
                                        _y5.Add(short_calibrateOut_frame.ad_h2 / 800.0f);
                                    }
                                    calibrate_count++;
                                    // Redraws when the count after incrementing is 1, 201, 401 and
                                    // so on.
                                    if (calibrate_count % 200 == 1)
                                    {
                                        UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                        UpdatezGraph1WaveThread.Start();
                                    }
                                }
                                else if (short_calibrateOut_frame.sof == protocol_table.SOF_ST && short_calibrateOut_frame.crc32 == crc.GetCRC32(shortByteDataOut, shortCalibrateOutFrameLength - 4))
                                {
                                    lock (_zGraph1WaveDataLock)
                                    {
                                        _x1.Add(calibrate_count);
                                        _y1.Add(short_calibrateOut_frame.refer);
                                        _x2.Add(calibrate_count);
                                        _y2.Add(short_calibrateOut_frame.fbk);
                                        _x3.Add(calibrate_count);
                                        _y3.Add(short_calibrateOut_frame.err);
                                        _x4.Add(calibrate_count);
                                        _y4.Add(short_calibrateOut_frame.ad_h1 / 800.0f);
                                        _x5.Add(calibrate_count);
                                        _y5.Add(short_calibrateOut_frame.ad_h2 / 800.0f);
                                    }
                                    _filteringY.Add(short_calibrateOut_frame.err);
                                    _filteringFbk.Add(short_calibrateOut_frame.fbk);
                                    calibrate_count++;
                                    // _hallLutCount counts only SOF_ST samples. It is reset by the
                                    // start frame and after the table is built.
                                    _hallLutCount++;
                                    // Redraws only every 2000 frames, because a run sends 4096 ×
                                    // _halOutGr of these samples.
                                    if (calibrate_count % 2000 == 1)
                                    {
                                        UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                        UpdatezGraph1WaveThread.Start();
                                    }
                                }
                                // The end marker is taken only after exactly _halOutCount samples;
                                // after a lost or repeated one it fails the run like a bad frame.
                                else if (short_calibrateOut_frame.sof == 90 && short_calibrateOut_frame.crc32 == crc.GetCRC32(shortByteDataOut, shortCalibrateOutFrameLength - 4) && _filteringY.Count == _halOutCount)  //结束标识帧
                                {
                                    // errArray and shiftedErrArray each hold one value per
                                    // collected sample. lutIndexArray records, for each of the
                                    // 4096 output positions, which table slot it wrote, so the
                                    // result can be plotted afterwards.
                                    float[] errArray = new float[_halOutCount];
                                    float[] shiftedErrArray = new float[_halOutCount];
                                    ushort[] lutIndexArray = new ushort[4096];
                                    ushort lutIndex = 0;
                                    double position = 0;
                                    UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                    UpdatezGraph1WaveThread.Start();
                                    Thread.Sleep(50);
                                    calibrateProgressBar.Value = 100;
                                    // Clearing the flag ends the drain loop after this frame and
                                    // ends the output-axis request.
                                    _calibrateOutFlag = false;
                                    int remainCount = 0;
                                    _hallMinIndex = 0;
                                    dy = 0;
                                    // The plot lists and _hallLut are emptied together under one
                                    // lock, so the graph does not show raw samples mixed with the
                                    // new table.
                                    lock (_zGraph1WaveDataLock)
                                    {
                                        Array.Clear(_hallLut, 0, _hallLut.Length);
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
                                    }
                                    // Bytes that arrived after the end frame are moved to
                                    // serialPortRxFIFO for the console, and calibrationFIFO is
                                    // emptied. The lock order here is calibrationFIFO first, then
                                    // serialPortRxFIFO.
                                    lock (calibrationFIFO)
                                    {
                                        remainCount = calibrationFIFO.DataCount;
                                        byte[] remainData = new byte[remainCount];
                                        calibrationFIFO.ReadBuffer(remainData, 0, remainCount);
                                        calibrationFIFO.Clear();
                                        lock (serialPortRxFIFO)
                                        {
                                            serialPortRxFIFO.WriteBuffer(remainData, 0, remainData.Length);
                                        }
                                    }
                                    //误差跨越±π时展开
                                    for (int k = 0; k < _halOutCount; k++)
                                    {
                                        // Because values are changed in place, each sample is
                                        // compared with the already adjusted previous one. The
                                        // shift is 2π toward the first sample. For example, with
                                        // first 0.5, previous 3.1 and current −3.1: |−3.1 − 0.5| =
                                        // 3.6 > 3.2 and |−3.1 − 3.1| = 6.2 > 6. The difference
                                        // from the first sample is negative, so 2π is added and
                                        // the value becomes about 3.18.
                                        if (Math.Abs(_filteringY[k] - _filteringY[0]) > 3.2 && k >= 1 && Math.Abs(_filteringY[k] - _filteringY[k - 1]) > 6f)
                                        {
                                            if (_filteringY[k] - _filteringY[0] > 0)
                                                _filteringY[k] = (float)(_filteringY[k] - 6.28318530718);
                                            else
                                                _filteringY[k] = (float)(_filteringY[k] + 6.28318530718);
                                        }
                                    }
                                    // The scan finds the smallest fbk and its index. dy starts at
                                    // 0, so only negative values register. If no fbk is below 0,
                                    // _hallMinIndex stays 0 and no rotation happens.
                                    for (int k = 0; k < _halOutCount; k++)
                                    {
                                        if (dy > _filteringFbk[k])
                                        {
                                            dy = _filteringFbk[k];
                                            _hallMinIndex = k;
                                        }
                                    }
                                    // The error samples are rotated so that the sample with the
                                    // smallest fbk comes first. For example, with 8 samples and
                                    // minimum at index 3, the order becomes err[3..7] followed by
                                    // err[0..2].
                                    _filteringY.CopyTo(errArray);
                                    Array.Copy(errArray, _hallMinIndex, shiftedErrArray, 0, _halOutCount - _hallMinIndex);
                                    Array.Copy(errArray, 0, shiftedErrArray, _halOutCount - _hallMinIndex, _hallMinIndex);
                                    try
                                    {
                                        // Each output position k takes every _halOutGr-th sample,
                                        // so the 4096 positions cover all 4096 × _halOutGr
                                        // samples. The error relative to the first shifted sample
                                        // is converted from radians to counts, at 4096 counts per
                                        // 2π, and subtracted from k. For example, k = 100 with a
                                        // relative error of 0.0153 gives 100 − 9.97 = 90.03.
                                        for (int k = 0; k < 4096; k++)
                                        {
                                            position = k - (shiftedErrArray[k * _halOutGr] - shiftedErrArray[0]) * 4096f / 6.28318530718;
                                            // Positions below 0 or from 4096 up are moved by one
                                            // revolution, 4096 counts, once. A position that is still
                                            // out of range after that is handled by the conversion
                                            // and the range check below.
                                            if (position < 0)
                                                position += 4096;
                                            else if (position >= 4096)
                                                position -= 4096;
                                            // Convert.ToUInt16 rounds to the nearest integer,
                                            // sending halves to the even neighbour. So 90.03 gives
                                            // 90, and 4095.5 gives 4096, which the range check
                                            // then skips. A value outside the UInt16 range throws,
                                            // and the catch below then ends the loop for all
                                            // remaining k.
                                            lutIndex = Convert.ToUInt16(position);
                                            lutIndexArray[k] = lutIndex;
                                            // The inverse table is written here: slot lutIndex
                                            // receives the position k that maps to it. If two
                                            // positions round to the same slot, the larger k wins
                                            // because it is written later.
                                            if (lutIndex <= 4095)
                                                _hallLut[lutIndex] = (ushort)k;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures are reported only when _debug is set. Otherwise
                                        // the table is used as far as it was filled.
                                        if (_debug)
                                        {
                                            int lineIndex = ex.StackTrace.IndexOf("行号");
                                            MessageBox.Show(lineIndex >= 0 ? ex.StackTrace.Substring(lineIndex) : ex.StackTrace, "DataAnalysis");
                                            MessageBox.Show(ex.StackTrace, "输出轴");
                                            MessageBox.Show("出错啦啦啦！", "DataAnalysis");
                                        }
                                    }
                                    //空缺点用前一点填充
                                    for (int k = 1; k < 4096; k++)
                                    {
                                        // A 0 counts as an empty slot. Going upward, each empty
                                        // slot copies the value below it, so a run of empty slots
                                        // all take the last filled value. Empty slots before the
                                        // first filled one stay 0, and so does a slot genuinely
                                        // filled with k = 0.
                                        if (_hallLut[k] == 0 && _hallLut[k - 1] != 0)
                                            _hallLut[k] = _hallLut[k - 1];
                                    }
                                    // Series 1 plots the table looked up at each position's own
                                    // slot; where no other position overwrote that slot, this
                                    // gives back k. Series 2 plots the table itself. Both use x
                                    // offset by 100.
                                    for (int k = 0; k < 4096; k++)
                                    {
                                        lutIndex = lutIndexArray[k];
                                        if (lutIndex <= 4095)
                                        {
                                            lock (_zGraph1WaveDataLock)
                                            {
                                                _x1.Add(k + 100);
                                                _y1.Add(_hallLut[lutIndex]);
                                            }
                                        }
                                        lock (_zGraph1WaveDataLock)
                                        {
                                            _x2.Add(k + 100);
                                            _y2.Add(_hallLut[k]);
                                        }
                                    }
                                    // calibrate_count and _hallLutCount are reset for the next
                                    // run. sendOutCalibrateDataFlag makes a later pass call
                                    // SendOutCalibrateData.
                                    UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                    UpdatezGraph1WaveThread.Start();
                                    calibrate_count = 0;
                                    _hallLutCount = 0;
                                    sendOutCalibrateDataFlag = true;
                                }
                                else if (short_calibrateOut_frame.sof == 74 && short_calibrateOut_frame.crc32 == crc.GetCRC32(shortByteDataOut, shortCalibrateOutFrameLength - 4))  //开始标识帧
                                {
                                    // The start frame reuses its ad_h1 and ad_h2 fields to carry
                                    // _halOutNpp and _halOutGr. The expected sample count follows
                                    // as 4096 × _halOutGr; for example, with _halOutGr = 8, the
                                    // end frame is accepted only after 32768 SOF_ST samples.
                                    _halCalibrateDatacount = calibrate_count;
                                    _hallLutCount = 0;
                                    _halOutNpp = short_calibrateOut_frame.ad_h1;
                                    _halOutGr = short_calibrateOut_frame.ad_h2;
                                    _halOutCount = 4096 * _halOutGr;
                                    // Emptying both lists here means samples from an earlier,
                                    // unfinished run are not counted toward the new one.
                                    _filteringY.Clear();
                                    _filteringFbk.Clear();
                                    // The notice is shown on its own thread with a timeout
                                    // argument of 2000, so the drain loop keeps reading while the
                                    // notice is up.
                                    ShowMsg show = new ShowMsg();
                                    if (Language_switch)
                                    {
                                        Thread t4 = new Thread(() => show.ShowMessageBoxTimeout("Start receiving calibration data！", "Tips", MessageBoxButtons.OK, 2000));
                                        t4.Start();
                                    }
                                    else
                                    {
                                        Thread t4 = new Thread(() => show.ShowMessageBoxTimeout("开始接收校准数据！", "提示", MessageBoxButtons.OK, 2000));
                                        t4.Start();
                                    }
                                }
                                else
                                {
                                    // Any other frame, or a bad checksum, ends the run. The
                                    // counters and sample lists are cleared so the next run starts
                                    // from zero, and the blocking message holds the loop until it
                                    // is closed.
                                    _calibrateOutFlag = false;
                                    calibrate_count = 0;
                                    _filteringY.Clear();
                                    _filteringFbk.Clear();
                                    if (Language_switch)
                                        MessageBox.Show("Data transfer failed！", "Tips");
                                    else
                                        MessageBox.Show("数据传输失败！", "提示");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the lookup-table build outside its own try, and from
                            // the drain loop, end up here. The output request is left as the
                            // failing branch left it.
                            if (_debug)
                            {
                                int lineIndex = ex.StackTrace.IndexOf("行号");
                                MessageBox.Show(lineIndex >= 0 ? ex.StackTrace.Substring(lineIndex) : ex.StackTrace, "DataAnalysis");
                                MessageBox.Show(ex.StackTrace, "输出轴");
                                MessageBox.Show("出错啦啦啦！", "DataAnalysis");
                            }
                        }
                        // Thread.Sleep(0) yields once after the drain loop finishes.
                        Thread.Sleep(0);
                    }
                    else
                    {
                        // The new output-axis format has no checksum. The start byte decides
                        // between a data frame, SOF_WAIT, and failure.
                        try
                        {
                            while (calibrationFIFO.DataCount >= calibrateOutFrameLength && _calibrateOutFlag)
                            {
                                if (Monitor.TryEnter(calibrationFIFO, 100))
                                {
                                    try
                                    {
                                        calibrationFIFO.ReadBuffer(ByteDataOut, 0, calibrateOutFrameLength);
                                        calibrationFIFO.Clear(calibrateOutFrameLength);
                                    }
                                    finally
                                    {
                                        Monitor.Exit(calibrationFIFO);
                                    }
                                }
                                else continue;
                                calibrateOut_frame = (calibtationOut_Frame)BytesToStuct(ByteDataOut, typeof(calibtationOut_Frame));
                                // Data frames are plotted on series 1, 2, 4 and 5. Series 3 is not
                                // used in this format.
                                if (calibrateOut_frame.sof == protocol_table.SOF_calibrateOut)
                                {
                                    lock (_zGraph1WaveDataLock)
                                    {
                                        _x1.Add(calibrate_count);
                                        _y1.Add(calibrateOut_frame.refer);
                                        _x2.Add(calibrate_count);
                                        _y2.Add(calibrateOut_frame.fbk);
                                        _x4.Add(calibrate_count);
                                        _y4.Add(calibrateOut_frame.ad_h1 / 800.0f);
                                        _x5.Add(calibrate_count);
                                        _y5.Add(calibrateOut_frame.ad_h2 / 800.0f);
                                    }
                                    calibrate_count++;
                                    // Redraws when the count after incrementing is 1, 201, 401 and
                                    // so on.
                                    if (calibrate_count % 200 == 1)
                                    {
                                        UpdatezGraph1WaveThread = new Thread(updatezGraph1WaveThreadProcSafe);
                                        UpdatezGraph1WaveThread.Start();
                                    }
                                }
                                else if (calibrateOut_frame.sof == protocol_table.SOF_WAIT)  //对轴之前需要接收电调补偿数据
                                {
                                    // SOF_WAIT stops the output-axis run and hands over to the
                                    // compensation-table receive on the following passes.
                                    // calibrate_count is not reset here.
                                    _calibrateOutFlag = false;
                                    _waitCompDataFlag = true;
                                }
                                else
                                {
                                    // Unknown frames fail the run, clearing the counter and the
                                    // sample lists and blocking on a message.
                                    _calibrateOutFlag = false;
                                    calibrate_count = 0;
                                    _filteringY.Clear();
                                    _filteringFbk.Clear();
                                    if (Language_switch)
                                        MessageBox.Show("Data transfer failed！", "Tips");
                                    else
                                        MessageBox.Show("数据传输失败！", "提示");
                                }
                                // Yields between frames of the new output format.
                                Thread.Sleep(0);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (_debug)
                            {
                                MessageBox.Show(ex.Message, "DataAnalysis");
                                MessageBox.Show("出错啦啦啦！", "DataAnalysis"); ;
                            }
                        }
                    }
                    continue;
                }

                //--------------上位机发送数据----------------
                if (sendCalibrateDataFlag)
                {
                    // The flag is cleared only after SendCalibrateData returns. The else-if keeps
                    // this pass from also sending output data.
                    Thread.Sleep(1);
                    SendCalibrateData();
                    sendCalibrateDataFlag = false;
                    continue;
                }

                else if (sendOutCalibrateDataFlag)
                {
                    Thread.Sleep(1);
                    // Set by a finished old-format output-axis run. SendOutCalibrateData runs on
                    // the pass after the table is built.
                    SendOutCalibrateData();
                    sendOutCalibrateDataFlag = false;
                    continue;
                }

                //--------------读取电机参数----------------
                if (_sendMPFlag)
                {
                    try
                    {
                        // The motor-parameter read starts the same way as the other parameter
                        // requests: one POWER_ON byte, then "s", with 20 ms pauses. Then comRxFIFO
                        // is flushed, so the reply is read from its first byte.
                        byte[] flagArray = new byte[2];
                        flagArray[0] = protocol_table.POWER_ON;
                        // Only the first byte of the two-byte array is written.
                        serialPort.Write(flagArray, 0, 1);
                        Thread.Sleep(20);
                        serialPort.Write("s");
                        Thread.Sleep(20);
                        // Clearing DataCount bytes drops anything already buffered, such as echoes
                        // or replies to the bytes just sent.
                        comRxFIFO.Clear(comRxFIFO.DataCount);
                        // The request is three bytes: SOF_mp, MP_ReadAllMP, EOF_mp.
                        byte[] arraySend = new byte[3];
                        arraySend[0] = protocol_table.SOF_mp;
                        arraySend[1] = protocol_table.MP_ReadAllMP;
                        arraySend[2] = protocol_table.EOF_mp;
                        Thread.Sleep(10);
                        if (!serialPort.IsOpen)
                        {
                            ShowOpenPortBox();
                            _sendMPFlag = false;
                        }
                        else
                        {
                            serialPort.Write(arraySend, 0, 3);
                            int timeOut = 0;
                            bool timeOutFlag = false;
                            int MPLength = Marshal.SizeOf(new MotorParameter());
                            // The reply is one header byte plus a MotorParameter. The wait allows
                            // 15 polls of 10 ms, about 150 ms.
                            while (comRxFIFO.DataCount < MPLength + 1)
                            {
                                Thread.Sleep(10);
                                timeOut++;
                                if (timeOut >= 15)
                                {
                                    if (Language_switch)
                                        MessageBox.Show("Data transfer failed！", "Prompt box");
                                    else
                                        MessageBox.Show("设备超时响应！", "提示");
                                    _sendMPFlag = false;
                                    timeOutFlag = true;
                                    break;
                                }

                            }
                            if (!timeOutFlag)
                            {
                                byte[] DataArray = new byte[MPLength + 1];
                                comRxFIFO.ReadBuffer(DataArray, 0, MPLength + 1);
                                comRxFIFO.Clear(MPLength + 1);
                                // A reply is accepted only if its header byte is MP_upload. The
                                // rest is copied past that byte and mapped onto MotorParameter,
                                // and the display runs on a new thread.
                                if (DataArray[0] == protocol_table.MP_upload)
                                {
                                    byte[] realDataArray = new byte[MPLength];
                                    Array.Copy(DataArray, 1, realDataArray, 0, DataArray.Length - 1);
                                    _mp_t = (MotorParameter)BytesToStuct(realDataArray, typeof(MotorParameter));
                                    DisplayMPThread = new Thread(displayMPThreadProcSafe);
                                    DisplayMPThread.Start();
                                }
                                else
                                {
                                    if (Language_switch)
                                        MessageBox.Show("Data receiving error！", "Prompt box");
                                    else
                                        MessageBox.Show("数据接收错误！", "提示");
                                }
                            }
                        }
                        // Cleared on every path, so each raise of the flag sends one request.
                        _sendMPFlag = false;
                    }
                    catch (Exception ex)
                    {
                        _sendMPFlag = false;
                        if (_debug)
                        {
                            MessageBox.Show(ex.Message);
                            MessageBox.Show("出错啦啦啦！", "_sendMPFlag"); ;
                        }
                    }
                    continue;
                }

                if (_MPreCalculateFlag)
                {
                    try
                    {
                        // Same exchange as the motor-parameter read, with three changes: CAN
                        // sending is disabled first, the POWER_ON write is guarded by IsOpen, and
                        // the third request byte is MP_UpdatePhaseAngle instead of EOF_mp.
                        disable_can_send();
                        byte[] flagArray = new byte[2];
                        flagArray[0] = protocol_table.POWER_ON;
                        if (serialPort.IsOpen) serialPort.Write(flagArray, 0, 1);
                        Thread.Sleep(20);
                        serialPort.Write("s");
                        Thread.Sleep(20);
                        comRxFIFO.Clear(comRxFIFO.DataCount);
                        byte[] arraySend = new byte[3];
                        arraySend[0] = protocol_table.SOF_mp;
                        arraySend[1] = protocol_table.MP_ReadAllMP;
                        arraySend[2] = protocol_table.MP_UpdatePhaseAngle;
                        Thread.Sleep(10);
                        if (!serialPort.IsOpen)
                        {
                            _MPreCalculateFlag = false;
                            ShowOpenPortBox();
                        }
                        else
                        {
                            serialPort.Write(arraySend, 0, 3);
                            int timeOut = 0;
                            bool timeOutFlag = false;
                            int MPLength = Marshal.SizeOf(new MotorParameter());
                            // The reply wait here is much longer: up to 511 polls of 100 ms, about
                            // 51 s.
                            while (comRxFIFO.DataCount < MPLength + 1)
                            {
                                Thread.Sleep(100);
                                timeOut++;
                                if (timeOut >= 511)
                                {
                                    _MPreCalculateFlag = false;
                                    if (Language_switch)
                                        MessageBox.Show("Device timeout response！", "Prompt box");
                                    else
                                        MessageBox.Show("设备超时响应！", "提示");
                                    timeOutFlag = true;
                                    break;
                                }
                            }
                            if (!timeOutFlag)
                            {
                                byte[] DataArray = new byte[MPLength + 1];
                                comRxFIFO.ReadBuffer(DataArray, 0, MPLength + 1);
                                comRxFIFO.Clear(MPLength + 1);
                                // The reply is handled like the plain motor-parameter read: an
                                // MP_upload header byte, then a MotorParameter shown on a new
                                // thread.
                                if (DataArray[0] == protocol_table.MP_upload)
                                {
                                    byte[] realDataArray = new byte[MPLength];
                                    Array.Copy(DataArray, 1, realDataArray, 0, DataArray.Length - 1);
                                    _mp_t = (MotorParameter)BytesToStuct(realDataArray, typeof(MotorParameter));
                                    DisplayMPThread = new Thread(displayMPThreadProcSafe);
                                    DisplayMPThread.Start();
                                }
                                else
                                {
                                    if (Language_switch)
                                        MessageBox.Show("Data receiving error！", "Prompt box");
                                    else
                                        MessageBox.Show("数据接收错误！", "提示");
                                }
                            }
                        }
                        _MPreCalculateFlag = false;
                    }
                    catch (Exception ex)
                    {
                        _MPreCalculateFlag = false;
                        if (_debug)
                        {
                            MessageBox.Show(ex.Message);
                            MessageBox.Show("出错啦啦啦！", "PressBarUpdate"); ;
                        }
                    }
                    continue;
                }

                //-------------------读取所有参数-----------------            
                if (_ReadAllMPFlag)
                {
                    try
                    {
                        // old_rwParamFlag starts false. It ends true only if the reply matches the
                        // shorter layout, and a later write-all uses it to choose its send length.
                        old_rwParamFlag = false;
                        disable_can_send();
                        byte[] flagArray = new byte[2];
                        flagArray[0] = protocol_table.POWER_ON;
                        serialPort.Write(flagArray, 0, 1);
                        Thread.Sleep(20);
                        serialPort.Write("s");
                        Thread.Sleep(20);
                        comRxFIFO.Clear(comRxFIFO.DataCount);
                        byte[] arraySend = new byte[3];
                        // The request is SOF_bd3, BD_Read_all_param_GB3217, EOF_bd3. Two reply
                        // lengths are accepted: ESC_INF size + 2 (full) and 20 bytes fewer
                        // (shorter).
                        arraySend[0] = protocol_table.SOF_bd3;
                        arraySend[1] = protocol_table.BD_Read_all_param_GB3217;
                        arraySend[2] = protocol_table.EOF_bd3;
                        Thread.Sleep(10);
                        if (!serialPort.IsOpen)
                        {
                            _ReadAllMPFlag = false;
                            if (_ReadTuneMPFlag)
                                _ReadTuneMPFlag = false;
                            if (_ReadMPFlag)
                                _ReadMPFlag = false;
                            ShowOpenPortBox();
                        }
                        else
                        {
                            serialPort.Write(arraySend, 0, 3);
                            int timeOut = 0;
                            bool timeOutFlag = false;
                            int ALLMPLength = Marshal.SizeOf(new ESC_INF()) + 2;
                            int oldMPLength = Marshal.SizeOf(new ESC_INF()) + 2 - 20;
                            // The first wait is only for the shorter length. One counter of 63
                            // polls of 10 ms, about 630 ms, is shared by this wait and the one for
                            // the remaining bytes.
                            while (comRxFIFO.DataCount < oldMPLength)
                            {
                                Thread.Sleep(10);
                                timeOut++;
                                if (timeOut >= 63)
                                {
                                    _ReadAllMPFlag = false;
                                    if (_ReadTuneMPFlag)
                                        _ReadTuneMPFlag = false;
                                    if (_ReadMPFlag)
                                        _ReadMPFlag = false;
                                    if (Language_switch)
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("Device timeout response！", "Prompt box"));
                                        t.Start();
                                    }
                                    else
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("设备超时响应！", "提示"));
                                        t.Start();
                                    }
                                    timeOutFlag = true;
                                    break;
                                }
                            }
                            if (!timeOutFlag)
                            {
                                byte[] DataArray = new byte[ALLMPLength];
                                // The shorter length is read into an array sized for the full
                                // length. In the shorter case the unread tail stays zero.
                                comRxFIFO.ReadBuffer(DataArray, 0, oldMPLength);
                                comRxFIFO.Clear(oldMPLength);
                                // The shorter reply matches when the first byte is
                                // BD_Download_all_param_GB3217 and its last byte is EOF_bd3.
                                // Everything after the command byte is then mapped onto ESC_INF,
                                // and the zero tail fills the fields the shorter reply lacks.
                                if ((DataArray[0] == protocol_table.BD_Download_all_param_GB3217) && (DataArray[oldMPLength - 1] == protocol_table.EOF_bd3))
                                {
                                    old_rwParamFlag = true;
                                    byte[] realDataArray = new byte[ALLMPLength - 1];
                                    Array.Copy(DataArray, 1, realDataArray, 0, ALLMPLength - 1);
                                    _esc_inf_t = (ESC_INF)BytesToStuct(realDataArray, typeof(ESC_INF));
                                    // _mode tells the display which view to fill: 1 when
                                    // _ReadMPFlag is set, 2 for _ReadTuneMPFlag, otherwise 0.
                                    _mode = 0;
                                    if (_ReadMPFlag) _mode = 1;
                                    else if (_ReadTuneMPFlag) _mode = 2;
                                    DisplayALLMPThread = new Thread(displayALLMPThreadProcSafe);
                                    DisplayALLMPThread.Start();
                                }
                                else
                                {
                                    // When the shorter check fails, the bytes already read are
                                    // kept. The code waits for the remaining 20, and then the full
                                    // frame is checked for an EOF_bd3 at its own end.
                                    while (comRxFIFO.DataCount < ALLMPLength - oldMPLength)
                                    {
                                        Thread.Sleep(10);
                                        timeOut++;
                                        if (timeOut >= 63)
                                        {
                                            _ReadAllMPFlag = false;
                                            if (_ReadTuneMPFlag)
                                                _ReadTuneMPFlag = false;
                                            if (_ReadMPFlag)
                                                _ReadMPFlag = false;
                                            if (Language_switch)
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("Device timeout response！", "Prompt box"));
                                                t.Start();
                                            }
                                            else
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("设备超时响应！", "提示"));
                                                t.Start();
                                            }
                                            timeOutFlag = true;
                                            break;
                                        }
                                    }
                                    if (!timeOutFlag)
                                    {
                                        // The remaining bytes are appended at offset oldMPLength,
                                        // so DataArray ends up holding the full reply
                                        // contiguously.
                                        comRxFIFO.ReadBuffer(DataArray, oldMPLength, ALLMPLength - oldMPLength);
                                        comRxFIFO.Clear(ALLMPLength - oldMPLength);
                                        if ((DataArray[0] == protocol_table.BD_Download_all_param_GB3217) && (DataArray[ALLMPLength - 1] == protocol_table.EOF_bd3))
                                        {
                                            old_rwParamFlag = false;
                                            byte[] realDataArray = new byte[ALLMPLength - 1];
                                            Array.Copy(DataArray, 1, realDataArray, 0, ALLMPLength - 1);
                                            _esc_inf_t = (ESC_INF)BytesToStuct(realDataArray, typeof(ESC_INF));
                                            _mode = 0;
                                            if (_ReadMPFlag) _mode = 1;
                                            else if (_ReadTuneMPFlag) _mode = 2;
                                            DisplayALLMPThread = new Thread(displayALLMPThreadProcSafe);
                                            DisplayALLMPThread.Start();
                                        }
                                        else
                                        {
                                            // A reply that matches neither length's end byte
                                            // clears all read flags and reports a receive error.
                                            _ReadAllMPFlag = false;
                                            if (_ReadTuneMPFlag)
                                                _ReadTuneMPFlag = false;
                                            if (_ReadMPFlag)
                                                _ReadMPFlag = false;
                                            if (Language_switch)
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("Data receiving error！", "Prompt box"));
                                                t.Start();
                                            }
                                            else
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("数据接收错误！", "提示"));
                                                t.Start();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // All three read flags are cleared on every path, including after the
                        // display thread is started.
                        _ReadAllMPFlag = false;
                        if (_ReadTuneMPFlag)
                            _ReadTuneMPFlag = false;
                        if (_ReadMPFlag)
                            _ReadMPFlag = false;
                    }
                    catch (Exception ex)
                    {
                        _ReadAllMPFlag = false;
                        if (_ReadTuneMPFlag)
                            _ReadTuneMPFlag = false;
                        if (_ReadMPFlag)
                            _ReadMPFlag = false;
                        if (_debug)
                        {
                            // This error message is shown twice: once from a new thread and once
                            // on the loop thread, which blocks.
                            Thread t = new Thread(() => MessageBox.Show(ex.Message, "_ReadAllMPFlag"));
                            t.Start();
                            MessageBox.Show(ex.Message);
                        }
                    }
                    continue;
                }

                //------------------写入所有参数-----------------
                if (_WriteAllMPFlag)
                {
                    try
                    {
                        // _mode is 1 for a motor-parameter-only write and 0 for all parameters.
                        // WriteALLMPThread is started before any byte is sent.
                        _mode = 0;
                        if (_WriteMPFlag) _mode = 1;
                        disable_can_send();
                        WriteALLMPThread = new Thread(WritrALLMPThreadProcSafe);
                        WriteALLMPThread.Start();
                        byte[] flagArray = new byte[2];
                        flagArray[0] = protocol_table.POWER_ON;
                        // The pauses around the POWER_ON byte and the "s" are 400 ms each here,
                        // not 20 ms as in the read requests.
                        serialPort.Write(flagArray, 0, 1);
                        Thread.Sleep(1 * 400);
                        serialPort.Write("s");
                        Thread.Sleep(1 * 400);
                        comRxFIFO.Clear(comRxFIFO.DataCount);
                        // The frame is SOF_bd3, BD_Upload_all_param_GB3217, then a command byte:
                        // BD_Write_MP_GB3217 for a motor-parameter write, otherwise
                        // BD_Write_all_param_GB3217. The marshalled _esc_inf_t follows from index
                        // 3.
                        byte[] arraySend = new byte[3 + Marshal.SizeOf(new ESC_INF())];
                        arraySend[0] = protocol_table.SOF_bd3;
                        arraySend[1] = protocol_table.BD_Upload_all_param_GB3217;
                        arraySend[2] = protocol_table.BD_Write_all_param_GB3217;
                        if (_WriteMPFlag) arraySend[2] = protocol_table.BD_Write_MP_GB3217;
                        bool sendDone = false;
                        // If the last read matched the shorter layout, the same struct is sent 20
                        // bytes shorter, matching the length the device replied with.
                        if (old_rwParamFlag)
                        {
                            int ALLMPLength = Marshal.SizeOf(new ESC_INF());
                            // StructureToPtr copies _esc_inf_t into unmanaged memory, Marshal.Copy
                            // moves those bytes into the frame, and FreeHGlobal releases the
                            // buffer. Passing false skips freeing any previous contents of the
                            // block.
                            IntPtr Buffer = Marshal.AllocHGlobal(ALLMPLength);
                            Marshal.StructureToPtr(_esc_inf_t, Buffer, false);
                            Marshal.Copy(Buffer, arraySend, 3, ALLMPLength);
                            Marshal.FreeHGlobal(Buffer);
                            Thread.Sleep(10);
                            if (!serialPort.IsOpen)
                            {
                                _WriteAllMPFlag = false;
                                if (_WriteMPFlag)
                                    _WriteMPFlag = false;
                                ShowOpenPortBox();
                            }
                            else
                            {
                                serialPort.Write(arraySend, 0, 3 + Marshal.SizeOf(new ESC_INF()) - 20);
                                sendDone = true;
                            }
                        }
                        else
                        {
                            int ALLMPLength = Marshal.SizeOf(new ESC_INF());
                            IntPtr Buffer = Marshal.AllocHGlobal(ALLMPLength);
                            Marshal.StructureToPtr(_esc_inf_t, Buffer, false);
                            Marshal.Copy(Buffer, arraySend, 3, ALLMPLength);
                            Marshal.FreeHGlobal(Buffer);
                            Thread.Sleep(10);
                            if (!serialPort.IsOpen)
                            {
                                _WriteAllMPFlag = false;
                                if (_WriteMPFlag)
                                    _WriteMPFlag = false;
                                ShowOpenPortBox();
                            }
                            else
                            {
                                serialPort.Write(arraySend, 0, 3 + Marshal.SizeOf(new ESC_INF()));
                                sendDone = true;
                            }
                        }
                        // The reply is awaited only if a frame was written. A closed port has
                        // already cleared the flags and shown the open-port box.
                        if (sendDone)
                        {
                            int timeOut = 0;
                            bool timeOutFlag = false;
                            int commondLength = 3;
                            // The reply is three bytes. It gets 15 polls of 10 ms, about 150 ms.
                            while (comRxFIFO.DataCount < commondLength)
                            {
                                Thread.Sleep(10);
                                timeOut++;
                                if (timeOut >= 15)
                                {
                                    _WriteAllMPFlag = false;
                                    if (_WriteMPFlag)
                                        _WriteMPFlag = false;
                                    if (Language_switch)
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("Device timeout response！", "Prompt box"));
                                        t.Start();
                                    }
                                    else
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("设备超时响应！", "提示"));
                                        t.Start();
                                    }
                                    timeOutFlag = true;
                                    break;
                                }
                            }
                            if (!timeOutFlag)
                            {
                                byte[] DataArray = new byte[commondLength];
                                comRxFIFO.ReadBuffer(DataArray, 0, commondLength);
                                comRxFIFO.Clear(commondLength);
                                // The first two reply bytes must echo SOF_bd3 and
                                // BD_Upload_all_param_GB3217, and the third carries the result. A
                                // motor-parameter write expects BD_WRITE_MP_Result_OK_GB3217, and
                                // a full write expects BD_WRITE_ACK_OK_GB3217. Any other header
                                // gives no message at all.
                                if (DataArray[0] == protocol_table.SOF_bd3 && DataArray[1] == protocol_table.BD_Upload_all_param_GB3217)
                                {
                                    if (_WriteMPFlag)
                                    {
                                        if (DataArray[2] == protocol_table.BD_WRITE_MP_Result_OK_GB3217)
                                        {
                                            if (Language_switch)
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("Parameter written successfully！", "Prompt box"));
                                                t.Start();
                                            }
                                            else
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("参数写入成功！", "提示"));
                                                t.Start();
                                            }
                                        }
                                        else
                                        {
                                            if (Language_switch)
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("Data receiving error！", "Prompt box"));
                                                t.Start();
                                            }
                                            else
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("数据接收错误！", "提示"));
                                                t.Start();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (DataArray[2] == protocol_table.BD_WRITE_ACK_OK_GB3217)
                                        {
                                            if (Language_switch)
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("Parameter written successfully！", "Prompt box"));
                                                t.Start();
                                            }
                                            else
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("参数写入成功！", "提示"));
                                                t.Start();
                                            }
                                            // After a successful full write, the CAN device list
                                            // is emptied and flagged for refresh.
                                            canDeviceDict.Clear();
                                            canDeviceDictRefreshFlag = true;
                                        }
                                        else
                                        {
                                            if (Language_switch)
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("Data receiving error！", "Prompt box"));
                                                t.Start();
                                            }
                                            else
                                            {
                                                Thread t = new Thread(() => MessageBox.Show("数据接收错误！", "提示"));
                                                t.Start();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Both write flags are cleared on every path, so each request sends at
                        // most one frame.
                        _WriteAllMPFlag = false;
                        if (_WriteMPFlag)
                            _WriteMPFlag = false;
                    }
                    catch (Exception ex)
                    {
                        _WriteAllMPFlag = false;
                        if (_WriteMPFlag)
                            _WriteMPFlag = false;
                        if (_debug)
                        {
                            Thread t = new Thread(() => MessageBox.Show(ex.Message, "提示"));
                            t.Start();
                        }
                    }
                    continue;
                }

                //---------------写调谐参数----------------
                if (_WriteTuneMPFlag)
                {
                    try
                    {
                        // The tune write differs from the full write in four ways: CAN sending is
                        // not disabled, the pauses are 20 ms, the full struct is always sent
                        // whatever old_rwParamFlag says, and the command byte is
                        // BD_Write_Tune_MP_GB3217.
                        WriteALLMPThread = new Thread(WritrALLMPThreadProcSafe);
                        WriteALLMPThread.Start();
                        byte[] flagArray = new byte[2];
                        flagArray[0] = protocol_table.POWER_ON;
                        serialPort.Write(flagArray, 0, 1);
                        Thread.Sleep(20);
                        serialPort.Write("s");
                        Thread.Sleep(20);
                        comRxFIFO.Clear(comRxFIFO.DataCount);
                        byte[] arraySend = new byte[3 + Marshal.SizeOf(new ESC_INF())];
                        arraySend[0] = protocol_table.SOF_bd3;
                        arraySend[1] = protocol_table.BD_Upload_all_param_GB3217;
                        arraySend[2] = protocol_table.BD_Write_Tune_MP_GB3217;
                        {
                            // Marshals _esc_inf_t into the frame from index 3, the same way as the
                            // write-all branch.
                            int ALLMPLength = Marshal.SizeOf(new ESC_INF());
                            IntPtr Buffer = Marshal.AllocHGlobal(ALLMPLength);
                            Marshal.StructureToPtr(_esc_inf_t, Buffer, false);
                            Marshal.Copy(Buffer, arraySend, 3, ALLMPLength);
                            Marshal.FreeHGlobal(Buffer);
                        }
                        Thread.Sleep(10);
                        if (!serialPort.IsOpen)
                        {
                            _WriteTuneMPFlag = false;
                            ShowOpenPortBox();
                        }
                        else
                        {
                            serialPort.Write(arraySend, 0, 3 + Marshal.SizeOf(new ESC_INF()));

                            int timeOut = 0;
                            bool timeOutFlag = false;
                            int commondLength = 3;
                            // Waits up to 15 polls of 10 ms for the three-byte reply.
                            while (comRxFIFO.DataCount < commondLength)
                            {
                                Thread.Sleep(10);
                                timeOut++;
                                if (timeOut >= 15)
                                {
                                    _WriteTuneMPFlag = false;
                                    if (Language_switch)
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("Device timeout response！", "Prompt box"));
                                        t.Start();
                                    }
                                    else
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("设备超时响应！", "提示"));
                                        t.Start();
                                    }
                                    timeOutFlag = true;
                                    break;
                                }
                            }
                            if (!timeOutFlag)
                            {
                                byte[] DataArray = new byte[commondLength];
                                comRxFIFO.ReadBuffer(DataArray, 0, commondLength);
                                comRxFIFO.Clear(commondLength);
                                // Success requires the reply to echo all three header bytes,
                                // including BD_Write_Tune_MP_GB3217. Any mismatch reports a failed
                                // write.
                                if (DataArray[0] == protocol_table.SOF_bd3 && DataArray[1] == protocol_table.BD_Upload_all_param_GB3217 && DataArray[2] == protocol_table.BD_Write_Tune_MP_GB3217)
                                {
                                    if (Language_switch)
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("Parameter written successfully！", "Prompt box"));
                                        t.Start();
                                    }
                                    else
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("参数写入成功！", "提示"));
                                        t.Start();
                                    }
                                }
                                else
                                {
                                    if (Language_switch)
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("Parameter writing failed！", "Prompt box"));
                                        t.Start();
                                    }
                                    else
                                    {
                                        Thread t = new Thread(() => MessageBox.Show("参数写入失败！", "提示"));
                                        t.Start();
                                    }
                                }
                            }
                        }
                        // Cleared on every path, so each raise of the flag sends one tune frame.
                        _WriteTuneMPFlag = false;
                    }

                    catch (Exception ex)
                    {
                        // An exception clears the flag and is shown only when _debug is set, on
                        // its own thread.
                        _WriteTuneMPFlag = false;
                        if (_debug)
                        {
                            Thread t = new Thread(() => MessageBox.Show(ex.Message, "提示"));
                            t.Start();
                        }
                    }
                    continue;
                }
            }
        }
    }
}
