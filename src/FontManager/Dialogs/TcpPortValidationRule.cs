using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using FontManager.Dialogs.Data;

namespace FontManager.Dialogs
{
	/// <summary>
	/// Rejects a TCP port outside MinTcpPort - MaxTcpPort of the dialog's CommunicationSettingsData,
	/// so that a port the channel would refuse never reaches the data.
	/// </summary>
	public class TcpPortValidationRule : ValidationRule
	{
		//--- Constructor ---//

		#region Constructor

		/// <summary>
		/// Checks the converted port, after a text that is no number has already been refused.
		/// </summary>
		public TcpPortValidationRule ()
			: base (ValidationStep.ConvertedProposedValue, false)
		{
		}

		#endregion
		//--- Methods ---//

		#region Public

		public override ValidationResult Validate (object value, CultureInfo cultureInfo, BindingExpressionBase owner)
		{
			CommunicationSettingsData data = (CommunicationSettingsData)((BindingExpression)owner).DataItem;
			int port = (int)value;

			if (port < data.MinTcpPort || port > data.MaxTcpPort)
				return new ValidationResult (false, "The port is out of range.");

			return ValidationResult.ValidResult;
		}

		/// <summary>
		/// The range is the data's, so the rule checks only through its binding.
		/// </summary>
		public override ValidationResult Validate (object value, CultureInfo cultureInfo)
		{
			return ValidationResult.ValidResult;
		}

		#endregion
	}
}
