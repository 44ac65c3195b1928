// Stand-in for the engine's UnityEngine.Texture2D: an image holding real RGBA32 pixels (row 0 at the bottom), PNG in and out.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        byte[] m_Rgba;
        int m_RgbaOwner;
        bool m_Readable = true;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The mipmap flag is ignored and only one level of pixels is kept. Unity builds a mip
        /// chain when the flag is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Resize(width, height);
            this.format = format;
        }

        public TextureFormat format { get; }

        void Resize(int width, int height)
        {
            m_Width = width; m_Height = height;
            m_Rgba = new byte[width * height * 4];
            m_RgbaOwner = GetInstanceID();
        }

        // A copy made by Instantiate shares the pixels at first; it takes its own on first use.
        byte[] Rgba
        {
            get
            {
                // Unity throws a UnityException with its own message for a texture that is not
                // readable, not the InvalidOperationException thrown here.
                if (!m_Readable) throw new InvalidOperationException("Texture '" + name + "' is not readable.");
                if (m_RgbaOwner != GetInstanceID()) { m_Rgba = (byte[])m_Rgba.Clone(); m_RgbaOwner = GetInstanceID(); }
                return m_Rgba;
            }
        }

        // Coordinates outside the texture repeat or clamp by wrapMode, as the engine does.
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
            else { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
            return (y * m_Width + x) * 4;
        }

        public Color GetPixel(int x, int y)
        {
            byte[] p = Rgba;
            int i = Index(x, y);
            return new Color(p[i] / 255f, p[i + 1] / 255f, p[i + 2] / 255f, p[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color c)
        {
            byte[] p = Rgba;
            int i = Index(x, y);
            p[i] = B(c.r); p[i + 1] = B(c.g); p[i + 2] = B(c.b); p[i + 3] = B(c.a);
        }

        static byte B(float v) => (byte)MathF.Round(Mathf.Clamp01(v) * 255f);

        // Uploads the pixels; with makeNoLongerReadable the pixel data can no longer be read or written.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
            if (!m_Readable) throw new InvalidOperationException("Texture '" + name + "' is not readable.");
            m_Readable = !makeNoLongerReadable;
        }

        // Reads a screen area into the texture. Nothing is drawn on the stand-in's screen: it reads back opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Rect screen = new Rect(0, 0, Screen.width, Screen.height);
            for (int j = 0; j < (int)source.height && destY + j < m_Height; j++)
                for (int i = 0; i < (int)source.width && destX + i < m_Width; i++)
                    if (screen.Contains(new Vector2(source.x + i, source.y + j))) SetPixel(destX + i, destY + j, Color.black);
        }

        public byte[] EncodeToPNG()
        {
            byte[] px = Rgba;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(px, y * m_Width * 4, m_Width * 4);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            BE(ihdr, 0, m_Width); BE(ihdr, 4, m_Height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Replaces the texture with a PNG image (8-bit grey, RGB, grey+alpha or RGBA; not interlaced).
        public bool LoadImage(byte[] data)
        {
            // On data it rejects, this method returns false and keeps the old pixels and size.
            // Unity replaces the texture with its small red question-mark image when loading
            // fails.
            if (data == null || data.Length < 8 || data[1] != 'P' || data[2] != 'N') return false;
            int w = 0, h = 0, type = 0, pos = 8;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = RBE(data, pos), d = pos + 8;
                string kind = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (kind == "IHDR")
                {
                    w = RBE(data, d); h = RBE(data, d + 4); type = data[d + 9];
                    if (data[d + 8] != 8 || data[d + 12] != 0) return false;
                }
                else if (kind == "IDAT") idat.Write(data, d, len);
                pos = d + len + 4;
            }
            int bpp = type == 0 ? 1 : type == 4 ? 2 : type == 2 ? 3 : type == 6 ? 4 : 0;
            if (bpp == 0 || w <= 0 || h <= 0) return false;
            int stride = w * bpp;
            byte[] prev = new byte[stride], cur = new byte[stride];
            Resize(w, h);
            m_Readable = true;
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                for (int y = 0; y < h; y++)
                {
                    int f = z.ReadByte();
                    z.ReadExactly(cur, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                        int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                        cur[i] += (byte)(f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0);
                    }
                    for (int x = 0; x < w; x++)
                    {
                        int s = x * bpp, o = ((h - 1 - y) * w + x) * 4;
                        bool grey = type == 0 || type == 4;
                        m_Rgba[o] = cur[s];
                        m_Rgba[o + 1] = grey ? cur[s] : cur[s + 1];
                        m_Rgba[o + 2] = grey ? cur[s] : cur[s + 2];
                        m_Rgba[o + 3] = type == 4 ? cur[s + 1] : type == 6 ? cur[s + 3] : (byte)255;
                    }
                    (prev, cur) = (cur, prev);
                }
            return true;
        }

        static int RBE(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string kind, byte[] body)
        {
            byte[] head = new byte[8], tail = new byte[4];
            BE(head, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(kind, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            BE(tail, 0, (int)(Crc32(body, Crc32(head, 0xFFFFFFFFu, 4)) ^ 0xFFFFFFFFu));
            s.Write(tail, 0, 4);
        }

        static uint[] s_CrcTable;

        internal static uint Crc32(byte[] data, uint crc, int from = 0)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            for (int i = from; i < data.Length; i++) crc = s_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
