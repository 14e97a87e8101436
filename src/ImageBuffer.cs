using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BRARERIX.Imaging
{
    /// <summary>
    /// Memory buffer to store an image
    /// </summary>
    public class ImageBuffer
    {
        internal global::ICImagingControl.ImageBuffer m_ImageBuffer;
        /// <summary>
        /// BitsPerPixel and the Bitmap pixel format are read from the control, not from the buffer,
        /// so they follow the control's current image format.
        /// </summary>
        private ICImagingControl m_ICObj;

        internal ImageBuffer(ICImagingControl ctrl, global::ICImagingControl.ImageBuffer buf)
        {
            m_ICObj = ctrl;
            m_ImageBuffer = buf;
        }

        #region Public Methods
        /// <summary>
        /// Saves the buffer into an image file
        /// </summary>
        /// <param name="filename">Full qualified name of the file to write</param>
        public void SaveImage(string filename)
        {
            try
            {
                // COM failures are rethrown as ICException so callers handle one exception type;
                // other exceptions pass through unchanged.
                m_ImageBuffer.SaveImage(filename);
            }
            catch (COMException ex)
            {
                throw (new ICException(ex));
            }
            
        }
        /// <summary>
        /// Saves the buffer into an image file
        /// </summary>
        /// <param name="filename">Full qualified name of the file to write</param>
        public void SaveAsBitmap(string filename)
        {
            // Same as SaveImage, without a color format argument.
            this.SaveImage(filename);
        }
        /// <summary>
        /// Saves the buffer into an image file
        /// </summary>
        /// <param name="filename">Full qualified name of the file to write</param>
        /// <param name="fmt">The color format of the file.</param>
        public void SaveAsBitmap(string filename, ICImagingControlColorformats fmt)
        {
            try
            {
                m_ImageBuffer.SaveAsBitmap(filename, (global::ICImagingControl.ICImagingControlColorformats)fmt);
            }
            catch (COMException ex)
            {
                throw (new ICException(ex));
            }
            
        }
        /// <summary>
        /// Saves the buffer into an image file
        /// </summary>
        /// <param name="filename">Full qualified name of the file to write</param>
        /// <param name="quality">JPEG quality</param>
        public void SaveAsJpeg(string filename, int quality)
        {
            try
            {
                m_ImageBuffer.SaveAsJpeg(filename, quality);
            }
            catch (COMException ex)
            {
                throw (new ICException(ex));
            }
            
        }
        /// <summary>
        /// Locks a buffer
        /// </summary>
        public void Lock()
        {
            // Lock and Unlock are forwarded directly; pairing them is up to the caller.
            m_ImageBuffer.Lock();
        }
        /// <summary>
        /// Unlocks a buffer
        /// </summary>
        public void Unlock()
        {
            m_ImageBuffer.Unlock();
        }
        /// <summary>
        /// Forces to unlock a buffer
        /// </summary>
        public void ForceUnlock()
        {
            m_ImageBuffer.ForceUnlock();
        }

        #endregion

        #region public properties

        /// <summary>
        /// Status information, if the buffer is locked or not.
        /// </summary>
        public bool Locked
        {
            get
            {
                return m_ImageBuffer.Locked;
            }
        }
        /// <summary>
        /// Indicates if the buffer was locked before the call to ForceUnlock().
        /// For compatibility  reasons.
        /// </summary>
        public bool WasLockedFlag
        {
            get
            {
                return m_ImageBuffer.WasLockedFlag;
            }
        }
        /// <summary>
        ///  Contains the start time of the frame in seconds.
        ///  For compatibility reasons.
        /// </summary>
        public double SampleStartTime
        {
            get
            {
                return m_ImageBuffer.SampleStartTime;
            }
        }
        /// <summary>
        /// Contains the end time of the frame in seconds.
        /// For compatibility reasons.
        /// </summary>
        public double SampleEndTime
        {
            get
            {
                return m_ImageBuffer.SampleEndTime;
            }
        }
        /// <summary>
        /// Gets the buffer as bitmap object.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                // The image is stored bottom-up, so the scan0 pointer is moved to the last line
                // and the stride is negative. Example: 640 pixels at 24 bits gives a 1920 byte
                // line; with 480 lines the start is 479 * 1920 bytes in. The Bitmap shares the
                // buffer memory and copies nothing, and the pointer is cast through long, which
                // holds it in a 32 and a 64 bit process.
                return new Bitmap(this.PixelPerLine, this.Lines, -(this.PixelPerLine * this.BitsPerPixel / 8), m_ICObj.MemoryPixelFormat, (System.IntPtr)((long)m_ImageBuffer.ImageDataPtr + (this.Lines - 1) * this.PixelPerLine * this.BitsPerPixel / 8));
            }
        }
        /// <summary>
        /// Contains the number of lines
        /// </summary>
        public int Lines
        {
            get
            {
                return m_ImageBuffer.Lines;
            }
        }
        /// <summary>
        /// Contains the pixels per line
        /// </summary>
        public int PixelPerLine
        {
            get
            {
                return m_ImageBuffer.PixelPerLine;
            }
        }
        /// <summary>
        /// Contains the number of image color bits per pixel.
        /// </summary>
        public int BitsPerPixel
        {
            get
            {
                return m_ICObj.ImageBitsPerPixel;
            }
        }
        /// <summary>
        /// Gets or sets a at position [Lineindex],[ByteIndex] of the buffer
        /// </summary>
        public unsafe byte this[int ByteIndex, int LineIndex]
        {
            get
            {
                // The row size is pixels times whole bytes per pixel, with no padding, e.g. 640 *
                // 3 = 1920 bytes.
                int BytePerPixel = this.BitsPerPixel / 8;
                // Both indices are checked against zero and their upper bounds.
                if (ByteIndex < 0 || ByteIndex >= this.PixelPerLine * BytePerPixel)
                    throw new System.ArgumentOutOfRangeException("ByteIndex", ByteIndex, "ByteIndex < 0 or >= PixelPerLine * BytePerPixel");
                if (LineIndex < 0 || LineIndex >= this.Lines)
                    throw new System.ArgumentOutOfRangeException("LineIndex", LineIndex, "LineIndex < 0 or >= Lines");

                byte* Data = (byte*)((System.IntPtr)m_ImageBuffer.ImageDataPtr).ToPointer();
                // Line 0 is the first line in memory, which for this bottom-up layout is the
                // bottom row of the picture.
                return *(Data + ByteIndex + LineIndex*this.PixelPerLine*BytePerPixel);
            }
            set
            {
                int BytePerPixel = this.BitsPerPixel / 8;
                if (ByteIndex < 0 || ByteIndex >= this.PixelPerLine * BytePerPixel)
                    throw new System.ArgumentOutOfRangeException("ByteIndex", ByteIndex, "ByteIndex < 0 or >= PixelPerLine * BytePerPixel");
                if (LineIndex < 0 || LineIndex >= this.Lines)
                    throw new System.ArgumentOutOfRangeException("LineIndex", LineIndex, "LineIndex < 0 or >= Lines");
                byte* Data = (byte*)((System.IntPtr)m_ImageBuffer.ImageDataPtr).ToPointer();
                *(Data + ByteIndex + LineIndex * this.PixelPerLine * BytePerPixel) = value;
            }
        }
        /// <summary>
        /// Gets or sets a byte at position [ByteIndex] of the buffer
        /// </summary>
        public unsafe byte this[int ByteIndex]
        {
            get
            {
                int BytePerPixel = this.BitsPerPixel / 8;

                // Flat offset over all lines: 640 * 3 * 480 gives 921600 valid bytes, indices 0 to
                // 921599.
                if (ByteIndex < 0 || ByteIndex >= this.PixelPerLine * BytePerPixel * this.Lines)
                    throw new System.ArgumentOutOfRangeException("ByteIndex", ByteIndex, "ByteIndex < 0 or >= PixelPerLine * BytePerPixel * Lines");

                byte* Data = (byte*)((System.IntPtr)m_ImageBuffer.ImageDataPtr).ToPointer();
                return *(Data + ByteIndex);
            }
            set
            {
                int BytePerPixel = this.BitsPerPixel / 8;

                if (ByteIndex < 0 || ByteIndex >= this.PixelPerLine * BytePerPixel * this.Lines)
                    throw new System.ArgumentOutOfRangeException("ByteIndex", ByteIndex, "ByteIndex < 0 or >= PixelPerLine * BytePerPixel * Lines");
                byte* Data = (byte*)((System.IntPtr)m_ImageBuffer.ImageDataPtr).ToPointer();
                Data[ByteIndex] = value;
            }
        }

        /// <summary>
        /// Returns a pointer to the memory location where the instance of the ImageBuffer stores its image data
        /// </summary>
        /// <returns></returns>
        public unsafe byte* GetImageData()
        {
            
            // The pointer is valid only while the underlying buffer exists; nothing here pins or
            // locks it.
            return (byte*)((System.IntPtr)m_ImageBuffer.ImageDataPtr).ToPointer();
        }

        #endregion

        
    }
}
