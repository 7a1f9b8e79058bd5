/*
 * Buffers one TCP connection's incoming bytes and cuts them into messages framed as '{', a header
 * in parentheses carrying a length, then content and '}'. Each read from ns lands in the read
 * array. addData appends its first n bytes to receivedData, and generateDataPackage then moves
 * every complete frame into totalRead, keeping an unfinished trailing frame for the next call.
 * Both methods lock receivedData, so reading and parsing may run on different threads. totalRead
 * and ClearList take no lock.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace CommonClassLib
{
    /// <summary>
    /// 一个连接的读写缓存：read 是每次从网络流读数据用的缓存，write 是要发送的数据。
    /// 收到的字节先用 addData 累积起来，generateDataPackage 再从中切出完整的报文
    /// {(LEN:长度)内容}，把内容放进 totalRead，半个报文留到下次。
    /// </summary>
    public class DataReadWrite
    {
        public TcpClient client;
        public NetworkStream ns;
        public byte[] read;
        public byte[] write;
        /// <summary>
        /// 已切出的完整报文内容，处理完由 ClearList 清空
        /// </summary>
        public List<string> totalRead = new List<string>();
        /// <summary>
        /// 是否已有处理线程在处理这个连接收到的数据
        /// </summary>
        public bool existDealThread = false;
        /// <summary>
        /// 按字符串处理收到的数据时，上次没收完的半个包
        /// </summary>
        public string halfPackage = "";

        /// <summary>
        /// Holds bytes that are received but not yet parsed, and serves as the lock object for
        /// addData and generateDataPackage.
        /// </summary>
        private List<byte> receivedData = new List<byte>();

        public DataReadWrite(TcpClient client)
        {
            this.client = client;
            this.ns = client.GetStream();
            // One read must fit in 2048 bytes, and every length passed to addData or the ReturnAll
            // methods must not exceed it. write stays null until assigned.
            this.read = new byte[2048];
        }

        /// <summary>
        /// 清空读缓存
        /// </summary>
        public void InitReadArray()
        {
            Array.Clear(read, 0, read.Length);
        }

        /// <summary>
        /// 读缓存前 length 个字节按 UTF-8 转成字符串
        /// </summary>
        public string ReturnAllString(int length)
        {
            return Encoding.UTF8.GetString(read, 0, length);
        }

        /// <summary>
        /// 读缓存前 length 个字节是压缩过的数据，解压后按 UTF-8 转成字符串
        /// </summary>
        public string ReturnAllStringForCompress(int length)
        {
            byte[] data = new byte[length];
            // Copies exactly length bytes so the decompressor sees only the received data, not
            // stale bytes after it.
            Buffer.BlockCopy(read, 0, data, 0, length);
            return Encoding.UTF8.GetString(ZipWrapper.Decompress(data));
        }

        /// <summary>
        /// 把读缓存前 length 个字节加到累积的数据后面
        /// </summary>
        public void addData(int length)
        {
            lock (receivedData)
            {
                for (int i = 0; i < length; i++)
                {
                    receivedData.Add(read[i]);
                }
            }
        }

        /// <summary>
        /// 从累积的数据中切出完整报文放进 totalRead。
        /// '{' 之前的字节丢掉；长度和内容字符数不一致的报文丢掉；
        /// 还没收到 '}' 的半个报文留着等后面的数据。
        /// </summary>
        public void generateDataPackage()
        {
            lock (receivedData)
            {
                while (true)
                {
                    int begin = receivedData.IndexOf((byte)'{');
                    if (begin < 0)
                    {
                        // No '{' anywhere means nothing can start a frame, so all buffered bytes
                        // are dropped.
                        receivedData.Clear();
                        break;
                    }
                    int end = receivedData.IndexOf((byte)'}', begin);
                    if (end < 0)
                    {
                        // Drops only the bytes before '{' and keeps the unfinished frame until its
                        // '}' arrives.
                        receivedData.RemoveRange(0, begin);
                        break;
                    }
                    // Decodes only after the whole frame is buffered, so a multi-byte UTF-8
                    // character split across two reads is rejoined first. The frame ends at the
                    // first '}' after the '{'.
                    string package = Encoding.UTF8.GetString(receivedData.GetRange(begin + 1, end - begin - 1).ToArray());
                    receivedData.RemoveRange(0, end + 1);

                    // 报头 (LEN:长度)，'(' 后的 4 个字符跳过
                    int index1 = package.IndexOf('(');
                    int index2 = package.IndexOf(')');
                    // A frame without '(', or with fewer than four characters between '(' and ')',
                    // is skipped. Its bytes are already removed.
                    if (index1 < 0 || index2 < index1 + 5)
                    {
                        continue;
                    }
                    int length = CommonFunction.StringToInt(package.Substring(index1 + 5, index2 - index1 - 5));
                    string content = package.Substring(index2 + 1);
                    // Compares the stated length with the character count, not the byte count. For
                    // "(LEN:5)hello", index1 is 0 and index2 is 6, the length text is "5", and
                    // "hello" has 5 characters, so it is kept. A mismatching frame is dropped
                    // silently.
                    if (content.Length == length)
                    {
                        totalRead.Add(content);
                    }
                }
            }
        }

        /// <summary>
        /// 清空已处理的报文
        /// </summary>
        public void ClearList()
        {
            totalRead.Clear();
        }
    }
}
