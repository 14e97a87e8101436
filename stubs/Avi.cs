// Stand-in for the ActiveX capture control (see ImagingControl.cs): AVI capture with two
// compressors of its own, uncompressed frames and Motion JPEG, written as RIFF AVI files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ICImagingControl
{
	public partial class ImagingControl
	{
		/// <summary>
		/// Only these two compressors exist in this stub. The real control lists the video codecs
		/// installed on the system.
		/// </summary>
		readonly AviCompressor[] compressors = { new AviCompressor("Uncompressed", 0), new AviCompressor("Motion JPEG", 75) };
		AviWriter avi;
		AviCompressor aviCompressor;
		bool aviStartedLive;

		public Collection<AviCompressor> AviCompressors { get { return new Collection<AviCompressor>(compressors); } }

		/// <summary>Starts capturing the device's frames into an AVI file, starting live video where it isn't running.</summary>
		public void AviStartCapture(string filename, string compressor)
		{
			OpenDevice();
			if (avi != null) throw Fail(ICImagingControlErrors.ICERR_AviCaptureRunning);
			AviCompressor c = compressors.FirstOrDefault(x => x.Name == compressor) ?? throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
			AviWriter writer = null;
			FileOp(() => writer = new AviWriter(filename, c, format.Width, format.Height, frameRate), ICImagingControlErrors.ICERR_FileError);
			aviStartedLive = !live;
			avi = writer;
			aviCompressor = c;
			LiveStart();
		}

		public void AviStopCapture()
		{
			AviWriter writer = avi;
			if (writer == null) return;
			avi = null;
			writer.Finish();
			if (aviStartedLive) LiveStop();
		}
	}

	public interface IAviCompressor
	{
		string Name { get; }
		bool PropertyPageAvailable { get; }
		object CompressorData { get; }
		int CompressorDataSize { get; }
		void ShowPropertyPage();
	}

	/// <summary>Quality 0 writes frames uncompressed; any other compresses each frame as a JPEG of that quality.</summary>
	public class AviCompressor : IAviCompressor
	{
		internal int quality;

		internal AviCompressor(string name, int quality)
		{
			Name = name;
			this.quality = quality;
		}

		public string Name { get; private set; }
		public bool PropertyPageAvailable { get { return quality > 0; } }
		public object CompressorData { get { return quality > 0 ? new[] { (byte)quality } : new byte[0]; } }
		public int CompressorDataSize { get { return ((byte[])CompressorData).Length; } }
		internal string FourCC { get { return quality > 0 ? "MJPG" : "DIB "; } }

		/// <summary>
		/// This stub opens its own quality dialog, unlike the real control, which opens the
		/// selected codec's own property page.
		/// </summary>
		public void ShowPropertyPage()
		{
			if (!PropertyPageAvailable) throw Errors.Fail(ICImagingControlErrors.ICERR_FunctionNotAvailable);
			NumericUpDown q = new NumericUpDown { Minimum = 1, Maximum = 100, Value = quality };
			if (Dialog.Show(Name, new Label { Text = "Quality" }, q)) quality = (int)q.Value;
		}

		/// <summary>A frame (top-down 0xRRGGBB ints) as the stream stores it: a bottom-up 24 bit DIB, or a JPEG.</summary>
		internal unsafe byte[] Compress(int[] frame, int width, int height)
		{
			if (quality > 0) return Pixels.Jpeg(frame, width, height, quality);
			int line = width * 3, stride = (line + 3) & ~3;
			byte[] dib = new byte[stride * height];
			byte[] data = new byte[line * height];
			fixed (byte* d = data) Pixels.Encode(frame, width, height, ICImagingControlColorformats.ICRGB24, d);
			for (int y = 0; y < height; y++) Buffer.BlockCopy(data, y * line, dib, y * stride, line);
			return dib;
		}
	}

	/// <summary>Writes a RIFF AVI file: hdrl (avih, strl with strh and strf), movi and idx1.</summary>
	class AviWriter
	{
		const int MoviStart = 220;
		readonly BinaryWriter o;
		readonly AviCompressor compressor;
		readonly int width, height;
		readonly float rate;
		readonly List<int> sizes = new List<int>();
		int largest;

		internal AviWriter(string filename, AviCompressor compressor, int width, int height, float rate)
		{
			o = new BinaryWriter(File.Create(filename));
			this.compressor = compressor;
			this.width = width;
			this.height = height;
			this.rate = rate;
			WriteHeaders(0);
		}

		void Tag(string fourcc) { o.Write(fourcc.ToCharArray()); }

		void WriteHeaders(int moviSize)
		{
			int frames = sizes.Count, image = compressor.quality > 0 ? 0 : ((width * 3 + 3) & ~3) * height;
			o.Seek(0, SeekOrigin.Begin);
			Tag("RIFF"); o.Write((int)o.BaseStream.Length - 8); Tag("AVI ");
			Tag("LIST"); o.Write(192); Tag("hdrl");
			Tag("avih"); o.Write(56);
			o.Write((int)(1000000 / rate)); o.Write(largest * (int)Math.Ceiling(rate)); o.Write(0); o.Write(0x10);
			o.Write(frames); o.Write(0); o.Write(1); o.Write(largest); o.Write(width); o.Write(height);
			o.Write(new byte[16]);
			Tag("LIST"); o.Write(116); Tag("strl");
			Tag("strh"); o.Write(56);
			Tag("vids"); Tag(compressor.FourCC); o.Write(0); o.Write(0); o.Write(0);
			o.Write(1000); o.Write((int)Math.Round(rate * 1000)); o.Write(0); o.Write(frames); o.Write(largest); o.Write(-1); o.Write(0);
			o.Write((short)0); o.Write((short)0); o.Write((short)width); o.Write((short)height);
			Tag("strf"); o.Write(40);
			o.Write(40); o.Write(width); o.Write(height); o.Write((short)1); o.Write((short)24);
			if (compressor.quality > 0) Tag("MJPG"); else o.Write(0);
			o.Write(image); o.Write(0); o.Write(0); o.Write(0); o.Write(0);
			Tag("LIST"); o.Write(moviSize); Tag("movi");
		}

		internal void Add(byte[] data)
		{
			Tag(compressor.quality > 0 ? "00dc" : "00db");
			o.Write(data.Length);
			o.Write(data);
			if (data.Length % 2 == 1) o.Write((byte)0);
			sizes.Add(data.Length);
			largest = Math.Max(largest, data.Length);
		}

		internal void Finish()
		{
			int moviSize = (int)o.BaseStream.Position - MoviStart;
			Tag("idx1"); o.Write(sizes.Count * 16);
			int offset = 4;
			foreach (int size in sizes)
			{
				Tag(compressor.quality > 0 ? "00dc" : "00db"); o.Write(0x10); o.Write(offset); o.Write(size);
				offset += 8 + size + size % 2;
			}
			WriteHeaders(moviSize);
			o.Close();
		}
	}
}
