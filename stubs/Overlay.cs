// Stand-in for the ActiveX capture control (see ImagingControl.cs): its overlay bitmap, laid over
// every frame, and the OverlayUpdate event.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using stdole;

namespace ICImagingControl
{
	public partial class ImagingControl
	{
		OverlayBitmap overlay;

		/// <summary>Raised for each frame with its sample start and end times, before the overlay is laid over it.</summary>
		public event Action<double, double> OverlayUpdate;
		public bool OverlayUpdateEventEnable { get; set; }

		public OverlayBitmap OverlayBitmap
		{
			get
			{
				int w = ImageWidth, h = ImageHeight;
				if (overlay == null) overlay = new OverlayBitmap(w, h);
				else overlay.Resize(w, h);
				return overlay;
			}
		}
	}

	/// <summary>A bitmap of the image size; colours are 0x00BBGGRR ints, DropOutColor is see-through.</summary>
	public class OverlayBitmap
	{
		Bitmap bitmap;
		Graphics dc;

		internal OverlayBitmap(int width, int height)
		{
			Font = new StdFont { Name = "Arial", Size = 10 };
			Resize(width, height);
		}

		internal void Resize(int width, int height)
		{
			if (bitmap != null && bitmap.Width == width && bitmap.Height == height) return;
			bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
			Fill(DropOutColor);
		}

		public int DropOutColor { get; set; }
		public bool Enable { get; set; }
		public bool FlipVertical { get; set; }
		public IFont Font { get; set; }
		public int FontBackColor { get; set; }
		public bool FontTransparent { get; set; }

		static Color ToColor(int c) { return Color.FromArgb(c & 255, c >> 8 & 255, c >> 16 & 255); }

		void Draw(int color, Action<Graphics, Pen, Brush> draw)
		{
			using (Graphics g = Graphics.FromImage(bitmap))
			using (Pen pen = new Pen(ToColor(color)))
			using (Brush brush = new SolidBrush(ToColor(color)))
			{
				g.SmoothingMode = SmoothingMode.None;
				g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
				draw(g, pen, brush);
			}
		}

		public void DrawLine(int color, int x0, int y0, int x1, int y1) { Draw(color, (g, p, b) => g.DrawLine(p, x0, y0, x1, y1)); }
		public void DrawSolidRect(int color, int x0, int y0, int x1, int y1) { Draw(color, (g, p, b) => g.FillRectangle(b, x0, y0, x1 - x0, y1 - y0)); }
		public void DrawFrameRect(int color, int x0, int y0, int x1, int y1) { Draw(color, (g, p, b) => g.DrawRectangle(p, x0, y0, x1 - x0, y1 - y0)); }
		public void DrawSolidEllipse(int color, int x0, int y0, int x1, int y1) { Draw(color, (g, p, b) => g.FillEllipse(b, x0, y0, x1 - x0, y1 - y0)); }
		public void DrawFrameEllipse(int color, int x0, int y0, int x1, int y1) { Draw(color, (g, p, b) => g.DrawEllipse(p, x0, y0, x1 - x0, y1 - y0)); }
		public void Fill(int color) { Draw(color, (g, p, b) => g.Clear(ToColor(color))); }

		public void DrawText(int color, int x, int y, string text)
		{
			FontStyle style = (Font.Bold ? FontStyle.Bold : 0) | (Font.Italic ? FontStyle.Italic : 0) | (Font.Underline ? FontStyle.Underline : 0) | (Font.Strikethrough ? FontStyle.Strikeout : 0);
			Draw(color, (g, p, b) =>
			{
				using (Font font = new Font(Font.Name, (float)Font.Size, style, GraphicsUnit.Point))
				{
					if (!FontTransparent)
						using (Brush back = new SolidBrush(ToColor(FontBackColor)))
							g.FillRectangle(back, new RectangleF(new PointF(x, y), g.MeasureString(text, font)));
					g.DrawString(text, font, b, x, y);
				}
			});
		}

		/// <summary>A device context of the overlay: under Mono, the HDC that Graphics.GetHdc returns.</summary>
		public IntPtr GetDC()
		{
			dc = Graphics.FromImage(bitmap);
			return dc.GetHdc();
		}

		public void ReleaseDC(int hdc)
		{
			dc.ReleaseHdc();
			dc.Dispose();
			dc = null;
		}

		/// <summary>Lays the overlay over a frame (top-down 0xRRGGBB ints), upside down when FlipVertical.</summary>
		internal void LayOver(int[] frame, int width, int height)
		{
			if (bitmap.Width != width || bitmap.Height != height) return;
			int[] px = new int[width * height];
			BitmapData bd = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
			Marshal.Copy(bd.Scan0, px, 0, px.Length);
			bitmap.UnlockBits(bd);
			int dropOut = ToColor(DropOutColor).ToArgb() & 0xFFFFFF;
			for (int y = 0; y < height; y++)
			{
				int row = (FlipVertical ? height - 1 - y : y) * width;
				for (int x = 0; x < width; x++)
				{
					int c = px[y * width + x] & 0xFFFFFF;
					if (c != dropOut) frame[row + x] = c;
				}
			}
		}
	}
}
