/*
 * Tracks CAN slave-to-master ID pairs and acts on what the user types into the CAN ID box.
 * Received 16-byte adapter frames are checked by header and end byte before their data bytes are
 * read. Typing in the ID box restarts a timer, and only when the timer fires is the text checked
 * as hex, normalised and handed to an update thread. The rest of the file fills the About page,
 * saves, loads and compares the ESC_INF parameter set as "Name: value" text lines, and provides UI
 * helpers: message boxes on their own threads, image scaling, recursive font setting and a
 * busy-wait microsecond delay. Several paths share the messageBoxShown flag so that only one of
 * their boxes is open at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZENDETRA;
namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        

        /// <summary>
        /// Layout checked here: byte 0 header, byte 1 command, low 6 bits of byte 2 the data
        /// length, bytes 3-6 the CAN ID (read by BitConverter in the machine's byte order), bytes
        /// 7-14 eight data bytes, and byte 15 the end marker. A frame that fails either marker
        /// check is dropped without any state change.
        /// </summary>
        private void CanRIDDataAnalysis3(byte[] buf)
        {
            
            
            if (buf[0] == CanAdapter.FrameHeader && buf[15] == CanAdapter.FrameEnd)
            {
                CAN_Frame receivedData = new CAN_Frame
                {
                    FrameHeader = buf[0],
                    CMD = buf[1],
                    canDataLen = (byte)(buf[2] & 0x3F),
                    CANID = BitConverter.ToUInt32(buf, 3),
                    canData = new byte[8],
                    FrameEnd = buf[15]
                };
                Array.Copy(buf, 7, receivedData.canData, 0, 8);
                // Data byte 3 is used directly as an index into ridReceived3, so every value from
                // 0 to 255 must be a valid index there.
                int rid = receivedData.canData[3];
                // Only frames from the current master ID whose data byte 2 equals 0xaa are
                // counted.
                if (receivedData.CANID == _canmasterid && receivedData.canData[2] == 0xaa)
                {
                    byte[] param = new byte[4];
                    Array.Copy(receivedData.canData, 4, param, 0, 4);
                    // Counts each index once: a repeated frame with the same index leaves
                    // globalIndex3 unchanged. For example, indices 5, 5, 7 raise it by 2.
                    if (!ridReceived3[rid])
                    {
                        ridReceived3[rid] = true;
                        globalIndex3 += 1;

                    }
                }
            }
        }
        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        private void canDeviceDictDelete(uint pre_canslaveid)
        {
            if (canDeviceDict.ContainsKey(pre_canslaveid) == true)
            {
                canDeviceDict.Remove(pre_canslaveid);
            }           
        }
        /// <summary>
        /// canDeviceDict maps a slave ID to its master ID. Each slave has at most one entry, and a
        /// later call replaces the master ID stored for that slave.
        /// </summary>
        private void canDeviceDictUpdate(uint _canslaveid,uint _canmasterid)
        {
            if (canDeviceDict.ContainsKey(_canslaveid) == true)
            {
                canDeviceDict[_canslaveid] = _canmasterid;
            }
            else
            {
                canDeviceDict.Add(_canslaveid, _canmasterid);
            }
        }
        private void CANIDUpdate()
        {
            // Position.InvokeRequired serves as the test for being off the UI thread. When it is
            // true, the method re-queues itself on the UI thread with BeginInvoke and returns
            // without waiting.
            if (this.Position.InvokeRequired)
            {
                VOIDSetTextCallback d = new VOIDSetTextCallback(CANIDUpdate);
                this.BeginInvoke(d, new object[] { });
            }
            else
            {
                MasterID.Text = string.Format("0x{0:X2}", _canmasterid);
                SlaveID.Text = string.Format("0x{0:X2}", _canslaveid);

                // An empty box leaves the current IDs as they are, after the two labels have been
                // refreshed.
                if (this.UPDATE_CANID_TB.Text == "")
                {

                    return;
                }
                else
                {
                    // TrimStart drops every leading '0', 'x' and 'X', not just a "0x" prefix, so
                    // "0x0A" becomes "A", which parses to 10. Text whose value does not fit in a
                    // byte, such as "0x1FF", fails TryParse and falls through to the checks below.
                    if (byte.TryParse(this.UPDATE_CANID_TB.Text.TrimStart('0', 'x', 'X'), System.Globalization.NumberStyles.HexNumber, null, out byte targetSlaveId))
                    {
                        UpdateUIForSlaveId(targetSlaveId);
                    }
                    else if(this.UPDATE_CANID_TB.Text == ("0x00") || this.UPDATE_CANID_TB.Text == ("0") || this.UPDATE_CANID_TB.Text == ("00"))
                    {
                        UpdateUIForSlaveId(targetSlaveId);
                    }
                    else
                    {
                        
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A known slave ID switches both _canmasterid and _canslaveid to the stored pair and
        /// updates the labels. An unknown ID leaves both IDs unchanged and only shows an
        /// information box.
        /// </summary>
        private async void UpdateUIForSlaveId(uint targetSlaveId)
        {
            if (canDeviceDict.ContainsKey(targetSlaveId))
            {
               
                _canmasterid = canDeviceDict[targetSlaveId];
                _canslaveid = targetSlaveId;
                MasterID.Text = string.Format("0x{0:X2}", _canmasterid);
                SlaveID.Text = string.Format("0x{0:X2}", _canslaveid);
            }
            else
            {
                if (canDeviceDict.Count >= 1)
                {
                    
                    
                    // Builds a space-separated list of every known slave ID for the message. For
                    // example, keys 1 and 3 give "0x01 0x03".
                    StringBuilder slaveIdStringBuilder = new StringBuilder();
                    foreach (var kvp in canDeviceDict)
                    {
                        uint slaveId = kvp.Key;
                        slaveIdStringBuilder.Append($"0x{slaveId:X2} ");
                    }
                    string slaveIdString = slaveIdStringBuilder.ToString().Trim();
                    // While one of these boxes is open, messageBoxShown is true, so repeated calls
                    // for unknown IDs do not stack more boxes. The flag is cleared once the
                    // awaited box has been closed.
                    if (!messageBoxShown)
                    {
                        messageBoxShown = true;
                        await Task.Run(() =>
                        {
                            if (Language_switch)
                            {
                                MessageBox.Show($"The ID on the bus: 0x{targetSlaveId:X2} does not exist, and the MST information of the first historical device on the bus will be used.\nThe number of devices on the bus is {canDeviceDict.Count}, ID: {slaveIdString}", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show($"总线上 ID：0x{targetSlaveId:X2} 不存在，\n总线上设备数量为 {canDeviceDict.Count}，ID：{slaveIdString}", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        });
                        messageBoxShown = false;
                    }
                
                
                }
                else
                {
                    if (!messageBoxShown)
                    {
                        messageBoxShown = true;
                        await Task.Run(() =>
                        {
                            if (Language_switch)
                            {
                                MessageBox.Show($"The ID on the bus: 0x{targetSlaveId:X2} does not exist, and there are no other devices on the bus.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show($"总线上 ID：0x{targetSlaveId:X2} 不存在，且总线中无其他设备。", "信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        });
                        messageBoxShown = false;
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing while the serial port is closed.
        /// </summary>
        private void UPDATE_CANID_TB_TextChanged(object sender, EventArgs e)
        {
            if(!serialPort.IsOpen)
            {
                return;
            }
            // An empty device table forces a single call to button12_Click before the input is
            // handled. The flag is cleared afterwards, so later keystrokes skip that call until
            // the table is empty again or the flag is set elsewhere.
            if(canDeviceDict.Count == 0)canDeviceDictRefreshFlag = true;
            if (canDeviceDictRefreshFlag)
            {
                button12_Click(sender, e);
                canDeviceDictRefreshFlag = false;
            }
            // Restarting the timer on each change debounces typing: InputTimer_Tick runs only
            // after the text has stayed unchanged for one full timer interval.
            this.inputTimer.Stop();
            this.inputTimer.Start();
        }
        private void InputTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes each pause in typing fire this handler only once.
            this.inputTimer.Stop();
            string input = this.UPDATE_CANID_TB.Text;
            ProcessCANidInput(input);
        }

        private void ProcessCANidInput(string input)
        {
            // A box cleared to type a new ID is not an error; an empty ID is refused where it is used.
            if (input == "") return;
            string numberPart = Remove0xPrefix(input);

            // Convert.ToUInt32 with base 16 accepts an optional "0x" or "0X" prefix. Values above
            // uint.MaxValue or containing non-hex characters fail this check.
            if (IsValidHexadecimal(input))
            {
                // Rewrites the box in canonical form with at least two hex digits. For example,
                // "1a" becomes "0x1A" and "123" becomes "0x123". A new thread then runs the ID
                // update for each accepted input.
                this.UPDATE_CANID_TB.Text = string.Format("0x{0:X2}", Convert.ToUInt32(input, 16));
                this.CANIDUpdateThread = new Thread(new ThreadStart(CANIDUpdateThreadUpdateThreadProcSafe));
                this.CANIDUpdateThread.Start(); 
            }
            else
            {
                // Shares the messageBoxShown guard with UpdateUIForSlaveId. This box is shown on
                // the calling thread and blocks until it is closed.
                if (!messageBoxShown)
                {
                    messageBoxShown = true;
                    if(Language_switch)
                        MessageBox.Show("HEX input is illegal, contains non-hex letters, please change！", "ERROR");
                    else
                        MessageBox.Show("HEX输入不合法，包含非hex 字母 请更改！", "错误提示");
                    messageBoxShown = false;
                }
            }
        }

        private static string Remove0xPrefix(string input)
        {
            if (input.StartsWith("0x") || input.StartsWith("0X"))
            {
                return input.Substring(2);
            }
            return input;
        }

        /// <summary>
        /// Answers by attempting the conversion and catching any exception. The result follows the
        /// same rules as the conversion in ProcessCANidInput.
        /// </summary>
        private bool IsValidHexadecimal(string input)
        {
            try
            {
                Convert.ToUInt32(input, 16);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Only an exact, case-sensitive prefix is removed. Any other input is returned unchanged.
        /// </summary>
        private string RemoveStringPrefix(string input, string prefix)
        {
            if (input.StartsWith(prefix))
            {
                return input.Substring(prefix.Length);
            }
            return input;
        }
        /// <summary>
        /// The port must be open first. In CAN mode the ID box must also hold a hex number.
        /// </summary>
        public bool isPortOrCANOK()
        {
            // The checks run in order and stop at the first failure, so a closed port is reported
            // even when the ID box is also empty. The ID checks apply only when _CANFlag is set.
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return false;
            }
            else if (_CANFlag == true && UPDATE_CANID_TB.Text == "")
            {
                ShowCANidEmptyBox();
                return false;
            }
            else if (_CANFlag == true && !IsValidHexadecimal(UPDATE_CANID_TB.Text))
            {
                // Like the helper boxes below, this one runs on its own thread, so the method
                // returns false at once without waiting for the box to close.
                new Thread(() => MessageBox.Show(Language_switch ? "HEX input is illegal, contains non-hex letters, please change！" : "HEX输入不合法，包含非hex 字母 请更改！", Language_switch ? "ERROR" : "错误提示")).Start();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Starting the box on a new thread lets the caller continue immediately. Nothing waits for
        /// or joins that thread.
        /// </summary>
        public void ShowOpenPortBox()
        {
            if (Language_switch)
            {
                Thread showOpenPortThread = new Thread(() => MessageBox.Show("Please open the serial port first!", "Prompt box"));
                showOpenPortThread.Start();
            }
            else
            {
                Thread showOpenPortThread = new Thread(() => MessageBox.Show("请先打开串口！", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Warning));
                showOpenPortThread.Start();
            }
        }
        /// <summary>
        /// Same pattern as ShowOpenPortBox, with the text chosen by Language_switch.
        /// </summary>
        public void ShowEmptyBox()
        {
            if (Language_switch)
            {
                Thread showEmptyThread = new Thread(() => MessageBox.Show("Parameter cannot be empty！", "Prompt box"));
                showEmptyThread.Start();
            }
            else
            {
                Thread showEmptyThread = new Thread(() => MessageBox.Show("参数不能为空！", "提示"));
                showEmptyThread.Start();
            }
        }
        /// <summary>
        /// Used by isPortOrCANOK when CAN mode is on and the ID box is empty.
        /// </summary>
        public void ShowCANidEmptyBox()
        {
            if (Language_switch)
            {
                Thread showEmptyThread = new Thread(() => MessageBox.Show("CAN id cannot be empty!", "Prompt box"));
                showEmptyThread.Start();
            }
            else
            {
                Thread showEmptyThread = new Thread(() => MessageBox.Show("CAN id 不能为空！", "提示"));
                showEmptyThread.Start();
            }
        }

        /// <summary>
        /// Fills the update-notes box newest-first by joining the per-version blocks. The Chinese
        /// branch includes one more block than the English branch, so the two texts differ in
        /// length.
        /// </summary>
        private void ShowUpdateInfo()
        {
            if (Language_switch)
            {
                string notes1670 = "Version 1.6.7.0 Update Content: \n" +
                            "- Added the function to display the version model of the selected upgrade firmware. \n" +
                            "- Added motor mode: Force-Position Hybrid Control Mode. \n" +
                            "- Added the function of CAN read and write registers. \n" +
                            "- Added networked CAN control function (automatically matches CAN ID with MST ID and prompts when detecting available CAN devices on the bus). \n" +
                            "- Fixed known bugs: Crash issue during refresh when there is no available serial port.";

                string notes1680 = "Version 1.6.8.0 Update Content:\r\n" +
                    "- Replaced waveform display control.\r\n" +
                    "- Added the function to read version information via CAN.\r\n" +
                    "- Added the functions of parameter storage and parameter import.\r\n" +
                    "- Added an \"About\" page where you can view version updates and contact information.\r\n" +
                    "- Inputting a non - existent CAN ID will no longer redirect to the first bus device, preventing accidental touches.";
                string notes1681 = "Version 1.6.8.1 Update Content:\r\n" + "- Fixed a series of bugs in the CAN(Controller Area Network) system.";
                string notes1682 = "Version 1.6.8.2 Update Content:\r\n" +
                    "- Fixed the display issue at low resolution.";
                string notes1685 = "Version 1.6.8.5 Update Content:\r\n" + "- Fixed an issue where the CANID could not be read when the CANID is empty.\r\n" +
                    "- The temperature can now display negative values correctly.";

                textBox_UpdataInfo.Text = notes1685 + "\n"+notes1682 + "\n" + notes1681+"\n" + notes1680 + "\n" + notes1670;
            }
            else
            {
                string notes1670 = "版本 1.6.7.0 更新内容：\n" +
                        "- 新增了展示所选的升级固件的版本型号功能\n" +
                        "- 新增了电机模式：力位混控模式\n" +
                        "- 新增了CAN读写寄存器的功能\n" +
                        "- 新增了组网CAN控功能（自动匹配CANid与MSTid并会对总线上检测到的可用CAN设备进行提示）\n" +
                        "- 修复了已知bug：无可用串口情况下的刷新崩溃问题";
                string notes167X = "版本 1.6.7.X 更新内容：\n" +
                        "- 新增了实用功能：调试参数预设（与旁边的下一行按键搭配使用，自动替换参数、识别切换对应电机模式）\n" +
                        "- 新增了实用功能：寄存器参数比对(不会对空参数进行比对)\n";
                string notes1680 = "版本 1.6.8.0 更新内容：\r\n" +
                    "- 更换了波形显示控件\r\n" +
                    "- 新增了CAN读取版本信息的功能\r\n" +
                    "- 新增了参数存储和参数导入功能\r\n" +
                    "- 新增了关于页面，可以在此查看版本更新以及联系方式\r\n" +
                    "- 输入不存在的CANID不会再跳转到第一个总线设备，防止误触";
                string notes1681 = "版本 1.6.8.1 更新内容：\r\n" +
                    "- 修复了CAN下的一系列bug";
                string notes1682 = "版本 1.6.8.2 更新内容：\r\n" +
                    "- 修复了低分辨率下的显示问题";
                string notes1685 = "版本 1.6.8.5 更新内容：\r\n" +
                    "- 修复了CANID为空情况下不能读取ID的问题\r\n" +
                    "- 温度现在可以正确显示负值";


                textBox_UpdataInfo.Text = notes1685 + "\n" + notes1682 + "\n" + notes1681 + "\n" + notes1680+"\n" + notes167X + "\n" + notes1670;
            }
        }

        /// <summary>
        /// Puts a fixed three-line contact text, in the language chosen by Language_switch, into
        /// the contact box.
        /// </summary>
        private void ShowContactInfo()
        {
            if (Language_switch)
            {
                textBox_contactInfo.Text ="Phone: 000-0000-0000\n" +
                "Email: contact@vendor.example\n"+
                "Address: Room 100, Building 1, Example Industrial Park, Example City";
            }
            else
            {
                textBox_contactInfo.Text = "电话：000-0000-0000\n" +
                "邮箱：contact@vendor.example\n" +
                "地址：示例市示例区示例园区1栋100室";
            }
        }
        /// <summary>
        /// Each link handler passes a fixed address to OpenAddress.
        /// </summary>
        private void webSiteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 网址
            string url = "https://www.vendor.example/";

            // 打开网址
            OpenAddress(url);

        }
        private void forumLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 网址
            string url = "http://forum.vendor.example/";

            // 打开网址
            OpenAddress(url);

        }

        private void StoreLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // 网址
            string url = "https://shop.vendor.example/";
            // 打开网址
            OpenAddress(url);
        }

        /// <summary>
        /// Treats the four bytes of value as characters, lowest byte first, then trims NUL
        /// characters from both ends. For example, 0x00636261 yields 'a', 'b', 'c', '\0' and
        /// returns "abc". NULs between other characters are kept.
        /// </summary>
        private string FormatUIntAsAscii(uint value)
        {

            char byte1 = (char)((value >> 24) & 0xFF);
            char byte2 = (char)((value >> 16) & 0xFF);
            char byte3 = (char)((value >> 8) & 0xFF);
            char byte4 = (char)(value & 0xFF);

            return new string(new char[] { byte4, byte3, byte2, byte1 }).Trim('\0');
        }

        /// <summary>
        /// Saves the current _esc_inf_t through PrintStructDataToTxt. Cancelling the dialog only
        /// logs a line to the console.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "文本文件 (*.txt)|*.txt";
            saveFileDialog.DefaultExt = "txt";

            // 显示保存对话框
            DialogResult result = saveFileDialog.ShowDialog();

            // 检查用户是否选择了保存路径
            if (result == DialogResult.OK)
            {

                string filePath = saveFileDialog.FileName;
                PrintStructDataToTxt(_esc_inf_t, filePath);
            }
            else
            {
                Console.WriteLine("用户取消了保存操作。");
            }
        }
        /// <summary>
        /// Writes one "Name: value" line per public field of ESC_INF, in reflection order. A save
        /// that fails is reported in a message box.
        /// </summary>
        private static void PrintStructDataToTxt(ESC_INF escInf, string filePath)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    Type type = typeof(ESC_INF);
                    FieldInfo[] fields = type.GetFields();

                    foreach (FieldInfo field in fields)
                    {
                        object value = field.GetValue(escInf);
                        // GREF2 is written under the label "Deta", the same label
                        // ConvertESC_INFToString uses. button5_Click maps "Deta" back to GREF2
                        // when the file is loaded.
                        if (field.Name == "GREF2") writer.WriteLine($"Deta: {value}");
                        else
                        {
                            writer.WriteLine($"{field.Name}: {value}");
                        }
                    }

                    Console.WriteLine("数据已成功写入到 " + filePath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("写入文件时出现错误: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads a file in the format written by PrintStructDataToTxt and applies each value to
        /// _esc_inf_t by field name. The text boxes are then refreshed from the struct.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "文本文件 (*.txt)|*.txt";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamReader reader = new StreamReader(openFileDialog.FileName))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Only lines that split into exactly two parts are used. A line
                            // without a colon, or with a second colon in its value, is skipped
                            // silently.
                            string[] parts = line.Split(':');
                            if (parts.Length == 2)
                            {
                                string variableName = parts[0].Trim();
                                string variableValue = parts[1].Trim();
                                // An empty value is skipped, so that field keeps its current value
                                // in _esc_inf_t.
                                if (variableValue == "")
                                {
                                    continue;
                                }
                                if (variableName == "Deta") variableName = "GREF2";
                                SetStructFieldValue(ref _esc_inf_t, variableName, variableValue);
                            }
                        }
                    }
                    // Runs only after the whole file has been read. An exception while reading
                    // goes straight to the error box, and the boxes are not refreshed.
                    WriteParamsToTextBoxes();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("读取文件时出错: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Sends the write to the serial-path or CAN-path handler according to _CANFlag. Invoke
        /// runs the handler on the UI thread and blocks until it finishes.
        /// </summary>
        private void Param_preSetWrite_func(object sender, EventArgs e)
        {
            if(!_CANFlag)
                this.Invoke(new MethodInvoker(() => { WriteAllParam_Click(sender, e); }));
            else
                this.Invoke(new MethodInvoker(() => { CAN_WriteAllParam_Click(sender, e); }));
        }
        /// <summary>
        /// Writes the same "Name: value" lines as the file save to the console, without the GREF2
        /// renaming.
        /// </summary>
        private void PrintStructData(ESC_INF escInf)
        {
            Type type = typeof(ESC_INF);
            FieldInfo[] fields = type.GetFields();

            foreach (FieldInfo field in fields)
            {
                object value = field.GetValue(escInf);
                Console.WriteLine($"{field.Name}: {value}");
            }
        }
        /// <summary>
        /// Compares the current parameters with Param_fileLines line by line, after a 600 ms delay
        /// before _esc_inf_t is sampled. Pairing is by position, so the file lines must follow the
        /// order of ConvertESC_INFToString.
        /// </summary>
        private async void Param_cmp_func()
        {
            await Task.Delay(600);
            List<string> cmpParam = ConvertESC_INFToString(_esc_inf_t);
            Console.WriteLine(cmpParam);
            int match_cnt = 0;//记录匹配的个数
            int empty_cnt = 0;//可能会存在后续的参数未读到 会是空
            // 逐行比较两个列表字符串
            for (int i = 0; i < cmpParam.Count && i < Param_fileLines.Count; i++)
            {
                string cmpLine = cmpParam[i];
                string fileLine = Param_fileLines[i];
                // Values are compared as extracted strings, not as numbers, so "1.0" and "1" count
                // as a mismatch.
                string cmpValue = ExtractNumber(cmpLine);
                string fileValue = ExtractNumber(fileLine);
                // File lines with no numeric value are counted as empty and left out of the match
                // and mismatch totals.
                if (fileValue == "") //文件中为空 不需要比对
                {
                    empty_cnt++;
                    continue;
                }
                if (cmpValue == fileValue)
                {
                    match_cnt++;
                }
                else
                {
                    if(Language_switch)
                    {
                        // Each mismatch is appended to Param_cmpResult, which the summary below
                        // prints in full.
                        Param_cmpResult.Add("Line " + i.ToString() + " No Match: current " + cmpLine + ", except " + fileValue + "\n");
                    }
                    else
                    {
                        Param_cmpResult.Add("第 " + i.ToString() + " 行不匹配: 当前 " + cmpLine + ", 期望 " + fileValue + "\n");
                    }
                }
            }
            this.Invoke(new MethodInvoker(() =>
            {
                StringBuilder noMatchInfoBuilder = new StringBuilder();
                foreach (string item in Param_cmpResult)
                {
                    noMatchInfoBuilder.Append(item);
                }
                string noMatchInfo = noMatchInfoBuilder.ToString();
                if (Language_switch)
                {
                    // The mismatch count is the number of file lines minus matches and empties.
                    // File lines beyond the 32 current entries therefore count as mismatches. For
                    // example, 35 lines with 30 matches and 2 empties give 3.
                    Thread showInfoThread = new Thread(() =>
                    MessageBox.Show("Match: " + match_cnt.ToString() + ", No Match: " + (Param_fileLines.Count - match_cnt - empty_cnt).ToString() + "\n" + noMatchInfo, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information));
                    showInfoThread.Start();
                }
                else
                {
                    Thread showInfoThread = new Thread(() =>
                    MessageBox.Show("匹配: " + match_cnt.ToString() + ", 不匹配: " + (Param_fileLines.Count - match_cnt - empty_cnt).ToString() + "\n" + noMatchInfo, "信息", MessageBoxButtons.OK, MessageBoxIcon.Information));
                    showInfoThread.Start();
                }
            }));
        }
        /// <summary>
        /// Returns 32 lines in a fixed order. Param_cmp_func pairs file lines with these by index,
        /// so reordering or inserting entries shifts every later comparison.
        /// </summary>
        private static List<string> ConvertESC_INFToString(ESC_INF escInf)
        {
            List<string> stringList = new List<string>();
            stringList.Add($"UV_Value: {escInf.UV_Value}");
            stringList.Add($"KT_Value: {escInf.KT_Value}");
            stringList.Add($"OT_Value: {escInf.OT_Value}");
            stringList.Add($"OC_Value: {escInf.OC_Value}");
            stringList.Add($"ACC: {escInf.ACC}");
            stringList.Add($"DEC: {escInf.DEC}");
            stringList.Add($"MAX_SPD: {escInf.MAX_SPD}");
            stringList.Add($"MST_ID: {escInf.MST_ID}");
            stringList.Add($"ESC_ID: {escInf.ESC_ID}");
            stringList.Add($"TIMEOUT: {escInf.TIMEOUT}");
            stringList.Add($"cmode: {escInf.cmode}");
            stringList.Add($"Damp: {escInf.Damp}");
            stringList.Add($"Inertia: {escInf.Inertia}");
            stringList.Add($"hw_ver: {escInf.hw_ver}");
            stringList.Add($"sw_ver: {escInf.sw_ver}");
            stringList.Add($"SN: {escInf.SN}");
            stringList.Add($"POLE: {escInf.POLE}");
            stringList.Add($"Rs: {escInf.Rs}");
            stringList.Add($"Ls: {escInf.Ls}");
            stringList.Add($"Flux: {escInf.Flux}");
            stringList.Add($"Gr: {escInf.Gr}");
            stringList.Add($"PMAX: {escInf.PMAX}");
            stringList.Add($"VMAX: {escInf.VMAX}");
            stringList.Add($"TMAX: {escInf.TMAX}");
            stringList.Add($"I_BW: {escInf.I_BW}");
            stringList.Add($"KP_ASR: {escInf.KP_ASR}");
            stringList.Add($"KI_ASR: {escInf.KI_ASR}");
            stringList.Add($"KP_APR: {escInf.KP_APR}");
            stringList.Add($"KI_APR: {escInf.KI_APR}");
            stringList.Add($"OV_Value: {escInf.OV_Value}");
            stringList.Add($"GREF: {escInf.GREF}");
            stringList.Add($"Deta: {escInf.GREF2}");
            return stringList;
        }
        /// <summary>
        /// Sends the read to the serial-path or CAN-path read-all handler, blocking through Invoke
        /// until it returns.
        /// </summary>
        private void preReadParam(object sender, EventArgs e)
        {
            if(!_CANFlag)
                this.Invoke(new MethodInvoker(() => { ReadAllParam_Click(sender, e); }));
            else
                this.Invoke(new MethodInvoker(() => { CAN_ReadAllParam_Click(sender, e); }));
        }
        /// <summary>
        /// Returns the first run of digits, '.', '-', '+', 'E' or 'e' found directly after a colon
        /// and optional spaces. For example, "Rs: 0.25" gives "0.25". "cmode: True" gives "", so
        /// non-numeric values count as empty in the comparison.
        /// </summary>
        private static string ExtractNumber(string line)
        {
            Match match = Regex.Match(line, @":\s*([\d\.\-Ee+]+)");
            if (match.Success)
            {
                return match.Groups[1].Value;
            }
            return "";
        }
        /// <summary>
        /// Loads the form resource named "ctrlmode" + num + ".Image" and redraws it with bicubic
        /// interpolation into a new 948 by 774 bitmap. The picture box is then given that bitmap,
        /// that size and a fixed location of 418, 330.
        /// </summary>
        private void PicHighQualityBicubic(PictureBox ctrlmode, int num)
        {
            ResourceManager ctrlFigure = new ResourceManager(typeof(Form1));
            Image originalImage = (Image)ctrlFigure.GetObject("ctrlmode"+num.ToString()+".Image");
            int width = 948; // 指定图片的宽度
            int height = 774; // 指定图片的高度
            Bitmap resizedImage = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(resizedImage))
            {
                // 设置插值模式为双三次插值
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(originalImage, 0, 0, width, height);
            }
            // The original resource image is disposed only after being drawn into the new bitmap,
            // because the picture box keeps only the resized copy.
            originalImage.Dispose();
            ctrlmode.Image = resizedImage;
            ctrlmode.Size = new Size(width, height);
            ctrlmode.Location = new Point((int)(418 * 1.0), (int)(330 * 1.0));
        }
        /// <summary>
        /// Walks the control tree depth-first, giving every descendant the same Font instance.
        /// </summary>
        private void SetGlobalFont(Control control, Font font)
        {
            control.Font = font;

            foreach (Control childControl in control.Controls)
            {
                SetGlobalFont(childControl, font);
            }
        }
        /// <summary>
        /// Busy-waits on the high-resolution performance counter, so the calling thread and one CPU
        /// core stay occupied for the whole delay.
        /// </summary>
        public void delay_us(long delay_Time)
        {
            long Starttime = 0;
            long Stoptime = 0;
            long Frequence = 0;
            long Endtime = 0;
            QueryPerformanceFrequency(ref Frequence);
            // Converts microseconds to counter ticks. For example, at a frequency of 10,000,000
            // ticks per second, 500 µs gives 500 × 10,000,000 / 1,000,000 = 5000 ticks. The
            // multiplication happens before the division, so a very large delay_Time can overflow
            // long.
            long dStep_ = delay_Time * Frequence / 1000000;   // dstep_ - to delay us
            QueryPerformanceCounter(ref Starttime);
            while (Endtime < dStep_)
            {
                QueryPerformanceCounter(ref Stoptime);
                Endtime = Stoptime - Starttime;
            }
        }

        /// <summary>
        /// Any exception thrown by disposing components or by the base class is caught and
        /// discarded, so disposal never throws from here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                
            }


        }
    }
   
}
