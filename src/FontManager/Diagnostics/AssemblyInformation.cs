/*
 * Exposes metadata of the process's entry assembly as static string properties read through
 * reflection. Each attribute-backed getter queries one attribute type on every call and returns
 * the first match, or an empty string when none is declared. Version instead reads the version
 * from the assembly name.
 */
using System.Reflection;

namespace FontManager.Diagnostics
{
	public static class AssemblyInformation
	{
		//--- Attributes ---//

		#region Attributes

		private static Assembly _asm = Assembly.GetEntryAssembly ();

		#endregion
		//--- Properties ---//

		#region Properties

		#region Public

		#region Title

		public static string Title
		{
			get
			{
				// Passing true includes inherited attributes; an absent attribute yields an empty
				// array rather than null, and the length check below relies on that.
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyTitleAttribute), true);
				// A missing attribute gives an empty string instead of an exception from indexing
				// an empty array.
				if (_attributes.Length == 0)
					return string.Empty;
				// Only the first match is used; the cast holds because the query filtered by this
				// exact attribute type.
				return ((AssemblyTitleAttribute) _attributes[0]).Title;
			}
		}

		#endregion
		#region Description

		public static string Description
		{
			get
			{
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyDescriptionAttribute), true);
				if (_attributes.Length == 0)
					return string.Empty;
				return ((AssemblyDescriptionAttribute) _attributes[0]).Description;
			}
		}

		#endregion
		#region Configuration

		public static string Configuration
		{
			get
			{
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyConfigurationAttribute), true);
				if (_attributes.Length == 0)
					return string.Empty;
				return ((AssemblyConfigurationAttribute) _attributes[0]).Configuration;
			}
		}

		#endregion
		#region Company

		public static string Company
		{
			get
			{
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyCompanyAttribute), true);
				if (_attributes.Length == 0)
					return string.Empty;
				return ((AssemblyCompanyAttribute) _attributes[0]).Company;
			}
		}

		#endregion
		#region Product

		public static string Product
		{
			get
			{
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyProductAttribute), true);
				if (_attributes.Length == 0)
					return string.Empty;
				return ((AssemblyProductAttribute) _attributes[0]).Product;
			}
		}
		#endregion
		#region Copyright

		public static string Copyright
		{
			get
			{
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyCopyrightAttribute), true);
				if (_attributes.Length == 0)
					return string.Empty;
				return ((AssemblyCopyrightAttribute) _attributes[0]).Copyright;
			}
		}

		#endregion
		#region Trademark

		public static string Trademark
		{
			get
			{
				object[] _attributes = _asm.GetCustomAttributes (typeof (AssemblyTrademarkAttribute), true);
				if (_attributes.Length == 0)
					return string.Empty;
				return ((AssemblyTrademarkAttribute) _attributes[0]).Trademark;
			}
		}

		#endregion
		#region Version

		public static string Version
		{
			get { return _asm.GetName().Version.ToString (); }
		}

		#endregion

		#endregion
		#endregion
	}
}
