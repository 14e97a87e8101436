/*
 * Tests AVI capture. They check the compressor list and the property page of the one compressor
 * that has a page. They run a capture with each compressor and check the written file field by
 * field in its RIFF chunks. They also check the errors of starting capture with no device, an
 * unknown codec name or a path that can't be written.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static BRARERIX.Imaging.Tests.Helpers;
using Err = ICImagingControl.ICImagingControlErrors;

namespace BRARERIX.Imaging.Tests
{
	public class AviTests
	{
		[Fact]
		public void CompressorsAreListedWithTheirPropertyPages()
		{
			using (ICImagingControl ic = new ICImagingControl())
			{
				AviCompressor[] compressors = ic.AviCompressors;
				// Single throws unless exactly one compressor has no property page and exactly one
				// has one, so the list must hold exactly two compressors.
				AviCompressor plain = compressors.Single(c => !c.PropertyPageAvailable), jpeg = compressors.Single(c => c.PropertyPageAvailable);
				Assert.Equal(0, plain.CompressorDataSize);
				COMException e = Assert.Throws<COMException>(() => plain.ShowPropertyPage());
				Assert.Equal((int)Err.ICERR_FunctionNotAvailable, e.ErrorCode);
				byte[] before = jpeg.CompressorData;
				// Each callback is handed to Answer before the ShowPropertyPage call that opens
				// the dialog. Setting 20 and clicking Cancel must leave CompressorData as it was;
				// clicking OK must store the single byte 20.
				Answer(d => { All<NumericUpDown>(d).Single().Value = 20; ((Button)d.CancelButton).PerformClick(); });
				jpeg.ShowPropertyPage();
				Assert.Equal(before, jpeg.CompressorData);
				Answer(d => { All<NumericUpDown>(d).Single().Value = 20; ((Button)d.AcceptButton).PerformClick(); });
				jpeg.ShowPropertyPage();
				Assert.Equal(new byte[] { 20 }, jpeg.CompressorData);
				Assert.Equal(1, jpeg.CompressorDataSize);
			}
		}

		/// <summary>
		/// Encoding.ASCII turns each byte into one char, so the string index of the first match is
		/// the byte index. The +8 skips the chunk's four-char tag and size, and an offset of -4
		/// reads that size field. For example, the idx1 size divided by 16, the size of one index
		/// entry, gives the frame count.
		/// </summary>
		static int Int(byte[] file, string tag, int offset)
		{
			return BitConverter.ToInt32(file, Encoding.ASCII.GetString(file).IndexOf(tag) + 8 + offset);
		}

		/// <summary>
		/// Reads four ASCII chars at the same position. At strh+4 that is the stream header's
		/// handler code, and at strf+16 it is the bitmap header's compression code.
		/// </summary>
		static string Tag(byte[] file, string tag, int offset)
		{
			return Encoding.ASCII.GetString(file, Encoding.ASCII.GetString(file).IndexOf(tag) + 8 + offset, 4);
		}

		[Fact]
		public void CaptureWritesAnAviOfTheFrames()
		{
			string file = Path.GetTempFileName();
			using (ICImagingControl ic = Open(Camera))
			{
				foreach (AviCompressor compressor in ic.AviCompressors)
				{
					// Starting capture with a compressor object turns live video on. A second
					// start, even under another file name, must fail while the first is running.
					ic.AviStartCapture(file, compressor);
					Assert.True(ic.LiveVideoRunning);
					Fails(Err.ICERR_AviCaptureRunning, "Avi capture mode currently running", () => ic.AviStartCapture(file + "2", compressor.Name));
					// Waits for at least four frames, which is why the frame count below is
					// checked with >= 4 rather than an exact value.
					Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped >= 4));
					ic.AviStopCapture();
					Assert.False(ic.LiveVideoRunning);
					byte[] avi = File.ReadAllBytes(file);
					// The codec code is always four chars, so "DIB " keeps its trailing space.
					string codec = compressor.PropertyPageAvailable ? "MJPG" : "DIB ";
					Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
					// The RIFF size counts every byte after its 8-byte header.
					Assert.Equal(avi.Length - 8, BitConverter.ToInt32(avi, 4));
					Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
					// In avih, offset 16 is the total frame count and offsets 32 and 36 are width
					// and height. In strh, offset 24 is the rate and offset 32 is the length in
					// frames.
					int frames = Int(avi, "avih", 16);
					Assert.True(frames >= 4);
					Assert.Equal(frames, Int(avi, "idx1", -4) / 16);
					Assert.Equal(frames, Int(avi, "strh", 32));
					Assert.Equal(new[] { 320, 240 }, new[] { Int(avi, "avih", 32), Int(avi, "avih", 36) });
					Assert.Equal(30000, Int(avi, "strh", 24));
					Assert.Equal(codec, Tag(avi, "strh", 4));
					if (compressor.PropertyPageAvailable) Assert.Equal(codec, Tag(avi, "strf", 16));
					else Assert.Equal(320 * 240 * 3, Int(avi, "00db", -4));
				}
			}
			// Every compressor's run rewrote the same temporary file, so it is deleted once here.
			File.Delete(file);
		}

		[Fact]
		public void CaptureFailsWithoutDeviceCompressorOrFile()
		{
			using (ICImagingControl ic = new ICImagingControl())
			{
				Fails(Err.ICERR_NoDeviceOpened, "No device opened", () => ic.AviStartCapture("x.avi", "Uncompressed"));
				ic.Device = Camera;
				Fails(Err.ICERR_InvalidParameter, "One of the passed params is invalid", () => ic.AviStartCapture("x.avi", "No Such Codec"));
				// Expects no folder named none in the temp directory, so the file can't be created
				// there. After all three failures, live video must still be off.
				Fails(Err.ICERR_FileError, "Error occured while trying to write to the specified file", () => ic.AviStartCapture(Path.Combine(Path.GetTempPath(), "none", "x.avi"), "Uncompressed"));
				Assert.False(ic.LiveVideoRunning);
			}
		}
	}
}
