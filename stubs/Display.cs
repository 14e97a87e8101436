// Stand-in for the ActiveX capture control (see ImagingControl.cs): where its window draws the
// picture, its scroll bars, and its mouse and scroll events.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ICImagingControl
{
	public partial class ImagingControl
	{
		float zoom = 1.0f;
		bool scrollbars, displayDefault = true;

		public event Action<int, int> OnHScroll, OnVScroll;
		/// <summary>Mouse events: button bits (1 left, 2 right, 4 middle), shift bits (1 Shift, 2 Ctrl, 4 Alt), x, y.</summary>
		public event Action<int, int, int, int> MouseDownEvent, MouseMoveEvent, MouseUpEvent;

		public bool LiveDisplay { get; set; }
		public int LiveDisplayLeft { get; set; }
		public int LiveDisplayTop { get; set; }
		public int LiveDisplayWidth { get; set; }
		public int LiveDisplayHeight { get; set; }

		public bool LiveDisplayDefault
		{
			get { return displayDefault; }
			set { displayDefault = value; Relayout(); }
		}

		public float LiveDisplayZoomFactor
		{
			get { return zoom; }
			set
			{
				if (value <= 0) throw Fail(ICImagingControlErrors.ICERR_InvalidParameter);
				zoom = value;
				Relayout();
			}
		}

		public bool ScrollbarsEnabled
		{
			get { return scrollbars; }
			set { scrollbars = value; Relayout(); }
		}

		/// <summary>Where the picture is drawn: at the origin times the zoom factor, or in the LiveDisplay rectangle.</summary>
		Rectangle PictureRectangle
		{
			get
			{
				if (!displayDefault) return new Rectangle(LiveDisplayLeft, LiveDisplayTop, LiveDisplayWidth, LiveDisplayHeight);
				return new Rectangle(AutoScrollPosition, new Size((int)(shown.Width * zoom), (int)(shown.Height * zoom)));
			}
		}

		void Relayout()
		{
			AutoScroll = scrollbars;
			AutoScrollMinSize = scrollbars && displayDefault && shown != null ? PictureRectangle.Size : Size.Empty;
			Invalidate();
		}

		void Show(int[] px, int w, int h)
		{
			bool resized = shown == null || shown.Width != w || shown.Height != h;
			shown = Pixels.ToBitmap(px, w, h, shown);
			if (resized) Relayout();
			else Invalidate();
		}

		public void Display()
		{
			DisplayImageBuffer(ActiveBuffer);
		}

		public void DisplayImageBuffer(ImageBuffer buffer)
		{
			Show(buffer.Decode(), buffer.PixelPerLine, buffer.Lines);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (shown == null) return;
			e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
			e.Graphics.DrawImage(shown, PictureRectangle);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Action<int, int> handler = se.ScrollOrientation == ScrollOrientation.HorizontalScroll ? OnHScroll : OnVScroll;
			if (handler != null) handler(-AutoScrollPosition.X, -AutoScrollPosition.Y);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); RaiseMouse(MouseDownEvent, e); }
		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); RaiseMouse(MouseMoveEvent, e); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); RaiseMouse(MouseUpEvent, e); }

		void RaiseMouse(Action<int, int, int, int> handler, MouseEventArgs e)
		{
			if (handler == null) return;
			Keys keys = ModifierKeys;
			int button = ((e.Button & MouseButtons.Left) != 0 ? 1 : 0) | ((e.Button & MouseButtons.Right) != 0 ? 2 : 0) | ((e.Button & MouseButtons.Middle) != 0 ? 4 : 0);
			int shift = ((keys & Keys.Shift) != 0 ? 1 : 0) | ((keys & Keys.Control) != 0 ? 2 : 0) | ((keys & Keys.Alt) != 0 ? 4 : 0);
			handler(button, shift, e.X, e.Y);
		}
	}
}
