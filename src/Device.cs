using System;

namespace BRARERIX.Imaging
{
    /// <summary>
    /// Represents a video capture device
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Every call is forwarded to this wrapped device; the wrapper keeps no state of its own.
        /// </summary>
        private global::ICImagingControl.Device m_Device;

        internal Device(global::ICImagingControl.Device dev)
        {
            m_Device = dev;
        }

        /// <summary>
        /// Implicit conversion to string
        /// </summary>
        /// <param name="dev">A <see cref="Device"/> object</param>
        /// <returns></returns>
        public static implicit operator string(Device dev)
        {
            // A null Device throws NullReferenceException here rather than converting to null.
            return dev.Name;
        }

        #region public properties

        /// <summary>
        /// The name of the device
        /// </summary>
        public string Name
        {
            get
            {
                return m_Device.Name;
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the serial number of the device
        /// </summary>
        /// <param name="str">String that contains the returns serial number</param>
        /// <returns>True on success, false otherwise</returns>
        public bool GetSerialNumber(out string str)
        {
            // The call goes through the IDevice interface cast; the out string is whatever that
            // call sets, and only the returned bool says whether it is valid.
            return ((global::ICImagingControl.IDevice)m_Device).GetSerialNumber(out str);
        }
        #endregion

        /// <summary>
        /// Convert the <see cref="Device"/> to a string
        /// </summary>
        /// <returns>The name of the device</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
