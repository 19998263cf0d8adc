// Stand-in of the Unity engine (not Unity's code): textures keep their size and, where set, their pixels; nothing
// is drawn. A blank placeholder is 64 x 64 and clear; pixel coordinates repeat, as with Unity's default wrap mode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int texWidth = 64;
		internal int texHeight = 64;

		public Texture()
		{
		}

		public int width
		{
			get { return texWidth; }
		}

		public int height
		{
			get { return texHeight; }
		}
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		/// <summary>
		/// Unity's Texture2D has no constructor without a width and height; this one keeps the
		/// fields' 64 x 64 size.
		/// </summary>
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			texWidth = width;
			texHeight = height;
		}

		Color[] Pixels
		{
			get
			{
				if (pixels == null)
					pixels = new Color[texWidth * texHeight];
				return pixels;
			}
		}

		int Index(int x, int y)
		{
			x %= texWidth;
			y %= texHeight;
			if (x < 0)
				x += texWidth;
			if (y < 0)
				y += texHeight;
			return y * texWidth + x;
		}

		public Color GetPixel(int x, int y)
		{
			return Pixels[Index(x, y)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			Pixels[Index(x, y)] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			Color[] p = Pixels;
			Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Unity uploads the changed pixels to the GPU here; this stub does nothing, since nothing
		/// is drawn.
		/// </summary>
		public void Apply()
		{
		}

		// packs the textures into this one in rows from the bottom left, halving them until they fit in
		// maximumAtlasSize; this one becomes the smallest power-of-two size that holds them. Returns each one's
		// rectangle in UV space, as Unity does.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			int scale = 1;
			while (true)
			{
				Rect[] rects = new Rect[textures.Length];
				int x = 0, y = 0, rowHeight = 0, width = 1, height = 1;
				for (int i = 0; i < textures.Length; i++)
				{
					int w = Math.Max(1, textures[i].width / scale), h = Math.Max(1, textures[i].height / scale);
					if (x > 0 && x + w > maximumAtlasSize)
					{
						x = 0;
						y += rowHeight + padding;
						rowHeight = 0;
					}
					rects[i] = new Rect(x, y, w, h);
					x += w + padding;
					rowHeight = Math.Max(rowHeight, h);
					width = Math.Max(width, x - padding);
					height = Math.Max(height, y + rowHeight);
				}
				if ((width > maximumAtlasSize || height > maximumAtlasSize) && scale < maximumAtlasSize)
				{
					scale *= 2;
					continue;
				}
				texWidth = 1;
				while (texWidth < width)
					texWidth *= 2;
				texHeight = 1;
				while (texHeight < height)
					texHeight *= 2;
				pixels = null;
				for (int i = 0; i < textures.Length; i++)
				{
					Rect r = rects[i];
					for (int j = 0; j < (int)r.height; j++)
						for (int k = 0; k < (int)r.width; k++)
							SetPixel((int)r.x + k, (int)r.y + j, textures[i].GetPixel(k * scale, j * scale));
					rects[i] = new Rect(r.x / texWidth, r.y / texHeight, r.width / texWidth, r.height / texHeight);
				}
				return rects;
			}
		}

		// an 8-bit RGBA PNG of the pixels, rows from the top as PNG stores them
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + texWidth * 4];
				for (int y = texHeight - 1; y >= 0; y--)
				{
					for (int x = 0; x < texWidth; x++)
					{
						Color c = GetPixel(x, y);
						row[1 + x * 4] = Channel(c.r);
						row[2 + x * 4] = Channel(c.g);
						row[3 + x * 4] = Channel(c.b);
						row[4 + x * 4] = Channel(c.a);
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)texWidth);
			BigEndian(header, 4, (uint)texHeight);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Channel(float v)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, crc ^ 0xFFFFFFFFu);
			s.Write(b, 0, b.Length);
		}
	}
}
