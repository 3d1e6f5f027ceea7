// Stand-in for Unity's textures (Texture, RenderTexture, Texture2D, TextureFormat): RGBA pixels in memory, rows bottom up; EncodeToPNG writes a real PNG.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object {
        byte[] m_Pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        internal byte[] Pixels => m_Pixels ??= new byte[width * height * 4];

        internal void Init(int w, int h) {
            width = w;
            height = h;
        }

        internal void Fill(Color c) {
            byte[] rgba = { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, p = Pixels;
            for (int i = 0; i < p.Length; i++) {
                p[i] = rgba[i & 3];
            }
        }

        static byte Byte(float v) => (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
    }

    public class RenderTexture : Texture {
        public RenderTexture(int width, int height, int depth) => Init(width, height);
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture {
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored and every format keeps four bytes per pixel, while Unity builds
        /// mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            Init(width, height);
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        // Copies the source rectangle of RenderTexture.active to (destX, destY), clipped to both textures.
        public void ReadPixels(Rect source, int destX, int destY) {
            // A null active texture throws here, while Unity then reads from the screen.
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y;
            int x0 = Math.Max(0, Math.Max(-sx, -destX)), x1 = Math.Min((int)source.width, Math.Min(from.width - sx, width - destX));
            for (int y = 0; y < (int)source.height && x1 > x0; y++) {
                int fy = sy + y, ty = destY + y;
                if (fy >= 0 && ty >= 0 && fy < from.height && ty < height) {
                    Array.Copy(from.Pixels, (fy * from.width + sx + x0) * 4, Pixels, (ty * width + destX + x0) * 4, (x1 - x0) * 4);
                }
            }
        }

        // 8-bit RGB for RGB24, RGBA otherwise; rows top down, filter 0, zlib.
        public byte[] EncodeToPNG() {
            bool alpha = format != TextureFormat.RGB24;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--) {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) {
                    raw.Write(Pixels, (y * width + x) * 4, alpha ? 4 : 3);
                }
            }
            var z = new MemoryStream();
            using (var zlib = new ZLibStream(z, CompressionLevel.Fastest, true)) {
                raw.WriteTo(zlib);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", Int(width).Concat(Int(height)).Concat(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Int(int v) {
            var b = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(b, v);
            return b;
        }

        static void Chunk(Stream s, string type, byte[] data) {
            byte[] d = type.Select(ch => (byte)ch).Concat(data).ToArray();
            uint crc = ~0u;
            foreach (byte b in d) {
                crc ^= b;
                for (int k = 0; k < 8; k++) {
                    crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
                }
            }
            s.Write(Int(data.Length));
            s.Write(d);
            s.Write(Int((int)~crc));
        }
    }
}
