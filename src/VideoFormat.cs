namespace BRARERIX.Imaging
{
    /// <summary>
    /// Represents a video format of a device
    /// </summary>
    public class VideoFormat
    {
        /// <summary>
        /// Width, Height and BitsPerPixel are all read from this wrapped format on each access.
        /// </summary>
        private global::ICImagingControl.VideoFormat m_VideoFormat;

        internal VideoFormat(global::ICImagingControl.VideoFormat format)
        {
            m_VideoFormat = format;
        }

        #region public properties
        /// <summary>
        /// The name of the VideoFormat
        /// </summary>
        public string Name
        {
            get
            {
                return m_VideoFormat.Name;
            }
        }
        /// <summary>
        /// The width of the image in pixels
        /// </summary>
        public int Width
        {
            get
            {
                return m_VideoFormat.Width;
            }
        }
        /// <summary>
        /// The height of the image in pixels
        /// </summary>
        public int Height
        {
            get
            {
                return m_VideoFormat.Height;
            }
        }
        /// <summary>
        /// The number of color bits per pixel.
        /// </summary>
        public int BitsPerPixel
        {
            get
            {
                // Bits, not bytes: 24 means 3 bytes per pixel, which is what the byte arithmetic
                // in ImageBuffer divides by 8 to get.
                return m_VideoFormat.BitsPerPixel;
            }
        }
        #endregion

        #region public operators

        /// <summary>
        /// Converts a <see cref="VideoFormat"/> object to a string.
        /// </summary>
        /// <param name="format">A <see cref="VideoFormat"/> object</param>
        /// <returns>The name of the video format</returns>
        public static implicit operator string(VideoFormat format)
        {
            // A null VideoFormat throws NullReferenceException rather than converting to null.
            return format.Name;
        }

        /// <summary>
        /// Converts a <see cref="VideoFormat"/> object to a string.
        /// </summary>
        /// <returns>The name of the video format</returns>
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
