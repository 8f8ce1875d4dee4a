// Written for this project: the UART protocol's byte codes and the frame structs that Form1 reads
// and writes. The layouts below are worked out from how Form1 sizes, checks and marshals the frames,
// and the code values are our own choice.
//
// All multi-byte fields are little-endian; every struct is packed to 1 byte (no padding).
// f32 = IEEE float, u16/u32 = unsigned integers, crc32 = standard CRC-32 (crc.GetCRC32) over all bytes
// of the frame before the crc32 field.
//
// Host -> device over the UART (each request is preceded by POWER_ON (0x1B) and the text "s"):
//   read all parameters      B3 01 E3                                      3 bytes
//   write all parameters     B3 03 04 <ESC_INF 148>                        151 bytes
//   write motor parameters   B3 03 05 <ESC_INF 148>                        151 bytes
//     (both writes drop the last 20 bytes of ESC_INF (131 bytes) after the device answered a read
//      in the old layout)
//   write tuning parameters  B3 03 06 <ESC_INF 148>                        151 bytes
//   read motor parameters    B4 11 E4                                      3 bytes
//   recalculate motor params B4 11 12                                      3 bytes
//   input-shaft calibration  "Uc"   output-shaft calibration  "Ul"        text
//   version request          "v"                                           text
//   firmware upgrade frame   5A A5 <index u16> <total u16> <len u16> <len bytes, at most 1024>
//                            <crc32>, one per reply (Form1.Firmware.cs)    12 + len bytes
// Device -> host:
//   version answer           56 <bootloader version u32> <app version u32> <crc32>   13 bytes
//   upgrade frame answer     "OK", "ERROR" (send it again), "complete" (for the last frame)
//   parameters               02 <ESC_INF 148> E3                           150 bytes
//   parameters, old layout   02 <ESC_INF first 128 bytes> E3               130 bytes
//   write answer             B3 03 <code>                                  3 bytes
//     code: 07 written (all), 08 written (motor parameters), 06 written (tuning)
//   motor parameters         13 <MotorParameter 20>                        21 bytes
//   pole pairs ("Uc" answer) 63 <npp i32> 55                               6 bytes
//   identification data      IdentifyData, sof 0x65                        21 bytes
//   input calibration, new   calibtation_Frame, sof 0xFF per sample,
//                            sof 0x66 (SOF_OVER) ends the run              9 bytes each
//   input calibration, old   old_calibtation_Frame, sof 0xFF, cnt 0,1,2..,
//                            crc32                                         21 bytes each
//   output calibration, new  calibtationOut_Frame, sof 0x68 per sample,
//                            sof 0x6B (SOF_WAIT) before the table          13 bytes each
//   output calibration, old  old_calibtationOut_Frame, crc32; sof 0x68 sample, 74 start marker
//                            (ad_h1 = pole pairs, ad_h2 = gear ratio), 0x69 (SOF_ST) sample
//                            used for the hall table (4096 * gear ratio of them), 90 end
//                            marker                                        21 bytes each
//   compensation table       compensationTable, sof 0x6A (SOF_JS) or 0x69 (SOF_ST)   1025 bytes
// Host -> device, calibration results:
//   input-shaft table        calibtation_data (Form1.DelegateEvents.cs): D2 (210), 256 f32,
//                            crc32                                         1029 bytes
//   output-shaft hall table  D3 (SOF_hallLut), 4096 u16, crc32             8197 bytes
//
// Frame layouts (byte offsets):
//   calibtation_Frame         sof u8 @0, refer f32 @1, real f32 @5                          = 9
//   old_calibtation_Frame     sof u8 @0, refer f32 @1, real f32 @5, err f32 @9, raw u16 @13,
//                             cnt u16 @15, crc32 u32 @17                                    = 21
//   calibtationOut_Frame      sof u8 @0, refer f32 @1, fbk f32 @5, ad_h1 u16 @9, ad_h2 u16 @11 = 13
//   old_calibtationOut_Frame  sof u8 @0, refer f32 @1, fbk f32 @5, err f32 @9, ad_h1 u16 @13,
//                             ad_h2 u16 @15, crc32 u32 @17                                  = 21
//   compensationTable         sof u8 @0, comp f32[256] @1                                   = 1025
//   IdentifyData              sof u8 @0, Rs f32 @1, Ls f32 @5, Flux f32 @9, Damp f32 @13,
//                             Inertia f32 @17                                               = 21
//   MotorParameter            Rs f32 @0, Ls f32 @4, Flux f32 @8, Damp f32 @12, Inertia f32 @16 = 20
//   ESC_INF                   37 fields of 4 bytes in CAN register order (RID 0..36), see the
//                             struct; the old layout is the first 32 (128 bytes)            = 148
//   CAN_Frame (adapter)       AA @0, cmd u8 @1, len u8 @2 (low 6 bits = data length), CAN id
//                             u32 @3, data u8[8] @7, 55 @15                                 = 16
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The UART protocol's byte codes. All are bytes; the values are ours (see the table at the top of
/// this file). Codes compared in the same place are distinct.
/// </summary>
public static class protocol_table
{
    /// <summary>Wake-up byte (ESC) sent before each request, followed by the text "s".</summary>
    public const byte POWER_ON = 0x1B;

