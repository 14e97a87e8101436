using System;
using System.Drawing;
using System.Drawing.Imaging;
using stdole;

namespace BRARERIX.Imaging
{
    /// <summary>
    /// Represents the overlay bitmap of the display
    /// </summary>
    public class OverlayBitmap
    {
        /// <summary>
        /// SDK Overlay Bitmap Object
        /// </summary>
        private global::ICImagingControl.OverlayBitmap m_OverlayBitmap;

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="overlay"></param>
        internal OverlayBitmap(global::ICImagingControl.OverlayBitmap overlay)
        {
            m_OverlayBitmap = overlay;
        }
        #region private methods
        /// <summary>
        /// Builds a COM color value with red in the low byte and blue in bits 16 to 23; alpha is
        /// dropped, e.g. pure red becomes 0x0000FF.
        /// </summary>
        private int convert(Color clr)
        {
            return clr.B << 16 | clr.G << 8 | clr.R;
        }
        private Color convert(int clr)
        {
            // The inverse of the above; the result is always fully opaque.
            return Color.FromArgb(clr & 0xff, (clr & 0xff00) >> 8, (clr & 0xff0000) >> 16);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Draw a line.
        /// </summary>
        public void DrawLine(Color clr, int x0, int y0, int x1, int y1)
        {
            m_OverlayBitmap.DrawLine(convert(clr), x0, y0, x1, y1);

        }
        /// <summary>
        /// Draw a filled rectangle
        /// </summary>
        public void DrawSolidRect(Color clr, int x0, int y0, int x1, int y1)
        {
            m_OverlayBitmap.DrawSolidRect(convert(clr), x0, y0, x1, y1);
        }
        /// <summary>
        /// Draw a text
        /// </summary>
        public void DrawText(Color clr, int x0, int y0, string text)
        {
            m_OverlayBitmap.DrawText(convert(clr), x0, y0, text);
        }
        /// <summary>
        /// Draws a solid ellipse
        /// </summary>
        public void DrawSolidEllipse(Color clr, int x0, int y0, int x1, int y1)
        {
            m_OverlayBitmap.DrawSolidEllipse(convert(clr), x0, y0, x1, y1);
        }
        /// <summary>
        /// Draws a frame ellipse
        /// </summary>
        public void DrawFrameEllipse(Color clr, int x0, int y0, int x1, int y1)
        {
            m_OverlayBitmap.DrawFrameEllipse(convert(clr), x0, y0, x1, y1);

        }
        /// <summary>
        /// Draws a frame rectangle
        /// </summary>
        public void DrawFrameRect(Color clr, int x0, int y0, int x1, int y1)
        {
            m_OverlayBitmap.DrawFrameRect(convert(clr), x0, y0, x1, y1);
        }

        /// <summary>
        /// Fill complete overlay with a color
        /// </summary>
        /// <param name="clr"></param>
        public void Fill(Color clr)
        {
            m_OverlayBitmap.Fill(convert(clr));
        }
        /// <summary>
        /// Gets a <see cref="Graphics"/> object for the overlay bitmap
        /// </summary>
        public Graphics GetGraphics()
        {
            // The returned Graphics wraps the overlay DC and must be passed to ReleaseGraphics
            // when drawing is done.
            return Graphics.FromHdc((System.IntPtr)m_OverlayBitmap.GetDC());

        }
        /// <summary>
        /// releases a graphics context for the overlay bitmap 
        /// </summary>
        /// <param name="gr"></param>
        public void ReleaseGraphics(Graphics gr)
        {
            // The HDC is taken from the Graphics so it can be returned to the overlay, then
            // released and the Graphics disposed; gr is unusable after this call.
            IntPtr hdc = gr.GetHdc();
            m_OverlayBitmap.ReleaseDC((int)hdc);
            gr.ReleaseHdc(hdc);
            gr.Dispose();
        }

        #endregion

        #region public properties
        /// <summary>
        /// Color value to be treated as transparent 
        /// </summary>
        public Color DropOutColor
        {
            get
            {
                // Converted with the same byte order as the drawing colors, so alpha is not kept.
                return convert(m_OverlayBitmap.DropOutColor);
            }
            set
            {
                m_OverlayBitmap.DropOutColor = convert(value);
            }
        }
        /// <summary>
        /// Enables or disables the overlay bitmap
        /// </summary>
        public Boolean Enable
        {
            get
            {
                return m_OverlayBitmap.Enable;
            }
            set
            {
                m_OverlayBitmap.Enable = value;
            }
        }
        /// <summary>
        /// Enable Vertical Flip, overlay image will be painted upside/down
        /// </summary>
        public Boolean FlipVertical
        {
            get
            {
                return m_OverlayBitmap.FlipVertical;
            }
            set
            {
                m_OverlayBitmap.FlipVertical = value;
            }
        }
        /// <summary>
        /// The used font
        /// </summary>
        public Font Font
        {
            get
            {

                stdole.IFont f = m_OverlayBitmap.Font;
                FontStyle fs = new FontStyle();
                if (f.Bold)
                    fs |= FontStyle.Bold;
                if (f.Italic)
                    fs |= FontStyle.Italic;
                if (f.Strikethrough)
                    fs |= FontStyle.Strikeout;
                if (f.Underline)
                    fs |= FontStyle.Underline;
                // The size is a decimal in points, the unit the setter stores.
                return new Font(f.Name, (float)f.Size, fs, GraphicsUnit.Point);
            }
            set
            {
                // Only the style flags, charset, name and size in points are carried over; other
                // Font settings are lost.
                StdFont f = new StdFont();
                f.Bold = value.Bold;
                f.Charset = (short)value.GdiCharSet;
                f.Italic = value.Italic;
                f.Name = value.Name;
                // The size goes in as points, the unit the getter reads back, so the size
                // round-trips.
                f.Size = (decimal)value.SizeInPoints;
                f.Strikethrough = value.Strikeout;
                f.Underline = value.Underline;
                m_OverlayBitmap.Font = (stdole.IFont)f;



            }
        }
        /// <summary>
        /// Font background color
        /// </summary>
        public Color FontBackColor
        {
            get
            {
                return convert(m_OverlayBitmap.FontBackColor);

            }
            set
            {
                m_OverlayBitmap.FontBackColor = convert(value);
            }
        }
        /// <summary>
        /// Enables/Disables font background 
        /// </summary>
        public Boolean FontTransparent
        {
            get
            {
                return m_OverlayBitmap.FontTransparent;
            }
            set
            {
                m_OverlayBitmap.FontTransparent = value;
            }
        }

        #endregion

    }
}
