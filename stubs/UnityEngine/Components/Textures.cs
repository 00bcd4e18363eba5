// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat and Sprite (Unity engine): blank images that know their size, encode to a real PNG, and take their size from PNG/JPEG data they load.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        RGB565 = 7,
        DXT1 = 10,
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        int w;
        int h;

        /// <summary>A blank 2x2 texture, as a placeholder asset holds.</summary>
        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored here, unlike Unity, where it decides whether the texture gets mipmap
        /// levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture dimensions must be positive: " + width + "x" + height);
            w = width;
            h = height;
            format = textureFormat;
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }
        public TextureFormat format { get; private set; }

        /// <summary>Reads screen pixels into the texture. Nothing is rendered, so the area stays blank; the rectangle must fit.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (source.width < 0 || source.height < 0 || destX < 0 || destY < 0 || destX + (int)source.width > w || destY + (int)source.height > h)
                Debug.LogError("Trying to read pixel out of bounds");
        }

        /// <summary>
        /// Empty in this stub; Unity uploads the changed pixels to the GPU here.
        /// </summary>
        public void Apply() { }

        /// <summary>A valid PNG of the texture's size; its pixels are blank (black, opaque for formats without alpha).</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.DXT1;
            return Png.Encode(w, h, alpha);
        }

        /// <summary>Takes the size of PNG or JPEG data as Unity does (pixels stay blank); true for any non-empty data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            int width, height;
            if (Png.TryReadSize(data, out width, out height) || Png.TryReadJpegSize(data, out width, out height))
            {
                w = width;
                h = height;
            }
            format = TextureFormat.RGBA32;
            // Unity returns false for data it cannot decode; here such data keeps the old size and
            // still returns true.
            return true;
        }
    }

    public class Sprite : Object
    {
        /// <summary>A blank sprite over a blank 2x2 texture, as a placeholder asset holds.</summary>
        public Sprite()
        {
            texture = new Texture2D(2, 2);
            rect = new Rect(0, 0, 2, 2);
            pivot = new Vector2(1, 1);
            pixelsPerUnit = 100f;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>A sprite over part of a texture; pivot is given relative to the rectangle (0..1).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
            };
        }
    }

    /// <summary>Minimal PNG writing and PNG/JPEG size reading.</summary>
    static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crcTable;

        public static byte[] Encode(int width, int height, bool alpha)
        {
            int bpp = alpha ? 4 : 3;
            var row = new byte[1 + width * bpp];
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            var ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            var png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] data, int offset, int count)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static int ReadBigEndian(byte[] b, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | b[at + i];
            return v;
        }

        public static bool TryReadSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
            width = ReadBigEndian(data, 16, 4);
            height = ReadBigEndian(data, 20, 4);
            return width > 0 && height > 0;
        }

        /// <summary>Walks the JPEG markers to the first start-of-frame, which holds the size.</summary>
        public static bool TryReadJpegSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            int at = 2;
            while (at + 9 < data.Length)
            {
                if (data[at] != 0xFF) return false;
                int marker = data[at + 1];
                if (marker == 0xFF) { at++; continue; }
                int length = ReadBigEndian(data, at + 2, 2);
                bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (startOfFrame)
                {
                    height = ReadBigEndian(data, at + 5, 2);
                    width = ReadBigEndian(data, at + 7, 2);
                    return width > 0 && height > 0;
                }
                at += 2 + length;
            }
            return false;
        }
    }
}
