namespace BRARERIX.Imaging
{
    /// <summary>
    /// External Transport Mode for the SetExternalTransportMode method. 
    /// </summary>
    public enum ExternalTransportModes
    {
        /// <summary>
        /// The values are passed on as command codes; only NONE, which is zero, sends no transport
        /// command.
        /// </summary>
        ET_MODE_NONE = 0x00000000,      //!< The transport commands are not send
        ET_MODE_PLAY = 0x000010C8,      //!< Play command (tape transport)
        ET_MODE_STOP = 0x000010C9,      //!< Stop command (tape transport)
        ET_MODE_FREEZE = 0x000010CA,     //!< Freeze command (tape transport)
        ET_MODE_REWIND = 0x000010CD,     //!< Rewind command (tape transport)
        ET_MODE_FASTFORWARD = 0x000010CC     //!< Fast viewing forward (tape transport)
    }
}
