using System;
using System.Windows.Input;

namespace DispManager.WizardBase.Command {
	/// <summary>
	/// A command that relays its execution to delegates.
	/// </summary>
	public class RelayCommand : ICommand {
		private readonly Action _execute;
		private readonly Func<bool> _canExecute;

		public RelayCommand(Action execute)
			: this(execute, null) {
		}

		public RelayCommand(Action execute, Func<bool> canExecute) {
			if (execute == null)
				throw new ArgumentNullException("execute");

			this._execute = execute;
			this._canExecute = canExecute;
		}

		/// <summary>
		/// Raised whenever the command manager asks the commands to check their state again.
		/// </summary>
		public event EventHandler CanExecuteChanged {
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter) {
			return (this._canExecute == null) || this._canExecute();
		}

		public void Execute(object parameter) {
			this._execute();
		}
	}
}
