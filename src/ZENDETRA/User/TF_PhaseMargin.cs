/*
 * Searches proportional gains for a position loop by sweeping each candidate gain, evaluating the
 * open-loop transfer function over a logarithmic frequency grid and reading the phase margin where
 * the gain crosses 0 dB. tf_PM fills the shared _tf denominator from the motor inputs, then for
 * each gain writes the numerator, calls logspace and passes its grid to Bode_compute. logspace
 * must run before Bode_compute because it sets _wlen, the point count Bode_compute sizes its
 * arrays and loop by.
 */
using System;
using System.Runtime.InteropServices;
using System.Numerics;
using System.Linq;

namespace ZENDETRA.User
{
    internal class TF_PhaseMargin
    {
        //PI值
        public const double PI = 3.1415926535;
        //传递函数一般数据格式存储，分子分母小于10阶
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class TransferFunctiona
        {
            //传递函数分子部分
            public double[] num = new double[10];
            //传递函数分母部分
            public double[] den = new double[10];
            /// <summary>
            /// Count of numerator coefficients in use, stored highest power first: with n = 2,
            /// num[0] multiplies s and num[1] is the constant.
            /// </summary>
            public int n;
            /// <summary>
            /// Count of denominator coefficients in use, in the same highest-power-first order.
            /// </summary>
            public int d;
        }
        //定义传递函数变量
        public TransferFunctiona _tf = new TransferFunctiona();
        //频率结构
        public struct fre
        {
            public double f;//频率大小 
            public double w;
        }
        //相频、波形结构
        public struct BodeNum
        {
            public double mag;//幅度大小
            public double phase;//相频大小
        }
        //Bode参数 ，运行零点个数
        private double _w;
        /// <summary>
        /// Point count from the last logspace call; freData passed to Bode_compute must have at
        /// least this many entries.
        /// </summary>
        private int _wlen;
        public void _initialization()
        {
            int j = 5;
            double Tw = 0.0015915494309644432;
            double Kpwm = 2000;
            double Ktach = 1 / (Tw * j * j);
            double KFflux = 3.650024104477347;
            double Kt = 7.071051e-05;
            double Tm = KFflux / Kt;
            double KVel = j * Ktach / Tm;

            // Fifth-order denominator in s; den[5] = 0 leaves a factor of s, an integrator.
            _tf.den[0] = Tw / Kpwm;
            _tf.den[1] = Tw + 1 / Kpwm;
            _tf.den[2] = 1;
            _tf.den[3] = 1 / (Tw * j);
            _tf.den[4] = j * Ktach * Ktach;
            _tf.den[5] = 0;
            _tf.d = 6;
            _tf.n = 2;
            // Each pass overwrites num[0] and num[1], so afterwards they hold the values for Kp =
            // 1999 * 0.05 = 99.95.
            for (int i = 0; i < 2000; i++)
            {
                double Kp = i*0.05;
                _tf.num[0] = j * Ktach * Kp;
                _tf.num[1] = j * Ktach * Ktach * Kp;
            }
        }
        //定义创建频率日志函数 10的start次方到stop次方，平分num份
        public fre[] logspace(int start, int stop, int num)
        {
            //保存点数，控制计算过程
            _wlen = num;
            double y;
            int k;
            fre[] FreData = new fre[num];
            BodeNum[] X_data = new BodeNum[num];
            // Exponent step; with start -1, stop 3, num 10000 it is 4/9999, so f runs from 0.1 to
            // 1000 in equal logarithmic steps.
            y = (stop - start) / (num - 1.0);
            for (k = 0; k < num; ++k)
            {
                FreData[k].f = Math.Pow(10, start + y * k);
                // Angular frequency, the value Bode_compute substitutes into s = jw.
                FreData[k].w = FreData[k].f * 2 * PI;
            }
            return FreData;
        }

