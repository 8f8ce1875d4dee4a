using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IAP_Download_USART;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// Starts Form1 the way Program.Main does and reaches its private members for the tests.
    /// </summary>
    internal sealed class FormHarness : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public Form1 Form { get; }

        public FormHarness()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form = new Form1();
            Form.Show();
            Pump(200);
        }

        public T Get<T>(string name)
        {
            FieldInfo field = typeof(Form1).GetField(name, Any);
            return (T)field.GetValue(Form);
        }

        public void Set(string name, object value)
        {
            typeof(Form1).GetField(name, Any).SetValue(Form, value);
        }

        public object Call(string name, params object[] args)
        {
            foreach (MethodInfo method in typeof(Form1).GetMethods(Any))
            {
                if (method.Name == name && method.GetParameters().Length == args.Length)
                {
                    return method.Invoke(method.IsStatic ? null : Form, args);
                }
            }
            throw new MissingMethodException(name);
        }

        public string Text(string controlName)
        {
            return Get<Control>(controlName).Text;
        }

        public void SetText(string controlName, string text)
        {
            Get<Control>(controlName).Text = text;
        }

        public void Click(string controlName)
        {
            Call(controlName + "_Click", Form, EventArgs.Empty);
        }

        /// <summary>
        /// Chooses the port and opens it through the serial page's own button.
        /// </summary>
        public void OpenPort(string port)
        {
            Get<ComboBox>("comboBoxPort").Text = port;
            Click("buttonOpenPort");
            Assert.True(Get<System.IO.Ports.SerialPort>("serialPort").IsOpen);
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Pumps messages until the condition holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                if (condition()) return true;
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return condition();
        }

        public void Dispose()
        {
            MessageBoxes.CloseAll();
            System.IO.Ports.SerialPort port = Get<System.IO.Ports.SerialPort>("serialPort");
            if (port.IsOpen) Click("buttonOpenPort");
            Form.Close();
            Form.Dispose();
            Pump(50);
        }
    }

    /// <summary>
    /// The program's prompts: MessageBox.Show on threads of their own (under Mono each is a
    /// MessageBoxForm in Application.OpenForms) and ShowMsg's plain Form boxes.
    /// </summary>
    internal static class MessageBoxes
    {
        public static Form[] Open()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" || f.GetType() == typeof(Form)).ToArray();
                }
                catch (InvalidOperationException) when (attempt < 5)
                {
                    // a box opened or closed on its own thread meanwhile
                }
            }
        }

        public static string TextOf(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            if (text != null) return (string)text.GetValue(box);
            return string.Join(" ", box.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Label>()).Select(l => l.Text));
        }

        public static string[] Texts()
        {
            return Open().Select(TextOf).ToArray();
        }

        public static bool WaitFor(string text, int milliseconds = 3000)
        {
            return FormHarness.WaitFor(() => Texts().Contains(text), milliseconds);
        }

        /// <summary>
        /// Runs an action that shows a message box on the UI thread (which would block the test),
        /// answering each box from a timer that ticks in the box's own message loop.
        /// </summary>
        public static string[] Answering(Action action)
        {
            List<string> texts = new List<string>();
            HashSet<Form> seen = new HashSet<Form>(Open());     // left open before: not this action's
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Open().Where(seen.Add))
                {
                    texts.Add(TextOf(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
                FormHarness.Pump(100);
            }
            finally
            {
                timer.Dispose();
            }
            return texts.ToArray();
        }

        public static void CloseAll()
        {
            foreach (Form box in Open())
            {
                box.Invoke(new Action(box.Close));
            }
            FormHarness.Pump(100);
        }
    }
}
