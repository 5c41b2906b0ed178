/*
 * Language-selection state behind a menu: one flag per choice, where exactly one is true after
 * SetLanguage. On construction the stored setting is read and mirrored into the flags. Running the
 * SwitchLanguage command parses its string parameter, saves the choice, updates the flags and, if
 * the choice differs from the language loaded at construction, tells the user with a message box.
 * The command only reaches this object once AddCommandBindings has attached the binding to an
 * element in the routing path.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using FontManager.Commands;
using FontManager.Components.Storage;

namespace FontManager.ViewModel
{
    public class UILanguageVM:ViewModelBase
    {
        #region Member variables

        /// <summary>
        /// Set before the constructor runs, but SetLanguage then overwrites it from the stored
        /// setting.
        /// </summary>
        private bool _langAuto = true; 
        private bool _langEn;
        private bool _langDe;
        private bool _langFr;
        private bool _langIt;
        private CommandBinding _switchLangCmdBinding;
        /// <summary>
        /// Read only in the constructor and never updated, so it always reflects the language the
        /// application started with.
        /// </summary>
        private UILang _curLang; 

        #endregion

        #region Public methods

        public UILanguageVM()
        {
            // A single binding instance is shared by every element passed to AddCommandBindings.
            _switchLangCmdBinding = new CommandBinding(FontManagerCommands.SwitchLanguage,
                           HandleSwitchLanguageExecuted, HandleSwitchLanguageCanExecute);

            PropertyChanged += HandlePropertyChanged;

            LayoutSettings settings = new LayoutSettings();
            // A fresh LayoutSettings instance is created here just to read the persisted language.
            _curLang = settings.Language; // Current lanugage setting

            SetLanguage(_curLang);
        }

        /// <summary>
        /// Add Command bidings to be propagated in case the 
        /// language selection is changed.
        /// </summary>
        /// <param name="cmdBindingElement"></param>
        public void AddCommandBindings(UIElement cmdBindingElement)
        {
            // Null throws before anything is added; nothing here stops the same element from being
            // given the binding twice.
            if (cmdBindingElement == null)
            {
                throw new ArgumentNullException("cmdBindingElement"); 
            }

            cmdBindingElement.CommandBindings.Add(_switchLangCmdBinding);
        }

        #endregion

        #region Public properties

        public bool LangAuto
        {
            get { return _langAuto; }
            set
            {
                if (value != _langAuto)
                {
                    _langAuto = value;
                    RaisePropertyChanged("LangAuto");
                }
            }
        }

        public bool LangEn
        {
            get { return this._langEn; }
            set
            {
                if (value != this._langEn)
                {
                    this._langEn = value;
                    this.RaisePropertyChanged("LangEn");
                }
            }
        }

        public bool LangDe
        {
            get { return this._langDe; }
            set
            {
                if (value != this._langDe)
                {
                    this._langDe = value;
                    this.RaisePropertyChanged("LangDe");
                }
            }
        }

        public bool LangFr
        {
            get { return this._langFr; }
            set
            {
                if (value != this._langFr)
                {
                    this._langFr = value;
                    this.RaisePropertyChanged("LangFr");
                }
            }
        }

        public bool LangIt
        {
            get { return this._langIt; }
            set
            {
                if (value != this._langIt)
                {
                    this._langIt = value;
                    this.RaisePropertyChanged("LangIt");
                }
            }
        }
        #endregion

        #region UI Eventhanlder

        private void HandleSwitchLanguageCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
             // The command is always enabled, whatever its parameter.
             e.CanExecute = true;
        }

        void HandleSwitchLanguageExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // A parameter that is not a string makes this cast throw InvalidCastException, before
            // the null check.
            string arg = (string) e.Parameter;
            if (arg == null)
            {
                throw new ArgumentNullException("arg");
            }

            // e.g. "Auto", "En", ...
            arg = arg.ToLower();
            // The enum members are lowercase (auto, en, de, fr, it), and Enum.Parse is
            // case-sensitive here, which is why the text is lowered first. An unknown name such as
            // "xx" makes Parse throw ArgumentException.
            UILang lang = (UILang) Enum.Parse(typeof (UILang), arg);
            // Parse also accepts numeric text, so "7" yields an unnamed value; IsDefined rejects
            // it and sends it to the else branch.
            if (Enum.IsDefined(typeof (UILang), lang))
            {
                // The choice is saved before the flags change, so the stored setting already holds
                // it even if SetLanguage throws.
                LayoutSettings settings = new LayoutSettings();
                settings.Language = lang;
                settings.Save(); // Store setting

                SetLanguage(lang);

                // Inform user that the new language is set, but only 
                // if user has changed the language settings. 
                if (lang != _curLang)
                {
                    // Since _curLang never changes, choosing the start-up language again shows no
                    // message, while choosing another language shows it on every switch. The text
                    // comes from this class's resources and the caption from App.Resx.
                    MessageBox.Show(_res.GetString("msgChangeLanguage"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                throw new ArgumentException("arg is not a valid UILang value.");
            }
        }

        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The chosen flag is set first and the rest are cleared. Each setter notifies only on a
        /// real change, so only the flags that flip raise events.
        /// </summary>
        private void SetLanguage(UILang lang)
        {
            switch (lang)
            {
                case UILang.auto:
                    LangAuto = true;
                    LangDe = false;
                    LangEn = false;
                    LangFr = false;
                    LangIt = false;

                    break;
                case UILang.en:
                    LangEn = true;
                    LangAuto = false;
                    LangDe = false;
                    LangFr = false;
                    LangIt = false;

                    break;
                case UILang.de:
                    LangDe = true;
                    LangAuto = false;
                    LangEn = false;
                    LangFr = false;
                    LangIt = false;

                    break;
                case UILang.fr:
                    LangFr = true;
                    LangAuto = false;
                    LangDe = false;
                    LangEn = false;
                    LangIt = false;

                    break;
                case UILang.it:
                    LangIt = true;
                    LangAuto = false;
                    LangDe = false;
                    LangEn = false;
                    LangFr = false;

                    break;
                // Reached only by values without a named member, such as a numeric cast.
                default:
                    throw new NotImplementedException("lang");
            }
        }


        #endregion

        #region Private members

        /// <summary>
        /// Shared by all instances and looked up in the assembly that holds App, by base resource
        /// name.
        /// </summary>
        private static ResourceManager _res  = new ResourceManager("FontManager.Resources.LanguageResources.Local.MainWindowRes", typeof(App).Assembly);
        
        #endregion
    }
}
