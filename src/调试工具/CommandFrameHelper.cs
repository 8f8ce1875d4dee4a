/*
 * Packs and unpacks motor command and status fields within one 64-bit CAN payload held as a ulong.
 * Each setter masks its input to the field width, clears only that field's bits and ORs in the new
 * value, so fields can be set in any order. Each getter reassembles the same bits into a ushort.
 * The command frame stores its 16-bit position byte-swapped and splits each 12-bit field into a
 * high byte followed by a low nibble, while the status frame stores its fields as contiguous bit
 * runs.
 */
namespace 调试工具
{
    /// <summary>
    /// V3协议,发送指令类型
    /// </summary>
    public struct MIT_CtrlDataFrame
    {
        /// <summary>
        /// The only state; the five properties between them cover all 64 bits.
        /// </summary>
        public ulong canData;

        // 发送指令指令类型各域属性赋值
        public ulong P_des
        {
            get
            {
                return (ushort)((canData & 0xFF) << 8 | (canData & 0xFF00) >> 8);
            }
            set
            {
                // Example: 0x1234 leaves 0x3412 in bits 0-15, so byte 0 is 0x12 and byte 1 is
                // 0x34.
                canData = (value & 0xFF) << 8 | (value & 0xFF00) >> 8 | (canData & (0xffffffffffff0000));//16
            }
        }
        public ulong V_des
        {
            get
            {
                return (ushort)((canData & 0xFF0000) >> 12 | (canData & 0x0F000000) >> 24);
            }
            set
            {
                // Example: 0xABC puts 0xAB in bits 16-23 and 0xC in bits 24-27; inputs wider than
                // 12 bits are truncated.
                canData = ((value & 0x0FF0) >> 4 | (value & 0x000F) << 8) << 16 | (canData & (0xfffffffff000ffff));//12
            }
        }
        // Kp, Kd and T_ff are packed like V_des: the high 8 bits first, then the low nibble in
        // the next 4 bits, in bits 28-39, 40-51 and 52-63.
        public ulong Kp
        {
            get
            {
                return (ushort)((canData & 0x0000000FF0000000) >> 24 | (canData & 0x000000F000000000) >> 36);
            }
            set
            {
                canData = (value & 0xf) << 36 | (value & 0x0FF0) >> 4 << 28 | (canData & 0xffffff000fffffff);//12
            }
        }
        public ulong Kd
        {
            get
            {
                return (ushort)((canData & 0x0000FF0000000000) >> 36 | (canData & 0x000F000000000000) >> 48);
            }
            set
            {
                canData = (value & 0xf) << 48 | (value & 0x0FF0) >> 4 << 40 | (canData & 0xfff000ffffffffff);//12
            }
        }
        public ulong T_ff
        {
            get
            {
                return (ushort)((canData & 0x0FF0000000000000) >> 48 | (canData & 0xF000000000000000) >> 60);
            }
            set
            {
                canData = (value & 0xf) << 60 | (value & 0x0FF0) >> 4 << 52 | (canData & 0x000fffffffffffff);//12
            }
        }
    }

    /// <summary>
    /// V3协议,返回电机状态消息
    /// </summary>
    public struct MIT_ReturnDataFrame
    {
        /// <summary>
        /// The properties use only bits 0-47; bits 48-63 are never read or written.
        /// </summary>
        public ulong canData;

        public ulong ID
        {
            get
            {
                return (ushort)(canData & 0xFF);
            }
            set
            {
                canData = (value & 0xFF) | (canData & 0xFFFFFFFFFFFFFF00);//8
            }
        }
        public ulong POS
        {
            get
            {
                return (ushort)((canData & 0x0000000000FFFF00) >> 8);
            }
            set
            {
                // Unlike P_des, the position is stored in bits 8-23 without swapping its bytes.
                canData = (value & 0xFFFF) << 8 | (canData & 0xFFFFFFFFFF0000FF);//16
            }
        }
        public ulong VEL
        {
            get
            {
                return (ushort)((canData & 0x0000000FFF000000) >> 24);
            }
            set
            {
                canData = (value & 0xFFF) << 24 | (canData & 0xFFFFFFF000FFFFFF);//12bit
            }
        }
        public ulong T
        {
            get
            {
                return (ushort)((canData & 0x0000FFF000000000) >> 36);
            }
            set
            {
                canData = (value & 0xFFF) << 36 | (canData & 0xFFFF000FFFFFFFFF);//12bit
            }
        }
    }
}
