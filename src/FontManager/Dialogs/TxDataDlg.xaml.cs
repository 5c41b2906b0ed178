/*
 * Progress window for a transfer. Callers set the maximum and current value and close the window
 * with CloseDlg. It raises Abort when the user presses the abort button, or when the window closes
 * without a true dialog result.
 */
using System;
using System.Windows;

namespace FontManager.Dialogs
{
	/// <summary>
	/// Interaction logic for TxDataDlg.xaml
	/// </summary>
	public partial class TxDataDlg : Window
	{
		//--- Attributes ---//

		bool _closed;

		//--- Constructors ---//

		#region Constructors

		public TxDataDlg()
		{
			InitializeComponent ();
		}

		#endregion
		//--- Properties ---//

		#region Properties

		public double ProgressMax
		{
			set
			{
				// A negative maximum, such as -1, switches the bar to indeterminate mode, and
				// ProgressVal is then ignored.
				if (value >= 0)
				{
					this.progressBar.Maximum = value;
					this.progressBar.IsIndeterminate = false;
				}
				else
					this.progressBar.IsIndeterminate = true;
			}
		}

		public double ProgressVal
		{
			set
			{
				if (!this.progressBar.IsIndeterminate)
					this.progressBar.Value = value;
			}
		}

		#endregion
		//--- Methods ---//

		#region Methods

		#region Public

		public void CloseDlg()
		{
			// _closed prevents setting DialogResult on a window that is already closed, which WPF
			// rejects with an exception.
			if (!_closed)
				DialogResult = true;
		}

		#endregion
		#region private

		#region Abort

		public event EventHandler<EventArgs> Abort;

		private void OnAbort()
		{
			EventHandler<EventArgs> abort = Abort;
			if (abort != null)
				abort(this, EventArgs.Empty);
		}

		#endregion
		#region Event handlers

		private void btnAbort_Click(object sender, RoutedEventArgs e)
		{
			OnAbort();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			_closed = true;

			if (DialogResult != true)
				OnAbort();
		}

		#endregion
		#endregion
		#endregion
	}
}
