using System;
using System.Linq;
using System.Text;
using System.Resources;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Windows;

using DispManager.Communication;
using FontManager.Dialogs;
using FontManager.Interfaces;

namespace FontManager.Communication
{
  /// <summary>
  /// Deriving from DispatcherObject ties the handler to the thread that created it.
  /// Dispatcher.CheckAccess below uses that thread to route dialog and state work back to the UI
  /// thread.
  /// </summary>
  internal class CommunicationHandler : DispatcherObject, IComHandler
  {
    // local resource manager
    static ResourceManager _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.CommunicationHandlerRes", System.Reflection.Assembly.GetAssembly(typeof(App)));

  /// <summary>
  /// Represents all data sent to or received from the display data device.
  /// Has no layout awareness.
  /// </summary>
    private ComJobDispatcher _comJobDispatcher;


    /// <summary>
    /// Timer to cyclic read transmission progress.
    /// </summary>
    private DispatcherTimer _timerProgress = new DispatcherTimer();


    /// <summary>
    /// Active communication com protocol.
    /// </summary>
    private IComProtocolEx _activeComProtocol;


    /// <summary>
    /// Detect race condition sequence HandleComFinished() -> Transmit().
    /// </summary>
    /// <remarks>TransmitCompleted() will be send to sync context, which may be slower than reception of com protocol event "Finished".</remarks>
    private bool _comFinished;


    /// <summary>
    /// Connect activity dialog.
    /// </summary>
    private ConnectDlg _connectDlg;


    /// <summary>
    /// Transfer activity dialog.
    /// </summary>
    private TxDataDlg _txDlg;



    /// <summary>
    /// Initialize instance of type <see cref="CommunicationHandler"/>.
    /// </summary>
    public CommunicationHandler()
    {
      // The 0.5 second interval sets how often the progress dialog is refreshed while a transfer
      // runs.
      _timerProgress.Interval = TimeSpan.FromSeconds(0.5);
      _timerProgress.Tick += TimerProgress_Tick;
    }


    /// <summary>
    /// Connect asynchroneous with progress dialog.
    /// </summary>
    public void Connect()
    {
      // ConnectAsync(true) shows the connect dialog. A second call while that dialog is open only
      // shows a message and returns.
      ConnectAsync(true);
    }


    /// <summary>
    /// Perform last pending disconnection.
    /// </summary>
    public void Disconnect()
    {
      // The com channel must be assigned through ComChannel before a disconnect is possible.
      if (_comJobDispatcher == null)
        throw new InvalidOperationException("ComChannel not set");

      _comJobDispatcher.ComChannel.Disconnect();

      // notify changed state
      OnConnectionStateChanged();

    }


    /// <summary>
    /// Transmit data with COM communication protocol with subsequent connect with progrss dialog.
    /// </summary> 
    /// <param name="comProtocol">COM communication protocol.</param>
    /// <param name="packetSize">Packet size.</param>
    public void Transmit(IComProtocolEx comProtocol, int packetSize)
    {
      // Order matters below: the Finished handler must be attached before Start, or a very fast
      // protocol could finish unnoticed.
      if (comProtocol == null) throw new ArgumentNullException("comProtocol");

      // Resetting the flag before Start lets the check after Start detect a completion that
      // arrived in between.
      _comFinished = false;

      // store a local copy
      _activeComProtocol = comProtocol;

      // set packet size
      comProtocol.PacketSize = packetSize;

      // set connection
      comProtocol.SetComChannels(new ComJobDispatcher[] { _comJobDispatcher });
      // The handler is attached on every call and never detached in the code shown. Reusing one
      // protocol instance across calls would attach it again each time.
      comProtocol.Finished += HandleComProtocolFinished;

      // start transmission
      comProtocol.Start();

      // possible race condition: HandleComFinished() -> Transmit()
      if (!_comFinished)
      {
        // always close last TxDlg
        if (_txDlg != null) throw new InvalidOperationException("TxDlg always shown");

        // every very short transmission: show or not show subsequent TxDlg.
        if (comProtocol.ProgressAvailable)
        {
          // start progress timer
          _timerProgress.Start();

          // Stays 0 when the transfer mode is neither Transmit nor Receive. A negative
          // BytesToReceive means the receive length is unknown, so int.MaxValue is used as the
          // upper bound.
          int maxBytes = 0;
          if (comProtocol.TransferMode == TransferMode.Send)
            maxBytes = comProtocol.BytesToTransmit;
          else if (comProtocol.TransferMode == TransferMode.Receive)
            maxBytes = comProtocol.BytesToReceive < 0 ? int.MaxValue : comProtocol.BytesToReceive;

          // ShowTxDlg calls ShowDialog, so this call blocks until HandleComFinished or the dialog
          // itself closes it. A value of -1 is passed when no progress is available.
          ShowTxDlg(maxBytes);
        }
        else
          ShowTxDlg(-1);
      }

    }


