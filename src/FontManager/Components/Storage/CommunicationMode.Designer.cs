using FontManager;

namespace FontManager.Components.Storage
{
    /// <summary>
    /// Lists the different communication modes.
    /// Either tcpip communication via Nucleus Simulator or
    /// serial communication via initialization box.
    /// </summary>
    public enum CommunicationMode
    {
        TcpIp,
        ComPort
    }
}
