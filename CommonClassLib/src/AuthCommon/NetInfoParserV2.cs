/*
 * Rebuilds length-prefixed messages from a TCP byte stream. Each parse call appends the new chunk
 * to one growable buffer, cuts out every complete message and moves the leftover bytes to the
 * front for the next call.
 */
using System;
using System.Collections.Generic;

namespace AuthCommon
{
    /// <summary>
    /// 网关报文解析：把收到的字节流切成一条条报文。
    /// 每条报文前 4 字节是小端的数据长度，再 4 字节保留，第 8 字节起是数据，
    /// 整条报文（含 8 字节报头）交给 BaseClient.onMsgReady。
    /// 半条报文留在缓存里，等后面的字节到了再拼成整条。
    /// </summary>
    public class NetInfoParserV2
    {
        public const int HEAD_LENGTH = 8;

        /// <summary>
        /// 是否预计都是小报文：是则缓存从 4K 起，否则从 64K 起，不够时都会自动加大
        /// </summary>
        public bool isIntendSmallMsg = true;

        private byte[] buffer = null;
        private int count = 0;

        /// <summary>
        /// 加入收到的字节，返回其中已经完整的报文
        /// </summary>
        public List<byte[]> parse(byte[] data, int length)
        {
            List<byte[]> msgList = new List<byte[]>();
            if (buffer == null)
            {
                buffer = new byte[isIntendSmallMsg ? 4096 : 65536];
            }
            // Grows to the larger of double the size and exactly what is needed. For example, a
            // 4096-byte buffer with count 4000 and length 8192 becomes 12192 bytes. The buffer
            // never shrinks.
            if (count + length > buffer.Length)
            {
                byte[] newBuffer = new byte[Math.Max(buffer.Length * 2, count + length)];
                Buffer.BlockCopy(buffer, 0, newBuffer, 0, count);
                buffer = newBuffer;
            }
            Buffer.BlockCopy(data, 0, buffer, count, length);
            count += length;

            int pos = 0;
            // Example: 20 bytes arrive and the first four read 5, so a 13-byte message is cut and
            // pos becomes 13. The 7 bytes left are fewer than a header, which ends the loop and
            // keeps them for the next call.
            while (count - pos >= HEAD_LENGTH)
            {
                int msgLength = BitConverter.ToInt32(buffer, pos);
                // 数据还没收全，等下一次
                if (count - pos < HEAD_LENGTH + msgLength)
                {
                    break;
                }
                byte[] msg = new byte[HEAD_LENGTH + msgLength];
                Buffer.BlockCopy(buffer, pos, msg, 0, msg.Length);
                msgList.Add(msg);
                pos += msg.Length;
            }
            // 剩下的半条报文移到缓存开头
            if (pos > 0)
            {
                Buffer.BlockCopy(buffer, pos, buffer, 0, count - pos);
                count -= pos;
            }
            return msgList;
        }

        /// <summary>
        /// 丢掉缓存里的半条报文，重新连接时用
        /// </summary>
        public void reset()
        {
            // Keeps the buffer that is already allocated and clears only the fill count.
            count = 0;
        }
    }
}
