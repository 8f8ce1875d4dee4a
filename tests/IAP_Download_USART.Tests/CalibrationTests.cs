using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScottPlot.WinForms;
using ZENDETRA;
using Xunit;

namespace IAP_Download_USART.Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// Frames is also how many samples _y1 holds after a full motor-side run, and the receive
        /// box must show more lines than that.
        /// </summary>
        private const int Frames = calibration_wave_panel.CompensationPoints * 2 * 2;     // points × npp × 2, the stand-in's npp 2

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MotorSideRunShowsTheResultPanelAndSavesTheTable(bool oldLayout)
        {
            // The --old-calib switch makes the device answer in the old layout. Each layout leaves
            // the UI in a different state.
            using (DeviceStandIn device = new DeviceStandIn(oldLayout ? "--quiet --baud 921600 --old-calib" : "--quiet --baud 921600"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<CheckBox>("buttonRX").Checked = true;
                h.Click("calibration");
                // The pole-pair count shown here matches the npp of 2 that Frames is built on.
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Contains("待校准电机极对数为：2")));
                MessageBoxes.CloseAll();
                Assert.True(FormHarness.WaitFor(() => h.Get<calibration_wave_panel>("calibrationWavePanel") != null, 8000));
                // _newCalFlag comes from what the board sent, so it must be the opposite of the
                // layout the device was told to use.
                Assert.Equal(!oldLayout, h.Get<bool>("_newCalFlag"));
                Assert.Equal(100, h.Get<textProgressBar>("calibrateProgressBar").Value);
                Assert.Equal(Frames, h.Get<List<float>>("_y1").Count);
                h.Get<CheckBox>("buttonRX").Checked = false;
                Assert.True(FormHarness.WaitFor(() => h.Get<RichTextBox>("textBox_receive").Lines.Length > Frames));
                calibration_wave_panel panel = h.Get<calibration_wave_panel>("calibrationWavePanel");
                Assert.True(panel.Visible);
                if (oldLayout)
                {
                    // Only the old layout offers the single save button. Clicking it sends the
                    // table, and the device checks its CRC.
                    panel.Controls.OfType<Button>().Single().PerformClick();
                    Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev calib table crc=ok")));
                }
                else
                {
                    // In the new layout the board supplies the 256-value table itself, so there is
                    // nothing to save.
                    Assert.Equal(256, h.Get<float[]>("_array").Length);
                    Assert.Empty(panel.Controls.OfType<Button>());
                }
                panel.Close();
                MessageBoxes.CloseAll();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OutputShaftRunSendsTheHallTableOrTakesTheBoardsTable(bool oldLayout)
        {
            using (DeviceStandIn device = new DeviceStandIn(oldLayout ? "--quiet --baud 921600 --old-calib" : "--quiet --baud 921600"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<CheckBox>("TButCaliSe").Checked = true;
                Assert.Equal("输出轴编码器", h.Get<Label>("label101").Text);
                h.Click("calibration");
                FormsPlot chart = h.Get<FormsPlot>("FormszGraph1WavePlot");
                if (oldLayout)
                {
                    Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev calib hall-table crc=ok"), 10000));
                    Assert.Equal(10, chart.Plot.GetPlottables().Count());   // five series, each added twice
                    Assert.True(FormHarness.WaitFor(() => h.Get<textProgressBar>("calibrateProgressBar").Value == 100));
                    // The old output-shaft run sends its hall table straight to the board and
                    // opens no result panel.
                    Assert.Null(h.Get<calibration_wave_panel>("calibrationWavePanel"));
                }
                else
                {
                    Assert.True(FormHarness.WaitFor(() => h.Get<calibration_wave_panel>("calibrationWavePanel") != null, 8000));
                    Assert.Equal(8, chart.Plot.GetPlottables().Count());    // no err series in this layout
                    Assert.Equal(256, h.Get<float[]>("_array").Length);
                    h.Get<calibration_wave_panel>("calibrationWavePanel").Close();
                }
                Assert.Equal(!oldLayout, h.Get<bool>("_newCalFlag"));
                MessageBoxes.CloseAll();
            }
        }

        [Fact]
        public void ASilentBoardIsReported()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --silent-calib"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<CheckBox>("TButCaliSe").Checked = true;
                h.Click("calibration");
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Contains("设备无应答，请重新校准！！")));
                // After an unanswered request the output-shaft run must not be left marked as
                // running.
                Assert.False(h.Get<bool>("_calibrateOutFlag"));
                MessageBoxes.CloseAll();
            }
        }

        /// <summary>
        /// A compensation table that does not arrive whole within the wait is reported and not
        /// loaded, even when its first byte is a table's.
        /// </summary>
        [Fact]
        public void AnIncompleteTableIsReportedAndNotLoaded()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // Setting the wait flag directly makes the program read the following bytes as a
                // compensation table.
                h.Set("_waitCompDataFlag", true);
                FIFO comRx = h.Get<FIFO>("comRxFIFO");
                // Only the first byte is a table's start byte. The other 99 are zero, far short of
                // a whole table.
                byte[] part = new byte[100];
                part[0] = protocol_table.SOF_JS;
                lock (comRx)
                {
                    comRx.WriteBuffer(part, 0, part.Length);
                }
                Assert.True(MessageBoxes.WaitFor("补偿数据接收失败！！", 8000));
                // The extra pumping gives a second report time to appear. The next line proves
                // that only one was shown.
                FormHarness.Pump(300);
                Assert.Equal(new[] { "补偿数据接收失败！！" }, MessageBoxes.Texts());
                Assert.False(h.Get<bool>("calibrateDataReady"));
                Assert.Null(h.Get<calibration_wave_panel>("calibrationWavePanel"));
                MessageBoxes.CloseAll();
            }
        }

        [Fact]
        public void ACorruptedFrameStopsTheRun()
        {
            using (DeviceStandIn device = new DeviceStandIn("--quiet --old-calib --corrupt-calib 300"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<CheckBox>("buttonRX").Checked = true;
                h.Click("calibration");
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Contains("数据传输失败！"), 8000));
                Assert.False(h.Get<bool>("_calibrateFlag"));
                // The frames before the corrupted one are counted and the corrupted one is not, so
                // the count stops at 300.
                Assert.Equal(300, h.Get<int>("calibrate_count"));
                Assert.Null(h.Get<calibration_wave_panel>("calibrationWavePanel"));
                MessageBoxes.CloseAll();
            }
        }

        /// <summary>
        /// A frame is taken only with the right start byte; an old-layout frame also needs its CRC
        /// and the next count. Anything else ends the run.
        /// </summary>
        [Theory]
        [InlineData(false, "sof")]
        [InlineData(false, "crc")]
        [InlineData(false, "count")]
        [InlineData(true, "sof")]
        public void InputFramesAreTakenByStartByteCrcAndCount(bool newLayout, string fault)
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                FIFO fifo = h.Get<FIFO>("calibrationFIFO");
                // Starting from an empty FIFO with hand-set state means only the frames written
                // below are parsed.
                fifo.Clear();
                h.Set("npp", 1);
                h.Set("calibrate_count", 0);
                h.Set("_newCalFlag", newLayout);
                h.Set("_calibrateFlag", true);
                // The good old-layout frame carries count 0, which matches calibrate_count, so it
                // must be taken and raise the count to 1.
                byte[] good = newLayout ? Frame(0xFF, 0.1f, 0.2f) : OldFrame(0xFF, 0.1f, 0.2f, 0.1f, 100, 0, false);
                fifo.WriteBuffer(good, 0, good.Length);
                Assert.True(FormHarness.WaitFor(() => h.Get<int>("calibrate_count") == 1));
                // Each fault breaks exactly one rule: start byte 0xFE instead of 0xFF, count 2
                // where 1 is next, or a CRC with one bit flipped.
                byte[] bad = newLayout ? Frame(0x00, 0.1f, 0.2f)
                    : OldFrame(fault == "sof" ? (byte)0xFE : (byte)0xFF, 0.2f, 0.3f, 0.1f, 200, fault == "count" ? 2 : 1, fault == "crc");
                fifo.WriteBuffer(bad, 0, bad.Length);
                Assert.True(FormHarness.WaitFor(() => MessageBoxes.Texts().Contains("数据传输失败！")));
                Assert.False(h.Get<bool>("_calibrateFlag"));
                // The rejected frame must not be counted.
                Assert.Equal(1, h.Get<int>("calibrate_count"));
                MessageBoxes.CloseAll();
            }
        }

        /// <summary>
        /// "Ul": a 0x68 right after the first new-layout frame means the new layout. "Uc": the
        /// identification data (0x65) after the pole pairs means the new layout, a frame the old.
        /// </summary>
        [Theory]
        [InlineData(true, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        [InlineData(false, false)]
        public void TheLayoutIsToldFromTheFirstBytes(bool outputShaft, bool newLayout)
        {
            // With --silent-calib the device stays quiet, so the only reply the program sees is
            // the bytes this test writes.
            using (DeviceStandIn device = new DeviceStandIn("--quiet --silent-calib"))
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                // The flag starts out wrong so that the assertion below proves the detection set
                // it.
                h.Set("_newCalFlag", !newLayout);
                h.Get<CheckBox>("TButCaliSe").Checked = outputShaft;
                h.Click("calibration");
                List<byte> reply = new List<byte>();
                if (outputShaft && newLayout)
                {
                    reply.AddRange(OutFrame(1.0f));
                    reply.AddRange(OutFrame(1.1f));
                }
                else if (outputShaft)
                {
                    // Byte 13, where a second new-layout frame would begin, is 0x34, the low byte
                    // of 2100 (0x0834), not 0x68.
                    reply.AddRange(OldFrame(0x68, 1.0f, 1.0f, 0f, 2100, 2000, false));
                }
                else
                {
                    reply.AddRange(new byte[] { 0x63, 2, 0, 0, 0, 0x55 });
                    // Padded with 12 zero bytes, the new-layout reply is 21 bytes like an old
                    // frame, so only the start byte can tell the layouts apart.
                    reply.AddRange(newLayout ? Frame(0x65, 0.26f, 0.0001f).Concat(new byte[12]) : OldFrame(0xFF, 0f, 0.3f, 0.3f, 800, 0, false));
                }
                FIFO comRx = h.Get<FIFO>("comRxFIFO");
                // The program reads comRxFIFO on its own thread, so writes are made under the same
                // lock.
                lock (comRx)
                {
                    comRx.WriteBuffer(reply.ToArray(), 0, reply.Count);
                }
                Assert.True(FormHarness.WaitFor(() => h.Get<bool>(outputShaft ? "_calibrateOutFlag" : "_calibrateFlag")));
                Assert.Equal(newLayout, h.Get<bool>("_newCalFlag"));
                MessageBoxes.CloseAll();
            }
        }

        /// <summary>
        /// The old output-shaft run's hall table: an error of +3.4 counts from the second sample on
        /// puts samples 1 and 2 below slot 0, where they wrap one revolution (4096 counts) to the
        /// top of the table; an error that jumps by 2π where the reading wrapped is unwrapped
        /// first. The table goes to the board.
        /// </summary>
        [Fact]
        public void TheHallTableWrapsAroundAndReachesTheBoard()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Get<System.IO.Ports.SerialPort>("serialPort").Write("\u001bs");      // the board's command mode
                FIFO fifo = h.Get<FIFO>("calibrationFIFO");
                fifo.Clear();
                h.Set("calibrate_count", 0);
                h.Set("_newCalFlag", false);
                h.Set("_calibrateOutFlag", true);
                // One count is 2π/4096, about 0.001534 rad.
                const float step = (float)(2 * Math.PI / 4096);
                List<byte> frames = new List<byte>(OldFrame(74, 0, 0, 0, 2, 1, false));
                for (int k = 0; k < 4096; k++)
                {
                    // Sample 2000 carries an extra 2π jump. The unwrap must remove it, or that
                    // sample would land far from slot 1997.
                    float err = 0.1f + (k >= 1 ? 3.4f * step : 0) + (k == 2000 ? (float)(2 * Math.PI) : 0);
                    // The feedback runs from −π through one full revolution, advancing one count
                    // per sample.
                    float fbk = (float)-Math.PI + k * step;
                    frames.AddRange(OldFrame(0x69, fbk, fbk, err, 2000, 2000, false));
                }
                frames.AddRange(OldFrame(90, 0, 0, 0, 0, 0, false));
                fifo.WriteBuffer(frames.ToArray(), 0, frames.Count);
                Assert.True(FormHarness.WaitFor(() => device.Log.Contains("ev calib hall-table crc=ok"), 8000));
                ushort[] lut = h.Get<ushort[]>("_hallLut");
                // Samples 1 and 2, shifted down 3.4 counts to −2.4 and −1.4, wrap to the top of
                // the table.
                Assert.Equal(new ushort[] { 4095, 1, 2 }, lut.Skip(4093).ToArray());
                // Sample 4 minus 3.4 counts is 0.6, which lands in slot 1.
                Assert.Equal(4, lut[1]);
                // Sample 2000 minus 3.4 is 1996.6, which lands in slot 1997. This shows the 2π
                // jump was unwrapped.
                Assert.Equal(2000, lut[1997]);
                MessageBoxes.CloseAll();
            }
        }

        private static byte[] Frame(byte sof, float refer, float real)
        {
            // Nine bytes: the start byte, then two floats in the machine's byte order
            // (little-endian on Windows).
            return new[] { sof }.Concat(BitConverter.GetBytes(refer)).Concat(BitConverter.GetBytes(real)).ToArray();
        }

        private static byte[] OutFrame(float refer)
        {
            // Thirteen bytes: a 0x68 frame followed by two ushorts of 2000.
            return Frame(0x68, refer, refer).Concat(BitConverter.GetBytes((ushort)2000)).Concat(BitConverter.GetBytes((ushort)2000)).ToArray();
        }

        /// <summary>
        /// 21 bytes: sof, three floats, two ushorts (raw and count, or the two hall values), CRC32.
        /// </summary>
        private static byte[] OldFrame(byte sof, float a, float b, float c, int u1, int u2, bool badCrc)
        {
            byte[] body = Frame(sof, a, b).Concat(BitConverter.GetBytes(c))
                .Concat(BitConverter.GetBytes((ushort)u1)).Concat(BitConverter.GetBytes((ushort)u2)).ToArray();
            // XOR with 1 flips only the lowest CRC bit, so the body stays valid and only the check
            // fails.
            uint sum = crc.GetCRC32(body, body.Length) ^ (badCrc ? 1u : 0u);
            return body.Concat(BitConverter.GetBytes(sum)).ToArray();
        }
    }
}
