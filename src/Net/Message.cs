/*
 * Frames commands over a stream and reads message bodies. WriteFrame builds the length prefix,
 * command length byte, ASCII command and body in one buffer, and ReadFrame reverses it. ReadFrame
 * returns null only when the stream ends cleanly before a frame, and throws EndOfStreamException
 * when it ends partway through one. A Message then reads its body in order from mPos.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Net
{
    /// <summary>
    /// 收到的一条消息：命令和消息体，消息体顺序读取（ERR 的消息体是小端原始数据）
    /// 帧格式（双向相同）：u32 大端 后面的长度 | u8 n | n 字节 ASCII 命令 | 消息体
    /// </summary>
    public class Message
    {
        public string Cmd;
        private byte[] mBody;
        private int mPos;

        public Message(string cmd, byte[] body)
        {
            Cmd = cmd;
            mBody = body;
        }

        /// 剩下的全部字节
        public byte[] ReadBytes()
        {
            // Copies everything from mPos to the end and moves mPos to the end, so a second call
            // returns an empty array.
            byte[] bytes = new byte[mBody.Length - mPos];
            Array.Copy(mBody, mPos, bytes, 0, bytes.Length);
            mPos = mBody.Length;
            return bytes;
        }

        public int ReadInt32()
        {
            int value = BinaryPrimitives.ReadInt32LittleEndian(mBody.AsSpan(mPos));
            // Each read advances mPos by its width. Reading past the end throws from the span
            // read.
            mPos += 4;
            return value;
        }

        public long ReadInt64()
        {
            long value = BinaryPrimitives.ReadInt64LittleEndian(mBody.AsSpan(mPos));
            mPos += 8;
            return value;
        }

        public ulong ReadUInt64()
        {
            ulong value = BinaryPrimitives.ReadUInt64LittleEndian(mBody.AsSpan(mPos));
            mPos += 8;
            return value;
        }

        /// 写一帧
        public static void WriteFrame(Stream stream, string cmd, byte[] body)
        {
            byte[] cmdBytes = Encoding.ASCII.GetBytes(cmd);
            byte[] frame = new byte[4 + 1 + cmdBytes.Length + body.Length];
            // The length counts the command length byte, the command and the body, but not its own
            // 4 bytes. For example, MAIL with a 10-byte body gives 1 + 4 + 10 = 15 and a 19-byte
            // frame.
            BinaryPrimitives.WriteUInt32BigEndian(frame, (uint)(1 + cmdBytes.Length + body.Length));
            // A single length byte limits the command to 255 ASCII bytes.
            frame[4] = (byte)cmdBytes.Length;
            cmdBytes.CopyTo(frame, 5);
            body.CopyTo(frame, 5 + cmdBytes.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// 读一帧，连接正常关闭时返回 null
        public static Message ReadFrame(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadFull(stream, head))
            {
                return null;
            }
            byte[] rest = new byte[BinaryPrimitives.ReadUInt32BigEndian(head)];
            if (!ReadFull(stream, rest))
            {
                throw new EndOfStreamException();
            }
            int n = rest[0];
            // The body is whatever remains after the length byte and the n command bytes.
            byte[] body = new byte[rest.Length - 1 - n];
            Array.Copy(rest, 1 + n, body, 0, body.Length);
            return new Message(Encoding.ASCII.GetString(rest, 1, n), body);
        }

        private static bool ReadFull(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count == 0)
                {
                    // Zero bytes at the start means a clean close. A close after partial data is a
                    // truncated frame.
                    if (read == 0)
                    {
                        return false;
                    }
                    throw new EndOfStreamException();
                }
                read += count;
            }
            return true;
        }
    }
}
