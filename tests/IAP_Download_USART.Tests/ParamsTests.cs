/*
 * Drives the main form through a FormHarness against a DeviceStandIn board to check parameter
 * reads, writes, timeouts, faulty replies and file export and import from end to end. Each test
 * opens the board's port and clicks form buttons by member name. Instead of sleeping, it waits on
 * a field's text or a message box, because replies arrive asynchronously. Writes are checked
 * twice: in the board's log, by kind code and payload length, and by clearing fields and reading
 * them back. Dispose closes any message boxes a test left open.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// Parameters over the UART and the parameter file, against the stand-in's board
    /// (stubs/sim_params.py).
    /// </summary>
    public class ParamsTests : IDisposable
    {
        /// <summary>
        /// These are the exact message-box texts the tests match on: Written after a good write,
        /// ReceiveError after a reply the form rejects.
        /// </summary>
        private const string Written = "参数写入成功！";
        private const string ReceiveError = "数据接收错误！";

        [Fact]
        public void ReadAllFillsEveryFieldAndWriteAllIsReadBack()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                // Only sub_ver is waited on. The remaining fields are asserted at once, so they
                // must already be filled when sub_ver shows its value.
                Assert.True(FormHarness.WaitFor(() => h.Text("sub_ver") == "r3.1"));
                Assert.Equal("14", h.Text("POLE"));
                Assert.Equal("0x01", h.Text("ESC_ID"));
                Assert.Equal("0.03", h.Text("KP_ASR"));
                Assert.Equal("250 mR", h.Text("MPPhaseResistance"));
                Assert.Equal("100", h.Text("V_BW"));
                Assert.Equal("10", h.Text("GREF_Value2"));
                // Index 4 is the selection the board's reply is expected to produce in the can_br
                // list. old_rwParamFlag false marks the current, longer layout.
                Assert.Equal(4, h.Get<ComboBox>("can_br").SelectedIndex);
                Assert.False(h.Get<bool>("old_rwParamFlag"));

                h.SetText("POLE", "21");
                h.SetText("KP_APR", "45");
                h.SetText("sub_ver", "r3.2");
                h.SetText("MPInertia", "0.00032 kg*m2");
                h.Click("WriteAllParam");
                Assert.True(MessageBoxes.WaitFor(Written));
                // A full write is kind 04 with a 148-byte payload. The old-layout test below
                // expects 128 for the same write.
                Assert.Contains("ev params write kind=04 len=148", device.Log);

                // Clearing the fields before reading again means the waits below can only pass on
                // values that came back from the board, not on leftovers in the form.
                h.SetText("POLE", "");
                h.SetText("KP_APR", "");
                h.SetText("sub_ver", "");
                h.Click("ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "21"));
                Assert.True(FormHarness.WaitFor(() => h.Text("sub_ver") == "r3.2"));
                Assert.Equal("45", h.Text("KP_APR"));
                Assert.Equal("0.00032 kg*m2", h.Text("MPInertia"));
            }
        }

        /// <summary>
        /// button3 and button4 read and write the drive group. I_BW staying empty after the read
        /// shows that fields outside the group are not filled.
        /// </summary>
        [Fact]
        public void DriveParametersReadAndWriteOnlyTheirGroup()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("button3");
                Assert.True(FormHarness.WaitFor(() => h.Text("CANTIMEOUT") == "1000"));
                Assert.Equal("", h.Text("I_BW"));

                h.SetText("CANTIMEOUT", "250");
                h.Click("button4");
                Assert.True(MessageBoxes.WaitFor(Written));
                // The group write is kind 05 but has the same 148-byte length as the full write.
                Assert.Contains("ev params write kind=05 len=148", device.Log);

                h.SetText("CANTIMEOUT", "");
                h.Click("button3");
                Assert.True(FormHarness.WaitFor(() => h.Text("CANTIMEOUT") == "250"));
            }
        }

        /// <summary>
        /// button8 reads the control-settings group and button11 stores it as kind 06. V_BW staying
        /// empty shows the group boundary.
        /// </summary>
        [Fact]
        public void ControlSettingsReadAndStore()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("button8");
                Assert.True(FormHarness.WaitFor(() => h.Text("KP_ASR") == "0.03"));
                Assert.Equal("12.5", h.Text("PMAX_Value"));
                Assert.Equal("250 mR", h.Text("MPPhaseResistance"));
                Assert.Equal("", h.Text("V_BW"));

                h.SetText("KP_ASR", "0.05");
                h.Click("button11");
                Assert.True(MessageBoxes.WaitFor(Written));
                Assert.Contains("ev params write kind=06 len=148", device.Log);

                h.SetText("KP_ASR", "");
                h.Click("button8");
                Assert.True(FormHarness.WaitFor(() => h.Text("KP_ASR") == "0.05"));
            }
        }

        [Fact]
        public void MotorParametersReadAndRecalculate()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("readMPButton");
                Assert.True(FormHarness.WaitFor(() => h.Text("MPPhaseResistance") == "250 mR"));
                Assert.Equal("0.0055 Wb", h.Text("MPFluxLinkage"));

                // Recalculation makes the board answer with new motor values, 250 mR becoming 262
                // mR and 0.0055 Wb becoming 0.00571 Wb. Waiting on the resistance text tells us
                // the form took the new reply.
                h.Click("MPreCalculateButton");
                Assert.True(FormHarness.WaitFor(() => h.Text("MPPhaseResistance") == "262 mR"));
                Assert.Equal("0.00571 Wb", h.Text("MPFluxLinkage"));
                Assert.Contains("ev params mp-recalc", device.Log);
            }
        }

        [Fact]
        public void OldLayoutIsReadAndWrittenTwentyBytesShorter()
        {
            // With the old layout the board's payload is 20 bytes shorter, 148 − 20 = 128. The
            // read sets old_rwParamFlag, and the writes that follow must use that length.
            using (DeviceStandIn device = new DeviceStandIn("--quiet --old-layout"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));
                Assert.Equal("10", h.Text("GREF_Value2"));
                Assert.True(h.Get<bool>("old_rwParamFlag"));

                h.SetText("POLE", "16");
                h.Click("WriteAllParam");
                Assert.True(MessageBoxes.WaitFor(Written));
                Assert.Contains("ev params write kind=04 len=128", device.Log);
                // Closing the first success box means the next WaitFor(Written) can only pass on a
                // new box from the group write.
                MessageBoxes.CloseAll();

                h.Click("button4");
                Assert.True(MessageBoxes.WaitFor(Written));
                Assert.Contains("ev params write kind=05 len=128", device.Log);

                h.SetText("POLE", "");
                h.Click("button3");
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "16"));
            }
        }

        [Fact]
        public void SilentBoardGivesTheTimeoutMessageAndTheNextRequestStillRuns()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --silent-params"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(MessageBoxes.WaitFor("设备超时响应！"));
                // After the timeout the read flag must be cleared and no field filled, otherwise
                // the form would keep waiting on that request.
                Assert.False(h.Get<bool>("_ReadAllMPFlag"));
                Assert.Equal("", h.Text("POLE"));
                MessageBoxes.CloseAll();

                h.Click("button8");
                Assert.True(MessageBoxes.WaitFor("设备超时响应！"));
                // Exactly two logged reads means each click sent one request and the timed-out one
                // was not sent again.
                Assert.Equal(2, device.Log.Split('\n').Count(line => line.Contains("ev params read")));
            }
        }

        /// <summary>
        /// A request whose write fails (the port went away under it) is dropped, not repeated on
        /// every pass, and the requests after it are still taken.
        /// </summary>
        [Fact]
        public void ARequestWhoseWriteFailsIsDropped()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // The SerialPort is closed directly rather than through the open/close button, so
                // each request's write fails.
                h.Get<System.IO.Ports.SerialPort>("serialPort").Close();
                foreach (string flag in new[] { "_sendMPFlag", "_MPreCalculateFlag", "_ReadAllMPFlag", "_WriteAllMPFlag", "_WriteTuneMPFlag" })
                {
                    h.Set(flag, true);
                    // Flags are raised one at a time, and each must clear within 3000 ms before
                    // the next is set. The flag name is the assertion message, so a failure names
                    // it.
                    Assert.True(FormHarness.WaitFor(() => !h.Get<bool>(flag), 3000), flag);
                }
            }
        }

        [Fact]
        public void EmptyFieldGivesOneEmptyParameterMessageAndNoWrite()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));

                h.SetText("I_BW", "");
                h.Click("WriteAllParam");
                Assert.True(MessageBoxes.WaitFor("参数不能为空！"));
                // Pumping for 300 ms gives a second box time to appear before Assert.Single counts
                // them.
                FormHarness.Pump(300);
                Assert.Single(MessageBoxes.Texts());
                MessageBoxes.CloseAll();

                h.SetText("POLE", "");
                h.Click("button4");
                Assert.True(MessageBoxes.WaitFor("参数不能为空！"));
                FormHarness.Pump(300);
                Assert.Single(MessageBoxes.Texts());

                // A longer pump gives any delayed write the chance to reach the board. None may
                // show up in the log, and the write flag must stay down.
                FormHarness.Pump(1000);
                Assert.False(h.Get<bool>("_WriteAllMPFlag"));
                Assert.DoesNotContain("ev params write", device.Log);
            }
        }

        [Fact]
        public void ReadAnswerWithoutItsEndByteIsRejected()
        {
            // With the eof fault the read reply lacks its end byte. The form must report a receive
            // error and leave both the fields and old_rwParamFlag untouched.
            using (DeviceStandIn device = new DeviceStandIn("--quiet --param-fault eof"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(MessageBoxes.WaitFor(ReceiveError));
                FormHarness.Pump(200);
                Assert.Equal("", h.Text("POLE"));
                Assert.False(h.Get<bool>("old_rwParamFlag"));
            }
        }

        [Fact]
        public void WriteAnswerWithAnotherResultCodeIsAnError()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --param-fault code"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));
                h.Click("button4");
                Assert.True(MessageBoxes.WaitFor(ReceiveError));
                // The write did reach the board as kind 05. The error comes only from the result
                // code in the reply, so the success text must never be shown.
                Assert.Contains("ev params write kind=05", device.Log);
                Assert.DoesNotContain(Written, MessageBoxes.Texts());
            }
        }

        [Fact]
        public void ExportedFileImportsBack()
        {
            // A GUID in the temp-file name keeps runs apart. The finally block deletes the file
            // even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "params_" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                using (DeviceStandIn device = new DeviceStandIn())
                using (FormHarness h = new FormHarness())
                {
                    h.OpenPort(device.Port);
                    h.Click("ReadAllParam");
                    Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));

                    // The dialog answerer must be started before Click, because the dialog runs
                    // its own message loop inside the click.
                    AnswerFileDialog(file);
                    h.Click("button6");
                    // The file is read straight after Click, so the test relies on the export
                    // being finished when Click returns.
                    string[] lines = File.ReadAllLines(file);
                    // The export has 37 lines of "name: value", starting with UV_Value.
                    Assert.Equal(37, lines.Length);
                    Assert.Equal("UV_Value: 12", lines[0]);
                    Assert.Contains("POLE: 14", lines);
                    Assert.Contains("Deta: 10", lines);

                    // KP_APR is changed only in the file and POLE only on the form. After the
                    // import, POLE back at 14 and KP_APR at 33 show that every value comes from
                    // the file.
                    File.WriteAllLines(file, lines.Select(line => line == "KP_APR: 30" ? "KP_APR: 33" : line));
                    h.SetText("POLE", "3");
                    AnswerFileDialog(file);
                    h.Click("button5");
                    Assert.True(FormHarness.WaitFor(() => h.Text("POLE") == "14"));
                    Assert.Equal("33", h.Text("KP_APR"));
                    Assert.Equal("10", h.Text("GREF_Value2"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            MessageBoxes.CloseAll();
        }

        /// <summary>
        /// Fills in the next file dialog with the path and accepts it, from a timer that ticks in
        /// the dialog's own message loop (Mono's FileDialog).
        /// </summary>
        private static void AnswerFileDialog(string path)
        {
            const BindingFlags NonPublicInstance = BindingFlags.Instance | BindingFlags.NonPublic;
            // A WinForms timer ticks on the UI thread, and so inside the modal dialog's loop while
            // Click is blocked.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The open forms are copied into an array first, because accepting the dialog
                // closes its form while the loop runs.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // A form whose private owner field holds a FileDialog is taken as the dialog
                    // window. Other open forms are skipped until it appears.
                    if (form.GetType().GetField("owner", NonPublicInstance)?.GetValue(form) is FileDialog dialog)
                    {
                        // The timer is disposed before the click, so no later tick can touch the
                        // closing dialog or the next one.
                        timer.Dispose();
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", NonPublicInstance).GetValue(dialog)).Text = path;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", NonPublicInstance).GetValue(dialog)).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }
    }
}
