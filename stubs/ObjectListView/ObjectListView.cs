// Stands in for ObjectListView's ObjectListView, which no package registry here serves: a
// ListView that shows one row a model object and draws its rows and headers itself. Only the
// members that PerformanceWindow uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// A list that shows one row for each model object, one OLVColumn for each of its aspects.
    /// </summary>
    public class ObjectListView : ListView, ISupportInitialize
    {
        #region Constructor
        public ObjectListView()
        {
            _toolTip = new ToolTip();
            // Mono's ListView draws its headers in a child control of its own, which gets the
            // header's mouse events; .NET has no such field and leaves header to null.
            Control header = MonoField("header_control") as Control;
            if (header != null)
            {
                header.MouseMove += (sender, e) => OnHeaderHover(header, e.Location);
                header.MouseLeave += (sender, e) => ShowToolTip(null, null, null, Point.Empty);
            }
        }
        #endregion Constructor

        #region Events
        /// <summary>
        /// Raised for each row when it is built or refreshed, to set its colours.
        /// </summary>
        public event EventHandler<FormatRowEventArgs> FormatRow;

        /// <summary>
        /// Raised when the mouse stops over a cell; the tooltip shows Text where it is set.
        /// </summary>
        public event EventHandler<ToolTipShowingEventArgs> CellToolTipShowing;

        /// <summary>
        /// Raised when the mouse stops over a header; the tooltip shows the column's ToolTipText.
        /// </summary>
        public event EventHandler<ToolTipShowingEventArgs> HeaderToolTipShowing;
        #endregion Events

        #region Properties
        /// <summary>
        /// Every column, shown or not; RebuildColumns shows the visible ones.
        /// </summary>
        public List<OLVColumn> AllColumns
        {
            get { return _allColumns; }
        }

        /// <summary>
        /// The index of the selected row, or -1; setting it selects that row.
        /// </summary>
        public int SelectedIndex
        {
            get { return SelectedIndices.Count > 0 ? SelectedIndices[0] : -1; }
            set
            {
                SelectedIndices.Clear();
                if (value >= 0 && value < _models.Count)
                    Items[value].Selected = true;
            }
        }

        public Color HighlightForegroundColor
        {
            get { return _highlightForegroundColor; }
            set { _highlightForegroundColor = value; }
        }

        public Color HighlightBackgroundColor
        {
            get { return _highlightBackgroundColor; }
            set { _highlightBackgroundColor = value; }
        }

        public Color UnfocusedHighlightForegroundColor
        {
            get { return _unfocusedHighlightForegroundColor; }
            set { _unfocusedHighlightForegroundColor = value; }
        }

        public Color UnfocusedHighlightBackgroundColor
        {
            get { return _unfocusedHighlightBackgroundColor; }
            set { _unfocusedHighlightBackgroundColor = value; }
        }

        /// <summary>
        /// The colours of the headers; null draws them the ListView's way.
        /// </summary>
        public HeaderFormatStyle HeaderFormatStyle
        {
            get { return _headerFormatStyle; }
            set
            {
                _headerFormatStyle = value;
                Invalidate(true);
            }
        }

        public Color AlternateRowBackColor
        {
            get { return _alternateRowBackColor; }
            set { _alternateRowBackColor = value; }
        }

        public bool HeaderUsesThemes
        {
            get { return _headerUsesThemes; }
            set { _headerUsesThemes = value; }
        }

        public bool SortGroupItemsByPrimaryColumn
        {
            get { return _sortGroupItemsByPrimaryColumn; }
            set { _sortGroupItemsByPrimaryColumn = value; }
        }

        public bool ShowSortIndicators
        {
            get { return _showSortIndicators; }
            set { _showSortIndicators = value; }
        }

        public bool CopySelectionOnControlC
        {
            get { return _copySelectionOnControlC; }
            set { _copySelectionOnControlC = value; }
        }

        public bool SelectColumnsMenuStaysOpen
        {
            get { return _selectColumnsMenuStaysOpen; }
            set { _selectColumnsMenuStaysOpen = value; }
        }

        public bool SelectColumnsOnRightClick
        {
            get { return _selectColumnsOnRightClick; }
            set { _selectColumnsOnRightClick = value; }
        }
        #endregion Properties

        #region Public methods
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Shows these objects, one row each.
        /// </summary>
        public void SetObjects(IEnumerable objects)
        {
            _objects = objects;
            BuildList(false);
        }

        /// <summary>
        /// Makes the visible columns of AllColumns, in their order, the list's columns.
        /// </summary>
        public void RebuildColumns()
        {
            // Mono's ListView keeps its horizontal scroll when the columns get narrower than the
            // view, and hides the scroll bar that could bring them back: start from the left.
            ScrollBar horizontal = MonoField("h_scroll") as ScrollBar;
            if (horizontal != null)
                horizontal.Value = horizontal.Minimum;
            Columns.Clear();
            foreach (OLVColumn column in _allColumns)
            {
                if (column.IsVisible)
                    Columns.Add(column);
            }
            BuildList(true);
        }

        /// <summary>
        /// Builds the rows anew from the objects; shouldPreserveState keeps the selection.
        /// </summary>
        public void BuildList(bool shouldPreserveState)
        {
            object selected = shouldPreserveState ? GetSelectedObject() : null;
            _models = GetRowModels();
            _items = new List<ListViewItem>();
            foreach (object model in _models)
                _items.Add(FillItem(new ListViewItem(), model));
            if (VirtualMode)
            {
                SelectedIndices.Clear();
                VirtualListSize = _items.Count;
            }
            else
            {
                Items.Clear();
                Items.AddRange(_items.ToArray());
            }
            if (shouldPreserveState && selected != null)
                SelectObject(selected);
            Invalidate(true);
        }

        /// <summary>
        /// Reads the model's values into its row again.
        /// </summary>
        public void RefreshObject(object model)
        {
            int index = _models.IndexOf(model);
            if (index >= 0)
            {
                FillItem(_items[index], model);
                Invalidate(true);
            }
        }

        /// <summary>
        /// The model of the selected row, or null.
        /// </summary>
        public object GetSelectedObject()
        {
            int index = SelectedIndex;
            return index >= 0 && index < _models.Count ? _models[index] : null;
        }

        /// <summary>
        /// Selects the row of the model; null, or a model not shown, selects none.
        /// </summary>
        public void SelectObject(object model)
        {
            int index = model == null ? -1 : _models.IndexOf(model);
            if (index != SelectedIndex)
                SelectedIndex = index;
        }
        #endregion Public methods

        #region Protected methods
        /// <summary>
        /// The models of the rows, in their order.
        /// </summary>
        protected virtual IList GetRowModels()
        {
            ArrayList models = new ArrayList();
            if (_objects != null)
            {
                foreach (object model in _objects)
                    models.Add(model);
            }
            return models;
        }

        /// <summary>
        /// The model of the row at the index.
        /// </summary>
        protected object GetModel(int index)
        {
            return _models[index];
        }

        /// <summary>
        /// Draws the cell's text; TreeListView indents its first column.
        /// </summary>
        protected virtual void DrawCell(Graphics g, int row, OLVColumn column, Rectangle bounds, Color foreColor)
        {
            TextRenderer.DrawText(g, _items[row].SubItems[column.Index].Text, Font, bounds, foreColor,
                TextFlags(column.TextAlign) | TextFormatFlags.SingleLine);
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            e.Item = _items[e.ItemIndex];
            base.OnRetrieveVirtualItem(e);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            OLVColumn column = e.Header as OLVColumn;
            if (_headerFormatStyle == null || column == null)
            {
                e.DrawDefault = true;
                return;
            }
            using (Brush back = new SolidBrush(_headerFormatStyle.BackColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, column.Text, Font, e.Bounds, _headerFormatStyle.ForeColor,
                TextFlags(column.HeaderTextAlign) | (column.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine));
        }

        /// <summary>
        /// Draws the whole row: the selected one in the highlight colours, the others in the
        /// colours FormatRow gave its item.
        /// </summary>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (View != View.Details || e.ItemIndex < 0 || e.ItemIndex >= _items.Count)
            {
                e.DrawDefault = true;
                return;
            }
            ListViewItem item = _items[e.ItemIndex];
            bool selected = SelectedIndices.Contains(e.ItemIndex);
            Color backColor = !selected ? item.BackColor : ContainsFocus ? _highlightBackgroundColor : _unfocusedHighlightBackgroundColor;
            Color foreColor = !selected ? item.ForeColor : ContainsFocus ? _highlightForegroundColor : _unfocusedHighlightForegroundColor;
            using (Brush back = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            foreach (KeyValuePair<OLVColumn, Rectangle> cell in GetCells(e.Bounds))
                DrawCell(e.Graphics, e.ItemIndex, cell.Key, cell.Value, foreColor);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // OnDrawItem has drawn the whole row.
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            OLVColumn column = Columns[e.ColumnIndex] as OLVColumn;
            if (column != null && column.BoundedWidth(column.Width) != column.Width)
                column.Width = column.BoundedWidth(column.Width);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item == null)
            {
                ShowToolTip(null, null, null, Point.Empty);
                return;
            }
            foreach (KeyValuePair<OLVColumn, Rectangle> cell in GetCells(item.Bounds))
            {
                if (cell.Value.Contains(e.Location))
                {
                    object model = _models[item.Index];
                    ShowToolTip(item.Index + ":" + cell.Key.Index, CellToolTipShowing,
                        new ToolTipShowingEventArgs(model, null), e.Location);
                    return;
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ShowToolTip(null, null, null, Point.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
        #endregion Protected methods

        #region Private methods
        /// <summary>
        /// A field of Mono's ListView, or null where ListView has no such field, as on .NET.
        /// </summary>
        private object MonoField(string name)
        {
            FieldInfo field = typeof(ListView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            return field == null ? null : field.GetValue(this);
        }

        /// <summary>
        /// Sets the item's texts from the model, and raises FormatRow for its colours.
        /// </summary>
        private ListViewItem FillItem(ListViewItem item, object model)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                string text = ((OLVColumn)Columns[i]).GetStringValue(model);
                if (i < item.SubItems.Count)
                    item.SubItems[i].Text = text;
                else
                    item.SubItems.Add(text);
            }
            item.BackColor = BackColor;
            item.ForeColor = ForeColor;
            if (FormatRow != null)
                FormatRow(this, new FormatRowEventArgs(model, item));
            return item;
        }

        /// <summary>
        /// The columns in their display order, each with its cell's bounds in the row.
        /// </summary>
        private List<KeyValuePair<OLVColumn, Rectangle>> GetCells(Rectangle row)
        {
            List<OLVColumn> columns = new List<OLVColumn>();
            foreach (OLVColumn column in Columns)
                columns.Add(column);
            columns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
            List<KeyValuePair<OLVColumn, Rectangle>> cells = new List<KeyValuePair<OLVColumn, Rectangle>>();
            int x = row.Left;
            foreach (OLVColumn column in columns)
            {
                cells.Add(new KeyValuePair<OLVColumn, Rectangle>(column, new Rectangle(x, row.Top, column.Width, row.Height)));
                x += column.Width;
            }
            return cells;
        }

        /// <summary>
        /// Shows the header's tooltip for the column under the mouse.
        /// </summary>
        private void OnHeaderHover(Control header, Point location)
        {
            Rectangle row = new Rectangle(0, 0, 0, header.Height);
            if (_items.Count > 0)
                row.X = _items[0].Bounds.Left;
            foreach (KeyValuePair<OLVColumn, Rectangle> cell in GetCells(row))
            {
                if (cell.Value.Left <= location.X && location.X < cell.Value.Right)
                {
                    ShowToolTip("header:" + cell.Key.Index, HeaderToolTipShowing,
                        new ToolTipShowingEventArgs(null, cell.Key.ToolTipText), location);
                    return;
                }
            }
            ShowToolTip(null, null, null, Point.Empty);
        }

        /// <summary>
        /// Raises the event for a new place under the mouse, and shows its text for its
        /// AutoPopDelay; a null place hides the tooltip.
        /// </summary>
        private void ShowToolTip(string place, EventHandler<ToolTipShowingEventArgs> handler, ToolTipShowingEventArgs args, Point location)
        {
            if (place == _toolTipPlace)
                return;
            _toolTipPlace = place;
            _toolTip.Hide(this);
            if (place == null)
                return;
            if (handler != null)
                handler(this, args);
            if (!string.IsNullOrEmpty(args.Text))
            {
                _toolTip.AutoPopDelay = args.AutoPopDelay;
                _toolTip.Show(args.Text, this, location.X + 12, location.Y + 20, args.AutoPopDelay);
            }
        }

        private static TextFormatFlags TextFlags(HorizontalAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            if (alignment == HorizontalAlignment.Center)
                return flags | TextFormatFlags.HorizontalCenter;
            return alignment == HorizontalAlignment.Right ? flags | TextFormatFlags.Right : flags;
        }
        #endregion Private methods

        #region Variables
        private List<OLVColumn> _allColumns = new List<OLVColumn>();
        private IEnumerable _objects;
        private IList _models = new ArrayList();
        private List<ListViewItem> _items = new List<ListViewItem>();
        private ToolTip _toolTip;
        private string _toolTipPlace;
        private HeaderFormatStyle _headerFormatStyle;
        private Color _highlightForegroundColor = SystemColors.HighlightText;
        private Color _highlightBackgroundColor = SystemColors.Highlight;
        private Color _unfocusedHighlightForegroundColor = SystemColors.ControlText;
        private Color _unfocusedHighlightBackgroundColor = SystemColors.Control;
        private Color _alternateRowBackColor = Color.Empty;
        private bool _headerUsesThemes;
        private bool _sortGroupItemsByPrimaryColumn;
        private bool _showSortIndicators;
        private bool _copySelectionOnControlC;
        private bool _selectColumnsMenuStaysOpen;
        private bool _selectColumnsOnRightClick;
        #endregion Variables
    }
}