    // ---- parameter frames (SOF_bd3 ... EOF_bd3) ----
    public const byte SOF_bd3 = 0xB3;
    public const byte EOF_bd3 = 0xE3;
    /// <summary>Host asks for all parameters: SOF_bd3, this, EOF_bd3.</summary>
    public const byte BD_Read_all_param_GB3217 = 0x01;
    /// <summary>Tag at byte 0 of the device's parameter reply (then ESC_INF, then EOF_bd3).</summary>
    public const byte BD_Download_all_param_GB3217 = 0x02;
    /// <summary>Byte 1 of a host write (SOF_bd3, this, kind, ESC_INF) and of the device's answer.</summary>
    public const byte BD_Upload_all_param_GB3217 = 0x03;
    /// <summary>Write kind: all parameters.</summary>
    public const byte BD_Write_all_param_GB3217 = 0x04;
    /// <summary>Write kind: motor parameters.</summary>
    public const byte BD_Write_MP_GB3217 = 0x05;
    /// <summary>Write kind: tuning parameters; the device echoes it as its OK answer.</summary>
    public const byte BD_Write_Tune_MP_GB3217 = 0x06;
    /// <summary>Answer code: all parameters written.</summary>
    public const byte BD_WRITE_ACK_OK_GB3217 = 0x07;
    /// <summary>Answer code: motor parameters written.</summary>
    public const byte BD_WRITE_MP_Result_OK_GB3217 = 0x08;

    // ---- motor-parameter frames (SOF_mp ...) ----
    public const byte SOF_mp = 0xB4;
    public const byte EOF_mp = 0xE4;
    /// <summary>Host asks for the motor parameters: SOF_mp, this, EOF_mp (read) or MP_UpdatePhaseAngle (recalculate).</summary>
    public const byte MP_ReadAllMP = 0x11;
    /// <summary>Third byte of a recalculate request, in place of EOF_mp.</summary>
    public const byte MP_UpdatePhaseAngle = 0x12;
    /// <summary>Tag at byte 0 of the device's motor-parameter reply (then MotorParameter).</summary>
    public const byte MP_upload = 0x13;

    // ---- calibration frames (start byte, "sof") ----
    /// <summary>Input-shaft calibration sample, old and new layout (old layout comment: always 255).</summary>
    public const byte SOF_calibrate = 0xFF;
    /// <summary>Output-shaft calibration sample, old and new layout.</summary>
    public const byte SOF_calibrateOut = 0x68;
    /// <summary>Old output-shaft sample used for the hall table; also a compensation table start byte.</summary>
    public const byte SOF_ST = 0x69;
    /// <summary>Compensation table start byte.</summary>
    public const byte SOF_JS = 0x6A;
    /// <summary>New output-shaft layout: the compensation table follows.</summary>
    public const byte SOF_WAIT = 0x6B;
    /// <summary>New input-shaft layout: end of the calibration run; the compensation table follows.</summary>
    public const byte SOF_OVER = 0x66;
    /// <summary>Host -> device: start of the output-shaft hall table (4096 u16, then crc32).</summary>
    public const byte SOF_hallLut = 0xD3;
}

/// <summary>
/// New-layout input-shaft calibration frame: no CRC and no count. 1 + 4 + 4 = 9 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct calibtation_Frame
{
    public byte sof;                // SOF_calibrate, or SOF_OVER at the end
    public float refer;             // 参考值
    public float real;              // 实测值
}

/// <summary>
/// New-layout output-shaft calibration frame. 1 + 4 + 4 + 2 + 2 = 13 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct calibtationOut_Frame
{
    public byte sof;                // SOF_calibrateOut (0x68), or SOF_WAIT
    public float refer;             // 参考值
    public float fbk;               // 反馈值
    public UInt16 ad_h1;            // 霍尔1 AD
    public UInt16 ad_h2;            // 霍尔2 AD
}

