/*
 * Tests the form's features that need no serial device, reaching its private fields through
 * FormHarness. The parse test types frames into the parse tab and checks labels, colours and
 * pictures. The KP test seeds the parameter struct by reflection and reads the modal dialog from a
 * timer. The language test reads the language handler's source file to learn what each named text
 * should be in each branch, then toggles lan_TB and compares. The about test puts a fake xdg-open
 * first in PATH and records the URLs the three links open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FENDEFEN_USART.promptForm;
using Xunit;

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// The parts that need no device: the parse tab, the KP suggestion, the language switch and
    /// the about page.
    /// </summary>
    public class MiscTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Five levels up from the test binary folder, as in DeviceStandIn, so the language
        /// handler's source file can be read.
        /// </summary>
        private static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        [Fact]
        public void ParseTabDecodesATypedFeedbackFrame()
        {
            using (FormHarness h = new FormHarness())
            {
                h.Get<TabControl>("tabControl1").SelectedTab = h.Get<TabPage>("tabPage5");
                // The parse uses these maxima. With them, the frame below is expected to give P, V
                // and T within 0.01 of zero.
                h.Get<TextBox>("tB_PMAX").Text = "12.5";
                h.Get<TextBox>("tB_VMAX").Text = "30";
                h.Get<TextBox>("tB_TMAX").Text = "10";
                TextBox frame = h.Get<TextBox>("canDataTextBox");
                Button parse = h.Get<Button>("button1");
                Label state = h.Get<Label>("lab_MotorState");
                PictureBox image = h.Get<PictureBox>("pB_StateIMG");

                frame.Text = "18 7F FF 7F F7 FF 1E 1F";
                // PerformClick runs the click handler at once on this thread, so the labels can be
                // checked right after it.
                parse.PerformClick();
                foreach (string name in new[] { "lab_P", "lab_V", "lab_T" })
                {
                    Assert.True(Math.Abs(float.Parse(h.Get<Label>(name).Text)) < 0.01, name + " = " + h.Get<Label>(name).Text);
                }
                Assert.Equal("30", h.Get<Label>("lab_DriverTemp").Text);
                Assert.Equal("31", h.Get<Label>("lab_MT").Text);
                Assert.Equal("电机已使能", state.Text);
                Assert.Equal(Color.Green, state.ForeColor);
                // Assert.Same checks reference identity with the object the resources property
                // returns.
                Assert.Same(Picture("normal"), image.Image);

                // Only the first byte differs from the frame above. That alone turns the state
                // label red and switches to the error picture.
                frame.Text = "88 7F FF 7F F7 FF 1E 1F";
                parse.PerformClick();
                Assert.Equal("电机供电超压", state.Text);
                Assert.Equal(Color.Red, state.ForeColor);
                Assert.Same(Picture("error"), image.Image);

                // Five bytes: the program's input message, and nothing changes.
                string[] before = ParseLabels(h);
                // A five-byte frame is too short to parse.
                frame.Text = "18 00 00 00 00";
                // The handler shows a message box on this thread, which would block. Answering
                // closes the box and returns its text, and exactly one prompt is expected.
                Assert.Equal(new[] { "数据输入有误，无法进行转换！" }, MessageBoxes.Answering(parse.PerformClick));
                // ParseLabels joins each text with its colour, so this proves that neither
                // changed.
                Assert.Equal(before, ParseLabels(h));
                Assert.Same(Picture("error"), image.Image);
            }
        }

        [Fact]
        public void KpButtonShowsInPositionModeAndItsDialogListsGainsNear70Degrees()
        {
            using (FormHarness h = new FormHarness())
            {
                h.Get<TabControl>("tabControl1").SelectedTab = h.Get<TabPage>("tabPage2");
                Control kp = h.Get<Control>("TF_PM_KP");
                Assert.False(kp.Visible);

                // What a parameter read leaves in _esc_inf_t, shown by WriteParamsToTextBoxes.
                SetParams(h, 1);
                // With cmode 1 the boxes fill in, but CtrMode stays at index 0 and the KP button
                // stays hidden.
                Assert.True(FormHarness.WaitFor(() => h.Get<TextBox>("GREF_Value2").Text == "10"));
                Assert.Equal(0, h.Get<ComboBox>("CtrMode").SelectedIndex);
                Assert.False(kp.Visible);
                SetParams(h, 2);
                // cmode 2 is the mode in which the KP button appears.
                Assert.True(FormHarness.WaitFor(() => kp.Visible));
                Assert.Equal("10", h.Get<TextBox>("GREF_Value2").Text);
                Assert.Equal("14", h.Get<TextBox>("POLE").Text);
                Assert.Equal("1000", h.Get<TextBox>("I_BW").Text);
                Assert.Equal("0.0001 kg*m2", h.Get<TextBox>("MPInertia").Text);

                // The dialog is modal: a timer running inside its message loop reads it and presses OK.
                string shown = null;
                // The click below opens the dialog modally and does not return until it closes.
                // This timer ticks inside the dialog's message loop, reads its single TextBox and
                // presses its single Button.
                Timer closer = new Timer { Interval = 100 };
                closer.Tick += (s, e) =>
                {
                    TF_MP dialog = Application.OpenForms.OfType<TF_MP>().FirstOrDefault();
                    // Early ticks, before the dialog exists or is shown, do nothing and wait for
                    // the next tick.
                    if (dialog == null || !dialog.Visible) return;
                    closer.Stop();
                    shown = dialog.Controls.OfType<TextBox>().Single().Text;
                    dialog.Controls.OfType<Button>().Single().PerformClick();
                };
                closer.Start();
                ((Button)kp).PerformClick();
                // The timer is disposed only after the modal click returns. If it never fired,
                // shown stays null and the next assert fails.
                closer.Dispose();

                Assert.NotNull(shown);
                // Pressing the dialog's button must have closed it.
                Assert.Empty(Application.OpenForms.OfType<TF_MP>());
                Assert.StartsWith("位置模式下，推荐使用KP范围如下：", shown);
                // Each match is one suggested pair. Every PM must lie within 0.1 of 70.
                MatchCollection gains = Regex.Matches(shown, @"KP = ([\d.]+)  PM = ([\d.]+)");
                Assert.NotEmpty(gains);
                foreach (Match gain in gains)
                {
                    Assert.True(Math.Abs(double.Parse(gain.Groups[2].Value) - 70) < 0.1, gain.Value);
                }
            }
        }

        [Fact]
        public void LanguageSwitchChangesEveryNamedTextAndBack()
        {
            Branch english, chinese;
            ReadLanguageHandler(out english, out chinese);
            // More than 100 names guards against a source read that found almost nothing, such as
            // when the branch markers moved.
            Assert.True(english.Texts.Count > 100);
            // Both branches must set the same names, so each name can be checked in both
            // languages.
            Assert.Equal(english.Texts.Keys.OrderBy(k => k), chinese.Texts.Keys.OrderBy(k => k));

            using (FormHarness h = new FormHarness())
            {
                CheckBox lan = h.Get<CheckBox>("lan_TB");
                CheckBox encoder = h.Get<CheckBox>("TButCaliSe");
                Label label101 = h.Get<Label>("label101");
                // Every control's text keyed by its place in the tree, compared after switching
                // back.
                Dictionary<string, string> start = AllTexts(h.Form);
                Assert.Equal("电机侧编码器", label101.Text);

                // Setting Checked raises CheckedChanged at once, so the handler has run before the
                // next line.
                lan.Checked = true;
                Assert.True(h.Get<bool>("Language_switch"));
                foreach (KeyValuePair<string, string> named in english.Texts)
                {
                    // Each named text must really differ between the two languages.
                    Assert.NotEqual(chinese.Texts[named.Key], named.Value);
                    Assert.True(named.Value == Read(h.Form, named.Key), named.Key + " = " + Read(h.Form, named.Key));
                }
                // The control-mode items are rebuilt in the order the branch adds them.
                Assert.Equal(english.Items, h.Get<ComboBox>("CtrMode").Items.Cast<string>());
                Assert.Equal("primary encoder", label101.Text);

                lan.Checked = false;
                Assert.False(h.Get<bool>("Language_switch"));
                foreach (KeyValuePair<string, string> named in chinese.Texts)
                {
                    Assert.True(named.Value == Read(h.Form, named.Key), named.Key + " = " + Read(h.Form, named.Key));
                }
                Assert.Equal(chinese.Items, h.Get<ComboBox>("CtrMode").Items.Cast<string>());
                Dictionary<string, string> back = AllTexts(h.Form);
                // The round trip covers every control's text, not only the named ones.
                foreach (KeyValuePair<string, string> text in start)
                {
                    Assert.True(text.Value == back[text.Key], text.Key + ": " + text.Value + " -> " + back[text.Key]);
                }

                // label101 names the encoder TButCaliSe selects, in either language.
                encoder.Checked = true;
                // With TButCaliSe checked, label101 names the other encoder and keeps doing so
                // across both language switches.
                Assert.Equal("输出轴编码器", label101.Text);
                lan.Checked = true;
                Assert.Equal("secondary encoder", label101.Text);
                lan.Checked = false;
                Assert.Equal("输出轴编码器", label101.Text);
            }
        }

        [Fact]
        public void AboutPageFollowsTheLanguageAndLinksGoToTheSystemOpener()
        {
            string dir = Path.Combine(Path.GetTempPath(), "misc_opener_" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            string log = Path.Combine(dir, "opened.txt");
            File.Delete(log);
            string opener = Path.Combine(dir, "xdg-open");
            // The fake opener appends its first argument to the log, one line for each opened
            // link.
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> '" + log + "'\n");
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + opener + "\"") { UseShellExecute = false }).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending the directory makes this script the xdg-open that gets found. The finally
            // block puts the old PATH back.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                using (FormHarness h = new FormHarness())
                {
                    RichTextBox notes = h.Get<RichTextBox>("textBox_UpdataInfo");
                    RichTextBox contact = h.Get<RichTextBox>("textBox_contactInfo");
                    Assert.StartsWith("版本 1.6.8.5 更新内容", notes.Text);
                    Assert.StartsWith("电话", contact.Text);
                    h.Get<CheckBox>("lan_TB").Checked = true;
                    Assert.StartsWith("Version 1.6.8.5 Update Content", notes.Text);
                    Assert.StartsWith("Phone", contact.Text);
                    h.Get<CheckBox>("lan_TB").Checked = false;
                    Assert.StartsWith("版本 1.6.8.5 更新内容", notes.Text);
                    Assert.StartsWith("电话", contact.Text);

                    foreach (string name in new[] { "webSiteLink", "forumLink", "StoreLink" })
                    {
                        LinkLabel link = h.Get<LinkLabel>(name);
                        // OnLinkClicked is protected, so it is invoked by reflection with the
                        // first link, as a user's click would be.
                        typeof(LinkLabel).GetMethod("OnLinkClicked", Any).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    }
                    string[] expected = { "https://www.vendor.example/", "http://forum.vendor.example/", "https://shop.vendor.example/" };
                    // The links open in separate processes, so the test waits until all three
                    // lines are there.
                    Assert.True(FormHarness.WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Length == 3));
                    // Both sides are sorted because the processes may write in any order.
                    Assert.Equal(expected.OrderBy(u => u), File.ReadAllLines(log).OrderBy(u => u));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        private static object Picture(string name)
        {
            // Fetches a static resource property by name from the form's assembly.
            return typeof(Form1).Assembly.GetType("ZENDETRA.Properties.Resources").GetProperty(name, Any).GetValue(null);
        }

        private static string[] ParseLabels(FormHarness h)
        {
            // Joining text and ForeColor means a change of colour alone also makes two snapshots
            // differ.
            return new[] { "lab_P", "lab_V", "lab_T", "lab_MT", "lab_DriverTemp", "lab_MotorState" }
                .Select(n => h.Get<Label>(n).Text + "|" + h.Get<Label>(n).ForeColor).ToArray();
        }

        /// <summary>
        /// Pole pairs 14, flux 0.005, current bandwidth 1000, inertia 0.0001, GREF2 10, in control mode cmode.
        /// </summary>
        private static void SetParams(FormHarness h, uint cmode)
        {
            // The fields are set on the object GetValue returned, and that object is stored back
            // into the form at the end. This also works for a struct-typed field, whose GetValue
            // yields a boxed copy that must be written back.
            FieldInfo field = typeof(Form1).GetField("_esc_inf_t", Any);
            object esc = field.GetValue(h.Form);
            Type type = esc.GetType();
            type.GetField("cmode").SetValue(esc, cmode);
            type.GetField("POLE").SetValue(esc, 14u);
            type.GetField("Flux").SetValue(esc, 0.005f);
            type.GetField("I_BW").SetValue(esc, 1000f);
            type.GetField("Inertia").SetValue(esc, 0.0001f);
            type.GetField("GREF2").SetValue(esc, 10f);
            field.SetValue(h.Form, esc);
            // WriteParamsToTextBoxes reads _esc_inf_t, so it must run after the write-back.
            h.Call("WriteParamsToTextBoxes");
        }

        /// <summary>
        /// One language branch: the last value set for each name, and the control-mode items in
        /// order.
        /// </summary>
        private sealed class Branch
        {
            public readonly Dictionary<string, string> Texts = new Dictionary<string, string>();
            public readonly List<string> Items = new List<string>();
        }

        /// <summary>
        /// The texts lan_TB_CheckedChanged names, as its two branches in
        /// Form1.UnitsParseLanguageAndCanRead.cs set them (the last assignment of a name wins), and the
        /// control-mode items each branch adds.
        /// </summary>
        private static void ReadLanguageHandler(out Branch english, out Branch chinese)
        {
            string[] lines = File.ReadAllLines(Path.Combine(Repo, "src/IAP_Download_USART/Form1.UnitsParseLanguageAndCanRead.cs"));
            // Finds the handler's first line.
            int start = Array.FindIndex(lines, l => l.Contains("void lan_TB_CheckedChanged("));
            // The else line must match exactly, with its twelve spaces of indentation. If it is
            // not found, FindIndex returns -1 and the next search throws.
            int split = Array.FindIndex(lines, start, l => l == "            else {");
            // The ShowUpdateInfo call marks the end of the else branch.
            int end = Array.FindIndex(lines, split, l => l.Contains("ShowUpdateInfo();"));
            // English is the branch from the method start to the else, Chinese the branch from the
            // else to ShowUpdateInfo.
            english = ReadBranch(lines, start, split);
            chinese = ReadBranch(lines, split, end);
        }

        private static Branch ReadBranch(string[] lines, int from, int to)
        {
            Branch branch = new Branch();
            for (int i = from; i < to; i++)
            {
                // Matches assignments such as groupBox1.Text = "x"; the target may hold word
                // characters, dots and brackets. A later assignment to the same name overwrites
                // the earlier one.
                Match set = Regex.Match(lines[i], "^\\s*([\\w.\\[\\]]+) = \"(.*)\";");
                if (set.Success) branch.Texts[set.Groups[1].Value] = set.Groups[2].Value;
                // Items are kept in source order for the comparison with CtrMode.Items.
                Match item = Regex.Match(lines[i], "CtrMode\\.Items\\.Add\\(\"(.*)\"\\);");
                if (item.Success) branch.Items.Add(item.Groups[1].Value);
            }
            return branch;
        }

        /// <summary>
        /// Reads a named text such as "Text", "groupBox1.Text", "buttonRX.TextOff" or
        /// "tabControl1.TabPages[0].Text" from the form.
        /// </summary>
        private static string Read(Form1 form, string target)
        {
            // Example: "tabControl1.TabPages[0].Text" splits into three parts. tabControl1 is read
            // as a Form1 field, TabPages as a public property, then its int indexer with 0, then
            // Text.
            string[] parts = target.Split('.');
            object value = form;
            for (int i = 0; i < parts.Length; i++)
            {
                Match part = Regex.Match(parts[i], @"^(\w+)(?:\[(\d+)\])?$");
                string name = part.Groups[1].Value;
                // Only the first part of a dotted name is a field, so a lone "Text" reads the
                // form's own public Text property.
                value = i == 0 && parts.Length > 1
                    ? typeof(Form1).GetField(name, Any).GetValue(value)
                    : value.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public).GetValue(value);
                if (part.Groups[2].Success)
                {
                    // A bracketed index is applied through the collection's Item(int) indexer.
                    value = value.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(value, new object[] { int.Parse(part.Groups[2].Value) });
                }
            }
            // The cast fails if the final value is not a string.
            return (string)value;
        }

        /// <summary>
        /// The Text of every control on the form, keyed by its place in the control tree.
        /// </summary>
        private static Dictionary<string, string> AllTexts(Control root)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            // The root's key is just its name, and each child's key extends its parent's key.
            Collect(root, root.Name, texts);
            return texts;
        }

        private static void Collect(Control control, string key, Dictionary<string, string> texts)
        {
            texts[key] = control.Text;
            for (int i = 0; i < control.Controls.Count; i++)
            {
                Control child = control.Controls[i];
                // The key adds "/index:name" at each level, for example root/0:a/2:b, so unnamed
                // children or children with the same name still get distinct keys.
                Collect(child, key + "/" + i + ":" + child.Name, texts);
            }
        }
    }
}
