/*
 * Checks the serial tab against a DeviceStandIn port through FormHarness. It covers listing and
 * opening the port, a port that fails to open, and the text console's display modes, pause, clear,
 * sending and byte counters. Waits poll the form instead of sleeping for fixed times.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    public class SerialTests
    {
        [Fact]
        public void RefreshListsTheStandInsPortWhichOpensAndCloses()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.Click("buttonFresh");
                Assert.True(h.Get<ComboBox>("comboBoxPort").Items.Contains(device.Port));
                h.OpenPort(device.Port);
                // One button both opens and closes the port, and its caption switches between the
                // closed and open texts.
                Assert.Equal("关闭串口", h.Get<Button>("buttonOpenPort").Text);
                h.Click("buttonOpenPort");
                Assert.False(h.Get<SerialPort>("serialPort").IsOpen);
                Assert.Equal("打开串口", h.Get<Button>("buttonOpenPort").Text);
            }
        }

        [Fact]
        public void APortThatWillNotOpenLeavesTheFormClosedAndWorking()
        {
            using (FormHarness h = new FormHarness())
            {
                // The device path does not exist, so opening must fail and leave the flag, the
                // port and the caption all in the closed state.
                h.Get<ComboBox>("comboBoxPort").Text = "/dev/ttyUSB_missing";
                h.Click("buttonOpenPort");
                Assert.False(h.Get<SerialPort>("serialPort").IsOpen);
                Assert.False(h.Get<bool>("comOpenFlag"));
                Assert.Equal("打开串口", h.Get<Button>("buttonOpenPort").Text);
            }
        }

        [Fact]
        public void ConsoleShowsTextAndHexPausesSendsAndCounts()
        {
            // The board sends text every 0.2 s, so the receive box keeps filling while the console
            // checks run.
            using (DeviceStandIn device = new DeviceStandIn("--interval 0.2"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                RichTextBox receive = h.Get<RichTextBox>("textBox_receive");
                Assert.True(FormHarness.WaitFor(() => receive.Text.Contains("device: tick")));

                // Clearing after switching the mode makes the next wait match only text shown in
                // the new hex format.
                h.Get<CheckBox>("RXDisplayASCII").Checked = true;
                receive.Clear();
                Assert.True(FormHarness.WaitFor(() => receive.Text.Contains("64 65 76 69 63 65")));   // "device" in hex
                h.Get<CheckBox>("RXDisplayASCII").Checked = false;

                // Checking buttonRX pauses the display. After the clear, 600 ms with an empty box
                // shows nothing was appended while paused, and unchecking it resumes the display.
                h.Get<CheckBox>("buttonRX").Checked = true;
                FormHarness.Pump(300);
                h.Call("clearData_LinkClicked", h.Form, null);
                FormHarness.Pump(600);
                Assert.Equal("", receive.Text);
                h.Get<CheckBox>("buttonRX").Checked = false;
                Assert.True(FormHarness.WaitFor(() => receive.Text.Contains("device: tick")));

                h.Get<RichTextBox>("TX_box").Text = "hello sim\r\n";
                h.Click("SendText");
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev text " + "hello sim\r\n".ToHex())));
                // label_TX counts the bytes sent: "hello sim" is 9 bytes and CR LF adds 2, giving
                // 11.
                Assert.True(FormHarness.WaitFor(() => h.Get<Label>("label_TX").Text == "11"));
                Assert.NotEqual("0", h.Get<Label>("label_RX").Text);

                // In this mode the send text is parsed as hex, so "41 42 0D" goes out as the three
                // bytes 0x41, 0x42 and 0x0D.
                h.Get<CheckBox>("radioButtonASCII").Checked = true;
                h.Get<RichTextBox>("TX_box").Text = "41 42 0D";
                h.Click("SendText");
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev text 41420d")));

                // This link resets the counters to zero.
                h.Call("linkLabel3_LinkClicked", h.Form, null);
                Assert.Equal("0", h.Get<Label>("label_TX").Text);
            }
        }
    }

    internal static class TextExtensions
    {
        /// <summary>
        /// ASCII bytes are formatted as BitConverter's dash-separated pairs, and then the dashes
        /// are removed and the result is lowercased to match the board's log. For example, "AB\r"
        /// becomes "41-42-0D" and then "41420d".
        /// </summary>
        public static string ToHex(this string text)
        {
            return System.BitConverter.ToString(System.Text.Encoding.ASCII.GetBytes(text)).Replace("-", "").ToLowerInvariant();
        }
    }
}
