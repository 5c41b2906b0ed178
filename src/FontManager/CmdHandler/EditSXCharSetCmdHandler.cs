namespace FontManager.CmdHandler
{
    using System;
    using System.Resources;
    using System.Windows;
    using System.Windows.Input;
    using FontManager.Commands;
    using FontManager.Components.SXCharSet;
    using FontManager.Dialogs;
    using FontManager.Interfaces;

    /// <summary>
    /// Handler for edit the character set command
    /// commands.
    /// </summary>
    internal class EditSXCharSetCmdHandler
    {
        #region Fields

        // The instance to the resource of the assembly
        private static ResourceManager _res = new ResourceManager(
                    "FontManager.Resources.LanguageResources.Local.EditSXCharSetCmdHandlerRes",
                    typeof(App).Assembly);

        // The handler for the command bindings
        private CommandBinding
                _defCharCmdBinding,
                _defCharSetCmdBinding,
                _invertCharCmdBinding,
                _shiftCharLeftCmdBinding,
                _shiftCharRightCmdBinding,
                _shiftCharUpCmdBinding,
                _shiftCharDownCmdBinding,
                _rotateCharCmdBinding,
                _flipCharCmdBinding,
                _rotateCharRightCmdbinding,
                _rotateCharLeftCmdBinding,
                _rotateChar180CmdBinding,
                _flipCharHCmdBinding,
                _flipCharVCmdBinding;

        // Reference to the character set editor
        private SXCharSetEditor _charSeteditor = new SXCharSetEditor();

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the reference to the character set edit
        /// </summary>
        public ISXCharacterSetEdit SXCharSetEdit { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance
        /// of EditSXCharSetCmdHandler
        /// </summary>
        public EditSXCharSetCmdHandler()
        {
            // Each binding pairs a command with an Executed and a CanExecute handler, and all of
            // them are built once here so the same instances can be added to an element later.
            _defCharCmdBinding = new CommandBinding(
                FontManagerCommands.DefaultChar,
                HandleDefaultCharExecuted,
                HandleDefaultCharCanExecute);

            // Resets every glyph from StartMapping to EndMapping, while the binding above resets
            // only the current glyph.
            _defCharSetCmdBinding = new CommandBinding(
                FontManagerCommands.DefaultCharSet,
                HandleDefaultCharSetExecuted,
                HandleDefaultCharSetCanExecute);

            _invertCharCmdBinding = new CommandBinding(
                FontManagerCommands.InvertChar,
                HandleInvertCharExecuted,
                HandleInvertCharCanExecute);

            _shiftCharLeftCmdBinding = new CommandBinding(
                FontManagerCommands.ShiftCharLeft,
                HandleShiftCharLeftExecuted,
                HandleShiftCharLeftCanExecute);

            _shiftCharRightCmdBinding = new CommandBinding(
                FontManagerCommands.ShiftCharRight,
                HandleShiftCharRightExecuted,
                HandleShiftCharRightCanExecute);

            _shiftCharUpCmdBinding = new CommandBinding(
                FontManagerCommands.ShiftCharUp,
                HandleShiftCharUpExecuted,
                HandleShiftCharUpCanExecute);

            _shiftCharDownCmdBinding = new CommandBinding(
                FontManagerCommands.ShiftCharDown,
                HandleShiftCharDownExecuted,
                HandleShiftCharDownCanExecute);

            _rotateCharCmdBinding = new CommandBinding(
                FontManagerCommands.RotateChar,
                HandleRotateCharExecuted,
                HandleRotateCharCanExecute);

            _flipCharCmdBinding = new CommandBinding(
                FontManagerCommands.FlipChar,
                HandleFlipCharExecuted,
                HandleFlipCharCanExecute);

            // The Right, Left, 180, horizontal and vertical bindings below use fixed angles, while
            // RotateChar and FlipChar above take the angle from the command parameter.
            _rotateCharRightCmdbinding = new CommandBinding(
                FontManagerCommands.RotateCharRight,
                HandleRotateCharRightExecuted,
                HandleRotateCharRightCanExecute);

            _rotateCharLeftCmdBinding = new CommandBinding(
                FontManagerCommands.RotateCharLeft,
                HandleRotateCharLeftExecuted,
                HandleRotateCharLeftCanExecute);

            _rotateChar180CmdBinding = new CommandBinding(
                FontManagerCommands.RotateChar180,
                HandleRotateChar180Executed,
                HandleRotateChar180CanExecute);

            _flipCharHCmdBinding = new CommandBinding(
                FontManagerCommands.FlipCharHorizontal,
                HandleFlipCharHExecuted,
                HandleFlipCharHCanExecute);

            _flipCharVCmdBinding = new CommandBinding(
                FontManagerCommands.FlipCharVertical,
                HandleFlipCharVExecuted,
                HandleFlipCharVCanExecute);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add the command bindings to the specified user interface
        /// element that handles this group of commands.
        /// </summary>
        /// <param name="cmdBindingElement">The user interface element
        /// that handles the command</param>
        public void AddCommandBindings(UIElement cmdBindingElement)
        {
            // The bindings only take effect once they are in an element's CommandBindings, so the
            // element must not be null.
            if (cmdBindingElement == null)
            {
                throw new ArgumentNullException("cmdBindingElement");
            }

            // The same binding instances are added on every call, so calling this twice on one
            // element adds each binding twice.
            cmdBindingElement.CommandBindings.Add(_defCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_defCharSetCmdBinding);
            cmdBindingElement.CommandBindings.Add(_invertCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_shiftCharLeftCmdBinding);
            cmdBindingElement.CommandBindings.Add(_shiftCharRightCmdBinding);
            cmdBindingElement.CommandBindings.Add(_shiftCharUpCmdBinding);
            cmdBindingElement.CommandBindings.Add(_shiftCharDownCmdBinding);
            cmdBindingElement.CommandBindings.Add(_rotateCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_flipCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_rotateCharRightCmdbinding);
            cmdBindingElement.CommandBindings.Add(_rotateCharLeftCmdBinding);
            cmdBindingElement.CommandBindings.Add(_rotateChar180CmdBinding);
            cmdBindingElement.CommandBindings.Add(_flipCharHCmdBinding);
            cmdBindingElement.CommandBindings.Add(_flipCharVCmdBinding);
        }

        /// <summary>
        /// Checks if the DefaultChar command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The DefaultChar command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleDefaultCharCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute is only ever set to true here and never reset to false, so the command
            // stays disabled until SXCharSetEdit is assigned. Every Executed handler below relies
            // on this, because none of them checks SXCharSetEdit for null.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Replaces the current character with the default
        /// one view.
        /// </summary>
        /// <param name="sender">The DefaultChar command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleDefaultCharExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Resetting a glyph throws away the user's edits, so nothing changes unless the user
            // confirms.
            if (
                    MessageBox.Show(
                        _res.GetString("msgReplaceWithDefChar"),
                        App.Resx.GetString("appName"),
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // The value -1 tells the generator that no explicit height was requested.
            int charHeight = -1;

            // Request the character height if the Ypixel is 16, becaouse
            // the Character Generator is inaccurate for heights = 16.
            if (this.SXCharSetEdit.YPixel == 16)
            {
                // If the dialog is cancelled this stays -1, and the generator runs as it would for
                // any other height.
                charHeight = this.RequestCharHeight();
            }

            // Try to set the default character
            try
            {
                // If the generator fails, the glyph is left as it was. The view is still refreshed
                // below.
                this.SetNormCharacter(
                    this.SXCharSetEdit.CurrentMapCode, charHeight);
            }
            catch (InvalidOperationException)
            {
                // The failure is reported but not rethrown, so the handler still goes on to
                // refresh the view.
                MessageBox.Show(
                    _res.GetString("msgErrDefFont"),
                    App.Resx.GetString("appName"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }

            // Update the view
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the DefaultCharSet command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The DefaultCharSet command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleDefaultCharSetCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // This works the same way as the DefaultChar check, and the command stays disabled
            // while SXCharSetEdit is null.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Replaces the whole current character set by the default one.
        /// </summary>
        /// <param name="sender">The DefaultCharSet command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleDefaultCharSetExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Resetting the whole set overwrites every glyph in the mapped range, so it needs
            // confirmation first.
            if (
                    MessageBox.Show(
                        _res.GetString("msgReplaceWithDefFont"),
                        App.Resx.GetString("appName"),
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            // The height is asked for once, before the loop, so every glyph in the set is
            // generated with the same height and the dialog opens only once.
            int charHeight = -1;

            // Request the character height if the Ypixel is 16, becaouse
            // the Character Generator is inaccurate for heights = 16.
            if (this.SXCharSetEdit.YPixel == 16)
            {
                // A cancelled dialog leaves -1, so the whole set is generated as if no height had
                // been given.
                charHeight = this.RequestCharHeight();
            }

            // Replace the characters
            for (
                    int i = this.SXCharSetEdit.StartMapping;
                    i <= this.SXCharSetEdit.EndMapping;
                    i++)
            {
                // Try to set the default character
                try
                {
                    // Glyphs are written in order. A failure part way through leaves the earlier
                    // glyphs already replaced and the later ones untouched.
                    this.SetNormCharacter(i, charHeight);
                }
                catch (InvalidOperationException)
                {
                    // The error is shown once and the loop stops, so a failing generator does not
                    // open one message box for every glyph.
                    MessageBox.Show(
                        _res.GetString("msgErrDefFont"),
                        App.Resx.GetString("appName"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                    // This stops the loop, but the view refresh after it still runs, so the glyphs
                    // that were already replaced are shown.
                    break;
                }
            }

            // Update the character view
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the InvertChar command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The InvertChar command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleInvertCharCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // This command also stays disabled until SXCharSetEdit is set, which the Executed
            // handler depends on.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Invert the character view of the current character
        /// by each pixel in it.
        /// </summary>
        /// <param name="sender">The InvertChar command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleInvertCharExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Invert the character and pass it back to the character view
            bool[][] mappedChar =
                    this.SXCharSetEdit.GetCharacter(
                        this.SXCharSetEdit.CurrentMapCode);
            // The inverted bitmap is written back under the same map code it was read from.
            bool[][] invertedChar =
                    this._charSeteditor.InvertChar(mappedChar);
            this.SXCharSetEdit.SetCharacter(
                invertedChar,
                this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the ShiftCharLeft command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The ShiftCharLeft command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharLeftCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // This follows the same enablement rule as the other commands. It is true only once
            // SXCharSetEdit exists.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Shifts the current character to the left, by one pixel
        /// or by the positive number of pixels passed as parameter.
        /// </summary>
        /// <param name="sender">The ShiftCharLeft command binding</param>
        /// <param name="e">The optional number of pixels to shift.</param>
        private void HandleShiftCharLeftExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // The shift defaults to one pixel when no parameter is given.
            int start = 1;

            // Parse the parameter
            if (e.Parameter is int)
            {
                // Only a boxed int parameter is used. Any other type, such as a string, falls back
                // to the one-pixel default.
                int param = int.Parse(e.Parameter.ToString());
                // Zero and negative counts are ignored and the one-pixel default is kept. For
                // example, a parameter of 3 shifts by 3, while -2 shifts by 1.
                if (param > 0)
                {
                    start = param;
                }
            }

            // Get the current character bitmap
            bool[][] mappedChar =
                    this.SXCharSetEdit.GetCharacter(
                    this.SXCharSetEdit.CurrentMapCode);

            // Get the shifted bitmap
            bool[][] shiftedChar =
                    this._charSeteditor.ShiftCharLeft(mappedChar, start);

            // Set it back and update the character view
            this.SXCharSetEdit.SetCharacter(
                shiftedChar, this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the ShiftCharRight command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The ShiftCharRight command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharRightCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Shifts the current character one pixel to the right.
        /// </summary>
        /// <param name="sender">The ShiftCharRight command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharRightExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Get the current character bitmap
            bool[][] mappedChar =
                this.SXCharSetEdit.GetCharacter(
                this.SXCharSetEdit.CurrentMapCode);

            // Get the shifted bitmap
            bool[][] shiftedChar =
                    this._charSeteditor.ShiftCharRight(mappedChar, 1);

            // Set it back and update the character view
            this.SXCharSetEdit.SetCharacter(
                    shiftedChar, this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the ShiftCharUp command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The ShiftCharUp command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharUpCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Shifts the current character one pixel up.
        /// </summary>
        /// <param name="sender">The ShiftCharUp command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharUpExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Get the current character bitmap
            bool[][] mappedChar =
                this.SXCharSetEdit.GetCharacter(
                this.SXCharSetEdit.CurrentMapCode);

            // Get the shifted bitmap
            bool[][] shiftedChar =
                    this._charSeteditor.ShiftCharUp(mappedChar, 1);

            // Set it back and update the character view
            this.SXCharSetEdit.SetCharacter(
                    shiftedChar, this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the ShiftCharDown command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The ShiftCharDown command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharDownCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Shifts the current character one pixel down.
        /// </summary>
        /// <param name="sender">The ShiftCharDown command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleShiftCharDownExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Get the current character bitmap
            bool[][] mappedChar =
                this.SXCharSetEdit.GetCharacter(
                this.SXCharSetEdit.CurrentMapCode);

            // Get the shifted bitmap
            bool[][] shiftedChar =
                    this._charSeteditor.ShiftCharDown(mappedChar, 1);

            // Set it back and update the character view
            this.SXCharSetEdit.SetCharacter(
                    shiftedChar, this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Checks if the RotateChar command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The RotateChar command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateCharCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Rotates the current character by any angle.
        /// </summary>
        /// <param name="sender">The RotateChar command binding</param>
        /// <param name="e">The angle passed as parameter.</param>
        private void HandleRotateCharExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // A missing parameter, or one that is neither a double nor an int, gives an angle of
            // 0.
            double angle = 0;
            if (e.Parameter is double)
            {
                // Parsing the ToString text uses the current culture in both directions, so the
                // value comes back as the same number.
                angle = double.Parse(e.Parameter.ToString());
            }
            else if (e.Parameter is int)
            {
                angle = int.Parse(e.Parameter.ToString());
            }

            this.RotateChar(angle);
        }

        /// <summary>
        /// Checks if the FlipChar command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The FlipChar command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleFlipCharCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Flips the current character by any angle.
        /// </summary>
        /// <param name="sender">The FlipChar command binding</param>
        /// <param name="e">The angle passed as parameter.</param>
        private void HandleFlipCharExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // The same parameter rules as RotateChar apply here, and any other type gives 0.
            double angle = 0;
            if (e.Parameter is double)
            {
                angle = double.Parse(e.Parameter.ToString());
            }
            else if (e.Parameter is int)
            {
                angle = int.Parse(e.Parameter.ToString());
            }

            this.FlipChar(angle);
        }

        /// <summary>
        /// Checks if the RotateCharRight command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The RotateCharRight command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateCharRightCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Rotates the current character to the right.
        /// </summary>
        /// <param name="sender">The RotateCharRight command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateCharRightExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Right is expressed as +90 and left as -90, so the sign of the angle passed to
            // RotateCharEx sets the direction.
            this.RotateChar(90);
        }

        /// <summary>
        /// Checks if the RotateCharLeft command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The RotateCharLeft command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateCharLeftCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Rotates the current character to the left.
        /// </summary>
        /// <param name="sender">The RotateCharLeft command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateCharLeftExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            this.RotateChar(-90);
        }

        /// <summary>
        /// Checks if the RotateChar180 command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The RotateChar180 command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateChar180CanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Rotates the current character by 180 degrees.
        /// </summary>
        /// <param name="sender">The RotateChar180 command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleRotateChar180Executed(
                    object sender, ExecutedRoutedEventArgs e)
        {
            this.RotateChar(180);
        }

        /// <summary>
        /// Checks if the FlipCharH command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The FlipCharH command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleFlipCharHCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Flips the current character horizontal.
        /// </summary>
        /// <param name="sender">The FlipCharH command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleFlipCharHExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // In FlipChar, angle 0 gives the horizontal flip and angle 90 the vertical one, as
            // HandleFlipCharVExecuted shows.
            this.FlipChar(0);
        }

        /// <summary>
        /// Checks if the FlipCharV command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The FlipCharV command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleFlipCharVCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only when a character set editor is attached.
            if (this.SXCharSetEdit != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Flips the current character vertical.
        /// </summary>
        /// <param name="sender">The FlipCharV command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleFlipCharVExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            this.FlipChar(90);
        }

        /// <summary>
        /// Replaces the character at the mapping code
        /// with the generated default character.
        /// </summary>
        /// <param name="mapCode">The mapping code for the character</param>
        /// <param name="charHeight">The character height, -1 if not set</param>
        private void SetNormCharacter(int mapCode, int charHeight)
        {
            // The generator is chosen by glyph size and height and then called with the map code
            // to produce that code's default bitmap.
            bool[][] normChar =
                    AcalaGenerator.GetCharGenerator(
                    this.SXCharSetEdit.XPixel,
                    this.SXCharSetEdit.YPixel,
                    charHeight).Invoke(mapCode);

            // For proportional sets the leading empty columns are stripped, so a generated glyph
            // starts at its first lit column.
            if (!this.SXCharSetEdit.Monospaced)
            {
                normChar = AcalaGenerator.RemoveLeftBlankColumnsFromChar(normChar);
            }

            // This is written back under the same map code that was used to generate it.
            this.SXCharSetEdit.SetCharacter(normChar, mapCode);
        }

        /// <summary>
        /// Opens request character height dialog.
        /// </summary>
        /// <returns>The character height or -1 when
        /// the dialog was canceled
        /// </returns>
        private int RequestCharHeight()
        {
            // Open the request character height dialog
            RequestCharHeightDlg dlg = new RequestCharHeightDlg();

            // Making the main window the owner keeps the modal dialog centred over it and in front
            // of it.
            dlg.Owner = Application.Current.MainWindow;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until the dialog closes, so CharHeight can be read straight
            // afterwards.
            dlg.ShowDialog();

            return dlg.CharHeight;
        }

        /// <summary>
        /// Rotates the current character
        /// </summary>
        /// <param name="angle">The angle to rotate the character</param>
        private void RotateChar(double angle)
        {
            // Get the current character bitmap
            bool[][] mappedChar =
                    this.SXCharSetEdit.GetCharacter(
                    this.SXCharSetEdit.CurrentMapCode);

            // Rotate it and update the character view
            bool[][] rotatedChar =
                    this._charSeteditor.RotateCharEx(mappedChar, angle);
            // The rotated bitmap replaces the current glyph before the view is refreshed.
            this.SXCharSetEdit.SetCharacter(
                    rotatedChar, this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }

        /// <summary>
        /// Flips the current character
        /// </summary>
        /// <param name="angle">The angle to flip the character</param>
        private void FlipChar(double angle)
        {
            // Get the current character bitmap
            bool[][] mappedChar =
                    this.SXCharSetEdit.GetCharacter(
                    this.SXCharSetEdit.CurrentMapCode);

            // Flip it and update the character view
            bool[][] rotatedChar =
                    this._charSeteditor.FlipChar(mappedChar, angle);
            // The flipped bitmap replaces the current glyph before the view is refreshed.
            this.SXCharSetEdit.SetCharacter(
                    rotatedChar, this.SXCharSetEdit.CurrentMapCode);
            this.SXCharSetEdit.UpdateCharacterView();
        }
        #endregion
    }
}
