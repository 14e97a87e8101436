namespace BRARERIX.Imaging
{
    /// <summary>
    /// Represents a installed AVI Compressor
    /// </summary>
    public class AviCompressor
    {
        /// <summary>
        /// This field is public, so callers can reach the wrapped compressor directly and bypass
        /// these wrappers.
        /// </summary>
        public global::ICImagingControl.AviCompressor m_AviCompressor;

        internal AviCompressor(global::ICImagingControl.AviCompressor av)
        {
            m_AviCompressor = av;
        }

        #region public properties
        /// <summary>
        /// The name of the AVI Compressor
        /// </summary>
        public string Name
        {
            get
            {
                // Every member goes through the IAviCompressor interface cast.
                return ((global::ICImagingControl.IAviCompressor)m_AviCompressor).Name;
            }
        }
        /// <summary>
        /// True if the compressor provides a property page, false otherwise.
        /// </summary>
        public bool PropertyPageAvailable
        {
            get
            {
                return ((global::ICImagingControl.IAviCompressor)m_AviCompressor).PropertyPageAvailable;
            }
        }
        /// <summary>
        /// The size in bytes of the compressor data returned by the <see cref="CompressorData"/> property
        /// </summary>
        public int CompressorDataSize
        {
            get
            {
                return ((global::ICImagingControl.IAviCompressor)m_AviCompressor).CompressorDataSize;
            }
        }
        /// <summary>
        /// This is the compressor's internal configuration data which is written by the SinkWriter. 
        /// </summary>
        public byte[] CompressorData
        {
            get
            {
                // The value comes back as an object and is cast to a byte array; a value of
                // another type throws InvalidCastException.
                return (byte[])((global::ICImagingControl.IAviCompressor)m_AviCompressor).CompressorData;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Show the Compressors property page
        /// </summary>
        public void ShowPropertyPage()
        {
            ((global::ICImagingControl.IAviCompressor)m_AviCompressor).ShowPropertyPage();
        }
        #endregion

        /// <summary>
        /// Converts the <see cref="AviCompressor"/> object to a string
        /// </summary>
        /// <returns>The name of the compressor</returns>
        public override string ToString()
        {
            // The name is read afresh on every call.
            return Name;
        }

    }
}
