// Written for this project: the helper that talks to the USB-to-CAN adapter on the serial port
// (Form1's field `tocan`).
//
// Every CAN message goes over the serial port as one 16-byte adapter frame:
//   byte 0      0xAA                  header
//   byte 1      cmd                   0x01 = send a data frame on the bus (CmdSendData);
//                                     frames the adapter passes on from the bus carry the same 0x01
//   byte 2      len | flags           low 6 bits: data length 0..8;
//                                     0x40 = remote frame, 0x80 = extended (29-bit) ID;
//                                     plain standard data frames have no flag set (byte 2 = length)
//   bytes 3..6  CAN ID                little-endian
//   bytes 7..14 data                  8 bytes, unused ones 0
//   byte 15     0x55                  end
// The adapter's own commands (55 03 AA 55 = CAN mode, 55 05 code AA 55 = CAN baud rate) are written
// by Form1 itself.
using System;
using System.Globalization;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZENDETRA
{
    /// <summary>
    /// Builds the adapter's 16-byte frames and writes them to the serial port. A send with times > 1
    /// writes the frame times times, interval ms apart, and blocks the caller until it is done.
    /// </summary>
    public class CanAdapter
    {
        public const byte FrameHeader = 0xAA;
        public const byte FrameEnd = 0x55;
        /// <summary>cmd byte: send a data frame on the bus.</summary>
        public const byte CmdSendData = 0x01;
        public const byte FlagRemote = 0x40;
        public const byte FlagExtended = 0x80;
        public const int FrameLength = 16;

        private readonly object _writeLock = new object();

        /// <summary>
        /// Sends data as one CAN message to canId, times times, interval ms apart.
        /// </summary>
        /// <param name="port">the open serial port of the adapter</param>
        /// <param name="data">data bytes; bytes beyond dataLength are not sent, missing ones are 0</param>
        /// <param name="canId">CAN ID as hex text ("7FF", "0x201", "0001")</param>
        /// <param name="times">how many times the frame is sent (0 sends nothing)</param>
        /// <param name="interval">ms between two sends</param>
        /// <param name="standardId">true: standard 11-bit ID; false: extended 29-bit ID</param>
        /// <param name="dataLength">CAN data length 0..8</param>
        public void SendToCanData(SerialPort port, byte[] data, string canId, uint times, uint interval, bool standardId, int dataLength)
        {
            uint id = Convert.ToUInt32(canId.Trim(), 16);
            byte[] frame = BuildFrame(id, data, dataLength, !standardId, false);
            SendRepeated(port, frame, times, interval);
        }

        /// <summary>
        /// Sends a CAN message given as text, times times, interval ms apart.
        /// </summary>
        /// <param name="port">the open serial port of the adapter</param>
        /// <param name="data">the data: hex digits ("0100330500000000", spaces and '-' allowed) when
        /// dataFormat is 1, otherwise the text's ASCII bytes; at most 8 bytes</param>
        /// <param name="canId">the CAN ID: hex when idFormat is 1, otherwise decimal</param>
        /// <param name="times">how many times the frame is sent, decimal text</param>
        /// <param name="interval">ms between two sends, decimal text</param>
        /// <param name="idType">0: standard 11-bit ID; 1: extended 29-bit ID</param>
        /// <param name="frameType">0: data frame; 1: remote frame</param>
        /// <param name="dataFormat">1: data is hex; 0: data is text</param>
        /// <param name="idFormat">1: canId is hex; 0: canId is decimal</param>
        public void SendToCan(SerialPort port, string data, string canId, string times, string interval, int idType, int frameType, int dataFormat, int idFormat)
        {
            uint id = idFormat == 1 ? Convert.ToUInt32(canId.Trim(), 16) : UInt32.Parse(canId.Trim(), CultureInfo.InvariantCulture);
            byte[] bytes;
            if (dataFormat == 1)
            {
                string hex = data.Replace(" ", "").Replace("-", "");
                if (hex.Length % 2 != 0) throw new FormatException("CAN data hex text has an odd number of digits: " + data);
                bytes = new byte[hex.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }
            }
            else
            {
                bytes = System.Text.Encoding.ASCII.GetBytes(data);
            }
            if (bytes.Length > 8) throw new ArgumentException("CAN data is longer than 8 bytes: " + data);
            byte[] frame = BuildFrame(id, bytes, bytes.Length, idType == 1, frameType == 1);
            SendRepeated(port, frame, UInt32.Parse(times.Trim(), CultureInfo.InvariantCulture), UInt32.Parse(interval.Trim(), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Marshals bytes into a struct of the given type (a Pack = 1 struct such as CAN_Frame). Missing
        /// bytes read as 0; extra bytes are ignored.
        /// </summary>
        public object BytesToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            byte[] raw = new byte[size];
            Array.Copy(bytes, raw, Math.Min(size, bytes.Length));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(raw, 0, buffer, size);
                return Marshal.PtrToStructure(buffer, type);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// One 16-byte adapter frame. The ID is cut to 11 bits (standard) or 29 bits (extended), as the
        /// bus would carry it.
        /// </summary>
        private static byte[] BuildFrame(uint id, byte[] data, int dataLength, bool extended, bool remote)
        {
            if (dataLength < 0 || dataLength > 8) throw new ArgumentOutOfRangeException("dataLength", "CAN data length must be 0..8");
            id &= extended ? 0x1FFFFFFFu : 0x7FFu;
            byte[] frame = new byte[FrameLength];
            frame[0] = FrameHeader;
            frame[1] = CmdSendData;
            frame[2] = (byte)(dataLength | (remote ? FlagRemote : 0) | (extended ? FlagExtended : 0));
            frame[3] = (byte)id;
            frame[4] = (byte)(id >> 8);
            frame[5] = (byte)(id >> 16);
            frame[6] = (byte)(id >> 24);
            if (!remote && data != null)
            {
                Array.Copy(data, 0, frame, 7, Math.Min(dataLength, data.Length));
            }
            frame[15] = FrameEnd;
            return frame;
        }

        private void SendRepeated(SerialPort port, byte[] frame, uint times, uint interval)
        {
            for (uint i = 0; i < times; i++)
            {
                if (i > 0 && interval > 0) Thread.Sleep((int)Math.Min(interval, (uint)int.MaxValue));
                lock (_writeLock)
                {
                    port.Write(frame, 0, frame.Length);
                }
            }
        }
    }
}
