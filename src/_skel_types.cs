// TEMPORARY skeleton, owned by the types helper: replace with real files, then delete this file.
namespace ZENDETRA { public class FIFO { public FIFO(int n){} } }
namespace ZENDETRA.Properties { public class Resources {} }
namespace FENDEFEN_USART.promptForm { public class TF_MP : System.Windows.Forms.Form {} }
namespace IAP_Download_USART { public class ShowMsg {} }
public struct calibtation_Frame {} public struct calibtationOut_Frame {} public struct old_calibtationOut_Frame {}
public struct compensationTable {} public struct IdentifyData {} public struct CAN_Frame {} public struct ESC_INF {} public struct MotorParameter {}
public static class protocol_table {}