        //定义Bode图参数计算函数,只计算相频裕量，提高实时性
        public double Bode_compute(fre[] freData, TransferFunctiona _TF)
        {
            BodeNum[] X_data = new BodeNum[_wlen];
            double[] PhData = new double[_wlen];
            //最后返回PM值
            double PM = 0; int Phidx = 0;
            double[] Magdata = new double[_wlen];
            //内部循环变量
            int Midx = 0; int i = 0;
            //传递分子分母计算结果
            Complex molecule = new Complex(0, 0);
            Complex denominator = new Complex(0, 0);
            Complex temp;
            Complex tempK = new Complex(0, 1);
            for (Midx = 0; Midx < _wlen; ++Midx)
            {
                //计算公式s（jw）=0+j*w
                temp = tempK * freData[Midx].w;
                molecule = new Complex(0, 0);
                denominator = new Complex(0, 0);
                // Horner's scheme: after the loop molecule = num[0]*s^(n-1) + ... + num[n-1].
                for (i = 0; i < _TF.n; ++i)
                {
                    //分子计算式中，temp指数等价于递归实现。
                    molecule = molecule * temp + _TF.num[i];
                }
                for (i = 0; i < _TF.d; ++i)
                {
                    //分母计算式中，temp指数等价于递归实现。
                    denominator = denominator * temp + _TF.den[i];
                }
                //传递函数等于clo 1:1
                temp = molecule / denominator;
                //复数求模 幅度大小，和相角大小
                X_data[Midx].mag = 20 * Math.Log10(Complex.Abs(temp));
                // Atan2 keeps the phase within -180 to 180 degrees, so phase + 180 below falls
                // between 0 and 360.
                X_data[Midx].phase = Math.Atan2(temp.Imaginary, temp.Real) * 180 / PI;
                //邻近零点处求取相频裕量
                if (Math.Abs(X_data[Midx].mag) < 0.01)
                {
                    // Samples within 0.01 dB of 0 dB are gain-crossover candidates; their margin
                    // is phase + 180, e.g. a phase of -110 degrees gives 70.
                    PhData[Phidx] = X_data[Midx].phase + 180;
                    Magdata[Phidx] = Math.Abs(X_data[Midx].mag);
                    Phidx++;
                }
            }
            // With no sample inside 0.01 dB the result stays 0; if several share the smallest
            // magnitude, Array.IndexOf takes the first.
            if (Phidx > 0)
            {
                //求取获得的增益裕量组中值最小的裕量值，为真正的PM
                double[] a = Magdata.Take(Phidx).ToArray();
                double val = a.Min();
                int idx = Array.IndexOf(a, val);
                PM = PhData[idx];
            }
            return PM;
        }
        //位置模式下，写入变量计算最终结果
        public string tf_PM(int delta, int NPP, double flux, double wc, double J)
        {
            //最终结果存储结果
            string result = "位置模式下，推荐使用KP范围如下：" + Environment.NewLine + Environment.NewLine;
            double Tw= 0.0015915494309644432;
            double Ktach = 1 / (Tw * delta * delta);
            double KFflux = 1.5*NPP * flux* 41.0447761194;
            double Kt = KFflux/J;
            double KVel = delta * Ktach / Kt;

            // Same denominator layout as _initialization, with wc in place of the fixed 2000.
            _tf.den[0] = Tw / wc;
            _tf.den[1] = Tw + 1 / wc;
            _tf.den[2] = 1;
            _tf.den[3] = 1 / (Tw * delta);
            _tf.den[4] = delta * Ktach * Ktach;
            _tf.den[5] = 0;
            _tf.d = 6;
            //浮点数，增益PM，逐个判断
            double[] PM = new double[1000];
            _tf.n = 2;
            // Sweeps Kp = 0, 0.1, ..., 99.9, making the numerator delta*Ktach*Kp*(s + Ktach); at
            // Kp = 0 the magnitude is minus infinity dB, so no crossover is found and PM is 0.
            for (int i = 0; i < 1000; i++)
            {
                double Kp = i * 0.1;
                _tf.num[0] = delta * Ktach * Kp;
                _tf.num[1] = delta * Ktach * Ktach * Kp;

                // A fresh 10000-point grid is built on every pass, which also resets _wlen before
                // Bode_compute reads it.
                PM[i] = Bode_compute(logspace(-1, 3, 10000), _tf);
                // Only gains whose margin lies strictly between 69.9 and 70.1 degrees are added to
                // the result.
                if (Math.Abs(PM[i] - 70) < 0.1)
                {
                    result = result + "KP = " + Kp.ToString() + "  PM = " + PM[i].ToString() + Environment.NewLine + Environment.NewLine;
                }
            }
            return result;
        }
    }
}
