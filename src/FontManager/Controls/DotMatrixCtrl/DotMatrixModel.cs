/*
 * DotModel holds one dot's on/off state, an editable flag, sizes and two optional labels. It
 * raises a change notification only when a value actually differs. DotMatrixModel builds a fixed
 * grid of dots in its constructor, stores them as a collection of rows for binding, and subscribes
 * to every dot. Any change of a dot's SwitchedOn sets Modified. Nothing here clears Modified again
 * after construction; that is left to callers through its setter. The grid size cannot change
 * afterwards; a different size needs a new model.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using FontManager.ViewModel;

namespace FontManager.Controls.DotMatrixCtrl
{
    public class DotModel : ViewModelBase
    {
        /// <summary>
        /// A new dot starts off and editable, with both labels hidden until a view makes them
        /// visible.
        /// </summary>
        private bool _switchedOn = false;
        private bool _enabled = true;
        private double _radius = 20;
        private Thickness _space = new Thickness(2);
        private string _topText = "";
        private string _leftText = "";
        private double _textSize = 10;
        private Visibility _topTextVisibility = Visibility.Collapsed;
        private Visibility _leftTextVisibility = Visibility.Collapsed;

        public DotModel() : base() { }

        /// <summary>
        /// Assigning the current state raises nothing. Because of this, re-setting a dot to the
        /// same state does not mark the matrix as modified.
        /// </summary>
        public bool SwitchedOn
        {
            get { return _switchedOn; }
            set
            {
                if (value != _switchedOn)
                {
                    _switchedOn = value;
                    RaisePropertyChanged("SwitchedOn");
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    RaisePropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// The range check runs only for a new value, and zero or a negative radius throws.
        /// </summary>
        public double Radius
        {
            get { return _radius; }
            set
            {
                if (value != _radius)
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("<=0");
                    }
                    _radius = value;
                    RaisePropertyChanged("Radius");
                }
            }
        }

        public Thickness Space
        {
            get { return _space; }
            set
            {
                if (value != _space)
                {
                    _space = value;
                    RaisePropertyChanged("Space");
                }
            }
        }

        /// <summary>
        /// Null throws, but an empty string is allowed and is the starting value.
        /// </summary>
        public string TopText
        {
            get { return _topText; }
            set
            {
                if (value != _topText)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException();
                    }
                    _topText = value;
                    RaisePropertyChanged("TopText");
                }
            }
        }

        public string LeftText
        {
            get { return _leftText; }
            set
            {
                if (value != _leftText)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException();
                    }
                    _leftText = value;
                    RaisePropertyChanged("LeftText");
                }
            }
        }

        public double TextSize
        {
            get { return _textSize; }
            set
            {
                if (value != _textSize)
                {
                    if (value <= 0)
                    {
                        throw new ArgumentOutOfRangeException("<=0");
                    }
                    _textSize = value;
                    RaisePropertyChanged("TextSize");
                }
            }
        }

        public Visibility TopTextVisibility
        {
            get { return _topTextVisibility; }
            set
            {
                if (value != _topTextVisibility)
                {
                    _topTextVisibility = value;
                    RaisePropertyChanged("TopTextVisibility");
                }
            }
        }

        public Visibility LeftTextVisibility
        {
            get { return _leftTextVisibility; }
            set
            {
                if (value != _leftTextVisibility)
                {
                    _leftTextVisibility = value;
                    RaisePropertyChanged("LeftTextVisibility");
                }
            }
        }
    }

    public class DotMatrixModel : ViewModelBase
    {
        private int _rows;
        private int _columns;
        private ObservableCollection<ObservableCollection<DotModel>> _dotRows;

        private bool _modified;

        /// <summary>
        /// Columns come first, matching Size(width, height). For example, new DotMatrixModel(5, 7)
        /// gives 7 rows of 5 dots. Rows are checked first, so if both are invalid the exception
        /// names "rows".
        /// </summary>
        public DotMatrixModel(int columns, int rows)
        {
            if (rows <= 0)
            {
                throw new ArgumentOutOfRangeException("rows");
            }
            if (columns <= 0)
            {
                throw new ArgumentOutOfRangeException("columns");
            }

            Modified = false;

            _rows = rows;
            _columns = columns;
            _dotRows = new ObservableCollection<ObservableCollection<DotModel>>();
            for (var i = 0; i < rows; i++)
            {
                ObservableCollection<DotModel> dotRow = new ObservableCollection<DotModel>();
                for (var j = 0; j < columns; j++)
                {
                    DotModel dotModel = new DotModel();
                    // This subscription is the only way Modified becomes true.
                    dotModel.PropertyChanged += HandleDotPropertyChanged;
                    dotRow.Add(dotModel);
                }
                _dotRows.Add(dotRow);
            }
        }
        /// <summary>
        /// The outer collection is rows and each inner one is a row's columns. The indexer takes
        /// the column first.
        /// </summary>
        public ObservableCollection<ObservableCollection<DotModel>> DotRows
        {
            get { return _dotRows; }
        }

        /// <summary>
        /// Width is the column count and Height is the row count.
        /// </summary>
        public Size MatrixSize
        {
            get { return new Size(_columns, _rows); }
        }

        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (value != _modified)
                {
                    _modified = value;
                    RaisePropertyChanged("Modified");
                }
            }
        }

        /// <summary>
        /// x is the column and y is the row, which map to _dotRows[y][x]. In a 5x7 matrix, [4, 6]
        /// is the last dot, and [5, 0] throws for x.
        /// </summary>
        public DotModel this[int x, int y]
        {
            get
            {
                if (x < 0 || x >= _columns)
                {
                    throw new ArgumentOutOfRangeException("x", x, "Invalid column Index");
                }

                if (y < 0 || y >= _rows)
                {
                    throw new ArgumentOutOfRangeException("y", y, "Invalid row Index");
                }

                return _dotRows[y][x];
            }
        }

        /// <summary>
        /// Only SwitchedOn counts. Label text and visibility changes written by the DotMatrix
        /// control leave Modified unchanged.
        /// </summary>
        private void HandleDotPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SwitchedOn")
            {
                Modified = true;
            }
        }
    }
}
