// Stands in for ObjectListView's OLVColumn: only the members that PerformanceWindow uses.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// Turns a cell's value into the text it shows.
    /// </summary>
    public delegate string AspectToStringConverterDelegate(object value);

    /// <summary>
    /// A column that shows one property (its aspect) of each row's model.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        #region Properties
        /// <summary>
        /// The name of the model's property that the cell shows, read by reflection.
        /// </summary>
        public string AspectName
        {
            get { return _aspectName; }
            set { _aspectName = value; }
        }

        /// <summary>
        /// The format given to string.Format with the value, as "{0:P}".
        /// </summary>
        public string AspectToStringFormat
        {
            get { return _aspectToStringFormat; }
            set { _aspectToStringFormat = value; }
        }

        /// <summary>
        /// Turns the value into text; used before AspectToStringFormat.
        /// </summary>
        public AspectToStringConverterDelegate AspectToStringConverter
        {
            get { return _aspectToStringConverter; }
            set { _aspectToStringConverter = value; }
        }

        /// <summary>
        /// The tooltip of the column's header.
        /// </summary>
        public string ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }

        /// <summary>
        /// Whether RebuildColumns shows the column.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool IsEditable
        {
            get { return _isEditable; }
            set { _isEditable = value; }
        }

        /// <summary>
        /// The smallest width the column takes; -1 for none.
        /// </summary>
        public int MinimumWidth
        {
            get { return _minimumWidth; }
            set { _minimumWidth = value; }
        }

        /// <summary>
        /// The largest width the column takes; -1 for none.
        /// </summary>
        public int MaximumWidth
        {
            get { return _maximumWidth; }
            set { _maximumWidth = value; }
        }

        /// <summary>
        /// The alignment of the header's text.
        /// </summary>
        public HorizontalAlignment HeaderTextAlign
        {
            get { return _headerTextAlign; }
            set { _headerTextAlign = value; }
        }

        /// <summary>
        /// Whether the header's text wraps onto more lines.
        /// </summary>
        public bool WordWrap
        {
            get { return _wordWrap; }
            set { _wordWrap = value; }
        }
        #endregion Properties

        #region Internal methods
        /// <summary>
        /// The text the cell shows for the model.
        /// </summary>
        internal string GetStringValue(object model)
        {
            if (model == null || string.IsNullOrEmpty(_aspectName))
                return string.Empty;
            PropertyInfo property = model.GetType().GetProperty(_aspectName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
                return string.Empty;
            object value = property.GetValue(model, null);
            if (_aspectToStringConverter != null)
                return _aspectToStringConverter(value);
            if (!string.IsNullOrEmpty(_aspectToStringFormat))
                return string.Format(_aspectToStringFormat, value);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The width held within MinimumWidth and MaximumWidth.
        /// </summary>
        internal int BoundedWidth(int width)
        {
            if (_minimumWidth >= 0 && width < _minimumWidth)
                width = _minimumWidth;
            if (_maximumWidth >= 0 && width > _maximumWidth)
                width = _maximumWidth;
            return width;
        }
        #endregion Internal methods

        #region Variables
        private string _aspectName;
        private string _aspectToStringFormat;
        private AspectToStringConverterDelegate _aspectToStringConverter;
        private string _toolTipText;
        private bool _isVisible = true;
        private bool _isEditable = true;
        private int _minimumWidth = -1;
        private int _maximumWidth = -1;
        private HorizontalAlignment _headerTextAlign = HorizontalAlignment.Left;
        private bool _wordWrap;
        #endregion Variables
    }
}
