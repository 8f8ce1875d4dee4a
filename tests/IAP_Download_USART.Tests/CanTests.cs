/*
 * Exercises the debugging tab's CAN motor control through a FormHarness over the form, mostly
 * against a DeviceStandIn motor whose log records each frame and motor event. The device tests
 * fill text boxes, pick a mode tab and click buttons. They then wait on the log or on the feedback
 * labels, which Value parses into numbers, and Count tallies log lines to show periodic sending
 * start and stop. Other tests need no device: they call the form's private helpers directly
 * (float/integer scaling, MIT frame packing, key filters) or push raw 16-byte adapter frames into
 * canRxFIFO to drive the feedback decoder. Dispose closes any open message boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// CAN motor control on the debugging tab, against the stand-in's motor
    /// (stubs/sim_motor.py: slave 0x01, master 0x00 unless told otherwise).
    /// </summary>
    public class CanTests : IDisposable
    {
        /// <summary>
        /// Message for input that cannot be converted; several bad-input cases expect exactly this
        /// one box.
        /// </summary>
        private const string BadData = "数据输入有误，无法进行转换！";

        [Fact]
        public void ControlFramesGoToTheModeIdsOnceAndPeriodicallyUntilStopped()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // The tab index picks the mode, and each mode sends to its own ID: 0 MIT to 0x001,
                // 1 position to 0x101, 2 velocity to 0x201, 3 PVT to 0x301, each the mode base
                // plus slave 1.
                TabControl modes = h.Get<TabControl>("tabControlEx1");
                h.SetText("MIT_pos", "12.5");
                h.SetText("MIT_tor", "-10");
                h.SetText("POSMODE_POS", "1.5");
                h.SetText("VELMODE_VEL", "2");
                h.SetText("PVT_pos", "-1");
                // Traced from the inputs: MIT_pos 12.5 is the top of its 16-bit range, FFFF;
                // position mode starts with 1.5f as 00 00 C0 3F; velocity mode sends 2.0f in a
                // 4-byte frame; PVT starts with -1.0f as 00 00 80 BF.
                string[] expected =
                {
                    "id=0x00000001 len=8 data=ffff7ff000000000",
                    "id=0x00000101 len=8 data=0000c03f0000803f",
                    "id=0x00000201 len=4 data=0000004000000000",
                    "id=0x00000301 len=8 data=000080bfe8038813",
                };
                // CAN_DataDisplay previews the data bytes in hex; for the 4-byte velocity frame it
                // shows only those four.
                string[] previews = { "FF FF 7F F0 00 00 00 00", "00 00 C0 3F 00 00 80 3F", "00 00 00 40 ", "00 00 80 BF E8 03 88 13" };
                for (int mode = 0; mode < 4; mode++)
                {
                    modes.SelectedIndex = mode;
                    h.Click("SendCAN");
                    Assert.Equal(previews[mode], h.Text("CAN_DataDisplay"));
                    // The message argument names the expected frame if the wait fails.
                    Assert.True(FormHarness.WaitFor(() => device.Log.Contains(expected[mode])), expected[mode]);
                }

                modes.SelectedIndex = 2;
                // An interval of 10 with CANSend checked turns SendCAN into a start/stop toggle
                // that resends at that interval.
                h.Get<ComboBox>("SendInterval").Text = "10";
                h.Get<CheckBox>("CANSend").Checked = true;
                h.Click("SendCAN");
                // While sending, the button shows the stop label, and at least 20 velocity events
                // prove the frames repeat.
                Assert.Equal("停止", h.Text("SendCAN"));
                Assert.True(FormHarness.WaitFor(() => Count(device, "ev motor vel") >= 20));
                // A one-off command stops the adapter's sending first, then the periodic frames go on.
                h.Click("exitMotorMode");
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev motor disable")));
                Assert.Contains("ev adapter can-mode", device.Log);
                // Counts the adapter mode switches so far, so the ID change below can be shown to
                // add exactly one.
                int stops = Count(device, "ev adapter can-mode");
                h.Click("button13");        // setting the IDs too
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev motor ids slave=0x01 master=0x00")));
                Assert.Equal(stops + 1, Count(device, "ev adapter can-mode"));
                int afterDisable = Count(device, "ev motor vel");
                // The periodic velocity frames go on after both one-off commands.
                Assert.True(FormHarness.WaitFor(() => Count(device, "ev motor vel") > afterDisable + 5));

                // A second click stops sending: after 100 ms to settle, no velocity event may
                // arrive in the next 300 ms.
                h.Click("SendCAN");
                Assert.Equal("发送", h.Text("SendCAN"));
                FormHarness.Pump(100);
                int stopped = Count(device, "ev motor vel");
                FormHarness.Pump(300);
                Assert.Equal(stopped, Count(device, "ev motor vel"));
            }
        }

        [Fact]
        public void EnableDisableAndSaveZeroReachTheMotorAndShowItsState()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // With the velocity tab selected, the enable frame goes to the velocity mode's ID,
                // 0x201.
                h.Get<TabControl>("tabControlEx1").SelectedIndex = 2;
                h.Click("enterMotorMode");
                Assert.True(FormHarness.WaitFor(() => h.Text("MotorState") == "电机已使能"));
                Assert.Contains("id=0x00000201 len=8 data=fffffffffffffffc", device.Log);
                // StateIMG must hold the same instance the Resources property named normal
                // returns.
                Assert.Same(Image("normal"), h.Get<PictureBox>("StateIMG").Image);

                // Running at 5 moves the position above 0.5, so the zero save has something to
                // reset.
                h.SetText("VELMODE_VEL", "5");
                h.Get<CheckBox>("CANSend").Checked = true;
                h.Click("SendCAN");
                Assert.True(FormHarness.WaitFor(() => Value(h, "Position") > 0.5));
                h.Click("SendCAN");

                h.Click("saveZeroPos");
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev motor zero")));
                // After saving zero the reported position returns to within 0.01 of 0.
                Assert.True(FormHarness.WaitFor(() => Math.Abs(Value(h, "Position")) < 0.01));

                h.Click("exitMotorMode");
                Assert.True(FormHarness.WaitFor(() => h.Text("MotorState") == "电机未使能"));
                Assert.Contains("ev motor disable", device.Log);
            }
        }

        [Fact]
        public void FeedbackUpdatesValuesTemperaturesStateAndThePlots()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<TabControl>("tabControlEx1").SelectedIndex = 1;
                h.Click("enterMotorMode");
                h.SetText("POSMODE_POS", "3");
                h.SetText("POSMODE_VEL", "10");
                // Commands position 3, resent every 5 ms until the motor settles there with
                // near-zero velocity.
                h.Get<ComboBox>("SendInterval").Text = "5";
                h.Get<CheckBox>("CANSend").Checked = true;
                h.Click("SendCAN");
                Assert.True(FormHarness.WaitFor(() => Math.Abs(Value(h, "Position") - 3) < 0.01));
                Assert.True(FormHarness.WaitFor(() => Math.Abs(Value(h, "Velocity")) < 0.1));
                // Temperatures show as whole numbers followed by ℃.
                Assert.Matches(@"^\d+℃$", h.Text("MotorTemp"));
                Assert.Matches(@"^\d+℃$", h.Text("DriverTemp"));
                Assert.Equal(Color.Green, h.Get<Label>("MotorState").ForeColor);
                h.Click("SendCAN");
                FormHarness.Pump(300);      // the last answers arrive

                // y1 is the position history; it must hold more than 20 points.
                float[] y1 = h.Get<List<float>>("y1").ToArray();
                Assert.True(y1.Length > 20 && y1[0] < 1 && Math.Abs(y1[y1.Length - 1] - 3) < 0.01);     // from 0 to 3
                ScottPlot.Plottables.DataLogger logger = h.Get<ScottPlot.Plottables.DataLogger>("PositionWaveLogger");
                // The position plot's logger catches up until it holds as many points as the x1
                // list.
                Assert.True(FormHarness.WaitFor(() => logger.Data.Coordinates.Count == h.Get<List<float>>("x1").Count));
                Assert.Contains(logger.Data.Coordinates, c => Math.Abs(c.Y - 3) < 0.01);
                Assert.NotEmpty(h.Get<ScottPlot.Plottables.DataLogger>("VelocityWaveLogger").Data.Coordinates);
                Assert.NotEmpty(h.Get<ScottPlot.Plottables.DataLogger>("TorqueWaveLogger").Data.Coordinates);
            }
        }

        [Fact]
        public void AFaultFromTheMotorShowsInRedWithTheErrorImage()
        {
            // The device is started with --fault 8; after enabling, the state label shows the
            // program's text for that fault in red, with the error image.
            using (DeviceStandIn device = new DeviceStandIn("--quiet --fault 8"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("enterMotorMode");
                Assert.True(FormHarness.WaitFor(() => h.Text("MotorState") == "电机供电超压"));
                Assert.Equal(Color.Red, h.Get<Label>("MotorState").ForeColor);
                Assert.Same(Image("error"), h.Get<PictureBox>("StateIMG").Image);
            }
        }

        [Fact]
        public void MitScrollBarsAndTextBoxesFollowEachOtherWithinTheirRanges()
        {
            using (FormHarness h = new FormHarness())
            {
                // Bar positions run 0 to 90 (track length 100 minus 10), scaled from each field's
                // range; position spans -12.5 to 12.5.
                LScrollBar bar = h.Get<LScrollBar>("MIT_ScrollBar_pos");
                h.SetText("MIT_pos", "5");
                Assert.Equal(63f, bar.L_ShowPosition, 3);   // (100 - 10) * (5 + 12.5) / 25

                // A click at the left end of the track moves the thumb there and the text to P_MIN.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, bar.Height / 2, 0) });
                Assert.Equal("-12.50", h.Text("MIT_pos"));
                Assert.Equal(0f, bar.L_ShowPosition);

                // KP spans 0 to 500: 90 × 250 / 500 = 45.
                h.SetText("MIT_KP", "250");
                Assert.Equal(45f, h.Get<LScrollBar>("MIT_ScrollBar_kp").L_ShowPosition, 3);

                // KeyPress returns true when the handler refuses the key.
                TextBox pos = h.Get<TextBox>("MIT_pos");
                pos.Text = "12";
                pos.SelectionStart = 2;
                Assert.True(KeyPress(h, "MIT_POS_TextBoxFloat_KeyPress", pos, '5'));    // 125 > 12.5
                // A dot after "12" gives "12.", still a number within range, so it is let through;
                // a letter is refused.
                Assert.False(KeyPress(h, "MIT_POS_TextBoxFloat_KeyPress", pos, '.'));
                Assert.True(KeyPress(h, "MIT_POS_TextBoxFloat_KeyPress", pos, 'a'));
                TextBox kd = h.Get<TextBox>("MIT_KD");
                kd.Text = "";
                Assert.True(KeyPress(h, "MIT_KD_TextBoxFloat_KeyPress", kd, '6'));  // 6 > 5
                Assert.False(KeyPress(h, "MIT_KD_TextBoxFloat_KeyPress", kd, '4'));
            }
        }

        [Fact]
        public void IdsAreReadSetPickedByTypingAndTheBaudRateIsSet()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --slave-id 0x05 --master-id 0x15"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // button12 queries the bus; the answer fills both labels and canDeviceDict, which
                // maps slave ID to master ID.
                h.Click("button12");
                Assert.True(FormHarness.WaitFor(() => h.Text("SlaveID") == "0x05" && h.Text("MasterID") == "0x15"));
                Dictionary<uint, uint> devices = h.Get<Dictionary<uint, uint>>("canDeviceDict");
                Assert.Equal(0x15u, devices[5]);

                h.SetText("SlaveID", "0x06");
                h.SetText("MasterID", "0x16");
                // button13 sends the new pair; canDeviceDict then also holds slave 6, and enabling
                // works at the new IDs.
                h.Click("button13");
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev motor ids slave=0x06 master=0x16")));
                Assert.True(FormHarness.WaitFor(() => devices.ContainsKey(6)));
                h.Click("enterMotorMode");
                Assert.True(FormHarness.WaitFor(() => h.Text("MotorState") == "电机已使能"));

                // At another CAN baud rate the motor is not heard; back at 1M it answers again.
                h.Get<ComboBox>("setCanBaudRateCB").SelectedIndex = 3;
                h.Click("setCanBaudRateBtn");
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev adapter can-baud 3")));
                // With the adapter at index 3 the query reaches no motor, so the query count must
                // not change.
                int queries = Count(device, "ev motor id query");
                h.Click("button12");
                FormHarness.Pump(300);
                Assert.Equal(queries, Count(device, "ev motor id query"));
                // Index 4 restores the motor's rate; exactly one more query is then answered.
                h.Get<ComboBox>("setCanBaudRateCB").SelectedIndex = 4;
                h.Click("setCanBaudRateBtn");
                h.Click("button12");
                Assert.True(FormHarness.WaitFor(() => Count(device, "ev motor id query") == queries + 1));

                // Typing a known ID picks that device; an unknown one gets the program's message.
                h.SetText("UPDATE_CANID_TB", "5");
                // Typed "5" is reformatted to "0x05" and picks the device with master 0x15.
                Assert.True(FormHarness.WaitFor(() => h.Text("UPDATE_CANID_TB") == "0x05"));
                Assert.True(FormHarness.WaitFor(() => h.Text("SlaveID") == "0x05" && h.Text("MasterID") == "0x15"));
                h.SetText("UPDATE_CANID_TB", "9");
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Any(t => t.StartsWith("总线上 ID：0x09 不存在"))));
                FormHarness.Pump(700);    // the timer's second pass over "0x09" opens no second box
                MessageBoxes.CloseAll();
                Assert.Equal("0x05", h.Text("SlaveID"));
            }
        }

        [Fact]
        public void UnitSwitchTurnsRadPerSecondIntoRpmAndBack()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<TabControl>("tabControlEx1").SelectedIndex = 2;
                h.Click("enterMotorMode");
                h.SetText("VELMODE_VEL", "2");
                h.SetText("PVT_vel", "3");
                h.SetText("MIT_vel", "");       // an empty field keeps its text
                CheckBox unit = h.Get<CheckBox>("toggleButton1");
                // Checking toggleButton1 turns filled velocity fields into RPM: 2 × 60 / 2π ≈
                // 19.10, and 3 gives 28.65.
                unit.Checked = true;
                Assert.Equal("", h.Text("MIT_vel"));
                Assert.Equal("19.10", h.Text("VELMODE_VEL"));
                Assert.Equal("28.65", h.Text("PVT_vel"));
                Assert.Equal("RPM", h.Text("label81"));
                // The RPM previews use four decimals; POSMODE_VEL_RPM reads 9.5500 here and 9.5493
                // after switching back.
                Assert.Equal("19.1000", h.Text("VELMODE_VEL_RPM"));
                Assert.Equal("9.5500", h.Text("POSMODE_VEL_RPM"));
                h.Get<CheckBox>("CANSend").Checked = true;
                h.Click("SendCAN");
                // Feedback velocity is shown in RPM as well: about 19.1 for the 2 rad/s command.
                Assert.True(FormHarness.WaitFor(() => Math.Abs(Value(h, "Velocity") - 19.1) < 0.3));
                Assert.Equal("RPM", h.Text("label126"));
                h.Click("SendCAN");

                // PVT velocity typed in RPM still goes out in 0.01 rad/s.
                h.Get<TabControl>("tabControlEx1").SelectedIndex = 3;
                h.Get<CheckBox>("CANSend").Checked = false;
                h.Click("SendCAN");
                // PVT_vel at 28.65 RPM goes out as 3 rad/s, logged as v=3.000.
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev motor pvt p=0.000 v=3.000")));

                // Switching back turns the fields into rad/s again, rounded to two decimals: 19.10
                // becomes 2.00.
                unit.Checked = false;
                Assert.Equal("2.00", h.Text("VELMODE_VEL"));
                Assert.Equal("3.00", h.Text("PVT_vel"));
                Assert.Equal("rad/s", h.Text("label81"));
                Assert.Equal("9.5493", h.Text("POSMODE_VEL_RPM"));
                h.Get<TabControl>("tabControlEx1").SelectedIndex = 2;
                h.Get<CheckBox>("CANSend").Checked = true;
                h.Click("SendCAN");
                Assert.True(FormHarness.WaitFor(() => Math.Abs(Value(h, "Velocity") - 2) < 0.03));
                Assert.Equal("rad/s", h.Text("label126"));
                h.Click("SendCAN");
            }
        }

        [Fact]
        public void BadInputAndAClosedPortGiveTheProgramsMessages()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                // With the port closed, send and enable each give the open-port message.
                h.Click("SendCAN");
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Contains("请先打开串口！")));
                MessageBoxes.CloseAll();
                h.Click("enterMotorMode");
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Contains("请先打开串口！")));
                MessageBoxes.CloseAll();

                h.SetText("MIT_pos", "1.2.3");
                // UpdateData refuses a number with two dots; Answering collects the texts of the
                // boxes shown during the call.
                Assert.Equal(new[] { BadData }, MessageBoxes.Answering(() => h.Click("UpdateData")));
                Assert.Equal(new[] { "HEX输入不合法，包含非hex 字母 请更改！" }, MessageBoxes.Answering(() => h.Call("ProcessCANidInput", "0xZZ")));

                // With the port open, input that does not convert is reported and nothing is sent.
                h.OpenPort(device.Port);
                // MIT_pos still holds "1.2.3", so sending gives the conversion message even with
                // the port open.
                Assert.Equal(new[] { BadData }, MessageBoxes.Answering(() => h.Click("SendCAN")));
                h.SetText("MIT_pos", "0");
                // A non-hex slave ID fails the same way for both send and enable.
                h.SetText("SlaveID", "zz");
                Assert.Equal(new[] { BadData }, MessageBoxes.Answering(() => h.Click("SendCAN")));
                Assert.Equal(new[] { BadData }, MessageBoxes.Answering(() => h.Click("enterMotorMode")));
                FormHarness.Pump(300);
                // None of these cases may put a CAN frame on the bus.
                Assert.DoesNotContain("ev can ", device.Log);
            }
        }

        [Fact]
        public void FloatToUintAndBackAtTheEndsOfTheirRanges()
        {
            using (FormHarness h = new FormHarness())
            {
                // float_to_uint(x, min, max, bits) maps min..max onto 0..2^bits-1, so -12.5 gives
                // 0 and 12.5 gives 65535; out-of-range input clamps to the ends (99 gives 65535,
                // -31 gives 0).
                Assert.Equal((ushort)0, h.Call("float_to_uint", -12.5f, -12.5f, 12.5f, 16));
                Assert.Equal((ushort)65535, h.Call("float_to_uint", 12.5f, -12.5f, 12.5f, 16));
                Assert.Equal((ushort)65535, h.Call("float_to_uint", 99f, -12.5f, 12.5f, 16));
                Assert.Equal((ushort)0, h.Call("float_to_uint", -31f, -30f, 30f, 12));
                Assert.Equal((ushort)4095, h.Call("float_to_uint", 10f, -10f, 10f, 12));
                // 0 in -30..30 at 12 bits is 30 × 4095 / 60 = 2047.5, which truncates to 2047.
                Assert.Equal((ushort)2047, h.Call("float_to_uint", 0f, -30f, 30f, 12));
                // uint_to_float reverses the mapping: 0 gives the minimum and 4095 the maximum,
                // within rounding.
                Assert.Equal(-30f, (float)h.Call("uint_to_float", 0, -30f, 30f, 12));
                Assert.Equal(30f, (float)h.Call("uint_to_float", 4095, -30f, 30f, 12), 4);
                Assert.Equal(12.5f, (float)h.Call("uint_to_float", 65535, -12.5f, 12.5f, 16), 4);
                Assert.Equal(500f, (float)h.Call("uint_to_float", 4095, 0f, 500f, 12), 3);
            }
        }

        [Fact]
        public void MitFramePacksTheFieldsBigEndianIntoEightBytes()
        {
            using (FormHarness h = new FormHarness())
            {
                // p 16 bits, then v, kp, kd, t 12 bits each: p=FFFF v=000 kp=FFF kd=000 t=FFF.
                h.SetText("MIT_pos", "12.5");
                h.SetText("MIT_vel", "-30");
                h.SetText("MIT_KP", "500");
                h.SetText("MIT_KD", "0");
                h.SetText("MIT_tor", "10");
                // CANDataConvention packs the fields and writes the preview: p fills bytes 0-1; v
                // fills byte 2 and the high nibble of byte 3; kp the low nibble of byte 3 and byte
                // 4; kd byte 5 and the high nibble of byte 6; t the low nibble of byte 6 and byte
                // 7.
                h.Call("CANDataConvention");
                Assert.Equal("FF FF 00 0F FF 00 0F FF", h.Text("CAN_DataDisplay"));
                // p=8000 (0.0002 rad above the middle), v=FFF, kp=000, kd=FFF, t=000.
                h.SetText("MIT_pos", "0.0002");
                h.SetText("MIT_vel", "30");
                h.SetText("MIT_KP", "0");
                h.SetText("MIT_KD", "5");
                h.SetText("MIT_tor", "-10");
                h.Call("CANDataConvention");
                Assert.Equal("80 00 FF F0 00 FF F0 00", h.Text("CAN_DataDisplay"));
            }
        }

        /// <summary>
        /// The command frame helper (MIT_CtrlDataFrame): each 12-bit field reads back what was set,
        /// and setting one leaves the others as they were.
        /// </summary>
        [Fact]
        public void MitCommandFrameFieldsReadBackWithoutTouchingEachOther()
        {
            调试工具.MIT_CtrlDataFrame frame = new 调试工具.MIT_CtrlDataFrame();
            // P_des takes a 16-bit value and the others 12-bit; distinct patterns in each field
            // would show any overlap between them.
            frame.P_des = 0x1234;
            frame.V_des = 0xABC;
            frame.Kp = 0x456;
            frame.Kd = 0x789;
            frame.T_ff = 0xDEF;
            Assert.Equal(new ulong[] { 0x1234, 0xABC, 0x456, 0x789, 0xDEF }, new[] { frame.P_des, frame.V_des, frame.Kp, frame.Kd, frame.T_ff });
        }

        [Fact]
        public void FeedbackIsTakenOnlyFromTheMasterIdForTheSlave()
        {
            using (FormHarness h = new FormHarness())
            {
                // The test writes to the form's CAN receive buffer under a lock on it, the way
                // incoming data arrives.
                ZENDETRA.FIFO can = h.Get<ZENDETRA.FIFO>("canRxFIFO");
                // From master 0x00 for slave 1, state 1: p=C000, v=FFF, t=000, 41 and 52 degrees.
                byte[] feedback = { 0xAA, 0x01, 0x08, 0x00, 0x00, 0x00, 0x00, 0x11, 0xC0, 0x00, 0xFF, 0xF0, 0x00, 41, 52, 0x55 };
                // A copy from CAN ID 0x02 with another position must be ignored: y1 ends up with a
                // single point.
                byte[] otherMaster = (byte[])feedback.Clone();
                otherMaster[3] = 0x02;
                otherMaster[8] = 0x40;
                lock (can) can.WriteBuffer(otherMaster, 0, 16);
                lock (can) can.WriteBuffer(feedback, 0, 16);
                Assert.True(FormHarness.WaitFor(() => h.Text("MotorTemp") == "52℃"));
                // p=0xC000: 49152 × 25 / 65535 - 12.5 ≈ 6.25; v=FFF is the top of the range, 30;
                // t=000 the bottom, -10.
                Assert.Equal(6.25, Value(h, "Position"), 3);
                Assert.Equal(30, Value(h, "Velocity"), 3);
                Assert.Equal(-10, Value(h, "Torque"), 3);
                // Byte 13 is shown as the driver temperature and byte 14 as the motor's.
                Assert.Equal("41℃", h.Text("DriverTemp"));
                Assert.Equal("电机已使能", h.Text("MotorState"));
                Assert.Single(h.Get<List<float>>("y1"));

                // The 6-byte feedback (byte 0 the slave ID) follows the unit switch as well.
                h.Get<CheckBox>("toggleButton1").Checked = true;
                // v=FFF, 30 rad/s, is shown as 30 × 60 / 2π ≈ 286.479 RPM.
                byte[] shortFeedback = { 0xAA, 0x01, 0x06, 0x00, 0x00, 0x00, 0x00, 0x01, 0xC0, 0x00, 0xFF, 0xF0, 0x00, 0, 0, 0x55 };
                lock (can) can.WriteBuffer(shortFeedback, 0, 16);
                Assert.True(FormHarness.WaitFor(() => Math.Abs(Value(h, "Velocity") - 286.479) < 0.01));
            }
        }

        public void Dispose()
        {
            MessageBoxes.CloseAll();
        }

        /// <summary>
        /// The number from a feedback label such as "Position: 1.25".
        /// </summary>
        private static double Value(FormHarness h, string label)
        {
            // Takes the first number in the label, with optional sign and exponent, parsed
            // invariant so the dot is always the decimal point.
            return double.Parse(Regex.Match(h.Text(label), @"-?[\d.]+(E-?\d+)?").Value, CultureInfo.InvariantCulture);
        }

        private static int Count(DeviceStandIn device, string text)
        {
            // The text is escaped so it counts literal occurrences in the log.
            return Regex.Matches(device.Log, Regex.Escape(text)).Count;
        }

        private static object Image(string name)
        {
            // Looks up a resource image by name through the program's generated Resources class,
            // public or not.
            Type resources = typeof(Form1).Assembly.GetType("ZENDETRA.Properties.Resources");
            return resources.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
        }

        /// <summary>
        /// Calls the key handler as a key press in the box would, and tells whether it refused the key.
        /// </summary>
        private static bool KeyPress(FormHarness h, string handler, TextBox box, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            h.Call(handler, box, e);
            // Handled set to true means the handler refused the key.
            return e.Handled;
        }
    }
}
