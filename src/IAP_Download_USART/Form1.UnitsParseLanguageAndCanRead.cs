/*
 * Drives several controls of the motor-tool form: it converts the speed fields between rad/s and
 * RPM, decodes an 8-byte motor feedback frame, switches every caption between English and Chinese,
 * chooses serial or CAN read/write buttons, and copies text boxes into the shared _esc_inf_t
 * structure. Reading all parameters over CAN starts with a start sequence on the serial port.
 * CAN_ReadAllParam_func then resets globalIndex, ridReceived and receivedFrames, starts a receive
 * thread and sends one request per index 0–36. The click handler resends missing indexes until
 * globalIndex reaches 37 or 600 ms pass, and then clears Read_ReceiveDataFlag to stop the receive
 * loop. The receive loop drains canRxFIFO and hands each chunk to ProcessReceivedFrames on a new
 * thread. Language_switch (true means English) and _CANFlag (true means CAN) are form-wide flags
 * that choose branches in these handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
namespace IAP_Download_USART {
    public partial class Form1 {
        /// <summary>
        /// Checked selects RPM and unchecked selects rad/s. unitConversion records the chosen unit,
        /// the five unit labels show it, and the four velocity text boxes are converted in place so
        /// their numbers match the new unit.
        /// </summary>
        private void toggleButton1_CheckedChanged(object sender, EventArgs e) {
            // 转速单位转换
            if (toggleButton1.Checked) {
                unitConversion = true;
                label40.Text = "RPM";
                label81.Text = "RPM";
                label65.Text = "RPM";
                label87.Text = "RPM";
                label126.Text = "RPM";
                // Each field is parsed, converted and written back rounded to two decimals, so the
                // value is re-rounded on every toggle. RPM = rad/s × 30 / π, so 10 rad/s shows as
                // 95.49 RPM. A field that is empty or no number keeps its text.
                try { VELMODE_VEL.Text = ((float)(float.Parse(VELMODE_VEL.Text) * 30 / 3.1415926)).ToString("f2"); } catch { }
                try { POSMODE_VEL.Text = ((float)(float.Parse(POSMODE_VEL.Text) * 30 / 3.1415926)).ToString("f2"); } catch { }
                try { MIT_vel.Text = ((float)(float.Parse(MIT_vel.Text) * 30 / 3.1415926)).ToString("f2"); } catch { }
                try { PVT_vel.Text = ((float)(float.Parse(PVT_vel.Text) * 30 / 3.1415926)).ToString("f2"); } catch { }
            }
            else {
                unitConversion = false;
                label40.Text = "rad/s";
                label81.Text = "rad/s";
                label65.Text = "rad/s";
                label87.Text = "rad/s";
                label126.Text = "rad/s";
                // The inverse formula is rad/s = RPM × π / 30. For example, 95.49 RPM gives 95.49
                // × 3.1415926 / 30 ≈ 9.9997, shown as 10.00, so a round trip can move the last
                // digit.
                try { VELMODE_VEL.Text = ((float)(float.Parse(VELMODE_VEL.Text) * 3.1415926 / 30)).ToString("f2"); } catch { }
                try { POSMODE_VEL.Text = ((float)(float.Parse(POSMODE_VEL.Text) * 3.1415926 / 30)).ToString("f2"); } catch { }
                try { MIT_vel.Text = ((float)(float.Parse(MIT_vel.Text) * 3.1415926 / 30)).ToString("f2"); } catch { }
                try { PVT_vel.Text = ((float)(float.Parse(PVT_vel.Text) * 3.1415926 / 30)).ToString("f2"); } catch { }
            }
        }
        private void label40_Click(object sender, EventArgs e) {
        }
        private void button1_Click(object sender, EventArgs e) {
            // HexToByte runs outside the try, so its exceptions reach the caller. Inside the try,
            // a frame shorter than 8 bytes or an unparsable limit throws and gets the program's
            // input message. Labels set before the failing line keep their new values.
            byte[] data = HexToByte(canDataTextBox.Text);   // 获取并转换CAN数据
            try {
                // All three limits are parsed before any byte is decoded, so an empty or
                // non-numeric limit box stops the whole parse even if only one value is wanted.
                float PMAX = float.Parse(tB_PMAX.Text);
                float VMAX = float.Parse(tB_VMAX.Text);
                float TMAX = float.Parse(tB_TMAX.Text);
                // Position is 16 bits, with byte 1 as the high byte and byte 2 as the low byte.
                // For example, bytes 0x80 0x00 give 0x8000 = 32768.
                ushort dataPos = (ushort)(data[2] | data[1] << 8);
                // Velocity is 12 bits: byte 3 supplies the upper eight bits and the high nibble of
                // byte 4 supplies the lower four. For example, byte 3 = 0x7F and byte 4 = 0xF3
                // give (0x7F << 4) | 0xF = 0x7FF = 2047.
                ushort dataVel = (ushort)(((data[4] & 0xF0) >> 4) | (data[3] << 4));
                // Torque is 12 bits: the low nibble of byte 4 is the upper four bits and byte 5 is
                // the lower eight. For example, byte 4 = 0xF3 and byte 5 = 0x21 give 0x321 = 801,
                // so byte 4 is split between velocity and torque.
                ushort dataTor = (ushort)(data[5] | ((data[4] & 0xF) << 8));
                // Each raw value goes to uint_to_float with a range symmetric about zero and its
                // bit width: 16 for position, 12 for velocity and torque. Each result is shown to
                // four decimals.
                lab_P.Text = uint_to_float(dataPos, -PMAX, PMAX, 16).ToString("f4");
                lab_V.Text = uint_to_float(dataVel, -VMAX, VMAX, 12).ToString("f4");
                lab_T.Text = uint_to_float(dataTor, -TMAX, TMAX, 12).ToString("f4");
                // Bytes 7 and 6 are shown as plain integers 0–255, with no scaling applied here.
                lab_MT.Text = data[7].ToString();
                lab_DriverTemp.Text = data[6].ToString();
                // For example, byte 0 = 0x1A gives state 0x01. The low nibble of byte 0 is not
                // used anywhere in this decode.
                byte state = (byte)(data[0] >> 4);//电机状态机参数
                // Only states 0 and 1 show the normal image, and every other value shows the error
                // image. A state missing from the switch below, such as 2–7 or 0x0F, leaves
                // lab_MotorState's text and color from the previous parse.
                if (state == 0x00 | state == 0x01)//正常状态
                    pB_StateIMG.Image = ZENDETRA.Properties.Resources.normal;
                else
                    pB_StateIMG.Image = ZENDETRA.Properties.Resources.error;    //错误状态
                // The English and Chinese switches handle the same nine state codes with the same
                // colors: green for 0 and 1, red for 0x08–0x0E.
                if (Language_switch) {
                    switch (state) {
                        case 0x00: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Green;
                                lab_MotorState.Text = "Motor Disabled";
                                break;
                            }
                        case 0x01: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Green;
                                lab_MotorState.Text = "Motor enabled";
                                break;
                            }
                        case 0x08: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "Over voltage";
                                break;
                            }
                        case 0x09: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "Under voltag";  //电机欠压
                                break;
                            }
                        case 0x0A: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "Over current"; //电机过流
                                break;
                            }
                        case 0x0B: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "Driver OTP"; //驱动过温
                                break;
                            }
                        case 0x0C: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "Motor OTP"; //电机过温
                                break;
                            }
                        case 0x0D: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "CAN TimeOut"; //通讯丢失
                                break;
                            }
                        case 0x0E: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "Motor overload"; //电机过载
                                break;
                            }
                    }
                } else {
                    // This switch mirrors the English one code for code, so a new state code must
                    // be added to both switches.
                    switch (state) {
                        case 0x00: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Green;
                                lab_MotorState.Text = "电机未使能";
                                break;
                            }
                        case 0x01: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Green;
                                lab_MotorState.Text = "电机已使能";
                                break;
                            }
                        case 0x08: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "电机供电超压";
                                break;
                            }
                        case 0x09: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "电机供电欠压";  //电机欠压
                                break;
                            }
                        case 0x0A: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "电机过流错误"; //电机过流
                                break;
                            }
                        case 0x0B: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "驱动过温错误"; //驱动过温
                                break;
                            }
                        case 0x0C: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "电机过温错误"; //电机过温
                                break;
                            }
                        case 0x0D: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "通讯丢失错误"; //通讯丢失
                                break;
                            }
                        case 0x0E: {
                                lab_MotorState.ForeColor = System.Drawing.Color.Red;
                                lab_MotorState.Text = "电机过载错误"; //电机过载
                                break;
                            }
                    }

                }
            }
            catch {
                // Shown in the current language. Any label updated before the failing line keeps
                // its new text.
                MessageBox.Show(Language_switch ? "The data is entered incorrectly and cannot be converted！" : "数据输入有误，无法进行转换！", Language_switch ? "Prompt box" : "提示");
            }
        }
        /// <summary>
        /// Checked switches the interface to English and unchecked to Chinese. Language_switch is
        /// set first in each branch so later language-dependent code in this handler sees the new
        /// value.
        /// </summary>
        private void lan_TB_CheckedChanged(object sender, EventArgs e) {
            // 语言选择
            if (lan_TB.Checked) {
                Language_switch = true;
                Text = "RENRITIA AC-Tools";
                // Refresh repaints the form right away, so the new title appears before the long
                // run of caption updates.
                Refresh();
                groupBox1.Text = "Serial Port";
                label1.Text = "Serial Port:";
                label2.Text = "Baud Rate:";
                label5.Text = "Data Bits:";
                label7.Text = "Parity:";
                label8.Text = "StopBits:";
                buttonFresh.Text = "Refresh";
                buttonOpenPort.Text = "Open Port";
                groupBox5.Text = "Receiving settings";
                // buttonRX keeps one caption for each of its two states, and both branches keep
                // the leading spaces in the On caption.
                buttonRX.TextOff = "ShowText";
                buttonRX.TextON = "   Pause";
                groupBox3.Text = "Firmware upgrade";
                ReadVesion.Text = "ReadVesion";
                buttonOpenFile.Text = "OpenFile";
                buttonDownload.Text = "Upgrade";
                label60.Text = "Progress";
                groupBox6.Text = "Calibration";
                calibration.Text = "Calibrate";
                groupBox4.Text = "Motor mode";
                saveData.Text = "Save Data";
                clearData.Text = "Clear Data";
                label4.Text = "RX:";
                label6.Text = "TX:";
                linkLabel3.Text = "Clear Count";
                tabControl1.TabPages[0].Text = "Serial port";
                SendText.Text = "Send";
                tabControl1.TabPages[1].Text = "Set parameters";
                tabControl1.TabPages[2].Text = "Calibrate";
                tabControl1.TabPages[3].Text = "Test";
                tabControl1.TabPages[4].Text = "Parse";
                groupBox2.Text = "Motor Parameters";
                readMPButton.Text = "Read";
                MPreCalculateButton.Text = "ParamCalculate";
                label10.Text = "PhaseRes(R):";
                label11.Text = "PhaseInd(L):";
                label12.Text = "FluxLinkage(λ):";
                label13.Text = "Fri Coeff.:";
                label62.Text = "Inertia:";
                groupBox7.Text = "Drive parameters";
                button3.Text = "Read";
                button4.Text = "Write";
                label15.Text = "NPP:";
                label14.Text = "GR:";
                label30.Text = "UV:";
                label31.Text = "OV:";
                label28.Text = "OT:";
                label19.Text = "Acc:";
                label23.Text = "Dec:";
                label29.Text = "SpeedLimit:";
                label25.Text = "Overcurrent:";
                ReadAllParam.Text = "ReadParam";
                WriteAllParam.Text = "WriteParam";
                groupBox10.Text = "Amplitude";
                label61.Text = "Gear factor:";
                label63.Text = "Damping factor";
                label69.Text = "Speed";
                label72.Text = "Speed";
                groupBox9.Text = "Control settings";
                button8.Text = "Read";
                button11.Text = "TempWrite";
                label22.Text = "ControlMode:";
                label21.Text = "CurrentBW:";
                label20.Text = "Speed KP:";
                label24.Text = "Speed KI:";
                label32.Text = "Position KP:";
                label33.Text = "Position KI:";
                // Clearing the items drops the selection, so the index is saved first and restored
                // when it is still within 0–3. Otherwise the first item is selected; for example,
                // no selection (−1) becomes "1:MIT".
                int index = CtrMode.SelectedIndex;
                CtrMode.Items.Clear();
                // ControlParamGet stores SelectedIndex + 1 as cmode, so these items must stay in
                // this order for MIT = 1, Pos = 2, Vel = 3 and PVT = 4.
                CtrMode.Items.Add("1:MIT");
                CtrMode.Items.Add("2:Pos");
                CtrMode.Items.Add("3:Vel");
                CtrMode.Items.Add("4:PVT");
                if (index >= 0 && index < CtrMode.Items.Count) {
                    CtrMode.SelectedIndex = index;
                }
                else {
                    CtrMode.SelectedIndex = 0;
                }
                zGraph1.m_SySnameX = "X axis";
                zGraph1.m_SySnameY = "Y axis";
                zGraph1.m_SyStitle = "Waveform Display";
                label3.Text = "Progress";
                PositionWave.m_SyStitle = "Position";
                VelocityWave.m_SyStitle = "Velocity";
                TorqueWave.m_SyStitle = "TorqueWave";
                button12.Text = "Read";
                button13.Text = "Set";
                enterMotorMode.Text = "EnterMotor";
                exitMotorMode.Text = "ExitMotor";
                saveZeroPos.Text = "SaveZero";
                // Only pages 1 and 2 of tabControlEx1 get captions here; the other pages keep
                // their text in both languages.
                tabControlEx1.TabPages[1].Text = "Pos";
                tabControlEx1.TabPages[2].Text = "Vel";
                groupBox12.Text = "Control Parameter";
                label34.Text = "Pos:";
                label35.Text = "Vel:";
                label38.Text = "Tor:";
                CANSend.Text = "Time";
                label44.Text = "INR:";
                label50.Text = "CAN Data";
                UpdateData.Text = "Update";
                SendCAN.Text = "Send";
                TF_PM_KP.Text = "Calculate kp";
                groupBox11.Text = "Control Commands";
                groupBox16.Text = "Control Parameter";
                label83.Text = "Pos";
                label77.Text = "Vel:";
                groupBox17.Text = "Control Parameter";
                label64.Text = "Vel:";
                groupBox20.Text = "CAN baud rate";
                setCanBaudRateBtn.Text = "SET";
                ClearBt.Text = "Clear";
                label67.Text = "State";
                label44.Text = "Motor T";
                label66.Text = "Coil T";
                TButCaliSe_CheckedChanged(sender, e);   // label101 names the encoder TButCaliSe selects
                groupBox19.Text = "Control Parameter";
                label89.Text = "Position";
                label80.Text = "Speed";
                label76.Text = "Torque";
                label106.Text = "CAN Data";
                button1.Text = "parse";
                label102.Text = "Parse data";
                label112.Text = "State";
                label113.Text = "Motor T";
                label111.Text = "Coil T";
                label114.Text = "Position";
                label115.Text = "Speed";
                label116.Text = "Torque";
                tabPage11.Text = "About";
                webSiteLink.Text = "visit webSite";
                forumLink.Text = "visit forum";
                StoreLink.Text = "visit TaobaoStore";
                groupBox14.Text = "Version number";
                // These three labels are emptied in English, while the Chinese branch gives them
                // captions.
                label122.Text = "";
                label123.Text = "";
                label124.Text = "";
                button6.Text = "Export Parameters";
                button5.Text = "Import Parameters";
            }
            else {
                Language_switch = false;
                Text = "调试助手";
                Refresh();
                groupBox1.Text = "通讯设定";
                label1.Text = "串口号:";
                label2.Text = "波特率:";
                label5.Text = "数据位:";
                label7.Text = "校验位:";
                label8.Text = "停止位:";
                buttonFresh.Text = "刷新";
                buttonOpenPort.Text = "打开串口";
                groupBox5.Text = "串口接收";
                buttonRX.TextOff = "显示接收";
                buttonRX.TextON = "   暂停";
                groupBox3.Text = "固件升级";
                ReadVesion.Text = "读版本";
                buttonOpenFile.Text = "固件选择";
                buttonDownload.Text = "固件升级";
                label60.Text = "升级进度";
                groupBox6.Text = "校准";
                calibration.Text = "校准";
                groupBox4.Text = "电机模式";
                saveData.Text = "保存数据";
                clearData.Text = "清空数据";
                label4.Text = "接收:";
                label6.Text = "发送:";
                linkLabel3.Text = "清空计数";
                tabControl1.TabPages[0].Text = "串口";
                SendText.Text = "发送";
                tabControl1.TabPages[1].Text = "参数设置";
                tabControl1.TabPages[2].Text = "校准";
                tabControl1.TabPages[3].Text = "调试";
                tabControl1.TabPages[4].Text = "解析";
                groupBox2.Text = "电机参数";
                readMPButton.Text = "读取";
                MPreCalculateButton.Text = "参数标定";
                label10.Text = "相电阻(R):";
                label11.Text = "相电感(L):";
                label12.Text = "磁 链(λ):";
                label13.Text = "粘滞系数:";
                label62.Text = "转动惯量:";
                groupBox7.Text = "驱动参数";
                button3.Text = "读取";
                button4.Text = "写入";
                label15.Text = "极对数:";
                label14.Text = "减速比:";
                label30.Text = "欠压:";
                label31.Text = "过压:";
                label28.Text = "过温:";
                label19.Text = "加速度:";
                label23.Text = "减速度:";
                label29.Text = "限速:";
                label25.Text = "限流t:";
                ReadAllParam.Text = "读参数";
                WriteAllParam.Text = "写参数";
                groupBox10.Text = "控制幅值";
                label61.Text = "齿轮系数:";
                label63.Text = "阻尼因子";
                label69.Text = "转速";
                label72.Text = "转速";
                groupBox9.Text = "控制设置";
                button8.Text = "读取";
                button11.Text = "暂存";
                label22.Text = "控制模式:";
                label21.Text = "电流带宽:";
                label20.Text = "速度 KP:";
                label24.Text = "速度 KI:";
                label32.Text = "位置 KP:";
                label33.Text = "位置 KI:";
                // Same save-and-restore as in the English branch, so switching language keeps the
                // chosen control mode.
                int index = CtrMode.SelectedIndex;
                CtrMode.Items.Clear();
                CtrMode.Items.Add("1:MIT模式");
                CtrMode.Items.Add("2:位置速度模式");
                CtrMode.Items.Add("3:速度模式");
                CtrMode.Items.Add("4:PVT模式");
                if (index >= 0 && index < CtrMode.Items.Count) {
                    CtrMode.SelectedIndex = index;
                }
                else {
                    CtrMode.SelectedIndex = 0;
                }
                zGraph1.m_SySnameX = "X 轴坐标";
                zGraph1.m_SySnameY = "Y 轴坐标";
                zGraph1.m_SyStitle = "波形显示";
                label3.Text = "校准进度";
                PositionWave.m_SyStitle = "位置";
                VelocityWave.m_SyStitle = "速度";
                TorqueWave.m_SyStitle = "力矩";
                button12.Text = "读取";
                button13.Text = "设定";
                enterMotorMode.Text = "使能";
                exitMotorMode.Text = "失能";
                saveZeroPos.Text = "保存零点";
                tabControlEx1.TabPages[1].Text = "位置";
                tabControlEx1.TabPages[2].Text = "速度";
                groupBox12.Text = "控制参数";
                label34.Text = "位置:";
                label35.Text = "速度:";
                label38.Text = "转矩:";
                CANSend.Text = "定时发送：";
                label44.Text = "电机温度";
                label50.Text = "CAN数据帧";
                UpdateData.Text = "更新";
                SendCAN.Text = "发送";
                TF_PM_KP.Text = "计算KP";
                groupBox11.Text = "控制参数";
                groupBox16.Text = "位置";
                label83.Text = "位置:";
                label77.Text = "速度:";
                groupBox17.Text = "控制参数";
                label64.Text = "速度:";
                groupBox20.Text = "CAN 波特率";
                setCanBaudRateBtn.Text = "设置";
                ClearBt.Text = "清除";
                label67.Text = "状态";
                label44.Text = "电机温度";
                label66.Text = "线圈温度";
                TButCaliSe_CheckedChanged(sender, e);
                groupBox19.Text = "控制参数";
                label89.Text = "位置";
                label80.Text = "速度";
                label76.Text = "扭矩";
                label106.Text = "CAN 数据";
                button1.Text = "解析";
                label102.Text = "解析数据";
                label112.Text = "状态";
                label113.Text = "电机温度";
                label111.Text = "线圈温度";
                label114.Text = "位置";
                label115.Text = "速度";
                label116.Text = "扭矩";
                tabPage11.Text = "关于";
                webSiteLink.Text = "点击访问官网";
                forumLink.Text = "点击访问论坛";
                StoreLink.Text = "点击访问淘宝店";
                groupBox14.Text = "版本信息";
                label122.Text = "位置";
                label123.Text = "速度";
                label124.Text = "扭矩";
                button6.Text = "参数导出";
                button5.Text = "参数导入";
            }

            // Both calls run after either branch, once Language_switch holds the new value.
            ShowUpdateInfo();
            ShowContactInfo();
        }
        /// <summary>
        /// Checked selects the CAN path: the CAN ID box and its label appear, and _CANFlag enables
        /// the CAN read and receive methods.
        /// </summary>
        private void CommOptBut_CheckedChanged(object sender, EventArgs e) {
            if (CommOptBut.Checked) {
                UPDATE_CANID_TB.Visible = true;
                canidLabel.Visible = true;
                _CANFlag = true;
                // Each serial button and its CAN twin share the same place, so z-order decides
                // which one shows and gets clicks; neither is hidden.
                ReadAllParam.SendToBack();
                CAN_ReadAllParam.BringToFront();
                WriteAllParam.SendToBack();
                CAN_WriteAllParam.BringToFront();
                // button8 is hidden on the CAN path and shown again on the serial path.
                button8.Visible = false;
            }
            else {
                UPDATE_CANID_TB.Visible = false;
                canidLabel.Visible = false;
                _CANFlag = false;
                ReadAllParam.BringToFront();
                CAN_ReadAllParam.SendToBack();
                WriteAllParam.BringToFront();
                CAN_WriteAllParam.SendToBack();
                button8.Visible = true;
            }
        }
        /// <summary>
        /// This method shows a message when any of the twelve driver fields is empty. It returns
        /// nothing and throws nothing, so the caller's code runs on either way.
        /// </summary>
        private void isParamEmpty() {
            if (POLE.Text == "" || GearRatio.Text == "" || ESC_ID.Text == "" || MST_ID.Text == "" || CANTIMEOUT.Text == "" || 
            UV_Value.Text == "" || OV_Value.Text == "" || OT_Value.Text == "" || OC_Value.Text == "" || MAX_SPD.Text == "" || ACC_SPEED.Text == "" ||
            DEC_SPEED.Text == "") {
                ShowEmptyBox();
            }
        }
        private void DriverParamGet() {
            // After the warning, parsing still runs, so an empty field reaches the Parse calls
            // below, which throw to the caller.
            isParamEmpty();
            _esc_inf_t.POLE = uint.Parse(POLE.Text);
            _esc_inf_t.Gr = float.Parse(GearRatio.Text);
            // Both IDs are read as hexadecimal: "10" gives 16. A leading "0x" is accepted by
            // Convert.ToUInt32 with base 16.
            _esc_inf_t.ESC_ID = Convert.ToUInt32(ESC_ID.Text, 16);
            _esc_inf_t.MST_ID = Convert.ToUInt32(MST_ID.Text, 16);
            _esc_inf_t.TIMEOUT = uint.Parse(CANTIMEOUT.Text);
            _esc_inf_t.UV_Value = float.Parse(UV_Value.Text);
            _esc_inf_t.OV_Value = float.Parse(OV_Value.Text);
            _esc_inf_t.OT_Value = float.Parse(OT_Value.Text);
            _esc_inf_t.OC_Value = float.Parse(OC_Value.Text);
            _esc_inf_t.MAX_SPD = float.Parse(MAX_SPD.Text);
            _esc_inf_t.ACC = float.Parse(ACC_SPEED.Text);
            _esc_inf_t.DEC = float.Parse(DEC_SPEED.Text);
        }
        private void ControlParamGet() {
            // cmode is the 1-based list position, so "4:PVT" gives 4 and no selection (−1) gives
            // 0.
            _esc_inf_t.cmode = (uint)(CtrMode.SelectedIndex + 1);
            _esc_inf_t.I_BW = float.Parse(I_BW.Text);
            _esc_inf_t.KP_ASR = float.Parse(KP_ASR.Text);
            _esc_inf_t.KP_APR = float.Parse(KP_APR.Text);
            _esc_inf_t.KI_APR = float.Parse(KI_APR.Text);
            _esc_inf_t.KI_ASR = float.Parse(KI_ASR.Text);
            // TrimEnd with a character set removes any trailing run of ' ', 'm' and 'R'. For
            // example, "120 mR" becomes "120", and 120 / 1000 = 0.12 is stored.
            _esc_inf_t.Rs = float.Parse(MPPhaseResistance.Text.TrimEnd(" mR".ToCharArray())) / 1000;
            // "350 uH" becomes "350", and 350 / 1,000,000 = 0.00035 is stored.
            _esc_inf_t.Ls = float.Parse(MPPhaseInductance.Text.TrimEnd(" uH".ToCharArray())) / 1000000;
            // Stored as shown, with no scaling; only trailing ' ', 'W' and 'b' characters are
            // removed.
            _esc_inf_t.Flux = float.Parse(MPFluxLinkage.Text.TrimEnd(" Wb".ToCharArray()));
            _esc_inf_t.Damp = float.Parse(MPDamp.Text);
            // The exact unit is removed: a character set would also strip a trailing digit 2.
            _esc_inf_t.Inertia = float.Parse(MPInertia.Text.Replace(" kg*m2", ""));
            // These twelve fields repeat DriverParamGet without calling isParamEmpty, so one call
            // fills both the driver and the control groups of _esc_inf_t.
            _esc_inf_t.POLE = uint.Parse(POLE.Text);
            _esc_inf_t.Gr = float.Parse(GearRatio.Text);
            _esc_inf_t.ESC_ID = Convert.ToUInt32(ESC_ID.Text, 16);
            _esc_inf_t.MST_ID = Convert.ToUInt32(MST_ID.Text, 16);
            _esc_inf_t.TIMEOUT = uint.Parse(CANTIMEOUT.Text);
            _esc_inf_t.UV_Value = float.Parse(UV_Value.Text);
            _esc_inf_t.OV_Value = float.Parse(OV_Value.Text);
            _esc_inf_t.OT_Value = float.Parse(OT_Value.Text);
            _esc_inf_t.OC_Value = float.Parse(OC_Value.Text);
            _esc_inf_t.MAX_SPD = float.Parse(MAX_SPD.Text);
            _esc_inf_t.ACC = float.Parse(ACC_SPEED.Text);
            _esc_inf_t.DEC = float.Parse(DEC_SPEED.Text);
            // These limits come from their own boxes, not from tB_PMAX, tB_VMAX and tB_TMAX, which
            // only button1_Click reads.
            _esc_inf_t.PMAX = float.Parse(PMAX_Value.Text);
            _esc_inf_t.VMAX = float.Parse(VMAX_Value.Text);
            _esc_inf_t.TMAX = float.Parse(TMAX_Value.Text);
            _esc_inf_t.KT_Value = float.Parse(KT_OUT_Value.Text);
            _esc_inf_t.GREF = float.Parse(GREF_Value.Text);
            _esc_inf_t.GREF2 = float.Parse(GREF_Value2.Text);
        }
        private void NewParamGet() {
            _esc_inf_t.V_BW = float.Parse(V_BW.Text);
            _esc_inf_t.IQ_cl = float.Parse(IQ_cl.Text);
            _esc_inf_t.VL_cl = float.Parse(VL_cl.Text);
            // The combo box position is stored, not a baud rate in bits per second.
            _esc_inf_t.can_br = (uint)can_br.SelectedIndex;
            // Shown as up to 4 ASCII characters, low byte first (FormatUIntAsAscii); read back the same way.
            _esc_inf_t.sub_ver = BitConverter.ToUInt32(System.Text.Encoding.ASCII.GetBytes(sub_ver.Text.PadRight(4, '\0')), 0);
        }
        /// <summary>
        /// Runs on the UI thread and blocks it for up to about 600 ms while replies are awaited.
        /// </summary>
        private void CAN_ReadAllParam_Click(object sender, EventArgs e) {
            // CAN读参数
            if (!isPortOrCANOK()) return;
            // This flag stays false for the whole read and is set back to true only at the end of
            // this handler.
            RIDThreadCancelFlag = false;
            Stopwatch stopWatchReceive = new Stopwatch();
            byte[] startData = { 0x55, 0x03, 0xaa, 0x55 };
            // These four bytes go straight to the serial port before any CAN request, followed by
            // a 1 ms pause.
            serialPort.Write(startData, 0, 4);
            Thread.Sleep(1);
            CAN_ReadAllParam_func();

            stopWatchReceive.Start();
            // Each pass resends every index still false in ridReceived, with no delay between
            // passes, so a missing index is asked for again and again until its reply is marked or
            // 600 ms pass.
            while (globalIndex < 37 && stopWatchReceive.ElapsedMilliseconds < 600) {
                RetryUnreceived(1);
            }
            // Reaching this point in under 600 ms means the count reached 37, so all fields can be
            // written. A timeout writes nothing and warns, whether some replies came or none.
            if (stopWatchReceive.ElapsedMilliseconds < 600) {
                WriteParamsToTextBoxes();
            }
            else {
                if (Language_switch) {
                    // The message box runs on its own thread, so this handler finishes its cleanup
                    // without waiting for the user to close it.
                    Thread MessageThread = new Thread(() => MessageBox.Show(
                                                "CAN parameter reading timed out!", "Prompt box"));
                    MessageThread.Start();
                }
                else {
                    Thread MessageThread = new Thread(() => MessageBox.Show(
                                         "CAN读参数超时!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning));
                    MessageThread.Start();

                }
            }
            // Clearing this flag ends the while loop in CAN_ReceiveData(1), which ends the receive
            // thread.
            Read_ReceiveDataFlag = false;
            stopWatchReceive.Stop();
            // A new FIFO is built with 1024 × 1024 × 16 = 16,777,216, so bytes left from this read
            // are not seen by the next one.
            canRxFIFO = new ZENDETRA.FIFO(1024 * 1024 * 16);
            RIDThreadCancelFlag = true;
        }
        /// <summary>
        /// Without _CANFlag this method does nothing, and the click handler still runs its retry
        /// loop and timeout.
        /// </summary>
        private void CAN_ReadAllParam_func() {
            if (_CANFlag) {
                // Tracking state is reset and the receive thread started before the first request
                // goes out, so an early reply has a listener and fresh arrays.
                globalIndex = 0;
                // Has 38 entries, but only indexes 0–36 are requested and checked.
                ridReceived = new bool[38];
                receivedFrames = new List<byte[]>();
                Read_ReceiveDataFlag = true;
                receiveThread = new Thread(() => CAN_ReceiveData(1));
                receiveThread.Start();   // 启动线程

                byte[] txData = new byte[8];
                // The CAN ID text is read as hex and cut to its low byte: "1A" gives 0x1A, and
                // "11A" also gives 0x1A.
                txData[0] = (byte)Convert.ToUInt32(UPDATE_CANID_TB.Text, 16);
                txData[1] = 0x00;
                txData[2] = 0x33;
                string send = "";
                // Sends 37 requests, with byte 3 carrying the index. For example, ID 01 and index
                // 5 give the payload string "0100330500000000".
                for (int i = 0; i <= 36; i++) {
                    txData[3] = (byte)i;
                    send = "";
                    // Each byte becomes two uppercase hex digits, so the 8-byte frame becomes a
                    // 16-character string for SendToCan.
                    for (int j = 0; j < txData.Length; j++) {
                        send += BitConverter.ToString(txData, j, 1).Replace("-", "");
                    }
                    // Every request here and in RetryUnreceived goes through SendToCan with the
                    // same fixed arguments, including "7ff".
                    tocan.SendToCan(serialPort, send, "7ff", "1", "1", 0, 0, 1, 1);
                }

                // 发送一组结束帧
                txData[3] = 0x25;
                // The end frame carries index 0x25 = 37, one past the last requested index 36.
                send = "";
                for (int j = 0; j < txData.Length; j++) {
                    send += BitConverter.ToString(txData, j, 1).Replace("-", "");
                }
                tocan.SendToCan(serialPort, send, "7ff", "1", "1", 0, 0, 1, 1);
            }
        }
        /// <summary>
        /// method chooses both the tracking array and command byte 2: 1 uses ridReceived and 0x33,
        /// 2 uses ridReceived2 and 0x55, and 3 uses ridReceived3 and 0xaa. One call sends a request
        /// for every index not yet received; any other value sends nothing.
        /// </summary>
        private void RetryUnreceived(int method) {
            if (method == 1) {
                for (int i = 0; i <= 36; i++) {
                    if (ridReceived[i] == false) {
                        byte[] txData = new byte[8];
                        // The ID box is parsed again for every resend, so editing it during a read
                        // changes where later requests go.
                        txData[0] = (byte)Convert.ToUInt32(UPDATE_CANID_TB.Text, 16);
                        txData[1] = 0x00;
                        txData[2] = 0x33;
                        txData[3] = (byte)i;
                        string send = "";
                        for (int j = 0; j < txData.Length; j++) {
                            send += BitConverter.ToString(txData, j, 1).Replace("-", "");
                        }
                        tocan.SendToCan(serialPort, send, "7ff", "1", "1", 0, 0, 1, 1);
                    }
                }
            }
            else if (method == 2) {
                for (int i = 0; i <= 36; i++) {
                    // Methods 2 and 3 skip indexes 11–21 and 36, so only 0–10 and 22–35 can be
                    // requested again, 25 indexes in all.
                    if (ridReceived2[i] == false && (i <= 10 || i >= 22) && i != 36) {
                        byte[] txData = new byte[8];
                        txData[0] = (byte)Convert.ToUInt32(UPDATE_CANID_TB.Text, 16);
                        txData[1] = 0x00;
                        txData[2] = 0x55;
                        txData[3] = (byte)i;
                        string send = "";
                        for (int j = 0; j < txData.Length; j++) {
                            send += BitConverter.ToString(txData, j, 1).Replace("-", "");
                        }
                        tocan.SendToCan(serialPort, send, "7ff", "1", "1", 0, 0, 1, 1);
                    }
                }
            }
            else if (method == 3) {
                for (int i = 0; i <= 36; i++) {
                    if (ridReceived3[i] == false && (i <= 10 || i >= 22) && i != 36) {
                        byte[] txData = new byte[8];
                        txData[0] = (byte)Convert.ToUInt32(UPDATE_CANID_TB.Text, 16);
                        txData[1] = 0x00;
                        txData[2] = 0xaa;
                        txData[3] = (byte)i;
                        string send = "";
                        for (int j = 0; j < txData.Length; j++) {
                            send += BitConverter.ToString(txData, j, 1).Replace("-", "");
                        }
                        tocan.SendToCan(serialPort, send, "7ff", "1", "1", 0, 0, 1, 1);
                    }
                }
            }
        }
        /// <summary>
        /// Meant to run on its own thread. It polls while the flag for its method stays true: 1
        /// uses Read_ReceiveDataFlag, 2 Write_ReceiveDataFlag and 3 Store_ReceiveDataFlag.
        /// </summary>
        private void CAN_ReceiveData(int method) {
            // CAN数据接收处理
            if (_CANFlag) {
                try {
                    if (method == 1) {
                        while (Read_ReceiveDataFlag) {
                            CAN_ReceiveData_func(method);
                        }
                    }
                    else if (method == 2) {
                        while (Write_ReceiveDataFlag) {
                            CAN_ReceiveData_func(method);
                        }
                    }
                    else if (method == 3) {
                        while (Store_ReceiveDataFlag) {
                            CAN_ReceiveData_func(method);
                        }
                    }
                }
                catch (Exception ex) {
                    // An exception ends the polling loop and so ends the thread; a message appears
                    // only when _debug is set.
                    if (_debug) {
                        MessageBox.Show(ex.Message);
                        MessageBox.Show("接收线程出错啦啦啦！", "ReceiveData");
                    }
                }
            }
        }
        /// <summary>
        /// A single poll: DataCount is read once and that many bytes are copied and removed while
        /// canRxFIFO is locked, waiting at most 1 ms for the lock.
        /// </summary>
        private void CAN_ReceiveData_func(int method) {
            if (canRxFIFO.DataCount > 0) {
                int availableDataLength = canRxFIFO.DataCount;
                byte[] Buffer = new byte[availableDataLength];
                if (Monitor.TryEnter(canRxFIFO, 1)) {
                    try {
                        // 获取缓冲区中的数据到本地buffer中
                        canRxFIFO.ReadBuffer(Buffer, 0, availableDataLength);
                        canRxFIFO.Clear(availableDataLength);
                    }
                    finally {
                        Monitor.Exit(canRxFIFO);
                    }
                }
                // The bytes are written as space-separated hex and parsed back, which gives
                // byteArray the same length and values as Buffer. For example, {0x0A, 0xFF}
                // becomes "0A FF" and then {0x0A, 0xFF}.
                string strSave = BitConverter.ToString(Buffer).Replace("-", " ");
                string[] strSplit = strSave.Split(' ');
                byte[] byteArray = new byte[strSplit.Length];
                for (int i = 0; i < strSplit.Length; i++) {
                    byteArray[i] = Convert.ToByte(strSplit[i], 16);
                }
                // Each non-empty poll starts a new thread, so two chunks can be processed at the
                // same time and finish in either order.
                processThread = new Thread(() => ProcessReceivedFrames(byteArray, method));
                processThread.Start();

            }
            // Sleeps at least 1 ms on every call, whether or not data arrived, so the polling loop
            // does not spin at full speed.
            Thread.Sleep(1);
        }
    }
}
