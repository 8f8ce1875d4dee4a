// Written for this project: the program's byte FIFO.
using System;

namespace ZENDETRA
{
    /// <summary>
    /// Thread-safe byte FIFO (a ring buffer) with a fixed capacity. Reading copies bytes without
    /// removing them; Clear(n) removes them. Every member takes an internal lock, so single calls
    /// are safe from any thread; callers that need a read and its Clear to stay together lock the
    /// FIFO object itself, as Form1 does.
    /// </summary>
    public class FIFO
    {
        private readonly object _sync = new object();
        private readonly byte[] _buffer;
        private int _head;      // index of the oldest byte
        private int _count;     // bytes held

        /// <param name="capacity">最大字节数 (maximum number of bytes held)</param>
        public FIFO(int capacity)
        {
            if (capacity <= 0) throw new ArgumentOutOfRangeException("capacity");
            _buffer = new byte[capacity];
        }

        /// <summary>
        /// 当前缓存的字节数 (number of bytes held).
        /// </summary>
        public int DataCount
        {
            get { lock (_sync) { return _count; } }
        }

        /// <summary>
        /// Appends count bytes of buffer from offset. When the FIFO is full, only the bytes that fit
        /// are taken; the rest are dropped. Returns the number of bytes written.
        /// </summary>
        public int WriteBuffer(byte[] buffer, int offset, int count)
        {
            CheckRange(buffer, offset, count);
            lock (_sync)
            {
                int n = Math.Min(count, _buffer.Length - _count);
                int tail = (_head + _count) % _buffer.Length;
                int first = Math.Min(n, _buffer.Length - tail);
                Array.Copy(buffer, offset, _buffer, tail, first);
                Array.Copy(buffer, offset + first, _buffer, 0, n - first);
                _count += n;
                return n;
            }
        }

        /// <summary>
        /// Copies up to count bytes from the front of the FIFO into buffer at offset, WITHOUT removing
        /// them (Clear(n) does that). Returns the number of bytes copied, which is less than count
        /// when the FIFO holds fewer bytes.
        /// </summary>
        public int ReadBuffer(byte[] buffer, int offset, int count)
        {
            CheckRange(buffer, offset, count);
            lock (_sync)
            {
                int n = Math.Min(count, _count);
                int first = Math.Min(n, _buffer.Length - _head);
                Array.Copy(_buffer, _head, buffer, offset, first);
                Array.Copy(_buffer, 0, buffer, offset + first, n - first);
                return n;
            }
        }

        /// <summary>
        /// Drops count bytes from the front (all of them if fewer are held).
        /// </summary>
        public void Clear(int count)
        {
            lock (_sync)
            {
                int n = Math.Max(0, Math.Min(count, _count));
                _head = (_head + n) % _buffer.Length;
                _count -= n;
                if (_count == 0) _head = 0;
            }
        }

        /// <summary>
        /// Drops every byte.
        /// </summary>
        public void Clear()
        {
            lock (_sync)
            {
                _head = 0;
                _count = 0;
            }
        }

        private static void CheckRange(byte[] buffer, int offset, int count)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
                throw new ArgumentOutOfRangeException("count", "offset/count outside the buffer");
        }
    }
}
