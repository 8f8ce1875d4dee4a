using System;
using System.Diagnostics;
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
            System.IO.Ports.SerialPort port = Get<System.IO.Ports.SerialPort>("serialPort");
            if (port.IsOpen) Click("buttonOpenPort");
            Form.Close();
            Form.Dispose();
            Pump(50);
        }
    }
}
