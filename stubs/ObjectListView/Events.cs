// Stands in for ObjectListView's HeaderFormatStyle and event arguments: only the members that
// PerformanceWindow uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// The colours of a list's column headers.
    /// </summary>
    public class HeaderFormatStyle
    {
        internal Color BackColor
        {
            get { return _backColor; }
        }

        internal Color ForeColor
        {
            get { return _foreColor; }
        }

        public void SetBackColor(Color color)
        {
            _backColor = color;
        }

        public void SetForeColor(Color color)
        {
            _foreColor = color;
        }

        private Color _backColor = SystemColors.Control;
        private Color _foreColor = SystemColors.ControlText;
    }

    /// <summary>
    /// Raised for each row before it is drawn: the Item's colours paint the row.
    /// </summary>
    public class FormatRowEventArgs : EventArgs
    {
        internal FormatRowEventArgs(object model, ListViewItem item)
        {
            _model = model;
            _item = item;
        }

        public object Model
        {
            get { return _model; }
        }

        public ListViewItem Item
        {
            get { return _item; }
        }

        private object _model;
        private ListViewItem _item;
    }

    /// <summary>
    /// Raised before a tooltip shows: Text is what it shows, for AutoPopDelay milliseconds.
    /// </summary>
    public class ToolTipShowingEventArgs : EventArgs
    {
        internal ToolTipShowingEventArgs(object model, string text)
        {
            _model = model;
            _text = text;
        }

        public object Model
        {
            get { return _model; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int AutoPopDelay
        {
            get { return _autoPopDelay; }
            set { _autoPopDelay = value; }
        }

        private object _model;
        private string _text;
        private int _autoPopDelay = 5000;
    }
}
