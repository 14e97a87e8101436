namespace BRARERIX.Imaging
{
    /// <summary>
    /// Represents a video input channel
    /// </summary>
    public class InputChannel
    {
        /// <summary>
        /// Name is read from this wrapped channel on each access; nothing is cached.
        /// </summary>
        private global::ICImagingControl.InputChannel m_InputChannel;

        internal InputChannel(global::ICImagingControl.InputChannel channel)
        {
            m_InputChannel = channel;
        }

        #region public properties

        /// <summary>
        /// The name of this channel
        /// </summary>
        public string Name
        {
            get
            {
                return m_InputChannel.Name;
            }
        }
        #endregion

        /// <summary>
        /// Implicit conversion to string
        /// </summary>
        /// <param name="channel">A <see cref="InputChannel"/> object</param>
        /// <returns></returns>
        public static implicit operator string(InputChannel channel)
        {
            // A null InputChannel throws NullReferenceException rather than converting to null.
            return channel.Name;
        }

        /// <summary>
        /// Converts the <see cref="InputChannel"/> to a string
        /// </summary>
        /// <returns>The name of this channel</returns>
        public override string ToString()
        {
            return Name;
        }

    }
}