    /// <summary>
    /// Set (new) communication channel.
    /// </summary>
    public IComChannel ComChannel
    {
      // Replacing the channel first disconnects and disposes the previous channel and its job
      // dispatcher, so earlier references to them become unusable.
      set
      {
        // Null is rejected because the handler always needs a channel to build a job dispatcher
        // from.
        if (value == null)
          throw new ArgumentNullException();

        // unassociate _comJobDispatcher with last com channel
        if (_comJobDispatcher != null)
          CleanUpComChannel(_comJobDispatcher);

        // Create from communication channel a job dispatcher and thus add .Tag2-Property without subsequent handling.
        // _comJobDispatcher will be the one and only active job dispatcher because we have not adapter classes.
        _comJobDispatcher = new ComJobDispatcher(value);

        // handle remote disconnection
        _comJobDispatcher.ComChannel.ClosedByRemoteStation += HandleClosedByRemoteStation;

        // notify changed state
        OnConnectionStateChanged();
      }
    } // property


    /// <summary>
    /// Gets a value indicating whether a particular kind of communication channel is connected.
    /// </summary>
    public bool IsConnected
    {
      get
      {
        // Reading this property before a channel is assigned throws instead of returning false.
        if (_comJobDispatcher == null) throw new InvalidOperationException("ComChannel not set");

        return _comJobDispatcher.ComChannel.IsConnected;
      }
    }


    /// <summary>
    /// Get the latest connection error.
    /// </summary>
    public string ConnectError { get; private set; }


    /// <summary>
    /// Connection to communication channel.
    /// </summary>
    /// <returns>TRUE if connection could be established or is present, otherwise FALSE.</returns>
    public bool ConnectSync()
    {
      // This runs on a thread-pool thread when started from ConnectAsync, so
      // ConnectionStateChanged may be raised off the UI thread.
      if (_comJobDispatcher == null) throw new InvalidOperationException("ComChannel not set");

      // If already connected, no new connect is attempted and ConnectError keeps its previous
      // value.
      if (IsConnected)
      {
        // already connected
        OnConnectionStateChanged();
        return true;
      }

      // invoke connect to communication channel
      bool success = _comJobDispatcher.ComChannel.Connect();
      // get latest connection error
      ConnectError = success ? "" : _comJobDispatcher.ComChannel.ConnectError;
      // notify changed state
      OnConnectionStateChanged();
      return success;
    } // function


