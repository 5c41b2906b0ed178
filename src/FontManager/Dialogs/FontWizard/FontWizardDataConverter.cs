using System;
using FontManager.Components.SXCharSet;
using FontManager.Dialogs.FontWizard.Data;
using Pelmeto.SXTools.Fonts;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Turns the font wizard's result into a new character set.
	/// </summary>
	internal class FontWizardDataConverter
	{
		/// <summary>
		/// Creates the character set of the chosen size and spacing.
		/// </summary>
		public SXCharacterSet ToSXCharacterSet(FontWizardData data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			FontSpacing spacing = data.Proportional ? FontSpacing.Proprotional : FontSpacing.Mono;

			if (data.Size5x7)
				return SXCharacterSetGenerator.AcalaCharset5x7(spacing);
			if (data.Size10x7)
				return SXCharacterSetGenerator.AcalaCharset10x7(spacing);
			if (data.Size5x8)
				return SXCharacterSetGenerator.AcalaCharset5x8(spacing);
			if (data.Size8x16)
				return SXCharacterSetGenerator.AcalaCharset8x16(spacing);
			if (data.Size10x16)
				return SXCharacterSetGenerator.AcalaCharset10x16(spacing);
			if (data.Size16x16)
				return SXCharacterSetGenerator.AcalaCharset16x16(spacing);

			throw new ArgumentException("No font size chosen", "data");
		}
	}
}
