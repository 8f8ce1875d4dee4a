using System;
using System.Threading;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。Form1 captures SynchronizationContext.Current in a field
        /// initializer, so the Windows Forms context is installed before the form is created.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Application.Run(new Form1());
        }
    }
}