    /// <summary>
    /// Asynchroneous connection to communication channel.
    /// </summary>
    /// <param name="enableConnectDlg">If TRUE a progress dialog will be shown, otherwise FALSE.</param>
    public void ConnectAsync(bool enableConnectDlg)
    {
      // show a rather dull activity dialog which does not disturb subsequent dialogs
      if (enableConnectDlg)
      {
        // Only one connect dialog may be open at a time, and it marks a connect in progress. With
        // enableConnectDlg false, concurrent connects are not blocked here.
        if (_connectDlg != null)
        {
          // connection already in progress
          MessageBox.Show(_res.GetString("msgErrConnectionInProgress"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
          return;
        }
        ShowConnectDlg();
      }

      // start asynchroneous connection to communication channel
      var tc = new Func<bool>(ConnectSync);
      // The delegate BeginInvoke runs ConnectSync on the thread pool. ConnectAsyncDone then also
      // runs on a pool thread, not on the UI thread.
      tc.BeginInvoke(ConnectAsyncDone, tc);

    }

    /// <summary>
    /// ConnectionStateChanged event to notify connect or disconnect.
    /// </summary>
    public event EventHandler<EventArgs> ConnectionStateChanged;


    /// <summary>
    /// Raise <see cref="ConnectionStateChanged"/>.
    /// </summary>
    protected virtual void OnConnectionStateChanged()
    {
      // Subscribers are called on whatever thread raises the event, which can be a worker thread
      // after ConnectSync.
      if (ConnectionStateChanged != null)
        ConnectionStateChanged(this, EventArgs.Empty);
    }


    /// <summary>
    /// An async connect call has been completed.
    /// </summary>
    public event EventHandler<EventArgs> ConnectAsyncCompleted;


    /// <summary>
    /// Raise <see cref="ConnectAsyncCompleted"/>.
    /// </summary>
    protected virtual void OnConnectAsyncCompleted()
    {
      // This is raised from ConnectAsyncDone on the thread-pool callback thread.
      if (ConnectAsyncCompleted != null)
        ConnectAsyncCompleted(this, EventArgs.Empty);
    }


    /// <summary>
    /// Legacy transmission completed notification with transfer flags. 
    /// Processing of this event is optional in contrast to processing of ComProtocol.Completed event. Event is send to sync context.
    /// </summary>
    /// <remarks>Event handling occurs asynchroneous through sync context.</remarks>
    public event EventHandler<TransmissionCompletedEventArgs> TransmissionCompleted;


    /// <summary>
    /// Raise an event to notify transmission completed.
    /// </summary>
    /// <param name="comProtocol">Active transmission protocol.</param>
    protected virtual void OnTransmissionCompleted(IComProtocolEx comProtocol)
    {
      // set notification arguments from completed transmission protocol
      TransmissionCompletedEventArgs eventArgs = new TransmissionCompletedEventArgs(comProtocol);

      // Handlers may start another transmission, which is why HandleComFinished raises this event
      // last.
      if (TransmissionCompleted != null)
        TransmissionCompleted(this, eventArgs);
    }


    /// <summary>
    /// Event handler to set event context to main thread .
    /// </summary>
    void HandleClosedByRemoteStation(object sender, ComChannelClosedEventArgs e)
    {
      // The remote-close event can come from the channel's worker thread, so the notification is
      // marshalled to the UI thread.
      if (Dispatcher.CheckAccess())
      {
        // set temporary object
        IComChannel comChannel = (IComChannel)sender;
        // handle disconnecton by remote station
        OnConnectionStateChanged();
      }
      else
      {
        // switch to main thread
        Action<object, ComChannelClosedEventArgs> action = HandleClosedByRemoteStation;
        Dispatcher.BeginInvoke(action, sender, e);
      }
    } // function


    /// <summary>
    /// Event handler called when transmission once finished.
    /// </summary>
    void HandleComProtocolFinished(object sender, EventArgs e)
    {
      // The sender must be the IComProtocolEx that Transmit subscribed to, otherwise the cast
      // throws.
      IComProtocolEx comProtocol = (IComProtocolEx)sender;

      // handling of com protocol finished
      HandleComFinished(comProtocol);
    }


    /// <summary>
    /// Unassociate com port with job dispatcher to get rid of closing and disposing.
    /// </summary>
    void CleanUpComChannel(ComJobDispatcher comJobDispatcher)
    {
      // communication channel is used by job dispatcher
      IComChannel comChannel = comJobDispatcher.ComChannel;
      // communication channel is disposable
      IDisposable disposableComChannel = comJobDispatcher.ComChannel as IDisposable;

      // Close com channel, otherwise we get an exception thrown by .net com driver in dispose
      comChannel.Disconnect();

      // handle remote disconnection
      comChannel.ClosedByRemoteStation -= HandleClosedByRemoteStation;

      // Dispose com channel, otherwise stop bits will be '1' instead of '2'
      if (disposableComChannel != null) disposableComChannel.Dispose();

      // Dispose com job dispatcher, otherwise TcpClient blocks in .net 3.5
      comJobDispatcher.Dispose();

    } // function


    /// <summary>
    /// Async event handler finishing nested connect call with notification and progress dialog.
    /// </summary>
    /// <param name="ar">Async result.</param>
    void ConnectAsyncDone(IAsyncResult ar)
    {
      // The AsyncState property returns the state object associated with the asynchronous operation. Usually the async. fct.
      Func<bool> tc = (Func<bool>)ar.AsyncState;

      // A connect that throws ends like a failed one: the dialog closes and its message is shown.
      try
      {
        // complete pending asynchroneous connection to communication channel
        var success = tc.EndInvoke(ar);

        // close PortOpeningDlg
        CloseConnectDlg();

        // notify a temporary (not always) a port problem exists 
        if (!success)
          // issue last connect error
          ShowConnectError();

        // notify connect completed (for instance to reset an image)
        OnConnectAsyncCompleted();
      }
      catch (Exception ex)
      {
        ConnectError = ex.Message;
        CloseConnectDlg();
        ShowConnectError();
        OnConnectAsyncCompleted();
      }

    } // function


    /// <summary>
    /// Generic error handler in case the port cannot be opened.
    /// </summary>
    void ShowConnectError()
    {
      // Building and showing the message box must happen on the UI thread, so calls from the
      // connect callback are re-posted.
      if (Dispatcher.CheckAccess())
      {
        System.Text.StringBuilder msgBoxText = new System.Text.StringBuilder(_res.GetString("msgErrConnection"));
        msgBoxText.AppendLine();
        msgBoxText.Append(ConnectError);

        MessageBox.Show(msgBoxText.ToString(), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      else
      {
        // switch to main thread
        Action action = ShowConnectError;
        Dispatcher.BeginInvoke(action);
      }
    } // function


    /// <summary>
    /// Handle events signaling a completed transmission.
    /// </summary>
    /// <remarks>
    /// This method can be invoked by a communication protocol. 
    /// If transmission completed, other user controls connected to the same communication channel must not use the previous com channel.
    /// </remarks>
    void HandleComFinished(IComProtocolEx comProtocol)
    {
      // Only on the UI thread does the ordering with Transmit hold: setting _comFinished here is
      // what Transmit checks after Start returns.
      if (Dispatcher.CheckAccess())
      {
        // detect race condition: HandleComFinished() -> Transmit()
        _comFinished = true;
        // stop progress timer
        _timerProgress.Stop();
        // the progress dialog may have been closed in advance.
        if (_txDlg != null) CloseTxDlg();
        // Process result
        ProcessComResult(comProtocol);
        // Now handle route-to user code to execute post processing. User code may issue another transmission, so be the last one.
        OnTransmissionCompleted(comProtocol);
      }
      else
      {
        // switch to main thread
        Action<IComProtocolEx> action = HandleComFinished;
        // The protocol is passed along because the handler is re-entered asynchronously, after the
        // raising thread has moved on.
        Dispatcher.BeginInvoke(action, DispatcherPriority.Normal, comProtocol);
        return;
      }

    } // function


    /// <summary>
    /// Handle common error situations.
    /// </summary>
    /// <param name="comProtocol">Executed com protocol.</param>
    void ProcessComResult(IComProtocolEx comProtocol)
    {
      // selective error handling        
      TransferResult result = comProtocol.Result;

      // DLE-EOT, <data>, DLE-ETX, Chk0, Chk1, [DLE-ACK]
      if (result == TransferResult.RxInvalidData)
      {
        // Only the listed results produce a message. Any other result, including success, passes
        // silently.
        MessageBox.Show(_res.GetString("msgErrInvalidData"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      // DLE-ASNAK
      else if (result == TransferResult.TxAckErr)
      {
        MessageBox.Show(_res.GetString("msgErrRxDataAckErr"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      else if (result == TransferResult.ToutErr)
      {
        MessageBox.Show(_res.GetString("msgErrRxTout"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      else if (result == TransferResult.TransmissionErr)
      {
        // Prefixing the channel description tells the user which port or host failed.
        MessageBox.Show(comProtocol.ActiveComChannel.ComChannel.Description + "\r\n" + _res.GetString("msgErrTransmissionErr"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      else if (result == TransferResult.IntAborted)
      {
        MessageBox.Show(_res.GetString("msgErrInternalProtocolErr"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      else if (result == TransferResult.ExtAborted)
      {
        MessageBox.Show(_res.GetString("msgErrTransmissionAborted"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Hand);
      }

    }


    /// <summary>
    /// Show connect progress dialog.
    /// </summary>
    void ShowConnectDlg()
    {
      // Called only from ConnectAsync on the caller's thread, and it reads the channel
      // description, so a channel must already be set.
      _connectDlg = new ConnectDlg();

      // set owner explicitly, no dialog will force owner to be set
      _connectDlg.Owner = Application.Current.MainWindow;
      _connectDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      // resolve temp. message string
      string msgTryConnect = string.Format(_res.GetString("msgTryConnect"), _comJobDispatcher.ComChannel.Description);
      _connectDlg.Message = msgTryConnect;

      // unconditional set completion to topmost
      _connectDlg.Topmost = true;
      // Show is non-modal so the connect can continue in the background while the dialog is
      // visible.
      _connectDlg.Show();
    } // function


    /// <summary>
    /// Close connect progress dialog.
    /// </summary>
    void CloseConnectDlg()
    {
      // The close may come from the connect callback thread, so it is re-posted to the UI thread.
      if (Dispatcher.CheckAccess())
      {
        if (_connectDlg != null)
        {
          _connectDlg.Close();
          // remove each close dialog
          _connectDlg = null;
        }

      }
      else
      {
        // switch to main thread
        Action action = CloseConnectDlg;
        // Clearing _connectDlg lets ConnectAsync accept the next connect request.
        Dispatcher.BeginInvoke(action, DispatcherPriority.Normal);
      }
    } // function


    /// <summary>
    /// Show transmit/receive progress dialog in main thread.
    /// </summary>
    void ShowTxDlg(int progressMaxBytes)
    {
      // initialize tx progress dialog
      _txDlg = new TxDataDlg();

      // to set owner explicitly
      _txDlg.Owner = Application.Current.MainWindow;
      // The dialog is centred on the main window, so it needs the owner set on the line above.
      _txDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      // add event handler to allow external cancellation from TxDataDlg
      _txDlg.Abort += HandleTxDlgAbort;

      _txDlg.ProgressMax = progressMaxBytes;
      // ShowDialog runs a nested message loop. Finished events posted via the dispatcher are
      // handled inside it and close this dialog.
      _txDlg.ShowDialog();
    }


    /// <summary>
    /// CLose transmit/receive progress dialog.
    /// </summary>
    void CloseTxDlg()
    {
      // The Abort handler is removed and the field cleared so the check in Transmit allows the
      // next dialog.
      if (_txDlg != null)
      {
        _txDlg.CloseDlg();

        // release eventHandler to allow garbage collection
        _txDlg.Abort -= HandleTxDlgAbort;
        _txDlg = null;
      }
    }


    /// <summary>
    /// Event handler called when cancel button is pressed in progress dialog.
    /// </summary>
    void HandleTxDlgAbort(object sender, EventArgs e)
    {
      // exit pending transmission, may set com error flags
      _activeComProtocol.Abort();
    }


    /// <summary>
    /// Transfer progress monitoring every 0.5 seconds.
    /// </summary>
    void TimerProgress_Tick(object sender, EventArgs e)
    {
      // Any mode other than Transmit reports received bytes. maxBytes uses the same rule as in
      // Transmit, so the bar range stays in step with a changing total.
      int bytesTransferred = (_activeComProtocol.TransferMode == TransferMode.Send) ?
                              _activeComProtocol.BytesTransmitted : _activeComProtocol.BytesReceived;
      int maxBytes = 0;
      if (_activeComProtocol.TransferMode == TransferMode.Send)
        maxBytes = _activeComProtocol.BytesToTransmit;
      else if (_activeComProtocol.TransferMode == TransferMode.Receive)
        maxBytes = _activeComProtocol.BytesToReceive < 0 ? int.MaxValue : _activeComProtocol.BytesToReceive;

      // A tick can arrive after the dialog is closed, so the null check keeps it from updating a
      // dialog that no longer exists.
      if (_txDlg != null)
      {
        _txDlg.ProgressMax = maxBytes;
        _txDlg.ProgressVal = bytesTransferred;
      }

    } // function


  } // class
} // namespace
