/*
 * Shows the shared _pos, _vel and _tor readings in their labels, and hands each update to the UI
 * thread when it is called from another thread.
 */
using System.IO.Ports;
using System.Windows.Forms;
using ScottPlot;
using System.Numerics;
using ScottPlot.Plottables;
using ScottPlot.WinForms;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using System.Collections; //创建BitArray类需要添加的命名空间
using Microsoft.VisualBasic.Devices;
using System.Windows.Forms.VisualStyles;
using System.Security.Cryptography;

namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        private void PositionDataUpdate()
        {
            // When the caller is not the label's UI thread, the method re-queues itself through
            // BeginInvoke and returns without waiting, so the value shown is whatever _pos holds
            // when the queued call runs.
            if (Position.InvokeRequired)
            {
                VOIDSetTextCallback d = new VOIDSetTextCallback(PositionDataUpdate);
                this.BeginInvoke(d, new object[] { });
            }
            else
            {
                Position.Text = ("Position: ") + _pos.ToString();
            }
        }
        private void VelocityDataUpdate()
        {
            if (Velocity.InvokeRequired)
            {
                VOIDSetTextCallback d = new VOIDSetTextCallback(VelocityDataUpdate);
                this.BeginInvoke(d, new object[] { });
            }
            else
            {
                // unitConversion only picks the unit caption in label126; both branches show _vel
                // unchanged, so the number must already be in the chosen unit.
                if (unitConversion == true)
                {
                    Velocity.Text = ("Velocity: ") + _vel.ToString();
                    label126.Text = "RPM";
                }
                else
                {
                    Velocity.Text = ("Velocity: ") + _vel.ToString();
                    label126.Text = "rad/s";
                }
            }
        }
        private void TorqueDataUpdate()
        {
            // Same re-queue pattern as the position update, so _tor is read on the UI thread.
            if (Torque.InvokeRequired)
            {
                VOIDSetTextCallback d = new VOIDSetTextCallback(TorqueDataUpdate);
                this.BeginInvoke(d, new object[] { });
            }
            else
            {
                Torque.Text = ("Torque: ") + _tor.ToString();
            }
        }
    }
}
