/*
 * Provides cut, copy, paste and clear commands for the dot matrix of the character currently being
 * edited. The matrix content travels through the clipboard as a bool[,] stored under a private
 * format name. Paste only accepts data of that type whose size passes a check against the target
 * matrix. Any clipboard failure is reported to the user as a localized error message box.
 */
using System;
using FontManager.Commands;
using FontManager.Helper;
using FontManager.Interfaces;
using System.Resources;
using System.Windows;
using System.Windows.Input;

namespace FontManager.CmdHandler
{
	internal class EditDotMatrixCmdHandler
	{
		/// <summary>
		/// Each value selects the localized message shown by ReportClipboardError.
		/// </summary>
		private enum ClipboardError
		{
			AccessFailed,
			InvalidData,
			InvalidSize
		}


		private static readonly ResourceManager _res = new ResourceManager(@"FontManager.Resources.LanguageResources.Local.EditDotMatrixCmdHandlerRes", typeof(App).Assembly);


		#region Constants
		/// <summary>
		/// Only data placed under this exact format name is offered for pasting, so content from
		/// other applications is ignored.
		/// </summary>
		private const string CLIP_FORMAT = @"FontManagerClipFormat_1.0";
		#endregion

		#region Auto-properties declaration
		public IDotMatrixEdit DotMatrixEdit { get; set; }
		#endregion
		
		#region Fields
		private CommandBinding _cutCharCmdBinding;
		private CommandBinding _copyCharCmdBinding;
		private CommandBinding _pasteCharCmdBinding;
		private CommandBinding _clearCharCmdBinding;
		#endregion

		public EditDotMatrixCmdHandler()
		{
			_cutCharCmdBinding = new CommandBinding(
				FontManagerCommands.CutChar,
				HandleCutCharExecuted,
				HandleCutCharCanExecute);
			_copyCharCmdBinding = new CommandBinding(
				FontManagerCommands.CopyChar,
				HandleCopyCharExecuted,
				HandleCopyCharCanExecute);
			_pasteCharCmdBinding = new CommandBinding(
				FontManagerCommands.PasteChar,
				HandlePasteCharExecuted,
				HandlePasteCharCanExecute);
			_clearCharCmdBinding = new CommandBinding(
				FontManagerCommands.ClearChar,
				HandleClearCharExecuted,
				HandleClearCharCanExecute);
		}

		public void AddCommandBindings(UIElement cmdBindingElement)
		{
			if (cmdBindingElement == null)
			{
				throw new ArgumentNullException("cmdBindingElement");
			}

			cmdBindingElement.CommandBindings.Add(_cutCharCmdBinding);
			cmdBindingElement.CommandBindings.Add(_copyCharCmdBinding);
			cmdBindingElement.CommandBindings.Add(_pasteCharCmdBinding);
			cmdBindingElement.CommandBindings.Add(_clearCharCmdBinding);
		}

		#region Cut command
		/// <summary>
		/// Like the other CanExecute handlers that only assign true, this leaves CanExecute at its
		/// default of false while no matrix is being edited.
		/// </summary>
		void HandleCutCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (DotMatrixEdit != null && DotMatrixEdit.CurrentMatrix != null)
			{
				e.CanExecute = true;
			}
		}

		/// <summary>
		/// The content is copied before clearing, and the matrix is only cleared if the clipboard
		/// write succeeded. A failed cut therefore loses nothing.
		/// </summary>
		void HandleCutCharExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			bool[,] matrix = DotMatrixHelper.CopyContent(DotMatrixEdit.CurrentMatrix);
			if (MyClipboard.SetData(CLIP_FORMAT, matrix))
			{
				DotMatrixHelper.ClearContent(DotMatrixEdit.CurrentMatrix);
			}
			else
			{
				ReportClipboardError(ClipboardError.AccessFailed);
			}
		}
		#endregion

		#region Copy command
		void HandleCopyCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (DotMatrixEdit != null && DotMatrixEdit.CurrentMatrix != null)
			{
				e.CanExecute = true;
			}
		}

		void HandleCopyCharExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			bool[,] matrix = DotMatrixHelper.CopyContent(DotMatrixEdit.CurrentMatrix);
			if (MyClipboard.SetData(CLIP_FORMAT, matrix) == false)
			{
				ReportClipboardError(ClipboardError.AccessFailed);
			}
		}
		#endregion

		#region Paste command
		/// <summary>
		/// The clipboard is checked on every requery, so Paste becomes available as soon as
		/// matching data is copied.
		/// </summary>
		void HandlePasteCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = DotMatrixEdit != null && DotMatrixEdit.CurrentMatrix != null
				&& MyClipboard.ContainsData(CLIP_FORMAT);
		}

		void HandlePasteCharExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			object data;
			if (MyClipboard.GetData(CLIP_FORMAT, out data))
			{
				// Data stored under the format can still have another type, so the cast is checked
				// instead of assumed.
				bool[,] matrix = data as bool[,];
				if (matrix == null)
				{
					ReportClipboardError(ClipboardError.InvalidData);
					return;
				}

				// A matrix copied from a character of a different size is rejected rather than
				// pasted partially.
				if (DotMatrixHelper.CheckMatrixContentSize(DotMatrixEdit.CurrentMatrix, matrix))
				{
					DotMatrixHelper.PasteContent(DotMatrixEdit.CurrentMatrix, matrix);
				}
				else
				{
					ReportClipboardError(ClipboardError.InvalidSize);
				}
			}
			else
			{
				ReportClipboardError(ClipboardError.AccessFailed);
			}
		}
		#endregion

		#region Clear command
		void HandleClearCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (DotMatrixEdit != null && DotMatrixEdit.CurrentMatrix != null)
			{
				e.CanExecute = true;
			}
		}

		void HandleClearCharExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// Clearing cannot be undone here, so the user is asked to confirm first.
			MessageBoxResult answer = MessageBox.Show(
				_res.GetString("msgDelChar"),
				App.Resx.GetString("appName"),
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);

			if (answer == MessageBoxResult.Yes)
			{
				DotMatrixHelper.ClearContent(DotMatrixEdit.CurrentMatrix);
			}
		}
		#endregion

		private void ReportClipboardError(ClipboardError clipboardError)
		{
			string errorString;
			switch (clipboardError)
			{
			case ClipboardError.AccessFailed:
				errorString = _res.GetString("msgErrAccessClipboard");
				break;
			case ClipboardError.InvalidData:
				errorString = _res.GetString("msgErrInvalidClipboardData");
				break;
			case ClipboardError.InvalidSize:
				errorString = _res.GetString("msgErrSizeClipboardData");
				break;
			// Any enum value without a mapped message throws, so a newly added error kind needs
			// its own case.
			default:
				throw new NotImplementedException();
			}

			MessageBox.Show(
				errorString,
				App.Resx.GetString("appName"),
				MessageBoxButton.OK,
				MessageBoxImage.Error);
		}
	}
}
