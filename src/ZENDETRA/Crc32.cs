// Written for this project: the CRC-32 that checks the old calibration frames.
using System;

/// <summary>
/// Standard reflected CRC-32 (polynomial 0xEDB88320, initial value and final XOR 0xFFFFFFFF), the
/// same as zlib's crc32. A static class, so Form1 calls it as crc.GetCRC32(bytes, length) with no
/// field. Example: "123456789" gives 0xCBF43926.
/// </summary>
public static class crc
{
    private static readonly UInt32[] Table = BuildTable();

    private static UInt32[] BuildTable()
    {
        UInt32[] table = new UInt32[256];
        for (UInt32 i = 0; i < 256; i++)
        {
            UInt32 c = i;
            for (int k = 0; k < 8; k++)
            {
                c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            }
            table[i] = c;
        }
        return table;
    }

    /// <summary>
    /// CRC-32 of the first length bytes of data.
    /// </summary>
    public static UInt32 GetCRC32(byte[] data, int length)
    {
        if (data == null) throw new ArgumentNullException("data");
        if (length < 0 || length > data.Length) throw new ArgumentOutOfRangeException("length");
        UInt32 c = 0xFFFFFFFFu;
        for (int i = 0; i < length; i++)
        {
            c = Table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
        }
        return c ^ 0xFFFFFFFFu;
    }
}
