/*
 * Checks the overlay bitmap drawn over live frames by snapping an RGB24 image and reading its
 * pixels back. LiveWithOverlay makes black the drop-out colour, fills the overlay with it so
 * nothing covers the frame, enables the overlay and starts live video. Where the overlay stays at
 * the drop-out colour the test pattern shows, with red growing with x.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;
using static BRARERIX.Imaging.Tests.Helpers;

namespace BRARERIX.Imaging.Tests
{
	public class OverlayTests
	{
		/// <summary>The pixel at x, y (top-down) of the last snapped RGB24 image.</summary>
		static Color Snapped(ICImagingControl ic, int x, int y)
		{
			ImageBuffer b = ic.ImageActiveBuffer;
			int line = b.Lines - 1 - y;
			// Buffer lines run bottom-up, and each RGB24 pixel stores blue, green, red starting at
			// x*3.
			return Color.FromArgb(b[x * 3 + 2, line], b[x * 3 + 1, line], b[x * 3, line]);
		}

		/// <summary>
		/// Compares ARGB values, since Color equality also compares names.
		/// </summary>
		static void SameColor(Color expected, Color actual) { Assert.Equal(expected.ToArgb(), actual.ToArgb()); }

		static ICImagingControl LiveWithOverlay(out OverlayBitmap overlay)
		{
			ICImagingControl ic = Open(Camera);
			overlay = ic.OverlayBitmap;
			overlay.DropOutColor = Color.Black;
			overlay.Fill(overlay.DropOutColor);
			overlay.Enable = true;
			ic.LiveStart();
			return ic;
		}

		[Fact]
		public void DrawingShowsOverTheFrame()
		{
			OverlayBitmap overlay;
			using (ICImagingControl ic = LiveWithOverlay(out overlay))
			{
				overlay.DrawSolidRect(Color.Red, 10, 10, 50, 50);
				overlay.DrawLine(Color.Blue, 0, 100, 319, 100);
				overlay.DrawFrameRect(Color.Yellow, 200, 10, 250, 60);
				overlay.DrawSolidEllipse(Color.Lime, 100, 150, 140, 190);
				overlay.FontTransparent = false;
				overlay.FontBackColor = Color.White;
				overlay.DrawText(Color.Red, 150, 200, "Overlay");
				ic.MemorySnapImage();
				SameColor(Color.Red, Snapped(ic, 30, 30));
				SameColor(Color.Blue, Snapped(ic, 160, 100));
				SameColor(Color.Yellow, Snapped(ic, 200, 30));
				SameColor(Color.Lime, Snapped(ic, 120, 170));
				// With FontTransparent off, the text's background is painted, so a point just
				// inside the text box is white.
				SameColor(Color.White, Snapped(ic, 151, 201));
				// Where the overlay holds DropOutColor, the frame's own pattern shows: red follows x.
				Assert.Equal(60 * 255 / 319, Snapped(ic, 60, 70).R);
				// Inside the yellow frame rectangle only the border is drawn, so 220,30 shows the
				// pattern.
				Assert.Equal(220 * 255 / 319, Snapped(ic, 220, 30).R);
				overlay.FlipVertical = true;
				ic.MemorySnapImage();
				// FlipVertical mirrors the overlay over the 240 lines, so the square around y 30
				// appears at 209, and 30,30 shows the pattern again.
				SameColor(Color.Red, Snapped(ic, 30, 239 - 30));
				Assert.Equal(30 * 255 / 319, Snapped(ic, 30, 30).R);
			}
		}

		[Fact]
		public void GraphicsDrawIntoTheOverlay()
		{
			OverlayBitmap overlay;
			using (ICImagingControl ic = LiveWithOverlay(out overlay))
			{
				Graphics g = overlay.GetGraphics();
				g.FillRectangle(Brushes.Magenta, 20, 20, 30, 30);
				// The Graphics from GetGraphics is handed back with ReleaseGraphics before the
				// snap.
				overlay.ReleaseGraphics(g);
				ic.MemorySnapImage();
				SameColor(Color.Magenta, Snapped(ic, 35, 35));
				Assert.Equal(80 * 255 / 319, Snapped(ic, 80, 80).R);
			}
		}

		[Fact]
		public void OverlayUpdateDrawsOnItsOwnFrame()
		{
			OverlayBitmap overlay;
			using (ICImagingControl ic = LiveWithOverlay(out overlay))
			{
				List<double> starts = new List<double>();
				int updates = 0;
				ic.OverlayUpdate += (s, e) =>
				{
					starts.Add(e.sampleStartTime);
					Assert.True(e.sampleEndTime > e.sampleStartTime);
					// Alternates red and blue on each update, so the snapped colour shows which
					// update drew it.
					e.overlay.DrawSolidRect(updates++ % 2 == 0 ? Color.Red : Color.Blue, 0, 0, 10, 10);
				};
				ic.MemorySnapImage();
				ImageBuffer b = ic.ImageActiveBuffer;
				// Matches the snapped buffer to its update by start time; the update's index
				// parity gives the colour expected.
				int frame = starts.IndexOf(b.SampleStartTime);
				Assert.True(frame >= 0);
				SameColor(frame % 2 == 0 ? Color.Red : Color.Blue, Snapped(ic, 5, 5));
				ic.OverlayUpdateEventEnable = false;
				int count = starts.Count, frames = ic.DeviceCountOfFramesNotDropped;
				// With the event off, more frames pass without any new update.
				Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped > frames + 1));
				Assert.Equal(count, starts.Count);
			}
		}

		[Fact]
		public void FontReadsBackAsSet()
		{
			using (ICImagingControl ic = Open(Camera))
			{
				OverlayBitmap overlay = ic.OverlayBitmap;
				overlay.Font = new Font("Arial", 12, FontStyle.Bold | FontStyle.Italic);
				Font font = ic.OverlayBitmap.Font;
				Assert.Equal(12, font.SizeInPoints);
				Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
			}
		}
	}
}
