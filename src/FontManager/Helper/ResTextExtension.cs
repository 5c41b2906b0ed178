using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Markup;

namespace FontManager.Helper
{
    /// <summary>
    /// Gives a view the text of one key of the language resources, read for the current UI culture
    /// as the code reads its own texts: {h:ResText MainWindowRes, fileMenu_Header}.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class ResTextExtension : MarkupExtension
    {
        private static readonly Dictionary<string, ResourceManager> _resources = new Dictionary<string, ResourceManager>();

        /// <param name="baseName">The base name below Local, e.g. "FontWizard.FontWizardDlgRes".</param>
        public ResTextExtension(string baseName, string key)
        {
            BaseName = baseName;
            Key = key;
        }

        public string BaseName { get; set; }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            ResourceManager res;
            if (!_resources.TryGetValue(BaseName, out res))
            {
                res = new ResourceManager("FontManager.Resources.LanguageResources.Local." + BaseName, typeof(App).Assembly);
                _resources.Add(BaseName, res);
            }
            return res.GetString(Key);
        }
    }
}
