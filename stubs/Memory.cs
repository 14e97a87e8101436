// Stand-in for the ActiveX capture control (see ImagingControl.cs): its ring buffer of image
// buffers, snapping, and the pixel formats and image files of the buffers.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace ICImagingControl
{
	public partial class ImagingControl
	{
		ImageBuffer[] buffers;
		int ringSize = 4, currentIndex, fillCount, snapsPending;
		bool lastFrameCaptured;
		double frameStart, frameEnd;

		public event Action<int> ImageAvailable;

		public bool LiveCaptureContinuous { get; set; }
		public bool LiveCaptureLastImage { get; set; }
		public bool LiveCapturePause { get; set; }
		public int MemorySnapTimeout { get; set; } = -1;

		public int ImageRingBufferSize
		{
			get { return ringSize; }
			set
			{
				NotLive();
				if (value < 1) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
				ringSize = value;
			}
		}

		/// <summary>The ring buffer, made anew when its size, the image size or the colour format changed.</summary>
		ImageBuffer[] Buffers
		{
			get
			{
				int w = ImageWidth, h = ImageHeight;
				if (buffers == null || buffers.Length != ringSize || buffers[0].PixelPerLine != w || buffers[0].Lines != h || buffers[0].format != colorformat)
				{
					buffers = Enumerable.Range(0, ringSize).Select(i => new ImageBuffer(w, h, colorformat)).ToArray();
					currentIndex = 0;
				}
				return buffers;
			}
		}

		public ImageBuffers ImageBuffers { get { return new ImageBuffers(Buffers, currentIndex); } }

		ImageBuffer ActiveBuffer
		{
			get
			{
				ImageBuffer[] b = Buffers;
				if (currentIndex == 0) throw Fail(ICImagingControlErrors.ICERR_InvalidMembuffer);
				return b[currentIndex - 1];
			}
		}

		/// <summary>Called for each frame: overlay, copy into the ring buffer, AVI.</summary>
		void FrameReady(double start, double end)
		{
			if (OverlayUpdateEventEnable && OverlayUpdate != null) OverlayUpdate(start, end);
			if (overlay != null && overlay.Enable) overlay.LayOver(frame, format.Width, format.Height);
			frameStart = start;
			frameEnd = end;
			lastFrameCaptured = false;
			bool wanted = snapsPending > 0 || (LiveCaptureContinuous && !LiveCapturePause);
			if (wanted && !CaptureFrame()) DeviceCountOfFramesDropped++;
			else DeviceCountOfFramesNotDropped++;
			if (avi != null) avi.Add(aviCompressor.Compress(frame, format.Width, format.Height));
		}

		/// <summary>Copies the frame into the next buffer that is not locked; false when all are.</summary>
		bool CaptureFrame()
		{
			ImageBuffer[] b = Buffers;
			for (int i = 0; i < b.Length; i++)
			{
				int k = (currentIndex + i) % b.Length;
				if (b[k].Locked) continue;
				b[k].Fill(frame, frameStart, frameEnd, ++fillCount);
				currentIndex = k + 1;
				lastFrameCaptured = true;
				if (snapsPending > 0) snapsPending--;
				if (ImageAvailable != null) ImageAvailable(currentIndex);
				return true;
			}
			return false;
		}

		void StopCapture()
		{
			if (LiveCaptureLastImage && frame != null && !lastFrameCaptured) CaptureFrame();
			frame = null;
			if (avi != null) AviStopCapture();
		}

		public void MemorySnapImage()
		{
			MemorySnapImageSequence(1);
		}

		/// <summary>Copies the next count frames, waiting for them up to MemorySnapTimeout ms each (-1: no limit).</summary>
		public void MemorySnapImageSequence(int count)
		{
			if (!live) throw Fail(ICImagingControlErrors.ICERR_OnlyAvailableInLive);
			snapsPending = count;
			Stopwatch wait = Stopwatch.StartNew();
			for (int left = count; snapsPending > 0 && live; Thread.Sleep(1))
			{
				if (snapsPending < left)
				{
					left = snapsPending;
					wait.Restart();
				}
				if (MemorySnapTimeout >= 0 && wait.ElapsedMilliseconds > MemorySnapTimeout)
				{
					snapsPending = 0;
					throw Fail(ICImagingControlErrors.ICERR_TimeoutExpired);
				}
				Application.DoEvents();
			}
			if (snapsPending > 0)
			{
				snapsPending = 0;
				throw Fail(ICImagingControlErrors.ICERR_OnlyAvailableInLive);
			}
		}

		public void MemorySaveImage(string filename)
		{
			ActiveBuffer.SaveImage(filename);
		}

		/// <summary>Saves the last count filled buffers, oldest first, as name1.ext, name2.ext, ...</summary>
		public void MemorySaveImageSequence(int count, string filename)
		{
			ImageBuffer[] filled = Buffers.Where(b => b.fill > 0).OrderBy(b => b.fill).ToArray();
			if (count < 1 || count > filled.Length) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
			string stem = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filename)), Path.GetFileNameWithoutExtension(filename));
			for (int i = 0; i < count; i++)
				filled[filled.Length - count + i].SaveImage(stem + (i + 1) + Path.GetExtension(filename));
		}
	}

	/// <summary>One image of the ring buffer: lines bottom-up, no padding, in the grabber's colour format.</summary>
	public class ImageBuffer
	{
		internal readonly ICImagingControlColorformats format;
		internal int fill;
		int locks;

		internal ImageBuffer(int width, int height, ICImagingControlColorformats format)
		{
			PixelPerLine = width;
			Lines = height;
			this.format = format;
			ImageDataPtr = Marshal.AllocHGlobal(width * height * Pixels.Bits(format) / 8);
		}

		~ImageBuffer()
		{
			Marshal.FreeHGlobal(ImageDataPtr);
		}

		public IntPtr ImageDataPtr { get; private set; }
		public int Lines { get; private set; }
		public int PixelPerLine { get; private set; }
		public double SampleStartTime { get; private set; }
		public double SampleEndTime { get; private set; }
		public bool Locked { get { return locks > 0; } }
		public bool WasLockedFlag { get; private set; }

		public void Lock() { locks++; }
		public void Unlock() { if (locks > 0) locks--; }
		public void ForceUnlock()
		{
			WasLockedFlag = locks > 0;
			locks = 0;
		}

		internal unsafe void Fill(int[] frame, double start, double end, int sequence)
		{
			Pixels.Encode(frame, PixelPerLine, Lines, format, (byte*)ImageDataPtr);
			SampleStartTime = start;
			SampleEndTime = end;
			fill = sequence;
		}

		/// <summary>The image, top-down, one 0xRRGGBB int a pixel.</summary>
		internal unsafe int[] Decode() { return Pixels.Decode((byte*)ImageDataPtr, PixelPerLine, Lines, format); }

		/// <summary>Writes a BMP in the buffer's format (24 bit for UYVY, which BMP lacks).</summary>
		public void SaveImage(string filename)
		{
			SaveAsBitmap(filename, format);
		}

		public void SaveAsBitmap(string filename, ICImagingControlColorformats fmt)
		{
			if (fmt == ICImagingControlColorformats.ICUYVY) fmt = ICImagingControlColorformats.ICRGB24;
			byte[] bmp = Pixels.Bmp(Decode(), PixelPerLine, Lines, fmt);
			ImagingControl.FileOp(() => File.WriteAllBytes(filename, bmp), ICImagingControlErrors.ICERR_FileError);
		}

		public void SaveAsJpeg(string filename, int quality)
		{
			byte[] jpeg = Pixels.Jpeg(Decode(), PixelPerLine, Lines, quality);
			ImagingControl.FileOp(() => File.WriteAllBytes(filename, jpeg), ICImagingControlErrors.ICERR_FileError);
		}
	}

	/// <summary>Conversions between 0xRRGGBB pixels (top-down) and the colour formats (bottom-up).</summary>
	static class Pixels
	{
		internal static int Bits(ICImagingControlColorformats fmt)
		{
			switch (fmt)
			{
				case ICImagingControlColorformats.ICRGB32: return 32;
				case ICImagingControlColorformats.ICRGB24: return 24;
				case ICImagingControlColorformats.ICY8: return 8;
				default: return 16;
			}
		}

		static int Y(int r, int g, int b) { return (77 * r + 150 * g + 29 * b) >> 8; }
		static byte Clamp(double v) { return (byte)Math.Max(0, Math.Min(255, Math.Round(v))); }

		internal static unsafe void Encode(int[] px, int w, int h, ICImagingControlColorformats fmt, byte* dst)
		{
			int bytes = Bits(fmt) / 8;
			for (int y = 0; y < h; y++)
			{
				byte* line = dst + (h - 1 - y) * w * bytes;
				for (int x = 0; x < w; x++)
				{
					int c = px[y * w + x], r = c >> 16 & 255, g = c >> 8 & 255, b = c & 255;
					byte* p = line + x * bytes;
					switch (fmt)
					{
						case ICImagingControlColorformats.ICRGB32: p[3] = 0; goto case ICImagingControlColorformats.ICRGB24;
						case ICImagingControlColorformats.ICRGB24: p[0] = (byte)b; p[1] = (byte)g; p[2] = (byte)r; break;
						case ICImagingControlColorformats.ICRGB565: *(ushort*)p = (ushort)((r >> 3) << 11 | (g >> 2) << 5 | b >> 3); break;
						case ICImagingControlColorformats.ICRGB555: *(ushort*)p = (ushort)((r >> 3) << 10 | (g >> 3) << 5 | b >> 3); break;
						case ICImagingControlColorformats.ICY8: p[0] = (byte)Y(r, g, b); break;
						default:
							// UYVY: each pixel keeps its luma; even pixels carry U, odd ones V, of their own colour.
							p[1] = (byte)Y(r, g, b);
							p[0] = x % 2 == 0 ? Clamp(((-43 * r - 85 * g + 128 * b) >> 8) + 128) : Clamp(((128 * r - 107 * g - 21 * b) >> 8) + 128);
							break;
					}
				}
			}
		}

		internal static unsafe int[] Decode(byte* src, int w, int h, ICImagingControlColorformats fmt)
		{
			int bytes = Bits(fmt) / 8;
			int[] px = new int[w * h];
			for (int y = 0; y < h; y++)
			{
				byte* line = src + (h - 1 - y) * w * bytes;
				for (int x = 0; x < w; x++)
				{
					byte* p = line + x * bytes;
					int r, g, b, v = bytes == 2 ? *(ushort*)p : 0;
					switch (fmt)
					{
						case ICImagingControlColorformats.ICRGB32:
						case ICImagingControlColorformats.ICRGB24: b = p[0]; g = p[1]; r = p[2]; break;
						case ICImagingControlColorformats.ICRGB565: r = (v >> 11) * 255 / 31; g = (v >> 5 & 63) * 255 / 63; b = (v & 31) * 255 / 31; break;
						case ICImagingControlColorformats.ICRGB555: r = (v >> 10 & 31) * 255 / 31; g = (v >> 5 & 31) * 255 / 31; b = (v & 31) * 255 / 31; break;
						case ICImagingControlColorformats.ICY8: r = g = b = p[0]; break;
						default:
							byte* pair = line + (x & ~1) * 2;
							int u = pair[0] - 128, vv = pair[2] - 128;
							r = Clamp(p[1] + 1.402 * vv); g = Clamp(p[1] - 0.344 * u - 0.714 * vv); b = Clamp(p[1] + 1.772 * u);
							break;
					}
					px[y * w + x] = r << 16 | g << 8 | b;
				}
			}
			return px;
		}

		/// <summary>A BMP file of the pixels in the given format (not UYVY).</summary>
		internal static unsafe byte[] Bmp(int[] px, int w, int h, ICImagingControlColorformats fmt)
		{
			int bits = Bits(fmt), line = w * bits / 8, stride = (line + 3) & ~3;
			byte[] data = new byte[line * h];
			fixed (byte* d = data) Encode(px, w, h, fmt, d);
			MemoryStream ms = new MemoryStream();
			BinaryWriter o = new BinaryWriter(ms);
			int extra = fmt == ICImagingControlColorformats.ICY8 ? 1024 : fmt == ICImagingControlColorformats.ICRGB565 ? 12 : 0;
			o.Write((byte)'B'); o.Write((byte)'M');
			o.Write(54 + extra + stride * h); o.Write(0); o.Write(54 + extra);
			o.Write(40); o.Write(w); o.Write(h); o.Write((short)1); o.Write((short)bits);
			o.Write(extra == 12 ? 3 : 0); o.Write(stride * h); o.Write(2835); o.Write(2835);
			o.Write(extra == 1024 ? 256 : 0); o.Write(0);
			if (extra == 12) { o.Write(0xF800); o.Write(0x07E0); o.Write(0x001F); }
			for (int i = 0; extra == 1024 && i < 256; i++) o.Write(i * 0x010101);
			for (int y = 0; y < h; y++)
			{
				o.Write(data, y * line, line);
				o.Write(new byte[stride - line]);
			}
			return ms.ToArray();
		}

		internal static Bitmap ToBitmap(int[] px, int w, int h, Bitmap reuse = null)
		{
			Bitmap bmp = reuse != null && reuse.Width == w && reuse.Height == h ? reuse : new Bitmap(w, h, PixelFormat.Format32bppRgb);
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
			Marshal.Copy(px, 0, bd.Scan0, w * h);
			bmp.UnlockBits(bd);
			return bmp;
		}

		internal static byte[] Jpeg(int[] px, int w, int h, int quality)
		{
			ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
			EncoderParameters p = new EncoderParameters(1);
			p.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
			using (Bitmap bmp = ToBitmap(px, w, h))
			using (MemoryStream ms = new MemoryStream())
			{
				bmp.Save(ms, codec, p);
				return ms.ToArray();
			}
		}
	}
}
