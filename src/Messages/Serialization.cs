// protobuf-net serialization and the frame of one request/reply: 4-byte little-endian command id, then the body.
using System;
using System.Buffers.Binary;
using System.IO;
using ProtoBuf.Meta;

namespace YouKe.Data
{
    public static class Serialization
    {
        /// <summary>
        /// Writes only the protobuf body, with no id or length prefix; Pack adds the id.
        /// </summary>
        public static byte[] Serialize<T>(T msg)
        {
            using (var ms = new MemoryStream())
            {
                // The cast to object makes protobuf-net choose the runtime class, so a message
                // held in a base-typed variable is written as its real class.
                RuntimeTypeModel.Default.Serialize(ms, (object)msg); // by the runtime type
                return ms.ToArray();
            }
        }

        public static object Deserialize(Type type, byte[] body)
        {
            // A null body is read as an empty one.
            using (var ms = new MemoryStream(body ?? Array.Empty<byte>()))
                return RuntimeTypeModel.Default.Deserialize(ms, null, type);
        }

        public static byte[] Pack(uint cmdId, byte[] body)
        {
            body = body ?? Array.Empty<byte>();
            var frame = new byte[4 + body.Length];
            // cmdId 604 with a 3-byte body gives 7 bytes: 5C 02 00 00, then the body.
            BinaryPrimitives.WriteUInt32LittleEndian(frame, cmdId);
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            return frame;
        }

        public static byte[] Unpack(byte[] frame, out uint cmdId)
        {
            // Throws instead of guessing; GameServerMgr catches this and logs the reply as bad.
            if (frame == null || frame.Length < 4)
                throw new InvalidDataException("frame shorter than its command id");
            cmdId = BinaryPrimitives.ReadUInt32LittleEndian(frame);
            // Copies everything after the id; a frame of exactly 4 bytes yields an empty body.
            return frame.AsSpan(4).ToArray();
        }
    }
}

// Global copy: scripts without `using YouKe.Data` call Serialization unqualified.
public static class Serialization
{
    /// <summary>
    /// Forwards to YouKe.Data, so both names share one implementation.
    /// </summary>
    public static byte[] Serialize<T>(T msg) => YouKe.Data.Serialization.Serialize(msg);
}

namespace com.message
{
    public class ProtobufSerializer
    {
        public byte[] Serialize(object msg) => YouKe.Data.Serialization.Serialize(msg);
        public object Deserialize(Type type, byte[] body) => YouKe.Data.Serialization.Deserialize(type, body);
    }
}
