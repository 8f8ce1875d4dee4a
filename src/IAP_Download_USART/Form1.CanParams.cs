/*
 * Moves motor-driver parameters between this form and a device through a CAN adapter on the serial
 * port. Received bytes are cut into fixed-length frames by ProcessReceivedFrames and passed to one
 * of three analyzers: one stores read replies in _esc_inf_t, one checks write echoes against
 * _esc_inf_t, and one handles store replies. A full write sends one frame per writable parameter
 * and waits up to 600 ms for at least one matching echo. It then reports the result and always
 * sends a batch of store commands. Before each batch the code resets the shared counters
 * (globalIndex, globalIndex2, globalIndex3), the matching ridReceived arrays and
 * RIDThreadCancelFlag, and afterwards it replaces canRxFIFO. WriteParamsToTextBoxes copies
 * _esc_inf_t back into the controls through the form's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using MathNet.Numerics;
using ScottPlot;

using ZENDETRA;
using System.Globalization;
using System.Threading;
using System.Net.WebSockets;
using System.Text;
using ZENDETRA.Properties;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using static System.Net.Mime.MediaTypeNames;
using System.Diagnostics.PerformanceData;

namespace IAP_Download_USART
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Copies every field of _esc_inf_t into the form's controls. The work is posted to
        /// _syncContext, so this can be called from a receive thread. Post returns at once, so the
        /// controls change later and show whatever _esc_inf_t holds when the delegate runs, not
        /// when it was posted.
        /// </summary>
        private void WriteParamsToTextBoxes()
        {
            _syncContext.Post(state =>
            {
                POLE.Text = _esc_inf_t.POLE.ToString();
                GearRatio.Text = _esc_inf_t.Gr.ToString();
                // X2 gives at least two uppercase hex digits with a "0x" prefix: 1 becomes "0x01",
                // and 0x1A5 prints as "0x1A5" because the width is only a minimum.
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
                // Rs is multiplied by 1000 for a milliohm label and Ls by 1,000,000 for a
                // microhenry label. For example, an Rs of 0.5 displays as "500 mR".
                MPPhaseResistance.Text = ((_esc_inf_t.Rs) * 1000).ToString()+" mR";
                MPPhaseInductance.Text = ((_esc_inf_t.Ls) * 1000000f).ToString()+" uH";
                MPFluxLinkage.Text = _esc_inf_t.Flux.ToString()+" Wb";
                MPDamp.Text = _esc_inf_t.Damp.ToString();
                MPInertia.Text = _esc_inf_t.Inertia.ToString()+" kg*m2";
                V_BW.Text= _esc_inf_t.V_BW.ToString();
                IQ_cl.Text = _esc_inf_t.IQ_cl.ToString();
                VL_cl.Text= _esc_inf_t.VL_cl.ToString();
                // can_br is used directly as an index into the can_br list, so it must lie within
                // that control's items or setting SelectedIndex throws.
                can_br.SelectedIndex = (int)_esc_inf_t.can_br;
                sub_ver.Text = FormatUIntAsAscii(_esc_inf_t.sub_ver);
                // cmode is 1-based and the combo index is 0-based: cmode 1 selects index 0 and
                // cmode 3 selects index 2. A cmode of 0 gives -1, which clears the selection.
                CtrMode.SelectedIndex = Convert.ToInt32(_esc_inf_t.cmode)-1;
                // The switch reads back the index just set. Index 1 is the only case that shows
                // TF_PM_KP. ctrlmode5 is hidden in every case. Any index other than 0 to 2,
                // including the -1 from a cmode of 0, falls to default and shows ctrlmode4.
                switch (CtrMode.SelectedIndex)
				{
                    case 0:
                        ctrlmode1.Visible = true;
                        ctrlmode2.Visible = false;
                        ctrlmode3.Visible = false;
                        ctrlmode4.Visible = false;
                        ctrlmode5.Visible = false;
                        TF_PM_KP.Visible = false;
                        break;
                    case 1:
                        ctrlmode1.Visible = false;
                        ctrlmode2.Visible = true;
                        ctrlmode3.Visible = false;
                        ctrlmode4.Visible = false;
                        ctrlmode5.Visible = false;
                        TF_PM_KP.Visible = true;
                        break;
                    case 2:
                        ctrlmode1.Visible = false;
                        ctrlmode2.Visible = false;
                        ctrlmode3.Visible = true;
                        ctrlmode4.Visible = false;
                        ctrlmode5.Visible = false;
                        TF_PM_KP.Visible = false;
                        break;
                    default:
                        ctrlmode1.Visible = false;
                        ctrlmode2.Visible = false;
                        ctrlmode3.Visible = false;
                        ctrlmode4.Visible = true;
                        ctrlmode5.Visible = false;
                        TF_PM_KP.Visible = false;
                        break;
                }

                // The limits are symmetric: each minimum box gets the negated maximum. For
                // example, a PMAX of 12.5 fills PMIN with "-12.5" and PMAX with "12.5".
                PMIN.Text=(-_esc_inf_t.PMAX).ToString();
                PMAX.Text=(_esc_inf_t.PMAX).ToString();
                VMIN.Text = (-_esc_inf_t.VMAX).ToString();
                VMAX.Text= (_esc_inf_t.VMAX).ToString();
                TMIN.Text= (-_esc_inf_t.TMAX).ToString();
                TMAX.Text= (_esc_inf_t.TMAX).ToString();

                // The same six strings are copied into the P_, V_ and PVT_ groups. PVT_ has no
                // torque boxes, so it gets only the position and velocity limits.
                P_PMIN.Text = PMIN.Text;
                P_PMAX.Text = PMAX.Text;
                P_VMIN.Text = VMIN.Text;
                P_VMAX.Text = VMAX.Text;
                P_TMIN.Text = TMIN.Text;
                P_TMAX.Text = TMAX.Text;
                V_PMIN.Text = PMIN.Text;
                V_PMAX.Text = PMAX.Text;
                V_VMIN.Text = VMIN.Text;
                V_VMAX.Text = VMAX.Text;
                V_TMIN.Text = TMIN.Text;
                V_TMAX.Text = TMAX.Text;
                PVT_PMIN.Text = PMIN.Text;
                PVT_PMAX.Text = PMAX.Text;
                PVT_VMIN.Text = VMIN.Text;
                PVT_VMAX.Text = VMAX.Text;

            }, null);
        }

        /// <summary>
        /// Decodes one frame of a parameter read reply and stores the value it carries in
        /// _esc_inf_t. The layout is: header at byte 0, command at byte 1, data length in the low
        /// six bits of byte 2, CAN id in bytes 3 to 6, eight data bytes in bytes 7 to 14, and the
        /// end marker at byte 15. buf must therefore hold at least 16 bytes.
        /// </summary>
        private void CanRIDDataAnalysis(byte[] buf)
        {

            // A frame missing either the header or the end marker is dropped without any further
            // action.
            if (buf[0] == CanAdapter.FrameHeader && buf[15] == CanAdapter.FrameEnd)
            {
                CAN_Frame frame = new CAN_Frame
                {
                    FrameHeader = buf[0],
                    CMD = buf[1],
                    canDataLen = (byte)(buf[2] & 0x3F),
                    CANID = BitConverter.ToUInt32(buf, 3),
                    canData = new byte[8],
                    FrameEnd = buf[15]
                };
                Array.Copy(buf, 7, frame.canData, 0, 8);

                // Within the eight data bytes, byte 2 is the command code, byte 3 is the parameter
                // index (RID), and bytes 4 to 7 hold the value.
                int RID = frame.canData[3];
                // Only replies from _canmasterid with command 0x33 are accepted here. Write echoes
                // use 0x55 and are checked by CanRIDDataAnalysis2 instead.
                if (frame.CANID == _canmasterid && frame.canData[2] == 0x33)
                {
                    // The value bytes are copied into their own array so each case below can
                    // decode from offset 0.
                    byte[] dataBytes = new byte[4];
                    Array.Copy(frame.canData, 4, dataBytes, 0, 4);
                    // Each RID maps to one field and one type. Most fields are floats. The IDs,
                    // timeout, mode, versions, SN, POLE, can_br and sub_ver are read as unsigned
                    // integers. A RID above 37 matches no case and leaves _esc_inf_t unchanged.
                    switch (RID)
                    {
                        case 0:
                            _esc_inf_t.UV_Value = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 1:
                            _esc_inf_t.KT_Value = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 2:
                            _esc_inf_t.OT_Value = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 3:
                            _esc_inf_t.OC_Value = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 4:
                            _esc_inf_t.ACC = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 5:
                            _esc_inf_t.DEC = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 6:
                            _esc_inf_t.MAX_SPD = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 7:
                            _esc_inf_t.MST_ID = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 8:
                            _esc_inf_t.ESC_ID = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 9:
                            _esc_inf_t.TIMEOUT = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 10:
                            _esc_inf_t.cmode = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 11:
                            _esc_inf_t.Damp = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 12:
                            _esc_inf_t.Inertia = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 13:
                            _esc_inf_t.hw_ver = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 14:
                            _esc_inf_t.sw_ver = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 15:
                            _esc_inf_t.SN = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 16:
                            _esc_inf_t.POLE = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 17:
                            _esc_inf_t.Rs = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 18:
                            _esc_inf_t.Ls = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 19:
                            _esc_inf_t.Flux = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 20:
                            _esc_inf_t.Gr = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 21:
                            _esc_inf_t.PMAX = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 22:
                            _esc_inf_t.VMAX = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 23:
                            _esc_inf_t.TMAX = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 24:
                            _esc_inf_t.I_BW = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 25:
                            _esc_inf_t.KP_ASR = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 26:
                            _esc_inf_t.KI_ASR = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 27:
                            _esc_inf_t.KP_APR = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 28:
                            _esc_inf_t.KI_APR = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 29:
                            _esc_inf_t.OV_Value = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 30:
                            _esc_inf_t.GREF = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 31:
                            _esc_inf_t.GREF2 = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 32:
                            _esc_inf_t.V_BW = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 33:
                            _esc_inf_t.IQ_cl = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 34:
                            _esc_inf_t.VL_cl = BitConverter.ToSingle(dataBytes, 0);
                            break;
                        case 35:
                            _esc_inf_t.can_br = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 36:
                            _esc_inf_t.sub_ver = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                        case 37:
                            // RID 37 is written to BootloaderVer rather than _esc_inf_t. It is
                            // never marked as received, because the marking below stops at 36.
                            BootloaderVer = BitConverter.ToUInt32(dataBytes, 0);
                            break;
                    }
                    // Marks each of RIDs 0..36 once, so RetryUnreceived(1) asks again only for the
                    // missing ones and globalIndex counts distinct parameters.
                    if (RID <= 36 && !ridReceived[RID])
                    {
                        ridReceived[RID] = true;
                        Interlocked.Increment(ref globalIndex);
                    }
                    
                }
            }
        }
        /// <summary>
        /// Splits a block of received bytes into frames of CanAdapter.FrameLength and passes each
        /// frame to the analyzer selected by method: 1 for read replies, 2 for write echoes, 3 for
        /// store replies. Any other method value walks through the data without analyzing it.
        /// RIDThreadCancelFlag is checked before each frame, so setting it stops processing partway
        /// through a block.
        /// </summary>
        private void ProcessReceivedFrames(byte[] allReceivedData, int method)
        {
            int position = 0;

            // 遍历数据
            while (position < allReceivedData.Length && !RIDThreadCancelFlag)
            {
                // A new buffer is allocated for each frame, so every analyzer call gets its own
                // bytes.
                byte[] buf = new byte[CanAdapter.FrameLength];
                int bytesToCopy = Math.Min(CanAdapter.FrameLength, allReceivedData.Length - position);
                Array.Copy(allReceivedData, position, buf, 0, bytesToCopy);

                // Frame boundaries are assumed to fall at multiples of the frame length from the
                // start of the block. A short tail is skipped, not kept for the next block. With a
                // 16-byte frame length, 40 bytes give two frames and an 8-byte tail that is
                // dropped.
                if (bytesToCopy == CanAdapter.FrameLength)
                {
                    // 根据方法分析数据
                    if (method == 1)
                        CanRIDDataAnalysis(buf);
                    else if (method == 2)
                        CanRIDDataAnalysis2(buf);
                    else if (method == 3)
                        CanRIDDataAnalysis3(buf);

                    position += CanAdapter.FrameLength; // 移动到下一个帧
                }
                else
                {
                    position += bytesToCopy; // 防止无限循环
                }
            }
        }



        /// <summary>
        /// Writes all editable parameters to the device, waits for confirmation, reports the
        /// outcome, and then always sends the store batch. It returns early if isPortOrCANOK()
        /// fails or ParamsFromTextBoxes(0) returns false. It runs on the UI thread and spins there
        /// during the wait.
        /// </summary>
        private void CAN_WriteAllParam_Click(object sender, EventArgs e)
        {
            if (!isPortOrCANOK() || !ParamsFromTextBoxes(0))
                return;

            // 重置标志和数据
            RIDThreadCancelFlag = false;
            // The confirmation state is reset before the receive thread starts, so marks left from
            // an earlier write are not counted. ridReceived2 has 37 entries, one for each RID from
            // 0 to 36 that CanRIDDataAnalysis2 can mark.
            globalIndex2 = 0;
            ridReceived2 = new bool[37];
            receivedFrames2 = new List<byte[]>();
            Write_ReceiveDataFlag = true;

            // 启动接收线程
            receiveThread = new Thread(() => CAN_ReceiveData(2));
            // The receiver is started before any frame is sent, so early echoes are not missed. It
            // is given method 2, the write-echo analyzer.
            receiveThread.Start();

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // 发送开始帧
            byte[] startData = new byte[] { 0x55, 0x03, 0xAA, 0x55 };
            // This four-byte start sequence is sent here and sent again inside
            // CAN_WriteAllParam_func. The port therefore sees it twice before the first parameter
            // frame.
            serialPort.Write(startData, 0, startData.Length);

            // 检查并执行写入参数的逻辑
            isParamEmpty();
            // The parameter frames are sent synchronously. The stopwatch has been running since
            // before the first send, so sending time counts against the 600 ms window.
            CAN_WriteAllParam_func();

            // 等待接收数据，设置超时时间为 600ms
            while (globalIndex2 < 1 && stopwatch.ElapsedMilliseconds < 600) { }

            // 停止计时
            stopwatch.Stop();
            // The wait above ends when one echo matches (globalIndex2 reaches 1) or when 600 ms
            // have passed. A single confirmed parameter therefore counts as success for the whole
            // batch. The loop busy-spins and blocks the form's message loop while it runs.
            Write_ReceiveDataFlag = false;

            // 设置 RIDThreadCancelFlag 为 true 表示完成
            RIDThreadCancelFlag = true;
            // Setting the cancel flag stops ProcessReceivedFrames at its next frame. The FIFO is
            // then replaced with a new one, constructed with 0x1000000, so leftover bytes from
            // this batch do not reach the next one.
            canRxFIFO = new FIFO(0x1000000);

            // Success or failure is decided only by the echo count, not by which parameters were
            // confirmed.
            if (globalIndex2 > 0)
            {
                // 写入成功
                CAN_WriteAllParam_Sussess();
            }
            else
            {
                // 调用失败处理
                CAN_WriteAllParam_Fail(sender, e);
            }

            // This runs after both success and failure. On the retry path the nested
            // CAN_WriteAllParam_Click also reaches this line, so a retry produces two store
            // batches.
            CAN_StoreAllParam_Click(sender, e);
        }

        /// <summary>
        /// Shows a success message and refreshes the limit boxes from _esc_inf_t. The controls are
        /// set directly, not posted, so this must run on the UI thread, which is the case when
        /// called from the click handler.
        /// </summary>
        private void CAN_WriteAllParam_Sussess()
        {
            // messageBoxShown is set and cleared within this block on the calling thread. The
            // message box runs on its own thread, so the flag does not stay set while the box is
            // open.
            if (!messageBoxShown)
            {
                messageBoxShown = true;
                // A true Language_switch selects English text and false selects Chinese. Showing
                // the box on a separate thread means this method does not wait for the user to
                // click.
                if (Language_switch)
                {
                    // 弹出成功提示
                    Thread thread1 = new Thread(() =>
                    {
                        MessageBox.Show("Parameter written successfully！", "Prompt box");
                    });
                    thread1.Start();
                }
                else
                {
                    Thread thread1 = new Thread(() =>
                    {
                        MessageBox.Show("参数写入成功！", "提示");
                    });
                    thread1.Start();
                }
                messageBoxShown = false;
            }

            // 更新其他数据
            canDeviceDict.Clear();
            // The device dictionary is emptied and the refresh flag raised so the list is rebuilt.
            // The written parameters include ESC_ID and MST_ID, which can change how the device is
            // addressed.
            canDeviceDictRefreshFlag = true;
            // These are the same symmetric limits as in WriteParamsToTextBoxes. They are applied
            // immediately here rather than posted.
            PMIN.Text = (-_esc_inf_t.PMAX).ToString();
            PMAX.Text = (_esc_inf_t.PMAX).ToString();
            VMIN.Text = (-_esc_inf_t.VMAX).ToString();
            VMAX.Text = (_esc_inf_t.VMAX).ToString();
            TMIN.Text = (-_esc_inf_t.TMAX).ToString();
            TMAX.Text = (_esc_inf_t.TMAX).ToString();

            P_PMIN.Text = PMIN.Text;
            P_PMAX.Text = PMAX.Text;
            P_VMIN.Text = VMIN.Text;
            P_VMAX.Text = VMAX.Text;
            P_TMIN.Text = TMIN.Text;
            P_TMAX.Text = TMAX.Text;
            V_PMIN.Text = PMIN.Text;
            V_PMAX.Text = PMAX.Text;
            V_VMIN.Text = VMIN.Text;
            V_VMAX.Text = VMAX.Text;
            V_TMIN.Text = TMIN.Text;
            V_TMAX.Text = TMAX.Text;
            PVT_PMIN.Text = PMIN.Text;
            PVT_PMAX.Text = PMAX.Text;
            PVT_VMIN.Text = VMIN.Text;
            PVT_VMAX.Text = VMAX.Text;
        }

        // 写入失败的处理
        private void CAN_WriteAllParam_Fail(object sender, EventArgs e)
        {
            // Decides whether to give up or retry. If the hex IDs in UPDATE_CANID_TB or MasterID
            // differ from those in _esc_inf_t, the timeout is reported at once. Otherwise one
            // retry is allowed. Convert.ToUInt32 with base 16 throws on text that is not hex.
            if (Convert.ToUInt32(UPDATE_CANID_TB.Text, 16) != _esc_inf_t.ESC_ID ||
                        Convert.ToUInt32(MasterID.Text, 16) != _esc_inf_t.MST_ID)
            {

                if (Language_switch)
                {
                    // 显示超时提示
                    Thread thread1 = new Thread(() =>
                    {
                        MessageBox.Show("CAN parameter writing timed out!", "Prompt box");
                    });
                    thread1.Start();
                }
                else
                {
                    // 显示超时提示
                    Thread thread1 = new Thread(() =>
                    {
                        MessageBox.Show("CAN写参数超时!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    });
                    thread1.Start();
                }

                // Clearing redoFlag leaves the next click with a retry available.
                redoFlag = false;
            }
            else
            {
                // 如果写参数失败，尝试重写
                if (!redoFlag)
                {
                    // redoFlag records that a retry is in progress. If the nested call fails
                    // again, it reaches the else branch and reports instead of recursing. For
                    // example, a first failure with the flag false retries; a failure inside that
                    // retry, with the flag true, shows the message. So each click makes at most
                    // one retry.
                    redoFlag = true;
                    CAN_WriteAllParam_Click(sender, e); // 重写参数
                    // The flag is reset after the nested call returns, so a later user click
                    // starts with the retry available again.
                    redoFlag = false;
                }
                else
                {
                    // 第二次失败则显示超时提示
                    redoFlag = false;
                    if (Language_switch)
                    {
                        Thread thread1 = new Thread(() =>
                        {
                            MessageBox.Show("CAN parameter writing timed out!", "Prompt box");
                        });
                        thread1.Start();
                    }
                    else
                    {
                        // 显示超时提示
                        Thread thread1 = new Thread(() =>
                        {
                            MessageBox.Show("CAN写参数超时!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        });
                        thread1.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Sends one write frame for each writable parameter. DriverParamGet, ControlParamGet and
        /// NewParamGet are called first, and the values sent are then read from _esc_inf_t. If a
        /// send throws, the loop stops at that frame, no later frames are sent, and the error is
        /// shown on a separate thread.
        /// </summary>
        private void CAN_WriteAllParam_func()
        {
            DriverParamGet();
            ControlParamGet();
            NewParamGet();
            bool sendFailed = false;
            string errorMessage = "";
            //发送初始化数据组
            byte[] datagram1 = new byte[8];
            // Byte 0 is the target device id, parsed as hex from UPDATE_CANID_TB and cast to byte,
            // so only its low eight bits are kept: 0x1A5 becomes 0xA5. Byte 2 is the command 0x55,
            // which CanRIDDataAnalysis2 expects to see in the echo.
            datagram1[0] = (byte)Convert.ToInt32(UPDATE_CANID_TB.Text, 16);
            datagram1[1] = 0;
            datagram1[2] = 0x55;
            byte[] StartData = new byte[] { 0x55, 0x03, 0xAA, 0x55 };
            serialPort.Write(StartData, 0, StartData.Length);
            //发送所有数据
            for (int i = 0; i <= 36; i++)
            {
                // RIDs 11 to 20 (Damp, Inertia, the versions, SN, POLE, Rs, Ls, Flux and Gr in the
                // read table) are not written. That leaves 27 frames: RIDs 0 to 10 and 21 to 36.
                if ((i > 10 && i < 21))
                    continue;

                // datagram1 is reused on every pass. Bytes 0 to 2 stay fixed, byte 3 takes the
                // RID, and bytes 4 to 7 are overwritten below.
                datagram1[3] = (byte)i;
                byte[] bytes = new byte[4];
                // Each case copies the four raw bytes of a float or uint field in host byte order,
                // the same way CanRIDDataAnalysis decodes them. Every RID that reaches this switch
                // has a case, so bytes is always filled.
                switch (i)
                {
                    case 0:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.UV_Value), 0, bytes, 0, 4);
                        break;
                    case 1:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.KT_Value), 0, bytes, 0, 4);
                        break;
                    case 2:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.OT_Value), 0, bytes, 0, 4);
                        break;
                    case 3:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.OC_Value), 0, bytes, 0, 4);
                        break;
                    case 4:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.ACC), 0, bytes, 0, 4);
                        break;
                    case 5:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.DEC), 0, bytes, 0, 4);
                        break;
                    case 6:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.MAX_SPD), 0, bytes, 0, 4);
                        break;
                    case 7:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.MST_ID), 0, bytes, 0, 4);
                        break;
                    case 8:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.ESC_ID), 0, bytes, 0, 4);
                        break;
                    case 9:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.TIMEOUT), 0, bytes, 0, 4);
                        break;
                    case 10:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.cmode), 0, bytes, 0, 4);
                        break;
                    case 21:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.PMAX), 0, bytes, 0, 4);
                        break;
                    case 22:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.VMAX), 0, bytes, 0, 4);
                        break;
                    case 23:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.TMAX), 0, bytes, 0, 4);
                        break;
                    case 24:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.I_BW), 0, bytes, 0, 4);
                        break;
                    case 25:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.KP_ASR), 0, bytes, 0, 4);
                        break;
                    case 26:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.KI_ASR), 0, bytes, 0, 4);
                        break;
                    case 27:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.KP_APR), 0, bytes, 0, 4);
                        break;
                    case 28:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.KI_APR), 0, bytes, 0, 4);
                        break;
                    case 29:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.OV_Value), 0, bytes, 0, 4);
                        break;
                    case 30:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.GREF), 0, bytes, 0, 4);
                        break;
                    case 31:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.GREF2), 0, bytes, 0, 4);
                        break;
                    case 32:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.V_BW), 0, bytes, 0, 4);
                        break;
                    case 33:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.IQ_cl), 0, bytes, 0, 4);
                        break;
                    case 34:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.VL_cl), 0, bytes, 0, 4);
                        break;
                    case 35:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.can_br), 0, bytes, 0, 4);
                        break;
                    case 36:
                        Buffer.BlockCopy(BitConverter.GetBytes(_esc_inf_t.sub_ver), 0, bytes, 0, 4);
                        break;
                }

                // The value goes into data bytes 4 to 7, the same position the analyzers read
                // from.
                Array.Copy(bytes, 0, datagram1, 4, 4);
                string sendDatagram = "";
                // Builds a 16-character uppercase hex string with two digits per byte. For
                // example, device 0x01 with RID 21 (PMAX) set to 12.5f, whose little-endian bytes
                // are 00 00 48 41, gives "0100551500004841".
                for (int j = 0; j < datagram1.Length; j++)
                {
                    sendDatagram += BitConverter.ToString(datagram1, j, 1).Replace("-", "");
                }
                try
                {
                    // All arguments other than the hex string are the same for every frame in the
                    // batch.
                    tocan.SendToCan(serialPort, sendDatagram, "7ff", "1", "1", 0, 0, 1, 1);
                }
                catch (Exception ex)
                {
                    // 记录错误信息，并设置出错标记
                    errorMessage = "发送出错: " + ex.Message;
                    sendFailed = true;
                    break; // 一旦某个发送失败，就跳出循环
                }
            }
            // The message below is shown only when a send has thrown.
            if (!sendFailed)
            {
                return;
            }
            Thread thread1 = new Thread(() =>
            {
                MessageBox.Show(errorMessage, "提示");
            });
            thread1.Start();
        }

        /// <summary>
        /// Confirms a write by comparing each echoed parameter with the value in _esc_inf_t. Frames
        /// are parsed as in CanRIDDataAnalysis, and only frames from _canmasterid with command 0x55
        /// are considered. Each RID is counted once in globalIndex2, on its first matching echo.
        /// Floats are compared exactly, so an echo that the device rounded or clamped is not
        /// counted. RIDs 11 to 20 and any RID above 36 have no case and are ignored.
        /// </summary>
        private void CanRIDDataAnalysis2(byte[] buf)
        {
            if (buf[0] == CanAdapter.FrameHeader && buf[15] == CanAdapter.FrameEnd)
            {
                CAN_Frame frame = new CAN_Frame
                {
                    FrameHeader = buf[0],
                    CMD = buf[1],
                    canDataLen = (byte)(buf[2] & 0x3F),
                    CANID = BitConverter.ToUInt32(buf, 3),
                    canData = new byte[8],
                    FrameEnd = buf[15]
                };
                Array.Copy(buf, 7, frame.canData, 0, 8);

                int RID = frame.canData[3];
                if (frame.CANID == _canmasterid && frame.canData[2] == 0x55)
                {
                    byte[] dataBytes = new byte[4];
                    Array.Copy(frame.canData, 4, dataBytes, 0, 4);
                    switch (RID)
                    {
                        case 0:
                            if (_esc_inf_t.UV_Value == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 1:
                            if (_esc_inf_t.KT_Value == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 2:
                            if (_esc_inf_t.OT_Value == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 3:
                            if (_esc_inf_t.OC_Value == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 4:
                            if (_esc_inf_t.ACC == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 5:
                            if (_esc_inf_t.DEC == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 6:
                            if (_esc_inf_t.MAX_SPD == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 7:
                            // For RID 7, and for RID 8 below, the reply bytes are not used. The
                            // match is between _esc_inf_t and the hex text in the box with any
                            // "0x" removed, so "0x7F" gives 0x7F. Text that does not parse leaves
                            // the RID unmarked.
                            string testinmasterID = MasterID.Text.Replace("0x", "").Trim();
                            if (uint.TryParse(testinmasterID, System.Globalization.NumberStyles.HexNumber, null, out uint testoutmasterID1))
                            {
                                if (_esc_inf_t.MST_ID == testoutmasterID1 && ridReceived2[RID] == false)
                                {
                                    ridReceived2[RID] = true;
                                    globalIndex2++;
                                }
                            }
                            break;
                        case 8:
                            string testinID = UPDATE_CANID_TB.Text.Replace("0x", "").Trim();
                            if (uint.TryParse(testinID, System.Globalization.NumberStyles.HexNumber, null, out uint testoutID1))
                            {
                                if (_esc_inf_t.ESC_ID == testoutID1 && ridReceived2[RID] == false)
                                {
                                    ridReceived2[RID] = true;
                                    globalIndex2++;
                                }
                            }
                            break;
                        case 9:
                            // Integer fields are compared as uint, decoded from the same four
                            // value bytes.
                            if (_esc_inf_t.TIMEOUT == BitConverter.ToUInt32(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 10:
                            if (_esc_inf_t.cmode == BitConverter.ToUInt32(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 21:
                            if (_esc_inf_t.PMAX == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 22:
                            if (_esc_inf_t.VMAX == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 23:
                            if (_esc_inf_t.TMAX == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 24:
                            if (_esc_inf_t.I_BW == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 25:
                            if (_esc_inf_t.KP_ASR == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 26:
                            if (_esc_inf_t.KI_ASR == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 27:
                            if (_esc_inf_t.KP_APR == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 28:
                            if (_esc_inf_t.KI_APR == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 29:
                            if (_esc_inf_t.OV_Value == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 30:
                            if (_esc_inf_t.GREF == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 31:
                            if (_esc_inf_t.GREF2 == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 32:
                            if (_esc_inf_t.V_BW == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 33:
                            if (_esc_inf_t.IQ_cl == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 34:
                            if (_esc_inf_t.VL_cl == BitConverter.ToSingle(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 35:
                            if (_esc_inf_t.can_br == BitConverter.ToUInt32(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                        case 36:
                            if (_esc_inf_t.sub_ver == BitConverter.ToUInt32(dataBytes, 0) && ridReceived2[RID] == false)
                            {
                                ridReceived2[RID] = true;
                                globalIndex2++;
                            }
                            break;
                    }
                }
            }
        }



        /// <summary>
        /// Sends the store command batch and waits up to 600 ms for globalIndex3 to reach 1. No
        /// message is shown and the count is not checked after the wait. CAN_WriteAllParam_Click
        /// calls this after every write.
        /// </summary>
        private void CAN_StoreAllParam_Click(object sender, EventArgs e)
        {
            if (!isPortOrCANOK())
                return;
            // RIDThreadCancelFlag is false both before and after this method. Unlike the write
            // path, nothing here stops ProcessReceivedFrames.
            RIDThreadCancelFlag = false;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start(); // 启动定时器

            // 发送开始信号
            byte[] StartData = new byte[] { 0x55, 0x03, 0xAA, 0x55 };
            serialPort.Write(StartData, 0, StartData.Length);
            // If _CANFlag is false, the store function sends nothing and globalIndex3 keeps its
            // value from an earlier store, which can end the wait immediately.
            CAN_StoreAllParam_func();
            // 等待接收到足够的数据
            while (globalIndex3 < 1 && stopwatch.ElapsedMilliseconds < 600) { }
            // Clearing Store_ReceiveDataFlag ends the store-reply collection that
            // CAN_StoreAllParam_func switched on.
            Store_ReceiveDataFlag = false;
            stopwatch.Stop();

            RIDThreadCancelFlag = false;
            // The FIFO is replaced as in the write path, so bytes left from this batch are
            // dropped.
            canRxFIFO = new FIFO(0x1000000);
        }



        /// <summary>
        /// Only when _CANFlag is set, starts the method-3 receiver and sends one store frame per
        /// RID. Each frame carries command 0xAA in byte 2 and the RID in byte 3. Bytes 4 to 7 are
        /// never set and stay zero.
        /// </summary>
        private void CAN_StoreAllParam_func()
        {
            if (_CANFlag)
            {
                globalIndex3 = 0;
                // Cleared for each store; CanRIDDataAnalysis3 marks replies here by data byte 3.
                ridReceived3 = new bool[256];
                receivedFrames = new List<byte[]>();
                Store_ReceiveDataFlag = true;
                // The receiver is started before any frame is sent, as in the write path, so early
                // replies are not missed.
                receiveThread = new Thread(() => CAN_ReceiveData(3));
                receiveThread.Start();

                byte[] datagram1 = new byte[8];
                // As in the write loop, only the low eight bits of the hex id are kept.
                datagram1[0] = (byte)Convert.ToInt32(UPDATE_CANID_TB.Text, 16);
                datagram1[1] = 0;
                datagram1[2] = 0xAA;
                // The store range is RIDs 0 to 32, and the skip below removes 11 to 19. That
                // leaves 24 frames: 0 to 10 and 20 to 32. This differs from the write loop, which
                // skips 11 to 20 and runs to 36.
                for (int i = 0; i <= 32; i++)
                {
                    if (i > 10 && i < 20)
                        continue;
                    datagram1[3] = (byte)i;
                    string sendDatagram = "";
                    for (int j = 0; j < datagram1.Length; j++)
                    {
                        sendDatagram += BitConverter.ToString(datagram1, j, 1).Replace("-", "");
                    }
                    // Each frame is sent as soon as it is built. An exception from SendToCan is
                    // not caught here and propagates to the caller.
                    tocan.SendToCan(serialPort, sendDatagram, "7ff", "1", "1", 0, 0, 1, 1);
                }
            }

        }


    }
}
