// Stands in for Unity's textures, sprites, fonts and materials: blank placeholders that know their size.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int w = 1, h = 1;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] encoded; // the image file it was made from, if any
        public Texture2D() { }
        public Texture2D(int width, int height) { w = width; h = height; }

        // the size comes from a PNG's IHDR header; anything else gives 1x1
        internal static Texture2D FromBytes(byte[] data, string name)
        {
            var t = new Texture2D { name = name ?? "", encoded = data };
            if (data != null && data.Length >= 24 && data[0] == 137 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
                && Encoding.ASCII.GetString(data, 12, 4) == "IHDR")
            {
                t.w = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
                t.h = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            }
            return t;
        }
    }

    public static class ImageConversion
    {
        // the bytes it was made from, else a valid blank (black, grey-scale) PNG of its size
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            // A texture made from a file gives back those same bytes, and any other texture gives
            // a blank picture of its size; Unity instead encodes the texture's current pixels.
            if (tex.encoded != null && tex.encoded.Length > 0) return tex.encoded;
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(new byte[(tex.width + 1) * tex.height]);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(ihdr, tex.width);
            BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), tex.height);
            ihdr[8] = 8; // 8 bits, grey-scale, no interlace
            Chunk(o, "IHDR", ihdr);
            Chunk(o, "IDAT", z.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }

        static void Chunk(Stream o, string type, byte[] data)
        {
            var b = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            o.Write(b);
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            o.Write(body);
            uint c = 0xFFFFFFFF;
            foreach (var x in body) { c ^= x; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1)); }
            BinaryPrimitives.WriteUInt32BigEndian(b, ~c);
            o.Write(b);
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }

    public sealed class Font : Object { }
    public class Material : Object { }
}
