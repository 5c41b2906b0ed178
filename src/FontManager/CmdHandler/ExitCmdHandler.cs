namespace FontManager.CmdHandler
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using FontManager.Commands;

    /// <summary>
    /// The command handler for Exit
    /// </summary>
    internal class ExitCmdHandler
    {
        #region Fields
        /// <summary>
        /// This command has no CanExecute handler, so it is always enabled once it is bound.
        /// </summary>
        private CommandBinding _exitCmdBinding;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of ExitCmdHandler class
        /// </summary>
        public ExitCmdHandler()
        {
            // Only an Executed handler is given, so WPF treats the command as always executable.
            _exitCmdBinding = new CommandBinding(
                FontManagerCommands.Exit, HandleExitExecuted);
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
            // A binding only takes effect once it is added to an element, so the element must not
            // be null.
            if (cmdBindingElement == null)
            {
                throw new ArgumentNullException("cmdBindingElement");
            }

            // Adding the binding again on a second call puts a duplicate in the collection.
            cmdBindingElement.CommandBindings.Add(_exitCmdBinding);
        }

        /// <summary>
        /// Handles the exit command
        /// </summary>
        /// <param name="sender">The Exit command CommandBinding</param>
        /// <param name="e">Ignored.</param>
        private void HandleExitExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // Exit
            Application.Current.MainWindow.Close();
        }
        #endregion
    }
}
