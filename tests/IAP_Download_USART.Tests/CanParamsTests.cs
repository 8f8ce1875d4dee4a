/*
 * Drives the program's CAN parameter page end to end. A FormHarness wraps the form, and a
 * DeviceStandIn serial device keeps an event log of each register read, write and store. The tests
 * that open a port first call UseCan to switch the page to CAN and pick a motor ID. They then
 * click the read, write or store buttons and check both the form's fields and the log lines. The
 * last two tests use no device: they feed 16-byte adapter frames built by Frame straight into the
 * two reply decoders, checking which replies fill ESC_INF and which advance globalIndex and
 * globalIndex2. Dispose closes any message box a test left open.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// Parameters over CAN, against the stand-in's motor registers (stubs/sim_canparams.py:
    /// register n is ESC_INF field n of the board's parameters; slave 0x01, master 0x00).
    /// </summary>
    public class CanParamsTests : IDisposable
    {
        /// <summary>
        /// Message shown once a CAN write has been answered; the write test waits for it before
        /// checking the log.
        /// </summary>
        private const string Written = "参数写入成功！";

        [Fact]
        public void ReadFillsEveryFieldFromTheMotorsRegisters()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // The ID is typed as hex, so "1" selects 0x01.
                UseCan(h, "1");
                h.Click("CAN_ReadAllParam");
                // Waits on sub_ver, register 36, before checking the other fields against the
                // board's values.
                Assert.True(FormHarness.WaitFor(() => h.Text("sub_ver") == "r3.1"));
                Assert.Equal("14", h.Text("POLE"));
                Assert.Equal("9", h.Text("GearRatio"));
                Assert.Equal("0x01", h.Text("ESC_ID"));
                Assert.Equal("1000", h.Text("CANTIMEOUT"));
                Assert.Equal("0.03", h.Text("KP_ASR"));
                // Some fields are shown with a unit or in hex, such as the phase resistance with "
                // mR" and ESC_ID as 0x01.
                Assert.Equal("250 mR", h.Text("MPPhaseResistance"));
                Assert.Equal("10", h.Text("GREF_Value2"));
                Assert.Equal("-12.5", h.Text("PMIN"));
                // Choice fields come back as combo box indexes rather than text.
                Assert.Equal(4, h.Get<ComboBox>("can_br").SelectedIndex);
                Assert.Equal(0, h.Get<ComboBox>("CtrMode").SelectedIndex);
                // The read must reach register 36 over CAN, and no UART parameter read may appear
                // in the log.
                Assert.Contains("ev canparams read 36 sub_ver", device.Log);
                Assert.DoesNotContain("ev params read", device.Log);
                Assert.Empty(MessageBoxes.Texts());
            }
        }

        [Fact]
        public void WriteIsEchoedStoredAndReadBack()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                UseCan(h, "1");
                h.Click("CAN_ReadAllParam");
                // Reads first so every field holds the board's values, since a write with an empty
                // field is refused.
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));

                // Four fields are changed; each must show up in the log under its register number
                // and field name, e.g. KP_APR as register 27, PMAX as 21, TIMEOUT as 9.
                h.SetText("KP_APR", "45");
                h.SetText("PMAX_Value", "20");
                h.SetText("CANTIMEOUT", "250");
                h.SetText("sub_ver", "r3.2");
                h.Click("CAN_WriteAllParam");
                Assert.True(MessageBoxes.WaitFor(Written));
                Assert.Contains("ev canparams write 27 KP_APR=45", device.Log);
                Assert.Contains("ev canparams write 21 PMAX=20", device.Log);
                Assert.Contains("ev canparams write 9 TIMEOUT=250", device.Log);
                Assert.DoesNotContain("ev canparams write 16 ", device.Log);     // POLE is not written over CAN
                // The writes must be followed by a store.
                Assert.Contains("ev canparams store 32", device.Log);
                // The PMAX label follows the value written through PMAX_Value.
                Assert.Equal("20", h.Text("PMAX"));
                MessageBoxes.CloseAll();

                // Clearing the four boxes before reading again proves the new values come from the
                // board, not from text left in the boxes.
                foreach (string name in new[] { "KP_APR", "PMAX_Value", "CANTIMEOUT", "sub_ver" }) h.SetText(name, "");
                h.Click("CAN_ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => h.Text("sub_ver") == "r3.2"));
                Assert.Equal("45", h.Text("KP_APR"));
                Assert.Equal("20", h.Text("PMAX_Value"));
                Assert.Equal("250", h.Text("CANTIMEOUT"));

                // A second store is counted too: each store starts with fresh reply flags.
                h.Call("CAN_StoreAllParam_Click", null, EventArgs.Empty);
                Assert.True(h.Get<int>("globalIndex3") > 0);
            }
        }

        [Fact]
        public void NoIdAnEmptyFieldOrNoAnswerGiveTheProgramsMessages()
        {
            // --silent-canparams leaves CAN parameter requests unanswered while the board still
            // answers over the UART.
            using (DeviceStandIn device = new DeviceStandIn("--quiet --silent-canparams"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // CAN is chosen with no ID typed, so the read must stop at the empty-ID message.
                h.Get<CheckBox>("CommOptBut").Checked = true;
                h.Click("CAN_ReadAllParam");
                Assert.True(MessageBoxes.WaitFor("CAN id 不能为空！"));
                MessageBoxes.CloseAll();
                h.SetText("UPDATE_CANID_TB", "zz");
                // Stopping the input timer leaves "zz" as typed when the read button handles it,
                // so the click itself reports the hex error.
                h.Get<Timer>("inputTimer").Stop();
                h.Click("CAN_ReadAllParam");
                Assert.True(MessageBoxes.WaitFor("HEX输入不合法，包含非hex 字母 请更改！"));
                // No read was started, so the receive flag stays false.
                Assert.False(h.Get<bool>("Read_ReceiveDataFlag"));
                MessageBoxes.CloseAll();

                UseCan(h, "1");
                // An unanswered read blocks the click until its timeout: the click must take at
                // least 550 ms and under 1.5 s.
                Stopwatch watch = Stopwatch.StartNew();
                h.Click("CAN_ReadAllParam");
                Assert.InRange(watch.ElapsedMilliseconds, 550, 1500);
                bool handled = false;
                // A BeginInvoke that runs within 200 ms shows the UI thread is free again once the
                // click returns.
                h.Form.BeginInvoke(new Action(() => handled = true));
                Assert.True(FormHarness.WaitFor(() => handled, 200));      // the window answers again
                Assert.True(MessageBoxes.WaitFor("CAN读参数超时!"));
                // A further 300 ms of pumping checks that the timeout is reported only once.
                FormHarness.Pump(300);
                Assert.Single(MessageBoxes.Texts());
                Assert.Contains("ev canparams read 36", device.Log);
                // The unanswered read leaves the fields empty.
                Assert.Equal("", h.Text("POLE"));
                MessageBoxes.CloseAll();

                h.Click("ReadAllParam");        // the board still answers over the UART
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));
                // Emptying I_BW must stop the write before any frame is sent.
                h.SetText("I_BW", "");
                h.Click("CAN_WriteAllParam");
                Assert.True(MessageBoxes.WaitFor("参数不能为空！"));
                FormHarness.Pump(300);
                Assert.Single(MessageBoxes.Texts());
                Assert.DoesNotContain("ev canparams write", device.Log);
                MessageBoxes.CloseAll();

                // Unanswered, the write is tried once more and then reported once.
                h.SetText("I_BW", "1000");
                h.Click("CAN_WriteAllParam");
                Assert.True(MessageBoxes.WaitFor("CAN写参数超时!"));
                FormHarness.Pump(300);
                Assert.Single(MessageBoxes.Texts());
                // I_BW is register 0, so two log lines for it mean the unanswered write was sent
                // twice.
                Assert.Equal(2, device.Log.Split('\n').Count(line => line.Contains("ev canparams write 0 ")));
            }
        }

        [Fact]
        public void RegisterRepliesAreDecodedByTypeAndEachCountedOnce()
        {
            using (FormHarness h = new FormHarness())
            {
                // Only frames whose CAN ID equals _canmasterid (0x12 here) are taken; ridReceived
                // and globalIndex are reset so the count starts at zero.
                h.Set("_canmasterid", 0x12u);
                h.Set("ridReceived", new bool[38]);
                h.Set("globalIndex", 0);
                // Op 0x33 marks a read reply; the value bytes are decoded by the register's type:
                // float for VMAX (22), unsigned for TIMEOUT (9), four ASCII bytes for sub_ver
                // (36).
                h.Call("CanRIDDataAnalysis", Frame(0x12, 0x33, 22, BitConverter.GetBytes(30.5f)));
                h.Call("CanRIDDataAnalysis", Frame(0x12, 0x33, 9, BitConverter.GetBytes(250u)));
                h.Call("CanRIDDataAnalysis", Frame(0x12, 0x33, 36, Encoding.ASCII.GetBytes("r3.1")));
                h.Call("CanRIDDataAnalysis", Frame(0x12, 0x33, 22, BitConverter.GetBytes(30.5f)));   // again
                h.Call("CanRIDDataAnalysis", Frame(0x13, 0x33, 23, BitConverter.GetBytes(7f)));      // other ID
                h.Call("CanRIDDataAnalysis", Frame(0x12, 0x55, 24, BitConverter.GetBytes(7f)));      // an echo

                // Registers never answered (TMAX, I_BW) stay zero.
                ESC_INF esc = h.Get<ESC_INF>("_esc_inf_t");
                Assert.Equal(30.5f, esc.VMAX);
                Assert.Equal(250u, esc.TIMEOUT);
                Assert.Equal("r3.1", Encoding.ASCII.GetString(BitConverter.GetBytes(esc.sub_ver)));
                Assert.Equal(0f, esc.TMAX);
                Assert.Equal(0f, esc.I_BW);
                // Three: the repeated register 22 counts once, and the frames from ID 0x13 and
                // with op 0x55 not at all.
                Assert.Equal(3, h.Get<int>("globalIndex"));
                bool[] received = h.Get<bool[]>("ridReceived");
                Assert.True(received[22] && received[9] && received[36]);
                Assert.False(received[23] || received[24]);
            }
        }

        [Fact]
        public void EchoCountsOnlyTheValueThatWasWritten()
        {
            using (FormHarness h = new FormHarness())
            {
                // Sets the values the echoes are compared with: KP_APR 45 and cmode 2.
                ESC_INF esc = h.Get<ESC_INF>("_esc_inf_t");
                esc.KP_APR = 45f;
                esc.cmode = 2;
                // The changed copy is written back to the form before the echoes arrive.
                h.Set("_esc_inf_t", esc);
                h.Set("_canmasterid", 0u);
                h.Set("ridReceived2", new bool[37]);
                h.Set("globalIndex2", 0);
                // An echo (op 0x55) of 44 for register 27 does not match the stored 45 and is not
                // counted.
                h.Call("CanRIDDataAnalysis2", Frame(0x00, 0x55, 27, BitConverter.GetBytes(44f)));   // another value
                Assert.Equal(0, h.Get<int>("globalIndex2"));
                h.Call("CanRIDDataAnalysis2", Frame(0x00, 0x33, 27, BitConverter.GetBytes(45f)));   // a read reply
                Assert.Equal(0, h.Get<int>("globalIndex2"));
                // Only the matching echo counts, and only once; the cmode echo (register 10, value
                // 2) brings the total to two.
                h.Call("CanRIDDataAnalysis2", Frame(0x00, 0x55, 27, BitConverter.GetBytes(45f)));
                h.Call("CanRIDDataAnalysis2", Frame(0x00, 0x55, 27, BitConverter.GetBytes(45f)));   // again
                h.Call("CanRIDDataAnalysis2", Frame(0x00, 0x55, 10, BitConverter.GetBytes(2u)));
                Assert.Equal(2, h.Get<int>("globalIndex2"));
                Assert.True(h.Get<bool[]>("ridReceived2")[27]);
            }
        }

        /// <summary>
        /// Closes message boxes a test left open so they cannot be counted by the next test.
        /// </summary>
        public void Dispose()
        {
            MessageBoxes.CloseAll();
        }

        /// <summary>
        /// Switches the parameter page to CAN and types the motor's ID, as a user does; the program
        /// then queries the bus and takes the motor's master ID. Waits, as a user does, until the
        /// input timer has also handled the reformatted text.
        /// </summary>
        private static void UseCan(FormHarness h, string id)
        {
            h.Get<CheckBox>("CommOptBut").Checked = true;
            h.SetText("UPDATE_CANID_TB", id);
            // Expected display: the ID parsed as hex and shown as 0x plus two hex digits, so "1"
            // gives "0x01".
            string shown = "0x" + Convert.ToUInt32(id, 16).ToString("X2");
            // Waits both for the reformatted text and for inputTimer to have stopped.
            Assert.True(FormHarness.WaitFor(() => h.Text("UPDATE_CANID_TB") == shown && !h.Get<Timer>("inputTimer").Enabled));
            FormHarness.Pump(100);
            // The slave ID label must then show the chosen ID.
            Assert.Equal(shown, h.Text("SlaveID"));
        }

        /// <summary>
        /// One 16-byte adapter frame from the CAN ID: AA 01 08 id(4) 01 00 op rid value(4) 55.
        /// </summary>
        private static byte[] Frame(uint canId, byte op, byte rid, byte[] value)
        {
            byte[] frame = new byte[16];
            frame[0] = 0xAA;
            frame[1] = 0x01;
            frame[2] = 0x08;
            // The CAN ID goes little-endian into bytes 3 to 6; byte 8 stays zero.
            BitConverter.GetBytes(canId).CopyTo(frame, 3);
            frame[7] = 0x01;
            frame[9] = op;
            frame[10] = rid;
            // The value takes bytes 11 to 14: a float, a uint or four ASCII characters.
            value.CopyTo(frame, 11);
            frame[15] = 0x55;
            return frame;
        }
    }
}
