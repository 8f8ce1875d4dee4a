/*
 * Drives the motor-control page of the form. CANDataConvention encodes the inputs of the selected
 * tab into the shared 8-byte buffer _cansendata and shows them as hex. SendCAN_Click then sends
 * that buffer once or starts periodic sending, using a CAN ID made from the slave ID plus an
 * offset that depends on the tab. _canCtrlFlag is true while periodic sending runs, and each
 * one-shot command clears it, writes the 4-byte sequence 55 03 AA 55, sends its frame and sets the
 * flag again. Scroll bars and text boxes mirror each other through a linear map over per-field
 * min/max bounds, and the same bounds limit what the key-press filters accept.
 */
using FENDEFEN_USART.promptForm;
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;


namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// The Send/Stop button has three states, read from CANSend and the button caption in
        /// either language. A start caption with CANSend checked starts periodic sending. A stop
        /// caption stops it. Any other state sends one frame. Encoding and the slave ID are checked
        /// before any branch that sends data.
        /// </summary>
        private void SendCAN_Click(object sender, EventArgs e)
        {
            // On tab 3 the PVT velocity text is first rewritten as a whole number: "007" becomes
            // "7", and a value outside 0..65535 becomes "100". Text with a decimal point, such as
            // "12.34", fails the integer parse and is left as typed, apart from a console line.
            if (tabControlEx1.SelectedIndex == 3)
            {
                try
                {
                    PVT_vel.Text = Convert.ToUInt16(PVT_vel.Text).ToString();
                }
                catch (FormatException)
                {
                    Console.WriteLine("输入字符串不是有效的无符号整数，请检查输入。");
                }
                catch (OverflowException)
                {
                    PVT_vel.Text = "100";
                }
            }
            if (serialPort.IsOpen)
            {
                // Input that does not convert (each failure has its message) sends nothing; a
                // running periodic send can still be stopped.
                bool _inputOK = CANDataConvention();
                String _canid_str = SlaveID.Text;
                // The &= does not short-circuit, so the slave ID is still parsed after an encoding
                // failure and can show its own second message.
                _inputOK &= TryParseSlaveId(out uint _canId);
                _canid_str = string.Format("{0:X4}", _canId);
                byte _cansenddataln = 8;
                // Starts periodic sending only when both encoding and ID parsing succeeded and the
                // button shows its start caption in either language.
                if (_inputOK && ((CANSend.Checked && SendCAN.Text == "发送") | (CANSend.Checked && SendCAN.Text == "Send")))
                {
                    _canCtrlFlag = true;
                    // Tab 0 uses the slave ID unchanged. Tabs 1, 2 and 3 keep its low 11 bits and
                    // add 0x100, 0x200 or 0x300. For example, slave 0x801 on tab 1 gives 0x001 +
                    // 0x100 = 0x101, formatted "0101". Tab 2 frames carry 4 data bytes; the others
                    // carry 8.
                    if (tabControlEx1.SelectedIndex == 1)
                    {
                        _canId &= 0x7ff;
                        _canId += 0x100;
                    }
                    else if (tabControlEx1.SelectedIndex == 2)
                    {
                        _canId &= 0x7ff;
                        _canId += 0x200;
                        _cansenddataln = 4;
                    }
                    else if (tabControlEx1.SelectedIndex == 3)
                    {
                        _canId &= 0x7ff;
                        _canId += 0x300;
                        _cansenddataln = 8;
                    }
                    _canid_str = String.Format("{0:X4}", _canId); 	//转换成字符串
                    try
                    {
                        // With an interval of 10, _canTimes = 500 / 10 = 50. An interval of 0 or
                        // non-numeric text throws before _sendInterval is assigned, so both fields
                        // keep their earlier values.
                        _canTimes = (ushort)(500 / Int32.Parse(SendInterval.Text));
                        _sendInterval = UInt32.Parse(SendInterval.Text);
                    }
                    catch
                    {

                    }
                    // The caption flips to its stop text only after this call, and the light-green
                    // colour shows that periodic sending is on.
                    StartCanPeriodicSend(_canid_str, _cansenddataln);
                    _cansendflag = true;
                    if (SendCAN.Text == "发送")SendCAN.Text = "停止";
                    else if (SendCAN.Text == "Send") SendCAN.Text = "Stop";
                    SendCAN.BackColor = System.Drawing.Color.LightGreen;
                }
                else if ((CANSend.Checked && SendCAN.Text == "停止") | (CANSend.Checked && SendCAN.Text == "Stop"))
                {
                    // Stopping needs no valid input. It clears the flag, writes the 4-byte
                    // sequence and restores the start caption and default colour.
                    _canCtrlFlag = false;
                    byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                    serialPort.Write(_serial_t, 0, 4);				//单包发送完成发送	
                    if (SendCAN.Text == "停止")SendCAN.Text = "发送";
                    else if (SendCAN.Text == "Stop") SendCAN.Text = "Send";
                    SendCAN.BackColor = System.Drawing.SystemColors.Control;
                }
                else if (_inputOK && !((CANSend.Checked && SendCAN.Text == "发送") | (CANSend.Checked && SendCAN.Text == "Send")))
                {
                    // Reached when CANSend is unchecked and input is valid. The same tab offsets
                    // as the start branch apply, but exactly one frame is sent and _canCtrlFlag is
                    // not touched.
                    if(tabControlEx1.SelectedIndex==1)
                    {
                        _canId &= 0x7ff;
                        _canId += 0x100;
                    }
                    else if (tabControlEx1.SelectedIndex == 2 )
                    {
                        _canId &= 0x7ff;
                        _canId += 0x200;
                        _cansenddataln=4;
                    }
                    else if (tabControlEx1.SelectedIndex == 3)
                    {
                        _canId &= 0x7ff;
                        _canId += 0x300;
                        _cansenddataln = 8;
                    }
                    _canid_str = String.Format("{0:X4}", _canId); 	//转换成字符串
                    // Sends the buffer that CANDataConvention just filled, so the frame always
                    // matches the current text boxes.
                    tocan.SendToCanData(serialPort, _cansendata, _canid_str, 1, 1, true, _cansenddataln);
                }
            }
            else
            {
                // With the port closed, the flag and caption are reset so the button never stays
                // in its stop state.
                _canCtrlFlag = false;
                if (SendCAN.Text == "停止")SendCAN.Text = "发送";
                else if (SendCAN.Text == "Stop") SendCAN.Text = "Send";
                SendCAN.BackColor = System.Drawing.SystemColors.Control;
                ShowOpenPortBox();
            }
        }
        /// <summary>
        /// Sends a fixed 8-byte command to the slave ID, offset by tab the same way SendCAN_Click
        /// does. The length is always 8, even on tab 2.
        /// </summary>
        private void exitMotorMode_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                // Differs from the saveZeroPos_Click payload only in its last byte.
                byte[] _send_data_buf = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xfd };
                String _canid_str = SlaveID.Text;
                // A bad slave ID has already shown its message inside TryParseSlaveId, so this
                // returns without writing anything.
                if (!TryParseSlaveId(out uint _canId)) return;
                if (tabControlEx1.SelectedIndex == 1)
                {
                    _canId &= 0x7ff;
                    _canId += 0x100;
                }
                else if (tabControlEx1.SelectedIndex == 2)
                {
                    _canId &= 0x7ff;
                    _canId += 0x200;
                }
                else if(tabControlEx1.SelectedIndex==3)
                {
                    _canId &= 0x7ff;
                    _canId += 0x300;
                }
                _canid_str = String.Format("{0:X4}", _canId); 	//转换成字符串
                // While periodic sending is active, the flag is held false around the 4-byte
                // sequence, a 1 ms pause and the command frame, then set true again. The button
                // caption stays as it was.
                if (_canCtrlFlag)
                {
                    _canCtrlFlag = false;
                    byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                    serialPort.Write(_serial_t, 0, 4);				//单包发送完成发送	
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
        /// Same flow as exitMotorMode_Click: same ID offsets, same flag handling and always 8 data
        /// bytes, with only the payload's last byte different.
        /// </summary>
        private void saveZeroPos_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                // All-0xff payload ending in 0xfe. The first format of _canid_str is overwritten
                // after the tab offset is applied.
                byte[] _send_data_buf = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xfe };
                String _canid_str = SlaveID.Text;
                if (!TryParseSlaveId(out uint _canId)) return;
                _canid_str = String.Format("{0:X4}", _canId); 	//转换成字符串
                if (tabControlEx1.SelectedIndex == 1)
                {
                    _canId &= 0x7ff;
                    _canId += 0x100;
                }
                else if (tabControlEx1.SelectedIndex == 2)
                {
                    _canId &= 0x7ff;
                    _canId += 0x200;
                }
                else if (tabControlEx1.SelectedIndex == 3)
                {
                    _canId &= 0x7ff;
                    _canId += 0x300;
                }
                _canid_str = String.Format("{0:X4}", _canId); 	//转换成字符串
                if (_canCtrlFlag)
                {
                    _canCtrlFlag = false;
                    byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                    serialPort.Write(_serial_t, 0, 4);				//单包发送完成发送	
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
        //pourp滚动条开始滚动
        private void P_Value_scrollBar_Change(object sender, EventArgs e)
        {
            try
            {
                // Maps the text value to a bar position: (DocSize - PageSize) * (value - min) /
                // (max - min). For example, with DocSize 1100, PageSize 100 and range -12.5..12.5,
                // a value of 0 gives 1000 * 12.5 / 25 = 500. Text that does not parse leaves the
                // bar where it was.
                MIT_ScrollBar_pos.L_ShowPosition =(MIT_ScrollBar_pos.L_DocSize - MIT_ScrollBar_pos.L_PageSize) * (float.Parse(MIT_pos.Text) - P_MIN) / (P_MAX - P_MIN);
            }
            catch
            {

            }
            _p_scrollBar_change = false;
        }
        //pourp滚动条停止滚动
        private void P_scrollBar_Change(object sender, MouseEventArgs e)
        {
            try
            {
                // Inverse of the text-to-bar map. With the same numbers, position 500 gives 500 *
                // 25 / 1000 - 12.5 = 0, shown as "0.00" because of the "f2" format.
                MIT_pos.Text = ((MIT_ScrollBar_pos.L_ShowPosition ) 
                * (P_MAX - P_MIN) / (MIT_ScrollBar_pos.L_DocSize - MIT_ScrollBar_pos.L_PageSize) + P_MIN).ToString("f2");
            }
            catch
            {
                
            }
            _p_scrollBar_change = true;

        }

        private void MIT_POS_TextBoxFloat_KeyPress(object sender, KeyPressEventArgs eKeyPress)
        {
            _TextBoxFlaot_KeyPress(sender, eKeyPress, P_MAX, P_MIN);
        }

        /// <summary>
        /// Shared key filter for the bounded float boxes. Each check can only set Handled to true
        /// and none clears it again, so a key is rejected if any single rule rejects it.
        /// </summary>
        private void _TextBoxFlaot_KeyPress(object sender, KeyPressEventArgs eKeyPress,float _max,float _min)
        {
            TextBox tb=(TextBox)sender;
            //只能输入数字和小数点和负号
            if ((eKeyPress.KeyChar < 48 || eKeyPress.KeyChar > 57) && eKeyPress.KeyChar != 8 && eKeyPress.KeyChar!='.' && eKeyPress.KeyChar!='-')
            {
                // Allows digits, backspace (8), '.' and '-'.
                eKeyPress.Handled = true;
            }
            //不能输入负号除非在第一位输
            if (eKeyPress.KeyChar == '-')
            {
                // A '-' is accepted only with the caret at the very start.
                if (tb.SelectionStart != 0)
                {
                    eKeyPress.Handled = true;
                }
            }
            if (eKeyPress.KeyChar == '.' && ((TextBox)sender).Text.IndexOf('.') != -1)
            {
                eKeyPress.Handled = true;//保证只能输入一个小数点
            }
            if (eKeyPress.KeyChar == '.' && ((TextBox)sender).Text == "")
            {
                eKeyPress.Handled = true;//不能第一位输入小数点
            }
            // When the box holds just "0" and the caret is after it with nothing selected, only
            // '.' or backspace get through, so "05" can never form.
            if (eKeyPress.KeyChar != 46 && eKeyPress.KeyChar != 8&&((TextBox)sender).Text=="0"&&tb.SelectedText=="" && tb.SelectionStart == 1)
            {
                eKeyPress.Handled = true;//不能两个0连在一起
            }
            if (((TextBox)sender).Text == "-" && eKeyPress.KeyChar == '.')
            {
                eKeyPress.Handled = true;//保证只能输入一个小数点
            }
            // Backspace and '-' skip the range check. Every other key is tested by building the
            // text it would produce and parsing it.
            if(eKeyPress.KeyChar != 8 && eKeyPress.KeyChar != '-')
            {
                string text="";
                try
                {
                    // With no selection the key is inserted at the caret; with a selection it
                    // replaces the selected text. For example, in range -12.5..12.5, typing '5'
                    // after "12" gives "125", which is above 12.5, so the key is rejected.
                    if(tb.SelectedText=="")
                    {
                        if(tb.SelectionStart==tb.TextLength)
                        {
                            text = tb.Text + eKeyPress.KeyChar.ToString();
                            if (float.Parse(text) > _max || float.Parse(text) < _min)
                            {
                                eKeyPress.Handled = true;
                            }
                        }
                        else
                        {
                            string _before = tb.Text.Substring(0, tb.SelectionStart);
                            string _after = tb.Text.Substring(tb.SelectionStart);
                            text = _before + eKeyPress.KeyChar.ToString()+_after;
                            if (float.Parse(text) > _max || float.Parse(text) < _min)
                            {
                                eKeyPress.Handled = true;
                            }
                        }
                    }
                    else
                    {
                        string _before = tb.Text.Substring(0, tb.SelectionStart);
                        string _after = tb.Text.Substring(tb.SelectionStart+tb.SelectionLength);
                        text = _before + eKeyPress.KeyChar.ToString() + _after;
                        if (float.Parse(text) > _max || float.Parse(text) < _min)
                        {
                            eKeyPress.Handled = true;
                        }
                    }
                    
                }
                catch
                {
                    // Candidate text that fails to parse is rejected as well.
                    eKeyPress.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same character rules as _TextBoxFlaot_KeyPress, but with no min/max check.
        /// </summary>
        private void TextBoxFlaot_KeyPress(object sender, KeyPressEventArgs eKeyPress)
        {
            TextBox tb = (TextBox)sender;
            //只能输入数字和小数点和负号
            if ((eKeyPress.KeyChar < 48 || eKeyPress.KeyChar > 57) && eKeyPress.KeyChar != 8 && eKeyPress.KeyChar != '.' && eKeyPress.KeyChar != '-')
            {
                eKeyPress.Handled = true;
            }
            //不能输入负号除非在第一位输
            if (eKeyPress.KeyChar == '-')
            {
                if (tb.SelectionStart != 0)
                {
                    eKeyPress.Handled = true;
                }
            }
            if (eKeyPress.KeyChar == '.' && ((TextBox)sender).Text.IndexOf('.') != -1)
            {
                eKeyPress.Handled = true;//保证只能输入一个小数点
            }
            if (eKeyPress.KeyChar == '.' && ((TextBox)sender).Text == "")
            {
                eKeyPress.Handled = true;//不能第一位输入小数点
            }
            if (eKeyPress.KeyChar != 46 && eKeyPress.KeyChar != 8 && ((TextBox)sender).Text == "0" && tb.SelectedText == "" && tb.SelectionStart == 1)
            {
                eKeyPress.Handled = true;//不能两个0连在一起
            }
            if (((TextBox)sender).Text == "-" && eKeyPress.KeyChar == '.')
            {
                eKeyPress.Handled = true;//保证只能输入一个小数点
            }
        }

        private void MIT_VEL_TextBoxFloat_KeyPress(object sender, KeyPressEventArgs eKeyPress)
        {
            _TextBoxFlaot_KeyPress(sender, eKeyPress, V_MAX, V_MIN);
        }

        private void MIT_KP_TextBoxFloat_KeyPress(object sender, KeyPressEventArgs eKeyPress)
        {
            _TextBoxFlaot_KeyPress(sender, eKeyPress, KP_MAX, KP_MIN);
        }

        private void MIT_KD_TextBoxFloat_KeyPress(object sender, KeyPressEventArgs eKeyPress)
        {
            _TextBoxFlaot_KeyPress(sender, eKeyPress, KD_MAX, KD_MIN);
        }

        private void MIT_T_TextBoxFloat_KeyPress(object sender, KeyPressEventArgs eKeyPress)
        {
            _TextBoxFlaot_KeyPress(sender, eKeyPress, T_MAX, T_MIN);
        }

        /// <summary>
        /// Writes the 4-byte sequence only when the port is open, but re-encodes in every case.
        /// Neither _canCtrlFlag nor the button caption changes.
        /// </summary>
        private void UpdateData_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                serialPort.Write(_serial_t, 0, 4);				//单包发送完成发送	
            }
            CANDataConvention();
        }

        private void button12_Click(object sender, EventArgs e)
        {
            ReadCANid_func();
        }
        /// <summary>
        /// Sends the 4-byte query payload to CAN ID 7FF with length 8. When periodic sending is
        /// active, it uses the same clear-flag, send-sequence, pause and restore pattern as the
        /// other one-shot commands.
        /// </summary>
        private void ReadCANid_func()
        {
            try
            {
                if (_canCtrlFlag)
                {
                    _canCtrlFlag = false;    //防止数据重叠
                    byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                    serialPort.Write(_serial_t, 0, 4);				//单包发送完成发送	
                    Thread.Sleep(1);
                    byte[] _send_data_buf = { 0x55, 0x00, 0x00, 0xAA };  //查询指令
                    tocan.SendToCanData(serialPort, _send_data_buf, "7FF", 1, 1, true, 8);//发送查询CAN指令
                    _canCtrlFlag = true;

                }
                else
                {
                    byte[] _send_data_buf = { 0x55, 0x00, 0x00, 0xAA };  //查询指令
                    tocan.SendToCanData(serialPort, _send_data_buf, "7FF", 1, 1, true, 8);//发送查询CAN指令
                }
            }
            catch
            {
                // Any exception here, including one from writing to the port, shows the same
                // conversion message.
                if (Language_switch)
                {
                    MessageBox.Show("The data is entered incorrectly and cannot be converted！", "Prompt box");
                }
                else
                {
                    MessageBox.Show("数据输入有误，无法进行转换！", "提示");
                }

            }
        }

        /// <summary>
        /// Sends AA, slave ID, master ID, 55 to CAN ID 7FF. The master byte sent is also stored in
        /// _canmasterid.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] _send_data_buf = { 0xAA, 0x00, 0x00 ,0x55 };
                // Both IDs are read as hex and cut to 7 bits. For example, "81" gives 0x81 & 0x7F
                // = 0x01.
                _send_data_buf[1] = (byte)(Convert.ToUInt32(SlaveID.Text, 16) & 0x7F);
                _send_data_buf[2] = (byte)(Convert.ToUInt32(MasterID.Text, 16) & 0x7F);
                _canmasterid = _send_data_buf[2];
                if (_canCtrlFlag)
                {
                    _canCtrlFlag = false;
                    byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                    serialPort.Write(_serial_t, 0, 4);
                    Thread.Sleep(1);
                    tocan.SendToCanData(serialPort, _send_data_buf, "7FF", 1, 1, true, 8);//设置电机CAN_ID
                    _canCtrlFlag = true;
                }
                else
                {
                    tocan.SendToCanData(serialPort, _send_data_buf, "7FF", 1, 1, true,8);//设置电机CAN_ID
                }
                
            }
            catch
            {
                if (Language_switch)
                {
                    MessageBox.Show("The data is entered incorrectly and cannot be converted！", "Prompt box");
                }
                else
                {
                    MessageBox.Show("数据输入有误，无法进行转换！", "提示");
                }
            }
        }

        private void Version_Click(object sender, EventArgs e)
        {

        }
        //接收电机ID关键参数
        private void SlaveID_TextChanged(object sender, EventArgs e)
        {
            if (SlaveID.Text != null)
            {
                try
                {
                    // Non-hex text is ignored, so _canslaveid keeps the last valid value.
                    _canslaveid = Convert.ToUInt32(SlaveID.Text, 16);
                }
                catch
                {

                }

            }
        }
        //接收母线ID
        private void textBox7_TextChanged(object sender, EventArgs e)
        {
            if (SlaveID.Text != null)
            {
                try
                {

                    // Parses the MasterID box as hex into _canmasterid. Unparsable text keeps the
                    // previous value.
                    _canmasterid = Convert.ToUInt32(MasterID.Text, 16);
                }
                catch
                {

                }

            }
        }
        /// <summary>
        /// There is no catch here, so the selected text must parse as a number in 0..65535.
        /// SendCAN_Click reads SendInterval.Text itself for its own fields.
        /// </summary>
        private void SendInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            _timeinterval = ushort.Parse(SendInterval.Text);
        }

        /// <summary>
        /// The bound handlers only store a new limit, keeping the old one on bad text. They do not
        /// move the bars or recheck values already entered.
        /// </summary>
        private void PMIN_TextChanged(object sender, EventArgs e)
        {
            try
            {
                P_MIN = float.Parse(PMIN.Text);
            }
            catch
            {

            }
        }

        private void PMAX_TextChanged(object sender, EventArgs e)
        {
            try
            {
                P_MAX = float.Parse(PMAX.Text);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same bar-to-text mapping as the MouseEventArgs overload, for plain EventArgs events.
        /// </summary>
        private void P_scrollBar_Change(object sender, EventArgs e)
        {
            try
            {
                MIT_pos.Text = ((MIT_ScrollBar_pos.L_ShowPosition)
                * (P_MAX - P_MIN) / (MIT_ScrollBar_pos.L_DocSize - MIT_ScrollBar_pos.L_PageSize) + P_MIN).ToString("f2");
            }
            catch
            {

            }
            _p_scrollBar_change = true;
        }

        private void V_Value_scrollBar_Change(object sender, EventArgs e)
        {
            try
            {
                // Moves the velocity bar with the same linear map as the position bar, over
                // V_MIN..V_MAX.
                MIT_ScrollBar_vel.L_ShowPosition = (MIT_ScrollBar_vel.L_DocSize - MIT_ScrollBar_vel.L_PageSize) * (float.Parse(MIT_vel.Text) - V_MIN) / (V_MAX - V_MIN);
            }
            catch
            {

            }
            _v_scrollBar_change = true;
        }

        private void V_scrollBar_Change(object sender, MouseEventArgs e)
        {
            try
            {
                MIT_vel.Text = (MIT_ScrollBar_vel.L_ShowPosition
                * (V_MAX - V_MIN) / (MIT_ScrollBar_vel.L_DocSize - MIT_ScrollBar_vel.L_PageSize) + V_MIN).ToString("f2");
            }
            catch
            {

            }
            _v_scrollBar_change = true;
        }

        private void KP_scrollBar_Change(object sender, MouseEventArgs e)
        {
            try
            {
                MIT_KP.Text = ((MIT_ScrollBar_kp.L_ShowPosition )
                * (KP_MAX - KP_MIN) / (MIT_ScrollBar_kp.L_DocSize - MIT_ScrollBar_kp.L_PageSize) + KP_MIN).ToString("f2");
            }
            catch
            {

            }
            _kp_scrollBar_change = true;
        }

        /// <summary>
        /// Moves the KP bar from the KP text, using KP_MIN..KP_MAX. A parse failure leaves the bar
        /// unchanged.
        /// </summary>
        private void MIT_KP_TextChanged(object sender, EventArgs e)
        {
            try
            {
                MIT_ScrollBar_kp.L_ShowPosition = (MIT_ScrollBar_kp.L_DocSize - MIT_ScrollBar_kp.L_PageSize) * (float.Parse(MIT_KP.Text) - KP_MIN) / (KP_MAX - KP_MIN);
            }
            catch
            {

            }
            _kp_scrollBar_change = true;
        }

        private void KD_scrollBar_Change(object sender, MouseEventArgs e)
        {
            try
            {
                MIT_KD.Text = (MIT_ScrollBar_kd.L_ShowPosition
                * (KD_MAX - KD_MIN) / (MIT_ScrollBar_kd.L_DocSize - MIT_ScrollBar_kd.L_PageSize) + KD_MIN).ToString("f2");
            }
            catch
            {

            }
            _kd_scrollBar_change = true;
        }

        private void MIT_KD_TextChanged(object sender, EventArgs e)
        {
            try
            {
                MIT_ScrollBar_kd.L_ShowPosition = (MIT_ScrollBar_kd.L_DocSize - MIT_ScrollBar_kd.L_PageSize) * (float.Parse(MIT_KD.Text) - KD_MIN) / (KD_MAX - KD_MIN);
            }
            catch
            {

            }
            _kd_scrollBar_change = true;
        }

        private void MIT_tor_TextChanged(object sender, EventArgs e)
        {
            try
            {
                MIT_ScrollBar_tor.L_ShowPosition = (MIT_ScrollBar_tor.L_DocSize - MIT_ScrollBar_tor.L_PageSize) * (float.Parse(MIT_tor.Text) - T_MIN) / (T_MAX - T_MIN);
            }
            catch
            {

            }
            _t_scrollBar_change = true;
        }

        private void TOR_scrollBar_Change(object sender, MouseEventArgs e)
        {
            try
            {
                MIT_tor.Text = (MIT_ScrollBar_tor.L_ShowPosition
                * (T_MAX - T_MIN) / (MIT_ScrollBar_tor.L_DocSize - MIT_ScrollBar_tor.L_PageSize) + T_MIN).ToString("f2");
            }
            catch
            {

            }
            _t_scrollBar_change = true;
        }

        private void VMIN_TextChanged(object sender, EventArgs e)
        {
            try
            {
                V_MIN = float.Parse(VMIN.Text);
            }
            catch
            {

            }
        }

        private void VMAX_TextChanged(object sender, EventArgs e)
        {
            try
            {
                V_MAX = float.Parse(VMAX.Text);
            }
            catch
            {

            }
        }

        private void KPMIN_TextChanged(object sender, EventArgs e)
        {
            try
            {
                KP_MIN = float.Parse(KPMIN.Text);
            }
            catch
            {

            }
        }

        private void KPMAX_TextChanged(object sender, EventArgs e)
        {
            try
            {
                KP_MAX = float.Parse(KPMAX.Text);
            }
            catch
            {

            }
        }

        private void KDMIN_TextChanged(object sender, EventArgs e)
        {
            try
            {
                KD_MIN = float.Parse(KDMIN.Text);
            }
            catch
            {

            }
        }

        private void KDMAX_TextChanged(object sender, EventArgs e)
        {
            try
            {
                KD_MAX = float.Parse(KDMAX.Text);
            }
            catch
            {

            }
        }

        private void TMIN_TextChanged(object sender, EventArgs e)
        {
            try
            {
                T_MIN = float.Parse(TMIN.Text);
            }
            catch
            {

            }
        }

        private void TMAX_TextChanged(object sender, EventArgs e)
        {
            try
            {
                T_MAX = float.Parse(TMAX.Text);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The LScrollEventArgs overloads from here on repeat the bar-to-text mappings of their
        /// MouseEventArgs twins.
        /// </summary>
        private void P_scrollBar_Change(object sender, LScrollEventArgs e)
        {
            try
            {
                MIT_pos.Text = ((MIT_ScrollBar_pos.L_ShowPosition)
                * (P_MAX - P_MIN) / (MIT_ScrollBar_pos.L_DocSize - MIT_ScrollBar_pos.L_PageSize) + P_MIN).ToString("f2");
            }
            catch
            {

            }
            _p_scrollBar_change = true;
        }

        private void V_scrollBar_Change(object sender, LScrollEventArgs e)
        {
            try
            {
                MIT_vel.Text = (MIT_ScrollBar_vel.L_ShowPosition
                * (V_MAX - V_MIN) / (MIT_ScrollBar_vel.L_DocSize - MIT_ScrollBar_vel.L_PageSize) + V_MIN).ToString("f2");
            }
            catch
            {

            }
            _v_scrollBar_change = true;
        }

        private void KP_scrollBar_Change(object sender, LScrollEventArgs e)
        {
            try
            {
                MIT_KP.Text = ((MIT_ScrollBar_kp.L_ShowPosition )
                * (KP_MAX - KP_MIN) / (MIT_ScrollBar_kp.L_DocSize - MIT_ScrollBar_kp.L_PageSize) + KP_MIN).ToString("f2");
            }
            catch
            {

            }
            _kp_scrollBar_change = true;
        }

        private void KD_scrollBar_Change(object sender, LScrollEventArgs e)
        {
            try
            {
                MIT_KD.Text = (MIT_ScrollBar_kd.L_ShowPosition
                * (KD_MAX - KD_MIN) / (MIT_ScrollBar_kd.L_DocSize - MIT_ScrollBar_kd.L_PageSize) + KD_MIN).ToString("f2");
            }
            catch
            {

            }
            _kd_scrollBar_change = true;
        }

        private void TOR_scrollBar_Change(object sender, LScrollEventArgs e)
        {
            try
            {
                MIT_tor.Text = (MIT_ScrollBar_tor.L_ShowPosition
                * (T_MAX - T_MIN) / (MIT_ScrollBar_tor.L_DocSize - MIT_ScrollBar_tor.L_PageSize) + T_MIN).ToString("f2");
            }
            catch
            {

            }
            _t_scrollBar_change = true;
        }

        /// <summary>
        /// Stacks the three wave plots in the selected tab and centres their titles horizontally.
        /// Any exception, such as no tab being selected, leaves the layout unchanged.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            int height = 0;
            int width = 0;
            int wave_height = 0;
            try
            {
                height = tabControl1.SelectedTab.Size.Height;
                width = tabControl1.SelectedTab.Size.Width;
                // A tab 630 pixels high gives (630 - 30) / 3 = 200, so the plots start at y = 0,
                // 200 and 400.
                wave_height = (height - 30) / 3;

                PositionWave.Location = new System.Drawing.Point(-5, 0);
                VelocityWave.Location = new System.Drawing.Point(-5, wave_height);
                TorqueWave.Location = new System.Drawing.Point(-5, wave_height * 2);
                // Each plot is 45 pixels taller than its slot, so neighbouring plots overlap. Each
                // is 180 pixels narrower than the tab.
                PositionWave.Size = new System.Drawing.Size(width - 180, wave_height + 45);
                VelocityWave.Size = new System.Drawing.Size(width - 180, wave_height + 45);
                TorqueWave.Size = new System.Drawing.Size(width - 180, wave_height + 45);
                Position.Location = new System.Drawing.Point((width / 2), 10);
                Velocity.Location = new System.Drawing.Point((width / 2), wave_height + 10);
                Torque.Location = new System.Drawing.Point((width / 2), wave_height * 2 + 10);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Re-encodes for the newly selected tab so the hex preview and _cansendata match it. Bad
        /// input on that tab shows the conversion message.
        /// </summary>
        private void tabControlEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
            CANDataConvention();

        }
        public bool CANDataConvention()
        {
            // Encodes the current tab's inputs into _cansendata and shows them as hex. Any parse
            // failure shows one message box, keeps the preview text from the last successful
            // encode and returns false.
            String _can_text;
            try
            {
                // Tab 0 packs position into 16 bits and velocity, KP, KD and torque into 12 bits
                // each, 64 bits in all.
                if (tabControlEx1.SelectedIndex == 0)
                {
                    // Each value is scaled by float_to_uint over its current min/max bounds. This
                    // is why the key filters limit entries to the same ranges.
                    UInt16 _temp_p = float_to_uint(float.Parse(MIT_pos.Text), P_MIN, P_MAX, 16);

                    UInt16 _temp_v;
                    if (unitConversion)// w/rad  v/r
                        _temp_v = float_to_uint((float)(((float.Parse(MIT_vel.Text) * 3.1415926) / 30)), V_MIN, V_MAX, 12);
                    else
                        _temp_v = float_to_uint((float.Parse(MIT_vel.Text)), V_MIN, V_MAX, 12);

                    UInt16 _temp_kp = float_to_uint(float.Parse(MIT_KP.Text), KP_MIN, KP_MAX, 12);
                    UInt16 _temp_kd = float_to_uint(float.Parse(MIT_KD.Text), KD_MIN, KD_MAX, 12);
                    UInt16 _temp_t = float_to_uint(float.Parse(MIT_tor.Text), T_MIN, T_MAX, 12);
                    // Position is big-endian in bytes 0-1, and the 12-bit fields are split across
                    // nibbles. For example, v = 0xABC and kp = 0x123 give byte 2 = 0xAB, byte 3 =
                    // 0xC0 | 0x01 = 0xC1 and byte 4 = 0x23.
                    _cansendata[0] = (byte)(_temp_p >> 8);
                    _cansendata[1] = (byte)(_temp_p & 0xff);
                    _cansendata[2] = (byte)((_temp_v >> 4) & 0xff);
                    _cansendata[3] = (byte)((((_temp_v & 0xf) << 4) & 0xff) | ((_temp_kp >> 8) & 0xff));
                    _cansendata[4] = (byte)(_temp_kp & 0xff);
                    _cansendata[5] = (byte)((_temp_kd >> 4) & 0xff);
                    _cansendata[6] = (byte)(((((_temp_kd & 0xf) << 4) & 0xff) | ((_temp_t >> 8) & 0xff)));
                    _cansendata[7] = (byte)(_temp_t & 0xff);
                }
                else if (tabControlEx1.SelectedIndex == 1)
                {
                    // Tab 1 sends position and velocity as two 4-byte floats, in BitConverter's
                    // machine byte order (little-endian on x86/x64). For example, 1.0 becomes 00
                    // 00 80 3F. When unitConversion is set, multiplying by π/30 turns rev/min into
                    // rad/s, so 30 becomes about 3.1416.
                    byte[] _pos_buf = BitConverter.GetBytes(float.Parse(POSMODE_POS.Text));
                    byte[] _vel_buf;
                    if (unitConversion)
                        _vel_buf = BitConverter.GetBytes((float)(((float.Parse(POSMODE_VEL.Text) * 3.1415926) / 30)));
                    else
                        _vel_buf = BitConverter.GetBytes((float.Parse(POSMODE_VEL.Text)));
                    _cansendata[0] = _pos_buf[0];
                    _cansendata[1] = _pos_buf[1];
                    _cansendata[2] = _pos_buf[2];
                    _cansendata[3] = _pos_buf[3];
                    _cansendata[4] = _vel_buf[0];
                    _cansendata[5] = _vel_buf[1];
                    _cansendata[6] = _vel_buf[2];
                    _cansendata[7] = _vel_buf[3];
                }
                else if (tabControlEx1.SelectedIndex == 2)
                {
                    // Tab 2 carries one velocity float in bytes 0-3. Bytes 4-7 are zeroed, and
                    // SendCAN_Click sends only the first 4.
                    byte[] _vel_buf;
                    if (unitConversion)
                        _vel_buf = BitConverter.GetBytes((float)(((float.Parse(VELMODE_VEL.Text) * 3.1415926) / 30)));
                    else
                        _vel_buf = BitConverter.GetBytes((float.Parse(VELMODE_VEL.Text)));
                    _cansendata[0] = _vel_buf[0];
                    _cansendata[1] = _vel_buf[1];
                    _cansendata[2] = _vel_buf[2];
                    _cansendata[3] = _vel_buf[3];
                    _cansendata[4] = 0;
                    _cansendata[5] = 0;
                    _cansendata[6] = 0;
                    _cansendata[7] = 0;
                }
                else if (tabControlEx1.SelectedIndex == 3)
                {
                    // PVT position goes in bytes 0-3 as a float. Velocity and current follow as
                    // little-endian 16-bit integers.
                    byte[] _pos_buf = BitConverter.GetBytes(float.Parse(PVT_pos.Text));
                 
                    _cansendata[0] = _pos_buf[0];
                    _cansendata[1] = _pos_buf[1];
                    _cansendata[2] = _pos_buf[2];
                    _cansendata[3] = _pos_buf[3];
                    UInt16 _vel_buf;
                    // PVT velocity is sent as an unsigned 16-bit count of 0.01 rad/s steps,
                    // little-endian. For example, 12.34 gives 1234 (D2 04), and anything above
                    // 655.35 is clamped to 65535. An RPM entry is turned back into rad/s first.
                    float _pvt_vel = float.Parse(PVT_vel.Text);
                    if (unitConversion) _pvt_vel = (float)((_pvt_vel * 3.1415926) / 30);
                    if (_pvt_vel * 100 > 65535)
                    {
                        _vel_buf = 65535;
                    }
                    else
                    {
                        _vel_buf = (UInt16)((_pvt_vel*100)) ;
                    }
                    UInt16 _cur_buf;
                    // Current is sent in steps of 0.0001 and clamped to 65535. For example, 1.5
                    // gives 15000 = 0x3A98, sent as 98 3A.
                    if (float.Parse(PVT_i.Text) * 10000 > 65535)
                    {
                        _cur_buf = 65535;
                    }
                    else
                    {
                        _cur_buf = (UInt16)((float.Parse(PVT_i.Text) * 10000));
                    }
                    _cansendata[4] = (byte)(_vel_buf & 0xff);
                    _cansendata[5] = (byte)((_vel_buf >> 8) & 0xff);
                    _cansendata[6] = (byte)(_cur_buf & 0xff);
                    _cansendata[7] = (byte)((_cur_buf >> 8) & 0xff);
                }
                // Tab indexes other than 0..3 leave _cansendata as it was but still refresh the
                // preview.
                _can_text= _cansendata[0].ToString("X2") + " ";
                _can_text = _can_text + _cansendata[1].ToString("X2") + " ";
                _can_text = _can_text + _cansendata[2].ToString("X2") + " ";
                _can_text = _can_text + _cansendata[3].ToString("X2") + " ";
                // Tab 2 shows only the 4 bytes it sends, with a trailing space.
                if(tabControlEx1.SelectedIndex!=2)
                {
                    _can_text = _can_text + _cansendata[4].ToString("X2") + " ";
                    _can_text = _can_text + _cansendata[5].ToString("X2") + " ";
                    _can_text = _can_text + _cansendata[6].ToString("X2") + " ";
                    _can_text = _can_text + _cansendata[7].ToString("X2");
                }
                CAN_DataDisplay.Text = _can_text;
                return true;
            }
            catch
            {
                if (Language_switch)
                {
                    MessageBox.Show("The data is entered incorrectly and cannot be converted！", "Prompt box");
                }
                else
                {
                    MessageBox.Show("数据输入有误，无法进行转换！", "提示");
                }
                return false;
            }
        }

        /// <summary>
        /// SlaveID read as hex. Text that is no hex number gets the same message as other input
        /// that does not convert, and false.
        /// </summary>
        private bool TryParseSlaveId(out uint canId)
        {
            // Base-16 parse. Empty, non-hex or too-large text throws and is handled in the catch.
            try
            {
                canId = Convert.ToUInt32(SlaveID.Text, 16);
                return true;
            }
            catch
            {
                canId = 0;
                MessageBox.Show(Language_switch ? "The data is entered incorrectly and cannot be converted！" : "数据输入有误，无法进行转换！", Language_switch ? "Prompt box" : "提示");
                return false;
            }
        }
        /// <summary>
        /// Stops periodic sending only when it is active. The port must be open, since nothing here
        /// checks it and a failed Write reaches the caller. The 5 ms pause comes after the caption
        /// reset.
        /// </summary>
        public void disable_can_send()
        {
            if (_canCtrlFlag)
            {
                _canCtrlFlag = false;
                byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                serialPort.Write(_serial_t, 0, 4);
                if (SendCAN.Text == "停止") SendCAN.Text = "发送";
                else if (SendCAN.Text == "Stop") SendCAN.Text = "Send";
                SendCAN.BackColor = System.Drawing.SystemColors.Control;
                Thread.Sleep(5);
            }
        }

        private void TF_PM_KP_Click(object sender, EventArgs e)
        {
            try
            {
                // Collects the values the transfer-function dialog needs. Any parse failure, or
                // any other exception, closes nothing and shows no dialog.
                int Uh = int.Parse(GREF_Value2.Text);
                int p = int.Parse(POLE.Text);
                double kflux = _esc_inf_t.Flux;
                double CurveBW = double.Parse(I_BW.Text);
                string _mpinertia = MPInertia.Text;
                // Removes the unit suffix by cutting that many characters from the end, so "0.0012
                // kg*m2" becomes "0.0012".
                if (_mpinertia.Contains(" kg*m2")) _mpinertia = _mpinertia.Remove(_mpinertia.Length - " kg*m2".Length, " kg*m2".Length);
                double Mj = double.Parse(_mpinertia);
                // The dialog is shown modally and disposed once it closes.
                FENDEFEN_USART.promptForm.TF_MP form_TF_MP = new FENDEFEN_USART.promptForm.TF_MP(TF_MG.tf_PM(Uh, p, kflux, CurveBW, Mj));
                form_TF_MP.ShowDialog();
                form_TF_MP.Dispose();
            }
            catch
            {
            }
        }

        private void VELMODE_VEL_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // When unitConversion is set, the entry is already in rev/min and is copied as is.
                // Otherwise rad/s is turned into rev/min with 30/π, so 3.1416 shows about 30.0000.
                if (unitConversion)
                    VELMODE_VEL_RPM.Text = float.Parse(VELMODE_VEL.Text).ToString("0.0000");
                else
                    VELMODE_VEL_RPM.Text = ((float.Parse(VELMODE_VEL.Text) * 30) / 3.14159265359).ToString("0.0000");
            }
            catch
            {

            }
        }

        private void POSMODE_VEL_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (unitConversion)
                    POSMODE_VEL_RPM.Text = float.Parse(POSMODE_VEL.Text).ToString("0.0000");
                else
                    POSMODE_VEL_RPM.Text = ((float.Parse(POSMODE_VEL.Text) * 30) / 3.14159265359).ToString("0.0000");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Changes the adapter's CAN baud rate by writing a 5-byte frame whose third byte is the
        /// index of the selected combo-box item.
        /// </summary>
        private void setCanBaudRateBtn_Click(object sender, EventArgs e)
        {
            if(serialPort.IsOpen)
            {
                // If periodic sending is running, the flag and caption are reset first, so the
                // button does not stay in its stop state after the rate change.
                if ((CANSend.Checked && SendCAN.Text == "停止") | (CANSend.Checked && SendCAN.Text == "Stop"))
                {
                    _canCtrlFlag = false;//CAN发送任务停止
                    if (SendCAN.Text == "停止") SendCAN.Text = "发送";
                    else if (SendCAN.Text == "Stop") SendCAN.Text = "Send";
                    SendCAN.BackColor = System.Drawing.SystemColors.Control;
                    
                }
                // The 4-byte sequence is written whether or not sending was active, followed by a
                // 1 ms pause.
                byte[] _serial_t = { 0x55, 0x03, 0xAA, 0x55 };
                serialPort.Write(_serial_t, 0, 4);				//确保切换到CAN模式
                Thread.Sleep(1);
                byte[] _baudrate_buf = { 0x55,5,0, 0xAA ,0x55 };
                // Text that matches no item gives an index of -1, which the unchecked byte cast
                // turns into 255.
                _baudrate_buf[2] = (byte)setCanBaudRateCB.Items.IndexOf(setCanBaudRateCB.Text);
                serialPort.Write(_baudrate_buf, 0, 5);
                Thread.Sleep(10);
            }
            else
            {
                ShowOpenPortBox();
            }
        }

        /// <summary>
        /// Shows which encoder is selected. Unchecked means the motor-side encoder in dark green;
        /// checked means the output-shaft encoder in red, in the current language.
        /// </summary>
        private void TButCaliSe_CheckedChanged(object sender, EventArgs e)
        {
            if (TButCaliSe.Checked == false)
            {
                if (Language_switch)
                {
                    label101.Text = "primary encoder";
                }
                else
                {
                    label101.Text = "电机侧编码器";
                }
                label101.ForeColor = System.Drawing.Color.DarkGreen;
            }
            else
            {
                if (Language_switch)
                {
                    label101.Text = "secondary encoder";
                }
                else
                {
                    label101.Text = "输出轴编码器";
                }
                label101.ForeColor = System.Drawing.Color.FromArgb(255, 58, 49);
            }
        }

        private void Form1_ClientSizeChanged(object sender, EventArgs e)
        {
           
        }
    }
}
