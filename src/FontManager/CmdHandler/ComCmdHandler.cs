/*
 * Wires the send, receive, connect-toggle and communication-settings commands to a shared
 * communication handler and the current character set. Commands are only available once
 * ComHandler, SXCharsetHandler and ComSettings have been assigned, and send/receive also require
 * an open connection. Send and receive each build an SXFontComProtocolEx and pass it to
 * ComHandler.Transmit. Results come back through the TransmissionCompleted event, and a successful
 * receive replaces the character set being edited. Saving new settings rebuilds the communication
 * channel and raises ComSettingsChanged.
 */
using System;
using DispManager.Communication;
using FontManager.Commands;
using FontManager.Communication;
using FontManager.Components;
using FontManager.Components.Storage;
using FontManager.Dialogs;
using FontManager.Dialogs.Data;
using FontManager.Helper;
using FontManager.Interfaces;
using Pelmeto.SXTools.Fonts;
using System.Resources;
using System.Windows;
using System.Windows.Input;

namespace FontManager.CmdHandler
{
	internal class ComCmdHandler
	{
		private static readonly ResourceManager _res = new ResourceManager(@"FontManager.Resources.LanguageResources.Local.ComCmdHandlerRes", typeof(App).Assembly);


		#region Auto-properties declaration
		/// <summary>
		/// The setter detaches the completion handler from the previous instance before attaching
		/// it to the new one. Assigning the same instance again therefore leaves exactly one
		/// subscription, and completions from a replaced handler are no longer processed.
		/// </summary>
		public IComHandler ComHandler
		{
			get { return _comHandler; }
			set
			{
				if (_comHandler != null)
				{
					_comHandler.TransmissionCompleted -= HandleTransmissionCompleted;
				}
				_comHandler = value;
				_comHandler.TransmissionCompleted += HandleTransmissionCompleted;
			}
		}
		public ISXCharsetHandler SXCharsetHandler { get; set; }
		public CommunicationSettings ComSettings { get; set; }
		#endregion

		#region Fields
		private CommandBinding _sendCmdBinding;
		private CommandBinding _receiveCmdBinding;
		private CommandBinding _toggleConnectCmdBinding;
		private CommandBinding _comSettingsCmdBinding;
        private IComHandler _comHandler;
		#endregion



		public ComCmdHandler()
		{
			_sendCmdBinding = new CommandBinding(
				FontManagerCommands.Send,
				HandleSendExecuted,
				HandleSendCanExecute);
			_receiveCmdBinding = new CommandBinding(
				FontManagerCommands.Receive,
				HandleReceiveExecuted,
				HandleReceiveCanExecute);
			_toggleConnectCmdBinding = new CommandBinding(
				FontManagerCommands.ToggleConnect,
				HandleToggleConnectExecuted,
				HandleToggleConnectCanExecute);
			_comSettingsCmdBinding = new CommandBinding(
				FontManagerCommands.ComSettings,
				HandleComSettingsExecuted,
				HandleComSettingsCanExecute);
		}

		/// <summary>
		/// All four bindings are created once in the constructor and added here, so the commands
		/// only route to this instance within the given element's tree.
		/// </summary>
		public void AddCommandBindings(UIElement cmdBindingElement)
		{
			if (cmdBindingElement == null)
			{
				throw new ArgumentNullException("cmdBindingElement");
			}

			cmdBindingElement.CommandBindings.Add(_sendCmdBinding);
			cmdBindingElement.CommandBindings.Add(_receiveCmdBinding);
			cmdBindingElement.CommandBindings.Add(_toggleConnectCmdBinding);
			cmdBindingElement.CommandBindings.Add(_comSettingsCmdBinding);
		}

		#region Send command
		void HandleSendCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// All three dependencies are used by the execute path: the handler to transmit, the
			// charset handler for the data, and the settings for the address.
			if (ComHandler == null || SXCharsetHandler == null || ComSettings == null)
			{
				e.CanExecute = false;
				return;
			}

			e.CanExecute = ComHandler.IsConnected;
		}

