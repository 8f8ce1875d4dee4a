/*
 * Computes phase margins for a current-loop transfer function by evaluating its frequency response
 * over a log-spaced sweep. logspace builds the frequency points and records their count in _wlen.
 * Bode_compute reads that count and the shared _tf coefficients to find the gain crossover, so
 * logspace must run before each Bode_compute call. tf_PM fills _tf's denominator from the caller's
 * parameters. It then sweeps the numerator gain, running logspace and Bode_compute at each step
 * and collecting the gains whose margin lands near 70 degrees.
 */
using System;
using System.Linq;
using System.Numerics;

namespace ZENDETRA.User
{
    internal class TF_PhaseMargin
    {
        /// <summary>
        /// Used both to turn Hz into rad/s in logspace and to turn radians into degrees in
        /// Bode_compute.
        /// </summary>
        public const double PI = 3.1415926535;

        private double _w;
        /// <summary>
        /// Point count from the last logspace call. Bode_compute sizes its arrays from it, so the
        /// frequency array passed in must hold at least this many entries.
        /// </summary>
        private int _wlen = 0;

        /// <summary>
        /// Coefficients are stored highest power first. n and d say how many of the ten slots in
        /// num and den Bode_compute reads.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public class TransferFunctiona
        {
            public double[] num = new double[10];
            public double[] den = new double[10];
            public int n;
            public int d;
        }

        public TransferFunctiona _tf = new TransferFunctiona();

        /// <summary>
        /// Loads the denominator in the same layout tf_PM uses, from fixed plant constants and a 5
        /// V bus. The numerator loop leaves num holding its last step, KI = 1999 * 0.05 = 99.95.
        /// </summary>
        public void _initialization()
        {
            int Vbus = 5;
            double L_total = 0.0015915494309644432;
            double wc_current = 2.0E+03;
            double B = L_total;
            double J = 7.071051E-05;
            double back_emf = 3.650024104477347;
            double Kt = back_emf / J;
            // 电流环
            double T_current = 1 / (B * Vbus * Vbus);
            // --- 电流环传函设置 ---
            double Kp_current = Vbus * T_current / Kt;

            int i;

            _tf.den[0] = L_total / wc_current;
            _tf.den[1] = B + 1.0 / wc_current;
            _tf.den[2] = 1;

            _tf.den[3] = 1 / (L_total * Vbus);
            _tf.den[4] = Vbus * T_current * T_current;
            // With no constant term, the fifth-order denominator has a factor of s, so the gain
            // grows without bound toward zero frequency.
            _tf.den[5] = 0 ;
            _tf.d = 6;

            _tf.n = 2;
            for (i = 0; i < 2000; i++)
            {
                double KI = i * 0.05;
                _tf.num[0] = Vbus * T_current * KI;
                _tf.num[1] = Vbus * T_current * T_current * KI;
            }
        }

        public struct fre
        {
            public double f;
            public double w;
        }
        public struct BodeNum
        {
            public double mag;    // 幅值（dB）
            public double phase;  // 相位（度）
        }

        /// <summary>
        /// Spaces num exponents evenly from start to stop: logspace(-1, 3, 10000) steps by 4/9999
        /// and spans 0.1 Hz to 1000 Hz. Dividing by num - 1.0 keeps the division in floating point.
        /// With num = 1 the step is infinite and the single frequency becomes NaN.
        /// </summary>
        public fre[] logspace(int start, int stop, int num)
        {
            /* 频率扫描参数 */
            _wlen = num;
            double delta;
            int i;

            fre[] freData = new fre[num];
            BodeNum[] plot_Data = new BodeNum[num];


            /* 计算频率范围 */
            delta = (stop - start) / (num - 1.0);

            /* 计算伯德图数据 */
            for (i = 0; i < num; i++)
            {
                freData[i].f = Math.Pow(10,(start+delta*i ));    /* 频率 (Hz) */
                freData[i].w = freData[i].f * 2.0 * PI; /* 角频率 (rad/s) */
            }

            return freData;
        }

