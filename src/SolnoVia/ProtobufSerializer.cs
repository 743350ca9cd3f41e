/*
 * Routes message reading and writing through protobuf-net's shared default model. A non-null value
 * passed to Deserialize is merged into, not replaced.
 */
using System;
using System.IO;
using ProtoBuf.Meta;

namespace SolnoVia
{
    /// <summary>
    /// 协议消息的 protobuf 序列化
    /// </summary>
    public class ProtobufSerializer
    {
        public object Deserialize(Stream source, object value, Type type)
        {
            return RuntimeTypeModel.Default.Deserialize(source, value, type);
        }

        public void Serialize(Stream dest, object value)
        {
            RuntimeTypeModel.Default.Serialize(dest, value);
        }
    }
}
