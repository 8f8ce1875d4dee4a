using System;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// CAN motor control on the debugging tab: the enable command, the periodic sender behind
    /// SendCAN, and the thread that shows each decoded feedback.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Raised by each start of periodic sending; a sender thread of an older start then ends.
        /// </summary>
        private int _canSendGeneration = 0;

        private void enterMotorMode_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                // 使能帧，发往与失能、保存零点相同的、按所选模式调整过的 ID。
                byte[] _send_data_buf = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xfc };
                if (!TryParseSlaveId(out uint _canId)) return;
                if (tabControlEx1.SelectedIndex >= 1 && tabControlEx1.SelectedIndex <= 3)
                {
                    _canId &= 0x7ff;
                    _canId += (uint)(0x100 * tabControlEx1.SelectedIndex);
                }
                String _canid_str = String.Format("{0:X4}", _canId); 	//转换成字符串
                if (_canCtrlFlag)
                {
                    _canCtrlFlag = false;
                    byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                    serialPort.Write(_serial_t, 0, 4);
                    Thread.Sleep(1);
                    tocan.SendToCanData(serialPort, _send_data_buf, _canid_str, 1, 1, true, 8);//transpond CAN data to Master
                    _canCtrlFlag = true;
                }
                else
                {
                    tocan.SendToCanData(serialPort, _send_data_buf, _canid_str, 1, 1, true, 8);//transpond CAN data to Master
                }
            }
            else
            {
                ShowOpenPortBox();
            }
        }

        /// <summary>
        /// 定时发送：从 SendCAN_Click 启动，把当前编码好的一帧每 _sendInterval ms 发往 canid 一次。
        /// 只在 _canCtrlFlag 置位时发送，所以单次命令清除它再恢复时先停后续，停止/Stop、
        /// disable_can_send 和设置波特率清除它时就不再发送；关闭串口或再次启动时线程结束。
        /// </summary>
        private void StartCanPeriodicSend(string canid, byte len)
        {
            byte[] data = (byte[])_cansendata.Clone();
            int interval = (int)Math.Max(1, Math.Min(_sendInterval, 60000));
            int generation = Interlocked.Increment(ref _canSendGeneration);
            new Thread(() =>
            {
                while (generation == _canSendGeneration && serialPort.IsOpen)
                {
                    if (_canCtrlFlag)
                    {
                        try
                        {
                            tocan.SendToCanData(serialPort, data, canid, 1, 1, true, len);
                        }
                        catch (Exception)
                        {
                            // The port closed under the write; the loop ends on IsOpen.
                        }
                    }
                    Thread.Sleep(_canCtrlFlag ? interval : 10);
                }
            }) { IsBackground = true, Name = "CAN periodic send" }.Start();
        }

        /// <summary>
        /// The loops of CanDataAnalysis, scomReceiveData, DataAnalysis and CanFeedbackDisplay idle
        /// once _formclosing is set, so a closed or disposed form no longer takes frames from the
        /// shared FIFOs.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (!RecreatingHandle) _formclosing = true;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// 反馈显示线程：CanDataAnalysis 每解出一帧反馈就置 _canwaveupdate（窗口滑动时还置
        /// _canwaveclear）。这里每 20 ms 把最新的位置、速度、力矩、温度和状态交给各自的
        /// ThreadProcSafe 显示。三条曲线由 InitializeTimer 的定时器用 PlotData 从 x1、y1..y3
        /// 整体重建 DataLogger，滑动后的清空已包含在内，所以这里只把两个标志一并清除。
        /// </summary>
        private void CanFeedbackDisplay()
        {
            while (!_formclosing)
            {
                Thread.Sleep(20);
                if (!_canwaveupdate || !IsHandleCreated)
                {
                    continue;
                }
                _canwaveupdate = false;
                _canwaveclear = false;
                try
                {
                    CANPositionReturnDataUpdateThreadProcSafe();
                    CANVelocityReturnDataUpdateThreadProcSafe();
                    CANTorqueReturnDataUpdateThreadProcSafe();
                    CANTemperaturesDataUpdateThreadProcSafe();
                    CANStateUpdateThreadProcSafe();
                }
                catch (InvalidOperationException)
                {
                    // The form's handle went away while closing.
                }
            }
        }
    }
}
