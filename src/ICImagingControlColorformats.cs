namespace BRARERIX.Imaging
{
    /// <summary>
    /// Color formats; used with function SaveAsBitmap
    /// </summary>
    public enum ICImagingControlColorformats
    {
        /// <summary>
        /// The values are cast directly to the control's own enum, so they must match it number for
        /// number.
        /// </summary>
        ICRGB32 = 1, //!< RGB 32 bit. 
        ICRGB24 = 2, //!< RGB 24 bit. 
        ICRGB565 = 3, //!< RGB 16 bit, 565 mode. 
        ICRGB555 = 4, //!< RGB 16 bit, 555 mode. 
        ICY8 = 5, //!< 8 bit monochrome. 
        ICUYVY = 6  //!< YUV-UYVY-format. 
    }
}
