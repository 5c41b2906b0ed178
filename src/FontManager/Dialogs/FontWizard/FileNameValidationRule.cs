using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Rejects an empty text and a text with characters that are not allowed in a file name, or in
	/// a path when IsPath is set. The wizard pages read the result through Validation.GetHasError.
	/// </summary>
	public class FileNameValidationRule : ValidationRule
	{
		//--- Properties ---//

		#region Properties

		/// <summary>
		/// False checks a file name (the font name), true checks a folder path.
		/// </summary>
		public bool IsPath { get; set; }

		#endregion
		//--- Methods ---//

		#region Public

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			string text = value as string;

			if (string.IsNullOrWhiteSpace (text))
				return new ValidationResult (false, IsPath ? "A path is required." : "A name is required.");

			char[] invalidChars = IsPath ? Path.GetInvalidPathChars () : Path.GetInvalidFileNameChars ();
			if (text.IndexOfAny (invalidChars) >= 0)
				return new ValidationResult (false, IsPath ? "The path is not valid." : "The name is not valid.");

			return ValidationResult.ValidResult;
		}

		#endregion
	}
}
