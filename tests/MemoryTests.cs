/*
 * Tests the memory side of the control. It covers the ring of image buffers that snaps and
 * continuous capture fill, buffer locking, the byte layout of each grabber colour format, buffer
 * access through Bitmap, indexers and GetImageData, and saving images to files. Live opens the
 * camera, sets the chosen grabber format (RGB24 unless given) and then starts live video. Buffers
 * store lines bottom-up, so a top-down row y is read as line Lines - 1 - y throughout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;
using static BRARERIX.Imaging.Tests.Helpers;
using Err = ICImagingControl.ICImagingControlErrors;

namespace BRARERIX.Imaging.Tests
{
	public class MemoryTests
	{
		static ICImagingControl Live(ICImagingControlColorformats format = ICImagingControlColorformats.ICRGB24)
		{
			ICImagingControl ic = Open(Camera);
			ic.MemoryCurrentGrabberColorformat = format;
			ic.LiveStart();
			return ic;
		}

		[Fact]
		public void SnappingFillsTheNextBufferOfTheRing()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				// A ring of three buffers makes the fourth snap wrap back to index 0.
				ic.ImageRingBufferSize = 3;
				Fails(Err.ICERR_OnlyAvailableInLive, "Method is only available in live mode", () => ic.MemorySnapImage());
				List<int> available = new List<int>();
				ic.ImageAvailable += (s, e) => available.Add(e.bufferIndex);
				ic.LiveStart();
				ic.MemorySnapImage();
				ic.MemorySnapImageSequence(3);
				// One single snap and a sequence of three fill indices 0, 1, 2, then 0 again.
				Assert.Equal(new[] { 0, 1, 2, 0 }, available);
				ImageBuffer[] buffers = ic.ImageBuffers;
				Assert.Equal(3, buffers.Length);
				Assert.All(buffers, b => Assert.Equal(ic.ImageWidth, b.PixelPerLine));
				// The active buffer is the newest, index 0 after the wrap, so it is later than
				// index 2.
				Assert.Equal(buffers[0].SampleStartTime, ic.ImageActiveBuffer.SampleStartTime);
				Assert.True(buffers[0].SampleStartTime > buffers[2].SampleStartTime);
			}
		}

		[Fact]
		public void SnappingWithoutFramesTimesOut()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				ic.DeviceTrigger = true;
				// With trigger on and none sent, no frame comes, so the snap gives up after 200
				// ms.
				ic.MemorySnapTimeout = 200;
				ic.LiveStart();
				Fails(Err.ICERR_TimeoutExpired, "Timeout expired", () => ic.MemorySnapImage());
			}
		}

		[Fact]
		public void ContinuousCaptureCopiesEveryFrameUntilPaused()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				int images = 0;
				ic.ImageAvailable += (s, e) => images++;
				ic.LiveCaptureContinuous = true;
				ic.LiveStart();
				Assert.True(Pump(() => images >= 3));
				ic.LiveCapturePause = true;
				Pump(100);
				int paused = images, frames = ic.DeviceCountOfFramesNotDropped;
				Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped > frames + 2));
				Assert.Equal(paused, images);
				ic.LiveStop();
				// Stopping live video adds exactly one more ImageAvailable despite the pause.
				Assert.Equal(paused + 1, images);
			}
		}

		[Fact]
		public void LockedBuffersAreNeverOverwritten()
		{
			using (ICImagingControl ic = Live())
			{
				ic.MemorySnapImageSequence(4);
				ImageBuffer[] buffers = ic.ImageBuffers;
				double kept = buffers[1].SampleStartTime;
				buffers[1].Lock();
				ic.MemorySnapImageSequence(4);
				// The second sequence passes over the locked buffer, keeps its frame, and drops
				// nothing.
				Assert.Equal(kept, buffers[1].SampleStartTime);
				Assert.Equal(0, ic.DeviceCountOfFramesDropped);
				foreach (ImageBuffer b in buffers) b.Lock();
				ic.LiveCaptureContinuous = true;
				// With every buffer locked, continuous capture has nowhere to copy, so frames are
				// counted as dropped.
				Assert.True(Pump(() => ic.DeviceCountOfFramesDropped > 0));
				buffers[1].ForceUnlock();
				// ForceUnlock clears Locked, while WasLockedFlag still records that the buffer had
				// been locked.
				Assert.True(buffers[1].WasLockedFlag);
				Assert.False(buffers[1].Locked);
			}
		}

		[Fact]
		public void BuffersHoldTheFrameInTheGrabberColorformat()
		{
			// The bottom line comes first; its left pixel of the test pattern has no red and full green.
			var formats = new Dictionary<ICImagingControlColorformats, Func<ImageBuffer, bool>>
			{
				{ ICImagingControlColorformats.ICRGB32, b => b[1, 0] == 255 && b[2, 0] == 0 && b[3, 0] == 0 },
				{ ICImagingControlColorformats.ICRGB24, b => b[1, 0] == 255 && b[2, 0] == 0 },
				{ ICImagingControlColorformats.ICRGB565, b => (b[0, 0] | b[1, 0] << 8) >> 5 == 63 },
				{ ICImagingControlColorformats.ICRGB555, b => (b[0, 0] | b[1, 0] << 8) >> 5 == 31 },
				{ ICImagingControlColorformats.ICY8, b => b[0, 0] >= 149 && b[0, 0] <= 178 },
				{ ICImagingControlColorformats.ICUYVY, b => b[1, 0] >= 149 && b[1, 0] <= 178 },
			};
			// For 565 and 555, the first two bytes form a little-endian 16-bit pixel. Shifting out
			// the 5 blue bits leaves green below red, so 63 or 31 means full green and no red. The
			// Y8 byte and the Y byte of UYVY must lie in the range accepted for that pixel's
			// brightness.
			foreach (var format in formats)
				using (ICImagingControl ic = Live(format.Key))
				{
					ic.MemorySnapImage();
					ImageBuffer b = ic.ImageActiveBuffer;
					// Indexes by the enum's value minus one, so the depths are listed in the order
					// of those values.
					Assert.Equal(new[] { 32, 24, 16, 16, 8, 16 }[(int)format.Key - 1], b.BitsPerPixel);
					Assert.True(format.Value(b), format.Key.ToString());
					// UYVY is left out here; its buffer is not compared with a Bitmap pixel
					// format.
					if (format.Key != ICImagingControlColorformats.ICUYVY)
						Assert.Equal(ic.MemoryPixelFormat, b.Bitmap.PixelFormat);
				}
		}

		[Fact]
		public unsafe void ImageBufferBitmapAndDataShowTheBuffer()
		{
			// Under Mono, GDI+ reads a 24 bit bitmap over outside memory as 4 bytes a pixel, so this uses RGB32.
			using (ICImagingControl ic = Live(ICImagingControlColorformats.ICRGB32))
			{
				ic.MemorySnapImage();
				ImageBuffer b = ic.ImageActiveBuffer;
				// Sample times lie at or after the reference start, with the end later than the
				// start.
				Assert.True(ic.ReferenceTimeStart <= b.SampleStartTime && b.SampleStartTime < b.SampleEndTime);
				int x = 100, y = 30, line = b.Lines - 1 - y;
				Color c = b.Bitmap.GetPixel(x, y);
				// RGB32 keeps blue, green and red in the first three of a pixel's four bytes, at
				// x*4 on the buffer line.
				Assert.Equal(new[] { c.B, c.G, c.R }, new[] { b[x * 4, line], b[x * 4 + 1, line], b[x * 4 + 2, line] });
				// The single-index form counts from the buffer start with PixelPerLine*4 bytes a
				// line, the same position GetImageData gives.
				Assert.Equal(b[line * b.PixelPerLine * 4 + x * 4], b.GetImageData()[line * b.PixelPerLine * 4 + x * 4]);
				// A byte index one past the line or one past the whole buffer, and any negative
				// index, throw on both read and write.
				Assert.Throws<ArgumentOutOfRangeException>(() => b[b.PixelPerLine * 4, 0]);
				Assert.Throws<ArgumentOutOfRangeException>(() => b[b.PixelPerLine * 4 * b.Lines]);
				Assert.Throws<ArgumentOutOfRangeException>(() => b[-1, 0] = 0);
				Assert.Throws<ArgumentOutOfRangeException>(() => b[0, -1] = 0);
				Assert.Throws<ArgumentOutOfRangeException>(() => b[-1] = 0);
				Assert.Throws<ArgumentOutOfRangeException>(() => b[-1]);
			}
		}

		[Fact]
		public void SavedImagesHoldTheBuffersPixels()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
			using (ICImagingControl ic = Live())
			{
				ic.MemorySnapImageSequence(3);
				ImageBuffer b = ic.ImageActiveBuffer;
				// Saves the active buffer; the file reads top-down and the buffer bottom-up, hence
				// Lines-1-y in the comparison.
				ic.MemorySaveImage(Path.Combine(dir, "active.bmp"));
				using (Bitmap saved = new Bitmap(Path.Combine(dir, "active.bmp")))
					for (int y = 0; y < b.Lines; y += 7)
						for (int x = 0; x < b.PixelPerLine; x += 7)
						{
							Color c = saved.GetPixel(x, y);
							Assert.Equal(new[] { b[x * 3, b.Lines - 1 - y], b[x * 3 + 1, b.Lines - 1 - y], b[x * 3 + 2, b.Lines - 1 - y] }, new[] { c.B, c.G, c.R });
						}
				b.SaveAsBitmap(Path.Combine(dir, "grey.bmp"), ICImagingControlColorformats.ICY8);
				// Offset 28 of a BMP file holds the info header's bit count, 8 for the grey save.
				Assert.Equal(8, BitConverter.ToInt16(File.ReadAllBytes(Path.Combine(dir, "grey.bmp")), 28));
				b.SaveAsJpeg(Path.Combine(dir, "low.jpg"), 5);
				b.SaveAsJpeg(Path.Combine(dir, "high.jpg"), 95);
				// Quality 5 must compress harder than quality 95.
				Assert.True(new FileInfo(Path.Combine(dir, "low.jpg")).Length < new FileInfo(Path.Combine(dir, "high.jpg")).Length);
				using (Bitmap jpeg = new Bitmap(Path.Combine(dir, "high.jpg")))
					Assert.Equal(b.PixelPerLine, jpeg.Width);
				ic.MemorySaveImageSequence(2, Path.Combine(dir, "seq.bmp"));
				// The sequence names get 1 and 2 inserted before the extension. seq2 matches the
				// active buffer's save, so the last file holds the newest image.
				Assert.Equal(new[] { "seq1.bmp", "seq2.bmp" }, Directory.GetFiles(dir, "seq*").Select(Path.GetFileName).OrderBy(n => n));
				Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "active.bmp")), File.ReadAllBytes(Path.Combine(dir, "seq2.bmp")));
				Fails(Err.ICERR_FileError, "Error occured while trying to write to the specified file", () => b.SaveImage(Path.Combine(dir, "none", "x.bmp")));
			}
			Directory.Delete(dir, true);
		}
	}
}
