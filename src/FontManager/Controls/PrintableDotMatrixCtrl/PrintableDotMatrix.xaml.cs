using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FontManager.Controls.PrintableDotMatrixCtrl
{
    /// <summary>
    /// Interaction logic for PrintableDotMatrix.xaml
    /// </summary>
    [ContentProperty("MyContent")]
    public partial class PrintableDotMatrix : UserControl
    {
        /// <summary>
        /// The default is a 2 by 2 grid.
        /// </summary>
        public static readonly DependencyProperty MatrixSizeProperty =
           DependencyProperty.Register("MatrixSize", typeof(Size), typeof(PrintableDotMatrix),
                new FrameworkPropertyMetadata(new Size(2, 2), OnMatrixSizeChanged));

        public Size MatrixSize
        {
            get { return (Size)GetValue(MatrixSizeProperty); }
            set { SetValue(MatrixSizeProperty, value); }
        }

        public static readonly DependencyProperty MyContentProperty =
           DependencyProperty.Register("MyContent", typeof(string), typeof(PrintableDotMatrix));

        public string MyContent
        {
            get { return (string)GetValue(MyContentProperty); }
            set { SetValue(MyContentProperty, value); }
        }


        private Ellipse[,] _dots;

        /// <summary>
        /// Any new size rebuilds the whole visual tree, so dots set before the change go back to
        /// off and earlier SetBottomText calls are lost.
        /// </summary>
        private static void OnMatrixSizeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PrintableDotMatrix printableDotMatrixCtrl = o as PrintableDotMatrix;

            if (e.NewValue != null)
            {
                printableDotMatrixCtrl.RenderCtrl();
            }
        }

        /// <summary>
        /// Style values are plain properties, not dependency properties. Changing them after
        /// construction has no effect until Render is called again.
        /// </summary>
        public PrintableDotMatrix()
        {
            InitializeComponent();
            OffDotBrush = new SolidColorBrush(Color.FromRgb(225, 225, 225));
            OnDotBrush = new SolidColorBrush(Colors.Black);
            DotBorderBrush =new SolidColorBrush(Colors.Transparent);
            DotBorderThickness = new Thickness(1, 1, 1, 1);

            DotDiameter = 10;
            BottomLabelFontSize = 10;
            RowColLabelFontSize = 6;
            RowColLabelSpace =10;
            BottomLabelSpace = 20;
            RowColLabelEnabled = true;
            BottomLabelEnabled = true;
        }

        /// <summary>
        /// Off status dot brush
        /// Default value is (225, 225, 225) color.
        /// </summary>
        public Brush OffDotBrush { get; set; }

        /// <summary>
        /// On status dot brush
        /// Default value is black color.
        /// </summary>
        public Brush OnDotBrush { get; set; }

        /// <summary>
        /// Dot border brush
        /// Default value is transparent.
        /// </summary>
        public Brush DotBorderBrush { get; set; }

        /// <summary>
        /// Dot border thickness
        /// Default value is 1.
        /// </summary>
        public Thickness DotBorderThickness { get; set; }

        /// <summary>
        /// Dot diameter
        /// Default value is 10 dips
        /// </summary>
        public double DotDiameter { get; set; }

        /// <summary>
        /// Bottom label font size
        /// Default value is 10
        /// </summary>
        public double BottomLabelFontSize { get; set; }

        /// <summary>
        /// Row and Column label font size
        /// Default value is 6
        /// </summary>
        public double RowColLabelFontSize { get; set; }

        /// <summary>
        /// Size of the extra row and column which is intended to display row and column labels
        /// Default values is 10 dips
        /// </summary>
        public double RowColLabelSpace { get; set; }


        /// <summary>
        /// Space between matrix and bottom of the control (Render Context) which is intented to display only bottom label
        /// Default values is 20 dips
        /// </summary>
        public double BottomLabelSpace { get; set; }

        /// <summary>
        /// Row and column labels can be enabled
        /// Default value is true
        /// </summary>
        public bool RowColLabelEnabled { get; set; }

        /// <summary>
        /// Bottom label can be enabled
        /// Default value is true
        /// </summary>
        public bool BottomLabelEnabled { get; set; }

        private TextBlock _txtBlockBottom;

        /// <summary>
        /// Sets the on the status specified dot. If the specified dot is already in the on status this function has no effect.
        /// </summary>
        /// <param name="x">Dot abscissa.</param>
        /// <param name="y">Dot ordinate.</param>
        public void SetDot(int x, int y)
        {
            if (_dots == null)
            {
                throw new InvalidOperationException("Not initialized");
            }
            if (x < 0 || x > _dots.GetLength(0) - 1)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            if (y < 0 || y > _dots.GetLength(1) - 1)
            {
                throw new ArgumentOutOfRangeException("y");
            }
            // The dot keeps a reference to the current OnDotBrush, so a later change to that
            // property does not recolor dots that are already on.
            _dots[x, y].Fill = OnDotBrush;
        }

        /// <summary>
        /// Resets the specified dot's state to off. If the specified dot is already off this function has no effect.
        /// </summary>
        /// <param name="x">Dot abscissa.</param>
        /// <param name="y">Dot ordinate.</param>
        public void ResetDot(int x, int y)
        {
            if (_dots == null)
            {
                throw new InvalidOperationException("Not initialized");
            }
            if (x < 0 || x > _dots.GetLength(0) - 1)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            if (y < 0 || y > _dots.GetLength(1) - 1)
            {
                throw new ArgumentOutOfRangeException("y");
            }
            _dots[x, y].Fill = OffDotBrush;
        }

        /// <summary>
        /// Sets bottom text
        /// </summary>
        /// <param name="text">Bottom text</param>
        public void SetBottomText(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (_txtBlockBottom == null)
            {
                return;
            }

            _txtBlockBottom.Inlines.Clear();
            _txtBlockBottom.Inlines.Add(new Run(text) { FontSize = BottomLabelFontSize });
        }

        /// <summary>
        /// Render dotmatrix control
        /// </summary>
        public void Render()
        {
            RenderCtrl();
        }

        private void RenderCtrl()
        {
            // Width and Height start from the border and padding, and the grid's size is added at
            // the end. The control gets a fixed size rather than one measured by layout.
            Width = BorderThickness.Left + BorderThickness.Right + Padding.Left + Padding.Right;
            Height = BorderThickness.Top + BorderThickness.Bottom + Padding.Top + Padding.Bottom;

            // The grid's Width and Height start at zero and are increased by every fixed-size row,
            // column and dot block. This keeps them equal to the total size.
            Grid mainGrid = new Grid();
            mainGrid.Width = 0;
            mainGrid.Height = 0;
            mainGrid.Background = new SolidColorBrush(Colors.Transparent);

            int rowColOffset = 0;

            if (RowColLabelEnabled)
            {
                AddColumn(mainGrid, RowColLabelSpace);
                AddRow(mainGrid, RowColLabelSpace);
                // When labels are shown, row 0 and column 0 hold them, so every dot index is
                // shifted by one.
                rowColOffset = 1;
            }

            // Fractional sizes are truncated, so 5.9 by 7.2 gives 5 columns and 7 rows. A size
            // below 1 gives an empty matrix.
            var columns = (int)Math.Floor(MatrixSize.Width);
            var rows = (int)Math.Floor(MatrixSize.Height);

            // The dot columns and rows are Auto sized and contribute nothing to the grid size
            // here. CreateDots adds their size.
            for (var i = 0; i < columns; i++)
            {
                AddColumn(mainGrid);
            }

            for (var i = 0; i < rows; i++)
            {
                AddRow(mainGrid);
            }

            CreateDots(mainGrid, columns, rows, rowColOffset);

            if (RowColLabelEnabled)
            {
                CreateColumnLabels(mainGrid, columns);
                CreateRowLabels(mainGrid, rows);
            }

            if (BottomLabelEnabled)
            {
                // This row is added after the dot rows, so its index is rows + rowColOffset, which
                // is the index CreateBottomLabel uses.
                AddRow(mainGrid, BottomLabelSpace);
                CreateBottomLabel(mainGrid, columns, rows, rowColOffset);
            }
            Width += mainGrid.Width;
            Height += mainGrid.Height;
            Content = mainGrid;
        }

        /// <summary>
        /// A negative width means Auto, and such a column does not change grid.Width. A fixed width
        /// is added to it.
        /// </summary>
        private void AddColumn(Grid grid, double width = -1)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Width = width < 0 ? GridLength.Auto : new GridLength(width);
            grid.ColumnDefinitions.Add(columnDefinition);
            if (width >= 0)
            {
                grid.Width += columnDefinition.Width.Value;
            }
        }

        private void AddRow(Grid grid, double height = -1)
        {
            RowDefinition rowDefinition = new RowDefinition();
            rowDefinition.Height = height < 0 ? GridLength.Auto : new GridLength(height);
            grid.RowDefinitions.Add(rowDefinition);
            if (height >= 0)
            {
                grid.Height += rowDefinition.Height.Value;
            }
        }

        private void CreateDots(Grid grid, int columns, int rows, int rowColOffset)
        {
            _dots = new Ellipse[columns, rows];
            for (var i = 0; i < columns; i++)
            {
                for (var j = 0; j < rows; j++)
                {
                    Border border = new Border();
                    border.BorderBrush = DotBorderBrush;
                    border.BorderThickness = DotBorderThickness;
                    _dots[i, j] = new Ellipse();
                    _dots[i, j].Width = DotDiameter;
                    _dots[i, j].Height = DotDiameter;
                    _dots[i, j].Fill = OffDotBrush;
                    border.Child = _dots[i, j];
                    Grid.SetColumn(border, i + rowColOffset);
                    Grid.SetRow(border, j + rowColOffset);
                    grid.Children.Add(border);
                }
            }
            // Each cell is the diameter plus the horizontal border. With the defaults and 5
            // columns that is 5 × (10 + 2) = 60 dips.
            grid.Width += columns * DotDiameter + (columns) * (DotBorderThickness.Left + DotBorderThickness.Right);
            grid.Height += rows * DotDiameter + (rows) * (DotBorderThickness.Top + DotBorderThickness.Bottom);
        }

        private void CreateColumnLabels(Grid grid, int columns)
        {
            for (var i = 1; i < columns + 1; i++)
            {
                // Labels are zero based with two digits, so column 0 reads "00". Counts above 99
                // give three digits.
                TextBlock textBlock = new TextBlock(new Run(String.Format("{0:D2}", i - 1)) { FontSize = RowColLabelFontSize });
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                Grid.SetColumn(textBlock, i);
                Grid.SetRow(textBlock, 0);
                grid.Children.Add(textBlock);
            }
        }

        private void CreateRowLabels(Grid grid, int rows)
        {
            for (var i = 1; i < rows + 1; i++)
            {
                TextBlock textBlock = new TextBlock(new Run(String.Format("{0:D2}", i - 1)) { FontSize = RowColLabelFontSize });
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                Grid.SetColumn(textBlock, 0);
                Grid.SetRow(textBlock, i);
                grid.Children.Add(textBlock);
            }
        }

        /// <summary>
        /// The label spans only the dot columns and starts after the label column, so it is centred
        /// under the dots.
        /// </summary>
        private void CreateBottomLabel(Grid grid, int columns, int rows, int rowColOffset)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            // This initial text is replaced whenever SetBottomText is called.
            textBlock.Inlines.Add(new Run("0x00") { FontSize = BottomLabelFontSize });
            // The reference is kept so SetBottomText can replace the text. A later Render replaces
            // the reference with a new block.
            _txtBlockBottom = textBlock;
            Grid.SetColumn(textBlock, rowColOffset);
            Grid.SetColumnSpan(textBlock, Math.Max(columns, 1));
            Grid.SetRow(textBlock, rows+rowColOffset);
            grid.Children.Add(textBlock);
        }
    }
}
