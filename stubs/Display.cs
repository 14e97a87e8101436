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

		readonly HScrollBar hScrollBar = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
		readonly VScrollBar vScrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };

		void AddScrollBars()
		{
			Controls.Add(hScrollBar);
			Controls.Add(vScrollBar);
			hScrollBar.ValueChanged += delegate { Scrolled(OnHScroll); };
			vScrollBar.ValueChanged += delegate { Scrolled(OnVScroll); };
		}

		void Scrolled(Action<int, int> handler)
		{
			if (handler != null) handler(hScrollBar.Value, vScrollBar.Value);
			Invalidate();
		}

		/// <summary>Where the picture is drawn: at the origin times the zoom factor, scrolled, or in the LiveDisplay rectangle.</summary>
		Rectangle PictureRectangle
		{
			get
			{
				if (!displayDefault) return new Rectangle(LiveDisplayLeft, LiveDisplayTop, LiveDisplayWidth, LiveDisplayHeight);
				return new Rectangle(-hScrollBar.Value, -vScrollBar.Value, (int)(shown.Width * zoom), (int)(shown.Height * zoom));
			}
		}

		/// <summary>Shows a scroll bar where ScrollbarsEnabled is on and the drawn picture is larger than the window.</summary>
		void Relayout()
		{
			Size picture = scrollbars && displayDefault && shown != null ? PictureRectangle.Size : Size.Empty;
			hScrollBar.Visible = picture.Width > ClientSize.Width;
			vScrollBar.Visible = picture.Height > ClientSize.Height - (hScrollBar.Visible ? hScrollBar.Height : 0);
			hScrollBar.Visible = picture.Width > ClientSize.Width - (vScrollBar.Visible ? vScrollBar.Width : 0);
			SetRange(hScrollBar, picture.Width, ClientSize.Width - (vScrollBar.Visible ? vScrollBar.Width : 0));
			SetRange(vScrollBar, picture.Height, ClientSize.Height - (hScrollBar.Visible ? hScrollBar.Height : 0));
			Invalidate();
		}

		static void SetRange(ScrollBar bar, int size, int view)
		{
			if (!bar.Visible) bar.Value = 0;
			bar.Maximum = Math.Max(0, size - 1);
			bar.LargeChange = Math.Max(1, view);
			bar.Value = Math.Min(bar.Value, Math.Max(0, size - view));
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Relayout();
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
