/*
 * Checks what the control's window shows by reading pixels back through Helpers.Picture. The test
 * pattern's red rises with the frame's x, so a window pixel's red reveals which frame column is
 * drawn there. Live opens the camera in a control sized 400 by 300 and waits for a frame, which
 * the zoom, display rectangle and scrolling tests need before reading pixels. Mouse events are fed
 * by calling the window's protected WndProc through reflection, with no real input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static BRARERIX.Imaging.Tests.Helpers;

namespace BRARERIX.Imaging.Tests
{
	public class DisplayTests
	{
		static ICImagingControl Live()
		{
			ICImagingControl ic = Open(Camera);
			ic.Size = new Size(400, 300);
			ic.LiveStart();
			int frames = ic.DeviceCountOfFramesNotDropped;
			Assert.True(Pump(() => ic.DeviceCountOfFramesNotDropped > frames));
			return ic;
		}

		/// <summary>The red of the window's pixel, which the test pattern sets from the frame's x.</summary>
		static int Red(ICImagingControl ic, int x, int y) { return Picture(ic).GetPixel(x, y).R; }

		/// <summary>
		/// Compares whole ARGB values, so a pixel counts as background only when it matches
		/// BackColor exactly.
		/// </summary>
		static bool Background(ICImagingControl ic, int x, int y) { return Picture(ic).GetPixel(x, y).ToArgb() == Window(ic).BackColor.ToArgb(); }

		[Fact]
		public void PictureIsDrawnZoomedOrInTheDisplayRectangle()
		{
			using (ICImagingControl ic = Live())
			{
				// At zoom 1, window pixel x shows frame column x, with red x*255/319; the frame is
				// 320 wide, so x 330 is background.
				Assert.Equal(100 * 255 / 319, Red(ic, 100, 10));
				Assert.True(Background(ic, 330, 10));
				ic.LiveDisplayZoomFactor = 0.5f;
				// At zoom 0.5, window x 100 shows frame column 200, and the picture ends at window
				// x 160.
				Assert.Equal(200 * 255 / 319, Red(ic, 100, 10));
				Assert.True(Background(ic, 170, 10));
				ic.LiveDisplayDefault = false;
				ic.LiveDisplayLeft = 50;
				ic.LiveDisplayTop = 20;
				ic.LiveDisplayWidth = 160;
				ic.LiveDisplayHeight = 60;
				// The rectangle sits at 50,20 and is 160 by 60, so points 40,40 and 100,85 lie
				// outside it. Point 70,40 is 20 pixels in, which is column 40 of the 320-wide
				// frame at twice the scale.
				Assert.True(Background(ic, 40, 40));
				Assert.True(Background(ic, 100, 85));
				Assert.Equal(40 * 255 / 319, Red(ic, 70, 40));
			}
		}

		[Fact]
		public void ScrollBarsScrollALargePicture()
		{
			using (ICImagingControl ic = Live())
			using (Form form = new Form { ClientSize = ic.Size })
			{
				form.Controls.Add(ic);
				form.Show();
				Control window = Window(ic);
				HScrollBar horizontal = All<HScrollBar>(window).Single();
				VScrollBar vertical = All<VScrollBar>(window).Single();
				ic.ScrollbarsEnabled = true;
				Assert.False(horizontal.Visible || vertical.Visible);
				ic.LiveDisplayZoomFactor = 2;
				Assert.True(horizontal.Visible && vertical.Visible);
				List<string> scrolled = new List<string>();
				ic.OnHScroll += (s, e) => scrolled.Add("H" + e.XPos + "," + e.YPos);
				ic.OnVScroll += (s, e) => scrolled.Add("V" + e.XPos + "," + e.YPos);
				horizontal.Value = 60;
				vertical.Value = 40;
				// Each scroll event carries both positions, so the vertical one already sees the
				// horizontal 60.
				Assert.Equal(new[] { "H60,0", "V60,40" }, scrolled);
				// At zoom 2 with 60 scrolled, window x 100 shows frame column (60 + 100) / 2 = 80.
				Assert.Equal((60 + 100) / 2 * 255 / 319, Red(ic, 100, 10));
			}
		}

		static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

		static void Send(Control window, int message, int buttons, int x, int y)
		{
			// LParam packs y in the high word and x in the low word, as mouse messages expect; the
			// buttons go in WParam.
			wndProc.Invoke(window, new object[] { Message.Create(window.Handle, message, (IntPtr)buttons, (IntPtr)(y << 16 | x)) });
		}

		[Fact]
		public void MouseEventsCarryButtonsAndPosition()
		{
			using (ICImagingControl ic = new ICImagingControl())
			{
				List<string> events = new List<string>();
				ic.MouseDown += (s, e) => events.Add("down " + e.Button + " " + e.ModifierKeys + " " + e.x + "," + e.y);
				ic.MouseMove += (s, e) => events.Add("move " + e.Button + " " + e.x + "," + e.y);
				ic.MouseUp += (s, e) => events.Add("up " + e.Button + " " + e.x + "," + e.y);
				Control window = Window(ic);
				// Right button down, then move and up, as the expected event texts show.
				Send(window, 0x204, 2, 30, 40);
				Send(window, 0x200, 2, 30, 40);
				Send(window, 0x205, 0, 30, 40);
				Assert.Equal(new[] { "down Right None 30,40", "move Right 30,40", "up Right 30,40" }, events);
			}
		}

		[Fact]
		public void DisplayShowsAStoredImage()
		{
			using (ICImagingControl ic = Live())
			{
				ic.MemorySnapImageSequence(2);
				ic.LiveStop();
				ImageBuffer[] buffers = ic.ImageBuffers;
				foreach (ImageBuffer b in buffers.Take(2))
				{
					ic.DisplayImageBuffer(b);
					// Buffers store lines bottom-up, so window row 10 is buffer line Lines-1-10;
					// byte x*3 is the blue of an RGB24 pixel.
					Assert.Equal(b[10 * 3, b.Lines - 1 - 10], Picture(ic).GetPixel(10, 10).B);
				}
				ImageBuffer active = ic.ImageActiveBuffer;
				ic.DisplayImageBuffer(buffers.First(b => b.SampleStartTime != active.SampleStartTime));
				// Display puts the active buffer back on screen after another buffer was shown.
				ic.Display();
				Assert.Equal(active[10 * 3, active.Lines - 1 - 10], Picture(ic).GetPixel(10, 10).B);
			}
		}
	}
}
