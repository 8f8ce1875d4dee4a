using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// Parameters over the UART (J11) and the parameter file (J13), against the stand-in's board
    /// (stubs/sim_params.py).
    /// </summary>
    public class ParamsTests : IDisposable
    {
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
                Assert.True(FormHarness.WaitFor(() => Text(h, "sub_ver") == "r3.1"));
                Assert.Equal("14", Text(h, "POLE"));
                Assert.Equal("0x01", Text(h, "ESC_ID"));
                Assert.Equal("0.03", Text(h, "KP_ASR"));
                Assert.Equal("250 mR", Text(h, "MPPhaseResistance"));
                Assert.Equal("100", Text(h, "V_BW"));
                Assert.Equal("0.5", Text(h, "GREF_Value2"));
                Assert.Equal(4, h.Get<ComboBox>("can_br").SelectedIndex);
                Assert.False(h.Get<bool>("old_rwParamFlag"));

                SetText(h, "POLE", "21");
                SetText(h, "KP_APR", "45");
                SetText(h, "sub_ver", "r3.2");
                h.Click("WriteAllParam");
                Assert.True(WaitForBox(Written));
                Assert.Contains("ev params write kind=04 len=148", device.Log);

                SetText(h, "POLE", "");
                SetText(h, "KP_APR", "");
                SetText(h, "sub_ver", "");
                h.Click("ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "21"));
                Assert.True(FormHarness.WaitFor(() => Text(h, "sub_ver") == "r3.2"));
                Assert.Equal("45", Text(h, "KP_APR"));
            }
        }

        [Fact]
        public void DriveParametersReadAndWriteOnlyTheirGroup()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("button3");
                Assert.True(FormHarness.WaitFor(() => Text(h, "CANTIMEOUT") == "1000"));
                Assert.Equal("", Text(h, "I_BW"));

                SetText(h, "CANTIMEOUT", "250");
                h.Click("button4");
                Assert.True(WaitForBox(Written));
                Assert.Contains("ev params write kind=05 len=148", device.Log);

                SetText(h, "CANTIMEOUT", "");
                h.Click("button3");
                Assert.True(FormHarness.WaitFor(() => Text(h, "CANTIMEOUT") == "250"));
            }
        }

        [Fact]
        public void ControlSettingsReadAndStore()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("button8");
                Assert.True(FormHarness.WaitFor(() => Text(h, "KP_ASR") == "0.03"));
                Assert.Equal("12.5", Text(h, "PMAX_Value"));
                Assert.Equal("250 mR", Text(h, "MPPhaseResistance"));
                Assert.Equal("", Text(h, "V_BW"));

                SetText(h, "KP_ASR", "0.05");
                h.Click("button11");
                Assert.True(WaitForBox(Written));
                Assert.Contains("ev params write kind=06 len=148", device.Log);

                SetText(h, "KP_ASR", "");
                h.Click("button8");
                Assert.True(FormHarness.WaitFor(() => Text(h, "KP_ASR") == "0.05"));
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
                Assert.True(FormHarness.WaitFor(() => Text(h, "MPPhaseResistance") == "250 mR"));
                Assert.Equal("0.0055 Wb", Text(h, "MPFluxLinkage"));

                h.Click("MPreCalculateButton");
                Assert.True(FormHarness.WaitFor(() => Text(h, "MPPhaseResistance") == "262 mR"));
                Assert.Equal("0.00571 Wb", Text(h, "MPFluxLinkage"));
                Assert.Contains("ev params mp-recalc", device.Log);
            }
        }

        [Fact]
        public void OldLayoutIsReadAndWrittenTwentyBytesShorter()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --old-layout"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "14"));
                Assert.Equal("0.5", Text(h, "GREF_Value2"));
                Assert.True(h.Get<bool>("old_rwParamFlag"));

                SetText(h, "POLE", "16");
                h.Click("WriteAllParam");
                Assert.True(WaitForBox(Written));
                Assert.Contains("ev params write kind=04 len=128", device.Log);
                CloseBoxes();

                h.Click("button4");
                Assert.True(WaitForBox(Written));
                Assert.Contains("ev params write kind=05 len=128", device.Log);

                SetText(h, "POLE", "");
                h.Click("button3");
                Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "16"));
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
                Assert.True(WaitForBox("设备超时响应！"));
                Assert.False(h.Get<bool>("_ReadAllMPFlag"));
                Assert.Equal("", Text(h, "POLE"));
                CloseBoxes();

                h.Click("button8");
                Assert.True(WaitForBox("设备超时响应！"));
                Assert.Equal(2, device.Log.Split('\n').Count(line => line.Contains("ev params read")));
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
                Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "14"));

                SetText(h, "I_BW", "");
                h.Click("WriteAllParam");
                Assert.True(WaitForBox("参数不能为空！"));
                FormHarness.Pump(300);
                Assert.Single(BoxTexts());
                CloseBoxes();

                SetText(h, "POLE", "");
                h.Click("button4");
                Assert.True(WaitForBox("参数不能为空！"));
                FormHarness.Pump(300);
                Assert.Single(BoxTexts());

                FormHarness.Pump(1000);
                Assert.False(h.Get<bool>("_WriteAllMPFlag"));
                Assert.DoesNotContain("ev params write", device.Log);
            }
        }

        [Fact]
        public void ReadAnswerWithoutItsEndByteIsRejected()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --param-fault eof"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadAllParam");
                Assert.True(WaitForBox(ReceiveError));
                FormHarness.Pump(200);
                Assert.Equal("", Text(h, "POLE"));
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
                Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "14"));
                h.Click("button4");
                Assert.True(WaitForBox(ReceiveError));
                Assert.Contains("ev params write kind=05", device.Log);
                Assert.DoesNotContain(Written, BoxTexts());
            }
        }

        [Fact]
        public void ExportedFileImportsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "params_" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                using (DeviceStandIn device = new DeviceStandIn())
                using (FormHarness h = new FormHarness())
                {
                    h.OpenPort(device.Port);
                    h.Click("ReadAllParam");
                    Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "14"));

                    AnswerFileDialog(file);
                    h.Click("button6");
                    string[] lines = File.ReadAllLines(file);
                    Assert.Equal(37, lines.Length);
                    Assert.Equal("UV_Value: 12", lines[0]);
                    Assert.Contains("POLE: 14", lines);
                    Assert.Contains("Deta: 0.5", lines);

                    File.WriteAllLines(file, lines.Select(line => line == "KP_APR: 30" ? "KP_APR: 33" : line));
                    SetText(h, "POLE", "3");
                    AnswerFileDialog(file);
                    h.Click("button5");
                    Assert.True(FormHarness.WaitFor(() => Text(h, "POLE") == "14"));
                    Assert.Equal("33", Text(h, "KP_APR"));
                    Assert.Equal("0.5", Text(h, "GREF_Value2"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            CloseBoxes();
        }

        private static string Text(FormHarness h, string name)
        {
            return h.Get<Control>(name).Text;
        }

        private static void SetText(FormHarness h, string name, string text)
        {
            h.Get<Control>(name).Text = text;
        }

        // The program shows its prompts with MessageBox.Show on threads of their own; under Mono each
        // is a MessageBoxForm in Application.OpenForms.
        private static Form[] Boxes()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray();
                }
                catch (InvalidOperationException) when (attempt < 5)
                {
                    // a box opened or closed on its own thread meanwhile
                }
            }
        }

        private static string[] BoxTexts()
        {
            return Boxes().Select(f => (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).ToArray();
        }

        private static bool WaitForBox(string text)
        {
            return FormHarness.WaitFor(() => BoxTexts().Contains(text), 3000);
        }

        private static void CloseBoxes()
        {
            foreach (Form box in Boxes())
            {
                box.Invoke(new Action(box.Close));
            }
            FormHarness.Pump(100);
        }

        /// <summary>
        /// Fills in the next file dialog with the path and accepts it, from a timer that ticks in
        /// the dialog's own message loop (Mono's FileDialog).
        /// </summary>
        private static void AnswerFileDialog(string path)
        {
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form.GetType().GetField("owner", Any)?.GetValue(form) is FileDialog dialog)
                    {
                        timer.Dispose();
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }
    }
}
