/*
 * Runs firmware upgrades and a version read against a fresh simulator through the form's own click
 * handlers. The upgrade tests write a random image, send it, and wait until the form's download
 * flag and firmware timer have both cleared. They then compare the progress bar and the file the
 * simulator wrote with the file that was sent. The simulator log shows which frames it received,
 * refused and accepted.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    public class FirmwareTests
    {
        /// <summary>
        /// A firmware file of 3.5 frames (1024-byte blocks) with varied bytes.
        /// </summary>
        private static string MakeFirmwareFile()
        {
            // 3*1024+512 = 3584 bytes. With 1024-byte frames this is three full frames and a half
            // one, four in all, which is why Upgrade expects a progress maximum of 4.
            byte[] image = new byte[3 * 1024 + 512];
            // A fixed seed gives the same bytes on every run.
            new Random(7).NextBytes(image);
            string path = Path.Combine(Path.GetTempPath(), "fw_test_" + Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(path, image);
            return path;
        }

        private static void Upgrade(FormHarness h, DeviceStandIn device, string file, string received)
        {
            h.OpenPort(device.Port);
            h.Call("LoadFirmwareFile", file);
            Assert.Equal("所选固件型号：" + Path.GetFileName(file), h.Get<Label>("versionSelect").Text);
            h.Click("buttonDownload");
            // Completion means _downloadmode is false and firmwareTimer is stopped. WaitFor gives
            // up after its default five seconds and returns false.
            Assert.True(FormHarness.WaitFor(() => !h.Get<bool>("_downloadmode") && !h.Get<Timer>("firmwareTimer").Enabled));
            ProgressBar bar = h.Get<ProgressBar>("APPUpdateProgressBar");
            Assert.Equal(bar.Maximum, bar.Value);
            Assert.Equal(4, bar.Maximum);
            // The simulator writes the bytes it accepted to the --fw-out path, so this is a
            // byte-for-byte check of the whole transfer.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(received));
        }

        [Fact]
        public void UpgradeSendsTheChosenFileFrameByFrameToTheEnd()
        {
            string file = MakeFirmwareFile();
            string received = file + ".received";
            try
            {
                using (DeviceStandIn device = new DeviceStandIn("--quiet --fw-out " + received))
                using (FormHarness h = new FormHarness())
                {
                    Upgrade(h, device, file, received);
                    // 3584 is the image size from MakeFirmwareFile.
                    Assert.Contains("ev fw complete 3584 bytes", device.Log);
                    Assert.DoesNotContain("error", device.Log);
                }
            }
            finally
            {
                File.Delete(file);
                File.Delete(received);
            }
        }

        [Fact]
        public void AFrameTheDeviceRefusesIsSentAgainAndTheUpgradeCompletes()
        {
            string file = MakeFirmwareFile();
            string received = file + ".received";
            try
            {
                // --fw-error-once 2 has the simulator refuse frame 2 once. The two log checks
                // below confirm that refusal and the accepted retry of the same frame.
                using (DeviceStandIn device = new DeviceStandIn("--quiet --fw-error-once 2 --fw-out " + received))
                using (FormHarness h = new FormHarness())
                {
                    Upgrade(h, device, file, received);
                    Assert.Contains("ev fw frame 2/4 len=1024 error asked once", device.Log);
                    Assert.Contains("ev fw frame 2/4 len=1024 ok", device.Log);
                    // The retry also shows up in the form's receive box, which may fill in after
                    // the upgrade has finished, hence the wait.
                    Assert.True(FormHarness.WaitFor(() => h.Get<RichTextBox>("textBox_receive").Text.Contains("resendFrame")));
                }
            }
            finally
            {
                File.Delete(file);
                File.Delete(received);
            }
        }

        [Fact]
        public void ReadVersionShowsTheBootloaderAndApplicationVersions()
        {
            using (DeviceStandIn device = new DeviceStandIn())
            using (FormHarness h = new FormHarness())
            {
                h.OpenPort(device.Port);
                h.Click("ReadVesion");
                // The version labels are filled in from the device's reply, so the test pumps
                // messages until the APP label changes.
                Assert.True(FormHarness.WaitFor(() => h.Get<Label>("APPVersion").Text == "APP 版本：1.6.8.5"));
                Assert.Equal("Bootloader 版本：1.0.2.0", h.Get<Label>("BootloaderVersion").Text);
                Assert.Equal(0x01000200u, h.Get<uint>("BootloaderVer"));
                // After the reply is handled, the read-version flag must be clear again.
                Assert.False(h.Get<bool>("_readversion"));
            }
        }
    }
}
