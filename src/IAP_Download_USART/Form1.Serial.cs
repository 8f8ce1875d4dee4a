/*
 * Lists the serial ports, opens the chosen one with the form's settings, and starts a background
 * thread that polls the port and appends raw bytes to comRxFIFO until ClosePort clears
 * comOpenFlag. A UI timer tick drains serialPortRxFIFO into the receive box as text or hex and
 * refreshes the byte counters. The reader thread and the send path both add to the counters, so
 * every access goes through Interlocked. The open button toggles: pressing it while the port is
 * open closes it.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    /// <summary>
    /// The serial port page: port list, open and close, the reader thread that fills comRxFIFO,
    /// the receive box fed from serialPortRxFIFO, sending, and the byte counts.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Written by the reader thread and read by the UI thread, so it is touched only through
        /// Interlocked; a plain 64-bit read or write is not atomic on a 32-bit runtime.
        /// </summary>
        private long rxByteCount = 0;
        private long txByteCount = 0;

        private void buttonFresh_Click(object sender, EventArgs e)
        {
            string[] ports = SerialPort.GetPortNames();
            // GetPortNames gives no set order, so the names are sorted to keep the list stable
            // between refreshes.
            Array.Sort(ports);
            comboBoxPort.Items.Clear();
            comboBoxPort.Items.AddRange(ports);
            // With no ports there is no selection, and the empty name makes the open attempt fail
            // inside its try block.
            if (ports.Length > 0)
            {
                comboBoxPort.SelectedIndex = 0;
            }
        }

        private void buttonOpenPort_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                ClosePort();
                return;
            }
            try
            {
                serialPort.PortName = comboBoxPort.Text;
                // int.Parse throws on non-numeric text; the catch below reports it, and the port
                // stays closed.
                serialPort.BaudRate = int.Parse(comboBoxBaudrate.Text);
                serialPort.DataBits = int.Parse(DataBit.Text);
                // An index of -1 (nothing chosen) becomes 0, Parity.None. Any other index is cast
                // straight to Parity, so the list must be in the order None, Odd, Even, Mark,
                // Space.
                serialPort.Parity = (Parity)Math.Max(0, CheckBit.SelectedIndex);
                // Any text other than "2" or "1.5" gives one stop bit.
                serialPort.StopBits = StopBit.Text == "2" ? StopBits.Two : StopBit.Text == "1.5" ? StopBits.OnePointFive : StopBits.One;
                serialPort.Open();
            }
            catch (Exception ex)
            {
                // Shown on its own thread, as the program's other warning boxes are.
                string text = (Language_switch ? "The serial port cannot be opened: " : "串口打开失败：") + ex.Message;
                new Thread(() => MessageBox.Show(text, Language_switch ? "Prompt box" : "提示")).Start();
                return;
            }
            // Emptied before the reader starts, so bytes left from an earlier session are not
            // parsed as new data.
            comRxFIFO.Clear();
            // Must be set before the thread starts; otherwise the loop condition is false and the
            // reader exits at once.
            comOpenFlag = true;
            comReadThread = new Thread(SerialReadLoop) { IsBackground = true };
            comReadThread.Start();
            buttonOpenPort.Text = Language_switch ? "Close Port" : "关闭串口";
            LED.BackColor = Color.LimeGreen;
        }

        private void ClosePort()
        {
            // Clearing the flag lets SerialReadLoop leave its loop. The Join is skipped on the
            // reader thread itself, because a thread waiting on itself would wait the full timeout
            // for nothing.
            comOpenFlag = false;
            if (comReadThread != null && comReadThread != Thread.CurrentThread)
            {
                comReadThread.Join(500);
            }
            // An IOException while closing is swallowed, so the button and LED still return to the
            // closed state.
            try { serialPort.Close(); } catch (IOException) { }
            buttonOpenPort.Text = Language_switch ? "Open Port" : "打开串口";
            LED.BackColor = Color.Gray;
        }

        /// <summary>
        /// Mono raises no DataReceived, so the bytes are polled here and put into comRxFIFO until
        /// the port closes.
        /// </summary>
        private void SerialReadLoop()
        {
            byte[] buffer = new byte[4096];
            while (comOpenFlag)
            {
                try
                {
                    // The count is capped at the buffer size, so each Read takes at most 4096
                    // bytes. A closed port gives 0 and the loop sleeps instead of spinning.
                    int count = serialPort.IsOpen ? Math.Min(serialPort.BytesToRead, buffer.Length) : 0;
                    if (count == 0)
                    {
                        Thread.Sleep(1);
                        continue;
                    }
                    // Read can return fewer bytes than were asked for, so only the count it
                    // returns is stored.
                    count = serialPort.Read(buffer, 0, count);
                    // Consumers of comRxFIFO must lock the same object.
                    lock (comRxFIFO)
                    {
                        comRxFIFO.WriteBuffer(buffer, 0, count);
                    }
                    Interlocked.Add(ref rxByteCount, count);
                }
                catch (Exception)
                {
                    // Any failure, such as the port closing between the check and the read, backs
                    // off 10 ms and retries while the flag stays set.
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Periodic UI update: moves the console text out of serialPortRxFIFO into the receive box
        /// (unless paused), as text or hex, and shows the byte counts.
        /// </summary>
        private void FreamStatistics_timer_Tick(object sender, EventArgs e)
        {
            stopDisplay = buttonRX.Checked ? "stop" : "";
            // While receiving is paused, the bytes stay in serialPortRxFIFO and pile up until it
            // resumes.
            if (serialPortRxFIFO.DataCount > 0 && stopDisplay == "")
            {
                byte[] data;
                lock (serialPortRxFIFO)
                {
                    // The size is read again under the lock, so the copy matches what the FIFO
                    // holds at that moment.
                    data = new byte[serialPortRxFIFO.DataCount];
                    serialPortRxFIFO.ReadBuffer(data, 0, data.Length);
                    // ReadBuffer and Clear take the same length under one lock, so nothing else
                    // holding the lock can add bytes between them.
                    serialPortRxFIFO.Clear(data.Length);
                }
                // A checked RXDisplayASCII shows hex: bytes 0x48 0x69 become "48 69 ". The
                // trailing space keeps chunks from different ticks apart.
                textBox_receive.AppendText(RXDisplayASCII.Checked ? BitConverter.ToString(data).Replace("-", " ") + " " : Encoding.UTF8.GetString(data));
            }
            label_RX.Text = Interlocked.Read(ref rxByteCount).ToString();
            label_TX.Text = Interlocked.Read(ref txByteCount).ToString();
        }

        private void SendText_Click(object sender, EventArgs e)
        {
            if (!serialPort.IsOpen)
            {
                ShowOpenPortBox();
                return;
            }
            byte[] data;
            try
            {
                // A checked radioButtonASCII means the text is parsed as hex. A non-hex pair
                // throws FormatException, which is shown as the empty-input box.
                data = radioButtonASCII.Checked ? HexToByte(TX_box.Text) : Encoding.UTF8.GetBytes(TX_box.Text);
            }
            catch (FormatException)
            {
                ShowEmptyBox();
                return;
            }
            serialPort.Write(data, 0, data.Length);
            // Counts the bytes actually sent, not the characters typed.
            Interlocked.Add(ref txByteCount, data.Length);
        }

        private void clearData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            textBox_receive.Clear();
        }

        private void saveData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "(*.txt)|*.txt|(*.*)|*.*";
            // The timestamp in the name has minute precision, e.g. a save at 14:05 gives
            // …1405.txt.
            sfd.FileName = "接收数据" + DateTime.Now.ToString("yyyyMMddHHmm") + ".txt";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Saves the box exactly as shown, in hex or text form.
                File.WriteAllText(sfd.FileName, textBox_receive.Text);
            }
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Exchange makes the reset atomic against the reader thread's Interlocked.Add.
            Interlocked.Exchange(ref rxByteCount, 0);
            Interlocked.Exchange(ref txByteCount, 0);
            label_RX.Text = "0";
            label_TX.Text = "0";
        }
    }
}
