namespace BRARERIX.Imaging
{
    /// <summary>
    /// Represents a video norm object
    /// </summary>
    public class VideoNorm
    {
        /// <summary>
        /// Name is read from this wrapped norm on each access; nothing is cached.
        /// </summary>
        private global::ICImagingControl.VideoNorm m_VideoNorm;

        internal VideoNorm(global::ICImagingControl.VideoNorm norm)
        {
            m_VideoNorm = norm;
        }

        /// <summary>
        /// The name of this norm
        /// </summary>
        public string Name
        {
            get
            {
                return m_VideoNorm.Name;
            }
        }

        #region public operators

        /// <summary>
        /// Implicit conversion to string
        /// </summary>
        /// <param name="norm">A <see cref="VideoNorm"/> object</param>
        /// <returns></returns>
        public static implicit operator string(VideoNorm norm)
        {
            // A null VideoNorm throws NullReferenceException rather than converting to null.
            return norm.Name;
        }

        /// <summary>
        /// Converts the <see cref="VideoNorm"/> to a string
        /// </summary>
        /// <returns>The name of this norm</returns>
        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}