		void HandleSendExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			SendSXFont(SXCharsetHandler.CharacterSet, GetAddress());
		}
		#endregion

		#region Receive command
		void HandleReceiveCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ComHandler == null || SXCharsetHandler == null || ComSettings == null)
			{
				e.CanExecute = false;
				return;
			}

			e.CanExecute = ComHandler.IsConnected;
		}

		/// <summary>
		/// Before a received set overwrites the current one, an unsaved set must be dealt with. Yes
		/// saves it first, No discards the changes, and Cancel aborts the request.
		/// </summary>
		void HandleReceiveExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			/* If current character set is unsaved it has to be saved before requesting a new
			 * character set */
			if (SXCharsetHandler.CharacterSetModified)
			{
				MessageBoxResult answer = MessageBox.Show(
					_res.GetString("msgRequestStore"),
					App.Resx.GetString("appName"),
					MessageBoxButton.YesNoCancel,
					MessageBoxImage.Question);
				if (answer == MessageBoxResult.Cancel)
				{
					return;
				}
				else if (answer == MessageBoxResult.Yes)
				{
					FontManagerCommands.SaveFont.Execute(null, null);
				}
			}

			// Ask for the character type of the requested character set
			RequestCharTypeDlg charTypeDlg = new RequestCharTypeDlg();
			charTypeDlg.Owner = Application.Current.MainWindow;
			charTypeDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// The dialog supplies the font height the device is asked for, so the request stops
			// here if it is dismissed.
			if (charTypeDlg.ShowDialog() == false)
			{
				return;
			}

			ReceiveSXFont(charTypeDlg.SXUserFont, GetAddress());
		}
		#endregion

		#region ToggleConnect command
		void HandleToggleConnectCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ComHandler != null;
		}

		void HandleToggleConnectExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (ComHandler.IsConnected)
			{
				ComHandler.Disconnect();
			}
			else
			{
				ComHandler.Connect();
			}
		}
		#endregion

		#region Communication settings command
		/// <summary>
		/// CanExecute is only ever set to true here, otherwise it keeps its default, so the command
		/// stays disabled until both settings and handler exist.
		/// </summary>
		void HandleComSettingsCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (ComSettings != null && ComHandler != null)
			{
				e.CanExecute = true;
			}
		}

		void HandleComSettingsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CommunicationSettingsDlg comSettingsDlg = new CommunicationSettingsDlg();
			comSettingsDlg.Owner = Application.Current.MainWindow;
			comSettingsDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			// The dialog edits a converted copy, so ComSettings is left untouched unless the
			// dialog returns true.
			ComSettingsDataConverter comSettingsDataConverter = new ComSettingsDataConverter();
			CommunicationSettingsData comSettingsData = comSettingsDataConverter.ToComSettingsData(ComSettings);
			comSettingsDlg.DataContext = comSettingsData;

			if (comSettingsDlg.ShowDialog() != true)
			{
				return;
			}

			comSettingsDataConverter.ToComSettings(comSettingsData, ComSettings);

			// The settings are saved before the channel is rebuilt, so the factory creates the new
			// channel from the updated values.
			ComSettings.Save();

			ComChannelFactory comChannelFactory = new ComChannelFactory();
			ComHandler.ComChannel = comChannelFactory.GetComChannel(ComSettings);

			OnComSettingsChanged();
		}
		#endregion
		
		/// <summary>
		/// Returns an empty string when device addressing is off, otherwise the address zero-padded
		/// to DevAdrDigits. The first Format call builds the format string, for example with 3
		/// digits "{0:D3}". The second applies it, so address 7 becomes "007".
		/// </summary>
		string GetAddress()
		{
			if (!ComSettings.DevAdrEnabled)
			{
				return string.Empty;
			}

			return string.Format("{{0:D{0}}}", ComSettings.DevAdrDigits)
				.With(x => string.Format(x, ComSettings.DeviceAdr));
		}

		private void ReceiveSXFont(FontHeight sxUserFont, string adr)
		{
			if (adr == null)
			{
				throw new ArgumentNullException("adr");
			}

			// The protocol object carries the address, requested font height and direction. The
			// received character set comes back on the same object through TransmissionCompleted.
			SXFontComProtocolEx comProtocol = new SXFontComProtocolEx()
				.With(x => x.Address = adr)
				.With(x => x.RxFontMode = sxUserFont)
				.With(x => x.TransferMode = TransferMode.Receive);

			ComHandler.Transmit(comProtocol, 0);
		}

		private void SendSXFont(SXCharacterSet sxcharSet, string adr)
		{
			if (sxcharSet == null)
			{
				throw new ArgumentNullException("sxcharSet");
			}
			if (adr == null)
			{
				throw new ArgumentNullException("adr");
			}

			SXFontComProtocolEx comProtocol = new SXFontComProtocolEx()
				.With(x => x.Address = adr)
				.With(x => x.TransferMode = TransferMode.Send)
				.With(x => x.CharacterSet = sxcharSet);

			ComHandler.Transmit(comProtocol, 1024);
		}

		private void HandleTransmissionCompleted(object sender, TransmissionCompletedEventArgs e)
		{
			ProcessComResponse(e.ComProtocol);
		}

		/// <summary>
		/// Only SX font protocols are expected, and any other type throws. Completed sends need no
		/// follow-up, so only receives are processed.
		/// </summary>
		private void ProcessComResponse(IComProtocolEx comProtocol)
		{
			SXFontComProtocolEx sxFontComProtocol = comProtocol as SXFontComProtocolEx;
			if (sxFontComProtocol != null)
			{
				if (comProtocol.TransferMode == TransferMode.Receive)
				{
					ProcessReceivedSXFont(comProtocol as SXFontComProtocolEx);
				}
			}
			else
			{
				throw new InvalidOperationException("ComProtocol unknown");
			}
		}

		private void ProcessReceivedSXFont(SXFontComProtocolEx comProtocol)
		{
			// A failed transfer leaves the current set unchanged. On success the file name is
			// cleared and the set is flagged modified, so the received font counts as new and
			// unsaved.
			if (comProtocol.Result == TransferResult.Success)
			{
				SXCharsetHandler.FontFileName = "";
				SXCharsetHandler.CharacterSet = comProtocol.CharacterSet;
				SXCharsetHandler.CharacterSetModified = true;
			}
		}

		public event EventHandler<EventArgs> ComSettingsChanged;

		protected virtual void OnComSettingsChanged()
		{
			// The delegate is copied to a local first, so a subscriber removed between the null
			// check and the call cannot cause a null invocation.
			var temp = ComSettingsChanged;
			if (temp != null)
			{
				temp(this, EventArgs.Empty);
			}
		}
	}
}
