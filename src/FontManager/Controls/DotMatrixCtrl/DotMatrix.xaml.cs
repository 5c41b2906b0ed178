/*
 * A WPF control for editing a DotMatrixModel grid of dots. Pressing or dragging with the left
 * button switches dots on, and the right button switches them off; disabled dots are skipped. The
 * Matrix and MatrixSize dependency properties are kept in step. Assigning Matrix pushes the
 * model's size into MatrixSize. Setting MatrixSize on its own builds a new blank model of that
 * size. The _sizeChangedByNewMatrix flag marks the first case, so the size callback does not
 * replace the model that was just assigned. The label flags show column numbers on the top row of
 * dots and row numbers on the left column.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FontManager.Controls.DotMatrixCtrl
{
    /// <summary>
    /// Interaction logic for DotMatrix.xaml
    /// </summary>
    public partial class DotMatrix : UserControl
    {
        /// <summary>
        /// Each assignment runs OnMatrixChanged, which rebinds the dot list, writes the labels,
        /// applies the label flags and syncs MatrixSize.
        /// </summary>
        public static readonly DependencyProperty MatrixProperty =
           DependencyProperty.Register("Matrix", typeof(DotMatrixModel), typeof(DotMatrix),
                    new FrameworkPropertyMetadata(OnMatrixChanged));

        public DotMatrixModel Matrix
        {
            get { return (DotMatrixModel)GetValue(MatrixProperty); }
            set { SetValue(MatrixProperty, value); }
        }

        public static readonly DependencyProperty LeftLabelsEnabledProperty =
            DependencyProperty.Register("LeftLabelsEnabled", typeof(bool), typeof(DotMatrix),
                    new FrameworkPropertyMetadata(false, OnLeftLabelsEnabledChanged));

        public bool LeftLabelsEnabled
        {
            get { return (bool)GetValue(LeftLabelsEnabledProperty); }
            set { SetValue(LeftLabelsEnabledProperty, value); }
        }
        
        public static readonly DependencyProperty TopLabelsEnabledProperty =
            DependencyProperty.Register("TopLabelsEnabled", typeof(bool), typeof(DotMatrix),
                    new FrameworkPropertyMetadata(false, OnTopLabelsEnabledChanged));

        public bool TopLabelsEnabled
        {
            get { return (bool)GetValue(TopLabelsEnabledProperty); }
            set { SetValue(TopLabelsEnabledProperty, value); }
        }

        /// <summary>
        /// Width is the column count and Height is the row count. The 1x1 default is replaced as
        /// soon as the constructor assigns a model.
        /// </summary>
        public static readonly DependencyProperty MatrixSizeProperty =
           DependencyProperty.Register("MatrixSize", typeof(Size), typeof(DotMatrix),
                new FrameworkPropertyMetadata(new Size(1, 1), OnMatrixSizeChanged));

        public Size MatrixSize
        {
            get { return (Size)GetValue(MatrixSizeProperty); }
            set { SetValue(MatrixSizeProperty, value); }
        }

        private bool _sizeChangedByNewMatrix;// this bool field is needed to prevent endless occillation when matrix size is changed

        public DotMatrix()
        {
            InitializeComponent();
            // The model is built with 5 columns and 7 rows. Through OnMatrixChanged, MatrixSize
            // becomes 5 by 7.
            Matrix = new DotMatrixModel(5, 7);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Each dot element's DataContext is its DotModel, so the click changes the model and the
        /// binding redraws the dot.
        /// </summary>
        private void HandleDotMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DotModel dot = (sender as FrameworkElement).DataContext as DotModel;
            if (!dot.Enabled)
            {
                return;
            }
            dot.SwitchedOn = true;
        }

        private void HandleDotMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DotModel dot = (sender as FrameworkElement).DataContext as DotModel;
            if (!dot.Enabled)
            {
                return;
            }
            dot.SwitchedOn = false;
        }

        /// <summary>
        /// Entering a dot while a button is held lets one stroke paint many dots. The left button
        /// switches them on; otherwise the right button switches them off.
        /// </summary>
        private void HandleDotMouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DotModel dot = (sender as FrameworkElement).DataContext as DotModel;
                if (!dot.Enabled)
                {
                    return;
                }
                dot.SwitchedOn = true;
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                DotModel dot = (sender as FrameworkElement).DataContext as DotModel;
                if (!dot.Enabled)
                {
                    return;
                }
                dot.SwitchedOn = false;
            }
        }

        private static void OnMatrixChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DotMatrix dotMatrixCtrl = o as DotMatrix;

            DotMatrixModel dotMatrix = e.NewValue as DotMatrixModel;
            if (dotMatrix == null)
            {
                return;
            }

            // The new model's dots start with hidden labels. So the label text and then the
            // current flag values are applied to them here.
            dotMatrixCtrl.DotList.DataContext = dotMatrix;
            dotMatrixCtrl.SetLabels(dotMatrix);
            dotMatrixCtrl.EnableLeftLabels(dotMatrixCtrl.LeftLabelsEnabled);
            dotMatrixCtrl.EnableTopLabels(dotMatrixCtrl.TopLabelsEnabled);
            // The flag is set only when the size really differs. An equal value raises no change
            // callback, so a flag set in that case would stay set and swallow the next real size
            // change.
            Size newSize = new Size(dotMatrix.MatrixSize.Width, dotMatrix.MatrixSize.Height);
            if (newSize != dotMatrixCtrl.MatrixSize)
            {
                dotMatrixCtrl._sizeChangedByNewMatrix = true;
                dotMatrixCtrl.MatrixSize = newSize;
            }
        }

        private static void OnLeftLabelsEnabledChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DotMatrix dotMatrixCtrl = o as DotMatrix;
            if (e.NewValue != e.OldValue)
            {
                dotMatrixCtrl.EnableLeftLabels((bool)e.NewValue);
            }

        }

        private static void OnTopLabelsEnabledChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DotMatrix dotMatrixCtrl = o as DotMatrix;
            if (e.NewValue != e.OldValue)
            {
                dotMatrixCtrl.EnableTopLabels((bool)e.NewValue);
            }
        }

        private static void OnMatrixSizeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DotMatrix dotMatrixCtrl = o as DotMatrix;
            
            // This change came from OnMatrixChanged. Clear the flag and keep the model that was
            // just assigned.
            if (dotMatrixCtrl._sizeChangedByNewMatrix)
            {
                dotMatrixCtrl._sizeChangedByNewMatrix = false;
                return;
            }

            Size size = (Size)e.NewValue;
            // The casts truncate. Setting 3.7 x 2 builds 3 columns and 2 rows, and OnMatrixChanged
            // then sets MatrixSize back to 3 x 2. The new model starts with every dot off. A width
            // or height below 1 makes the model constructor throw.
            dotMatrixCtrl.Matrix = new DotMatrixModel((int)size.Width, (int)size.Height);
        }

        /// <summary>
        /// The indexer is [column, row]. Dots in row 0 get their column number as TopText, and dots
        /// in column 0 get their row number as LeftText. D2 pads to two digits, so 7 becomes "07".
        /// </summary>
        private void SetLabels(DotMatrixModel dotMatrix)
        {
            if (dotMatrix == null)
            {
                return;
            }

            for (var i = 0; i < dotMatrix.MatrixSize.Width; i++)
            {
                for (var j = 0; j < dotMatrix.MatrixSize.Height; j++)
                {
                    if (j == 0)
                    {
                        dotMatrix[i, j].TopText = String.Format("{0:D2}", i);
                    }
                    if (i == 0)
                    {
                        dotMatrix[i, j].LeftText = String.Format("{0:D2}", j);
                    }
                }
            }
        }

        private void EnableLabels(bool enable)
        {
            if (Matrix == null)
            {
                return;
            }

            Visibility visibility = enable ? Visibility.Visible : Visibility.Collapsed;

            for (var i = 0; i < Matrix.MatrixSize.Width; i++)
            {
                for (var j = 0; j < Matrix.MatrixSize.Height; j++)
                {
                    if (j == 0)
                    {
                        Matrix[i, j].TopTextVisibility = visibility;
                    }
                    if (i == 0)
                    {
                        Matrix[i, j].LeftTextVisibility = visibility;
                    }
                }
            }
        }

        /// <summary>
        /// Only column 0 is changed, since SetLabels puts LeftText only there.
        /// </summary>
        private void EnableLeftLabels(bool enable)
        {
            if (Matrix == null)
            {
                return;
            }

            Visibility visibility = enable ? Visibility.Visible : Visibility.Collapsed;

            int i = 0;

            for (var j = 0; j < Matrix.MatrixSize.Height; j++)
            {
                                    Matrix[i, j].LeftTextVisibility = visibility;
            }
        }

        /// <summary>
        /// Only row 0 is changed, since SetLabels puts TopText only there.
        /// </summary>
        private void EnableTopLabels(bool enable)
        {
            if (Matrix == null)
            {
                return;
            }

            Visibility visibility = enable ? Visibility.Visible : Visibility.Collapsed;

            int j = 0;

            for (var i = 0; i < Matrix.MatrixSize.Width; i++)
            {
                    Matrix[i, j].TopTextVisibility = visibility;
            }
        }
    }
}
