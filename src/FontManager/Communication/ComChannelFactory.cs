using System;
using System.Linq;

using DispManager.Communication;
using FontManager.Components.Storage;


namespace FontManager.Communication
{
  /// <summary>
  /// Create com channel from communication settings.
  /// </summary> 
  internal class ComChannelFactory
  {
    /// <summary>
    /// Get com channel.
    /// </summary>
    /// <param name="comSettings">Communication settings for com channel to retrun.</param>
    public IComChannel GetComChannel(CommunicationSettings comSettings)
    {
      // Null is rejected here so that the virtual CreateComChannel and any override never see null
      // settings.
      if (comSettings == null)
        throw new ArgumentNullException("comSettings");

        return CreateComChannel(comSettings);

    }


    /// <summary>
    /// Create com channel from communication settings.
    /// </summary>
    /// <param name="comSettings">Communication settings for com channel to retrun.</param>
    protected virtual IComChannel CreateComChannel(CommunicationSettings comSettings)
    {
      // Only ComPort and TcpIp modes produce a channel. Any other mode value throws, so a new
      // mode needs its own branch here.
      if (comSettings.CommunicationMode == CommunicationMode.ComPort)
        return CreateSerialCom(comSettings);
      else if (comSettings.CommunicationMode == CommunicationMode.TcpIp)
        return CreateTcpCom(comSettings);
      else
        throw new NotImplementedException("CommunicationMode");
    }



    /// <summary>
    /// Get SerialCom from communication settings.
    /// </summary>
    private SerialCom CreateSerialCom(CommunicationSettings comSettings)
    {
      // Read and write timeouts of -1 make serial reads and writes wait with no time limit. Aborts
      // and progress reporting therefore depend on the protocol layer, not on port timeouts.
      return new SerialCom()
      {
        BaudRate = comSettings.Baudrate, 
        DataBits = comSettings.DataBits, 
        Handshake = comSettings.Handshake,
        Parity = comSettings.Parity,
        PortName = comSettings.ComPort, 
        ReadTimeout = -1, 
        WriteTimeout = -1, 
        RtsEnable = true, // in mode Handshake = System.IO.Ports.Handshake.None.
        StopBits = comSettings.StopBits
      };
    }


    /// <summary>
    /// Get TcpCom com channel from communication settings.
    /// </summary>
    private TcpCom CreateTcpCom(CommunicationSettings comSettings)
    {
      // Only host and port are taken from the settings, so connect behaviour beyond these comes
      // from TcpCom's own defaults.
      return new TcpCom()
      {
        HostName = comSettings.IpAdr, 
        Port = comSettings.TcpPort
      };
    }

  } // class
} // namespace
