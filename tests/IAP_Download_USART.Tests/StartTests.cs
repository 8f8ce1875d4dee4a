/*
 * Checks that the main window starts visible, with at least six tabs including tabPage11, and with
 * non-empty update and contact texts.
 */
using System.Windows.Forms;
using Xunit;

namespace IAP_Download_USART.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithItsTabsAndAboutTexts()
        {
            using (FormHarness h = new FormHarness())
            {
                TabControl tabs = h.Get<TabControl>("tabControl1");
                Assert.True(h.Form.Visible);
                Assert.True(tabs.TabPages.Count >= 6);
                Assert.True(tabs.TabPages.Contains(h.Get<TabPage>("tabPage11")));
                Assert.NotEqual("", h.Get<RichTextBox>("textBox_UpdataInfo").Text);
                Assert.NotEqual("", h.Get<RichTextBox>("textBox_contactInfo").Text);
            }
        }
    }
}
