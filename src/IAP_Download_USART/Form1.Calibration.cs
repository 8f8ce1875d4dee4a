// Written for this project: the calibration pieces that the calibration code
// (calibration_Click, scomReceiveData, DataAnalysis) calls or leaves to others: the chart redraw
// from the worker threads, and the joins from a finished run to the result panel
// (ZENDETRA.calibration_wave_panel) and from the panel's Save to SendCalibrateData.
using System;
using System.Windows.Forms;

namespace IAP_Download_USART
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Watches calibrateDataReady on the UI thread, where the result panel has to be made.
        /// </summary>
        private System.Windows.Forms.Timer calibrateResultTimer;

        /// <summary>
        /// Started by the constructor.
        /// </summary>
        private void StartCalibrateResultTimer()
        {
            calibrateResultTimer = new System.Windows.Forms.Timer { Interval = 100 };
            calibrateResultTimer.Tick += calibrateResultTimer_Tick;
            calibrateResultTimer.Start();
        }

        /// <summary>
        /// DataAnalysis sets calibrateDataReady when a run has finished: after an old-layout run
        /// with the captured rows in array, after a new-layout run with the board's compensation
        /// table in _array. The result panel shows them; the old-layout panel works out the table
        /// itself and hands it on with its Save button.
        /// </summary>
        private void calibrateResultTimer_Tick(object sender, EventArgs e)
        {
            if (!calibrateDataReady)
            {
                return;
            }
            calibrateDataReady = false;
            calibrateProgressBar.Value = 100;
            if (calibrationWavePanel != null && !calibrationWavePanel.IsDisposed)
            {
                calibrationWavePanel.Close();
            }
            if (_newCalFlag)
            {
                calibrationWavePanel = new ZENDETRA.calibration_wave_panel(_array, npp);
            }
            else
            {
                calibrationWavePanel = new ZENDETRA.calibration_wave_panel(array, npp);
                calibrationWavePanel.ChangeText = SaveCalibrateLut;
            }
            calibrationWavePanel.Show();
        }

        /// <summary>
        /// The result panel's Save: keeps a copy of its table and lets DataAnalysis send it
        /// (SendCalibrateData). The offsets and raw counts are not part of calibtation_data.
        /// </summary>
        private void SaveCalibrateLut(float[] lut, float eOffset, int rawOffset, int ind, int firstRaw, int lastRaw)
        {
            calibrateLut = (float[])lut.Clone();
            sendCalibrateDataFlag = true;
        }

        /// <summary>
        /// Started on a new thread by DataAnalysis: rebuilds the calibration chart, then on the UI
        /// thread repaints zGraph1 and moves the progress bar by the frames taken so far (input
        /// shaft: of CompensationPoints × npp × 2; old output shaft: of the hall samples). The bar
        /// only moves forward within a run and stays below 100 until the run's end sets it.
        /// </summary>
        private void updatezGraph1WaveThreadProcSafe()
        {
            zGraph1WaveData();
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            try
            {
                BeginInvoke(new Action(() =>
                {
                    zGraph1.Invalidate();
                    int percent = 0;
                    if (_calibrateFlag && npp > 0)
                        percent = calibrate_count * 100 / (CompensationPoints * npp * 2);
                    else if (_calibrateOutFlag && _halOutCount > 0)
                        percent = _hallLutCount * 100 / _halOutCount;
                    calibrateProgressBar.Value = Math.Max(calibrateProgressBar.Value, Math.Min(percent, 99));
                }));
            }
            catch (InvalidOperationException)
            {
                // the window closed meanwhile
            }
        }
    }
}
