// TEMPORARY skeleton, owned by the controls helper: replace with real files, then delete this file.
namespace ZENDETRA { public class textProgressBar : System.Windows.Forms.ProgressBar {} }
namespace ZENDETRA.Controls { public class TextBoxEx : System.Windows.Forms.TextBox {} }
namespace ZENDETRA.Controls.TabControlEx { public class TabControlEx : System.Windows.Forms.TabControl {} public class UpDownButtonPaintEventArgs : System.EventArgs {} }
namespace ScottPlot.WinForms { public class FormsPlot : System.Windows.Forms.Control { public ScottPlot.Plot Plot = new ScottPlot.Plot(); } }
namespace CustomControls.Controls { public class RJButton : System.Windows.Forms.Button {} }
namespace ZhengJuyin.UI { public class ZGraph : System.Windows.Forms.UserControl {} }
namespace IAP_Download_USART { public class LScrollBar : System.Windows.Forms.Control {} }