/// <summary>
/// Old-layout output-shaft calibration frame with CRC. 1 + 4 + 4 + 4 + 2 + 2 + 4 = 21 bytes, which
/// is more than calibtationOut_Frame + 1, as calibration_Click needs to tell the layouts apart. In
/// the start marker frame (sof 74) ad_h1 carries the pole pairs and ad_h2 the gear ratio.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct old_calibtationOut_Frame
{
    public byte sof;                // 0x68 / SOF_ST / 74 start / 90 end
    public float refer;             // 参考值
    public float fbk;               // 反馈值
    public float err;               // 误差
    public UInt16 ad_h1;            // 霍尔1 AD
    public UInt16 ad_h2;            // 霍尔2 AD
    public UInt32 crc32;            // crc32 over the 17 bytes before it
}

/// <summary>
/// Compensation table the device sends after calibration. 1 + 256 * 4 = 1025 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct compensationTable
{
    public byte sof;                // SOF_JS or SOF_ST
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public float[] comp;            // 256 个补偿值
}

/// <summary>
/// Identification data sent after the pole-pair answer in the new input-shaft layout.
/// 1 + 5 * 4 = 21 bytes, the same size as old_calibtation_Frame, so when the first byte is not 0x65
/// the bytes are taken as the first old-layout frame.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct IdentifyData
{
    public byte sof;                // 0x65
    public float Rs;                // 相电阻 Ω
    public float Ls;                // 相电感 H
    public float Flux;              // 磁链 Wb
    public float Damp;              // 阻尼
    public float Inertia;           // 转动惯量 kg*m2
}

/// <summary>
/// One 16-byte frame of the USB-to-CAN adapter: AA cmd len id(4, little-endian) data(8) 55.
/// The low 6 bits of len are the data length (see ZENDETRA.CanAdapter for the flag bits).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CAN_Frame
{
    public byte FrameHeader;        // 0xAA
    public byte CMD;
    public byte canDataLen;
    public UInt32 CANID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public byte[] canData;
    public byte FrameEnd;           // 0x55
}

/// <summary>
/// All of the board's parameters, in CAN register order (RID 0..36), each 4 bytes: 148 bytes.
/// The device's old layout is the first 128 bytes (RID 0..31); the last 20 bytes (V_BW, IQ_cl,
/// VL_cl, can_br, sub_ver) are the ones added later. The declaration order is also the line order
/// of the parameter file (PrintStructDataToTxt) and of ConvertESC_INFToString.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ESC_INF
{
    public float UV_Value;          // 0  欠压值
    public float KT_Value;          // 1  转矩系数
    public float OT_Value;          // 2  过温值
    public float OC_Value;          // 3  过流值
    public float ACC;               // 4  加速度
    public float DEC;               // 5  减速度
    public float MAX_SPD;           // 6  最大速度
    public UInt32 MST_ID;           // 7  反馈 (master) ID
    public UInt32 ESC_ID;           // 8  接收 (slave) ID
    public UInt32 TIMEOUT;          // 9  CAN 超时
    public UInt32 cmode;            // 10 控制模式 1..4
    public float Damp;              // 11 阻尼
    public float Inertia;           // 12 转动惯量 kg*m2
    public UInt32 hw_ver;           // 13 硬件版本
    public UInt32 sw_ver;           // 14 软件版本
    public UInt32 SN;               // 15 序列号
    public UInt32 POLE;             // 16 极对数
    public float Rs;                // 17 相电阻 Ω
    public float Ls;                // 18 相电感 H
    public float Flux;              // 19 磁链 Wb
    public float Gr;                // 20 减速比
    public float PMAX;              // 21 位置范围
    public float VMAX;              // 22 速度范围
    public float TMAX;              // 23 力矩范围
    public float I_BW;              // 24 电流环带宽
    public float KP_ASR;            // 25 速度环 KP
    public float KI_ASR;            // 26 速度环 KI
    public float KP_APR;            // 27 位置环 KP
    public float KI_APR;            // 28 位置环 KI
    public float OV_Value;          // 29 过压值
    public float GREF;              // 30
    public float GREF2;             // 31 (saved as "Deta" in the parameter file)
    // ---- added after the old layout: the last 20 bytes ----
    public float V_BW;              // 32 速度环带宽
    public float IQ_cl;             // 33
    public float VL_cl;             // 34
    public UInt32 can_br;           // 35 CAN 波特率代码
    public UInt32 sub_ver;          // 36 子版本 (4 ASCII characters, low byte first)
}

/// <summary>
/// Motor parameters the device sends after MP_upload: the values the motor-parameter boxes show
/// (MPPhaseResistance, MPPhaseInductance, MPFluxLinkage, MPDamp, MPInertia). 5 * 4 = 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct MotorParameter
{
    public float Rs;                // 相电阻 Ω
    public float Ls;                // 相电感 H
    public float Flux;              // 磁链 Wb
    public float Damp;              // 阻尼
    public float Inertia;           // 转动惯量 kg*m2
}
