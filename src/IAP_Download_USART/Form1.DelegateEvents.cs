using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

/// <summary>
/// No StructLayout is given, so this is the plain in-memory record without the sof and crc32
/// framing fields.
/// </summary>
internal struct calibtation_Data
{

    public float refer;
    public float real;
    public float err;
    public UInt16 raw;
}

/// <summary>
/// Pack = 1 removes padding, so the marshalled size is exactly 1+4+4+4+2+2+4 = 21 bytes, matching
/// the byte stream; default packing would insert gaps after sof and shift every later field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]  //定义成一字节对齐
internal struct old_calibtation_Frame
{
    public byte sof;              // 起始字节，值恒定为255（0xFF）
    public float refer;             // 参考值
    public float real;             // 实测值
    public float err;           // 误差
    public UInt16 raw;             // 原始数据
    /// <summary>
    /// The shown code does not enforce the 0~1023 range; a UInt16 can hold up to 65535.
    /// </summary>
    public UInt16 cnt;             // 数据包计数（范围 0~1023）
    public UInt32 crc32;           // crc32校验码（4字节）
}

/// <summary>
/// Packed to 1 byte: 1 + 256*4 + 4 = 1029 bytes when marshalled.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct calibtation_data
{
    public byte sof;               // 起始字节，恒定为 210
    /// <summary>
    /// SizeConst fixes the marshalled length at 256 floats, so lut must hold exactly 256 elements
    /// before marshalling to bytes or the call fails.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256, ArraySubType = UnmanagedType.Struct)]
    public float[] lut;  // 256个LUT值
    /// <summary>
    /// Unlike old_calibtation_Frame, the CRC here is signed Int32, so comparing it with an unsigned CRC
    /// needs a cast.
    /// </summary>
    public Int32 crc32;             // crc32校验码（4字节）
};

namespace IAP_Download_USART
{
    /// <summary>
    /// 鼠标状态
    /// </summary>
    public enum MouseStatus
    {
        Enter,
        Leave,
        Down,
        Up
    }


    /// <summary>
    /// The array and count are passed together, so npp can differ from the array's own length.
    /// </summary>
    public delegate void TransfParameterDelegate(String[,] _arry, int npp);

    /// <summary>
    /// 滚动条的方向
    /// </summary>
    public enum OrientationScrollBar
    {
        /// <summary>
        /// 水平的
        /// </summary>
        Horizontal,  // Horizontal
        /// <summary>
        /// 垂直的
        /// </summary>
        Vertical     // Vertical
    }

    /// <summary>
    /// 方向
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// 水平（从左至右）
        /// </summary>
        Horizontal_LR = 0x00,  // Horizontal
        /// <summary>
        /// 水平（从右至左）
        /// </summary>
        Horizontal_RL = 0x01,  // Horizontal
        /// <summary>
        /// 垂直（从下至上）
        /// </summary>
        Vertical_BT = 0x02,     // Vertical
        /// <summary>
        /// 垂直（从上至下） 
        /// </summary>
        Vertical_TB = 0x03     // Vertical
    }
}

namespace ZENDETRA
{
    /// <summary>
    /// 输入类型
    /// </summary>
    public enum TextInputType
    {
        /// <summary>
        /// 不控制输入（常规输入框，可任意处理）
        /// </summary>
        [Description("不控制输入")]
        NotControl = 1,
        /// <summary>
        /// 任意数字（例如：-1.33、123、1）
        /// </summary>
        [Description("任意数字")]
        Number = 2,
        /// <summary>
        /// 非负数（例如1.33、123、1）
        /// </summary>
        [Description("非负数")]
        UnsignNumber = 4,
        /// <summary>
        /// 正数（例如1.33、123、1）
        /// </summary>
        [Description("正数")]
        PositiveNumber = 8,
        /// <summary>
        /// 整数（例如：-1、-45655、11233）
        /// </summary>
        [Description("整数")]
        Integer = 16,
        /// <summary>
        /// 非负整数（例如：45655、11233）
        /// </summary>
        [Description("非负整数")]
        PositiveInteger = 32,
        /// <summary>
        /// 正则验证
        /// </summary>
        [Description("正则验证")]
        Regex = 64,
    }

    /// <summary>
    /// 方向
    /// </summary>
    public enum GraphDirection
    {
        /// <summary>
        /// 上
        /// </summary>
        Upward = 0x01,
        /// <summary>
        /// 下
        /// </summary>
        Downward = 0x02,
        /// <summary>
        /// 左
        /// </summary>
        Leftward = 0x03,
        /// <summary>
        /// 右
        /// </summary>
        Rightward = 0x04
    }
}

namespace ZENDETRA.Controls.TabControlEx
{
    public delegate void UpDownButtonPaintEventHandler(Object sender, UpDownButtonPaintEventArgs e);
}