        /// <summary>
        /// Evaluates G(jw) at each of the first _wlen frequencies and returns the phase margin
        /// measured at the sample closest to 0 dB, or 0 when no sample lies within 0.01 dB.
        /// </summary>
        public double Bode_compute(fre[] freData, TransferFunctiona _TF)
        {
            BodeNum[] BodeData = new BodeNum[_wlen];
            double[] phaseData = new double[_wlen];
            double phase_Margin = 0;
            int neg_n = 0;
            double[] down_gain = new double[_wlen];
            int i, j;
            Complex num = new Complex(0, 0);
            Complex den = new Complex(0, 0);
            Complex Glsig;
            Complex s = new Complex(0, 1);

            for (i = 0; i < _wlen; i++)
            {
                // s = j*w for this sample.
                Glsig = s * freData[i].w;
                num = new Complex(0, 0);
                den = new Complex(0, 0);
                // Horner's rule: with n = 2 this gives num[0]*s + num[1]; with d = 6 it gives
                // den[0]*s^5 through den[5].
                for (j = 0; j < _TF.n; j++)
                {
                    num = num * Glsig + _TF.num[j];
                }
                for (j = 0; j < _TF.d; j++)
                {
                    den = den * Glsig + _TF.den[j];
                }
                Glsig = num / den;
                BodeData[i].mag = 20 * Math.Log10(Complex.Abs(Glsig));  /* 幅值 (dB) */
                BodeData[i].phase = Math.Atan2(Glsig.Imaginary, Glsig.Real) * 180.0 / PI;   /* 相位 (度) */
                // Samples within 0.01 dB of 0 dB count as gain crossover. Adding 180 turns the
                // phase into a margin, so -110 degrees becomes 70. Because Atan2 returns values in
                // (-180, 180], margins fall in (0, 360].
                if (Math.Abs(BodeData[i].mag) < 0.01)
                {
                    phaseData[neg_n] = BodeData[i].phase + 180.0;
                    down_gain[neg_n] = Math.Abs(BodeData[i].mag);
                    neg_n++;
                }
            }
            if (neg_n > 0)
            {
                // Among the crossover samples, the one nearest 0 dB wins. On ties, IndexOf picks
                // the earliest.
                double[] data = down_gain.Take(neg_n).ToArray();

                double down_g_min = data.Min();
                int index_k = Array.IndexOf(data, down_g_min);
                phase_Margin = phaseData[index_k];
            }
            return phase_Margin;
        }

        /// <summary>
        /// Rebuilds _tf's denominator from delta, wc and the fixed B, then sweeps the numerator
        /// gain. It returns a heading followed by one line for each gain whose phase margin is near
        /// 70 degrees. Calling it overwrites _tf.
        /// </summary>
        public string tf_PM(int delta, int NPP, double flux, double wc, double J)
        {
            string rtn = "位置模式下，推荐使用KP范围如下：" + Environment.NewLine + Environment.NewLine;
            double B = 0.0015915494309644432;
            double T_current = 1 / (B * (delta) * (delta));
            double Kt_position = 1.5 * NPP * flux * 41.0447761194 / J;
            // 电流环 
            // --- 电流环传函设置 ---
            double Kp_current;
            // --- 环比分析 ---
            Kp_current = delta * T_current / Kt_position;
            _tf.den[0] = B / wc;
            _tf.den[1] = B + 1.0 / wc;
            _tf.den[2] = 1;

            _tf.den[3] = 1 / (B * delta);
            _tf.den[4] = delta * T_current * T_current;
            _tf.den[5] = 0;
            _tf.d = 6;

            double[] pm = new double[1000];
            _tf.n = 2;
            // KI runs from 0 to 99.9 in steps of 0.1. logspace is called as an argument, so _wlen
            // is set before Bode_compute reads it. That makes 1000 sweeps of 10000 points each.
            for (int i = 0; i < 1000; i++)
            {
                double KI = i * 0.1;
                _tf.num[0] = delta * T_current * KI;
                _tf.num[1] = delta * T_current * T_current * KI;
                pm[i] = Bode_compute(logspace(-1, 3, 10000), _tf);
                // A margin within 0.1 degree of 70 is reported: 69.95 passes, 69.85 does not.
                if (Math.Abs(pm[i] - 70.0) < 0.1)
                {
                    rtn = rtn + "KP = " + KI + "  PM = " + pm[i] + Environment.NewLine + Environment.NewLine;
                }
            }
            return rtn;

        }

    }
}
