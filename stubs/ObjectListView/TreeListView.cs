// Stands in for ObjectListView's TreeListView, which no package registry here serves: an
// ObjectListView whose rows are a tree of models. Only the members that PerformanceWindow uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// A list whose rows are the roots and, under each expanded row, its children.
    /// </summary>
    public class TreeListView : ObjectListView
    {
        #region Delegates
        public delegate bool CanExpandGetterDelegate(object model);

        public delegate IEnumerable ChildrenGetterDelegate(object model);
        #endregion Delegates

        #region Constructor
        public TreeListView()
        {
            _treeModel = new Tree(this);
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// The top rows; setting them again keeps the expanded rows and the selection.
        /// </summary>
        public IEnumerable Roots
        {
            get { return _roots; }
            set
            {
                _roots = value;
                BuildList(true);
            }
        }

        public CanExpandGetterDelegate CanExpandGetter
        {
            get { return _canExpandGetter; }
            set { _canExpandGetter = value; }
        }

        public ChildrenGetterDelegate ChildrenGetter
        {
            get { return _childrenGetter; }
            set { _childrenGetter = value; }
        }

        /// <summary>
        /// The rows shown, with a branch for each.
        /// </summary>
        public Tree TreeModel
        {
            get { return _treeModel; }
        }
        #endregion Properties

        #region Public methods
        public bool IsExpanded(object model)
        {
            return _expanded.Contains(model);
        }

        public void ExpandAll()
        {
            if (_roots != null)
                ExpandBelow(_roots);
            BuildList(true);
        }

        public void CollapseAll()
        {
            _expanded.Clear();
            BuildList(true);
        }
        #endregion Public methods

        #region Protected methods
        /// <summary>
        /// Rows here are rebuilt as a plain list on each BuildList, whereas ObjectListView's own
        /// TreeListView derives from VirtualObjectListView and serves its rows virtually.
        /// </summary>
        protected override IList GetRowModels()
        {
            return _treeModel.Build(_roots);
        }

        /// <summary>
        /// Indents the first column by the row's depth, with a glyph on a row that can expand.
        /// </summary>
        protected override void DrawCell(Graphics g, int row, OLVColumn column, Rectangle bounds, Color foreColor)
        {
            if (column.Index == 0)
            {
                Branch branch = _treeModel.GetBranch(GetModel(row));
                Rectangle glyph = GlyphBounds(bounds, branch.Depth);
                if (branch.CanExpand)
                {
                    using (Pen pen = new Pen(foreColor))
                    {
                        g.DrawRectangle(pen, glyph);
                        g.DrawLine(pen, glyph.Left + 2, glyph.Top + glyph.Height / 2, glyph.Right - 2, glyph.Top + glyph.Height / 2);
                        if (!IsExpanded(branch.Model))
                            g.DrawLine(pen, glyph.Left + glyph.Width / 2, glyph.Top + 2, glyph.Left + glyph.Width / 2, glyph.Bottom - 2);
                    }
                }
                bounds = Rectangle.FromLTRB(glyph.Right + 4, bounds.Top, bounds.Right, bounds.Bottom);
            }
            base.DrawCell(g, row, column, bounds, foreColor);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null && e.Button == MouseButtons.Left)
            {
                Branch branch = _treeModel.GetBranch(GetModel(item.Index));
                Rectangle glyph = GlyphBounds(item.Bounds, branch.Depth);
                if (branch.CanExpand && e.X >= glyph.Left && e.X <= glyph.Right)
                    Toggle(branch.Model, !IsExpanded(branch.Model));
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Right expands the selected row and Left collapses it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            object model = GetSelectedObject();
            if (model != null && (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left))
            {
                Toggle(model, e.KeyCode == Keys.Right);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        #endregion Protected methods

        #region Private methods
        private bool CanExpand(object model)
        {
            return _canExpandGetter != null && _canExpandGetter(model);
        }

        private IEnumerable GetChildren(object model)
        {
            // Children are asked for anew on every rebuild in this stub, while ObjectListView's
            // Branch fetches a branch's children once and keeps them until the object is
            // refreshed.
            IEnumerable children = CanExpand(model) && _childrenGetter != null ? _childrenGetter(model) : null;
            return children ?? new object[0];
        }

        private void ExpandBelow(IEnumerable models)
        {
            foreach (object model in models)
            {
                if (CanExpand(model))
                {
                    _expanded.Add(model);
                    ExpandBelow(GetChildren(model));
                }
            }
        }

        private void Toggle(object model, bool expand)
        {
            if (expand == IsExpanded(model) || (expand && !CanExpand(model)))
                return;
            if (expand)
                _expanded.Add(model);
            else
                _expanded.Remove(model);
            BuildList(true);
        }

        private static Rectangle GlyphBounds(Rectangle row, int depth)
        {
            return new Rectangle(row.Left + 4 + depth * 16, row.Top + (row.Height - 9) / 2, 8, 8);
        }
        #endregion Private methods

        #region Nested classes
        /// <summary>
        /// One row of the tree: its model, its depth and whether it can expand.
        /// </summary>
        public class Branch
        {
            internal Branch(object model, int depth, bool canExpand)
            {
                _model = model;
                _depth = depth;
                _canExpand = canExpand;
            }

            internal object Model
            {
                get { return _model; }
            }

            public bool CanExpand
            {
                get { return _canExpand; }
            }

            public bool IsFirstBranch
            {
                get { return _isFirstBranch; }
                set { _isFirstBranch = value; }
            }

            internal int Depth
            {
                get { return _depth; }
            }

            private object _model;
            private int _depth;
            private bool _canExpand;
            private bool _isFirstBranch;
        }

        /// <summary>
        /// The rows shown, in their order, and a branch for each.
        /// </summary>
        public class Tree
        {
            internal Tree(TreeListView owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// The branch of a row shown, or null for an object that is not shown.
            /// </summary>
            public Branch GetBranch(object model)
            {
                Branch branch;
                return model != null && _branches.TryGetValue(model, out branch) ? branch : null;
            }

            public int GetObjectCount()
            {
                return _rows.Count;
            }

            public object GetNthObject(int n)
            {
                return _rows[n];
            }

            /// <summary>
            /// Lays out the roots and the children of each expanded row.
            /// </summary>
            internal IList Build(IEnumerable roots)
            {
                _rows = new ArrayList();
                _branches = new Dictionary<object, Branch>();
                if (roots != null)
                    Add(roots, 0);
                return _rows;
            }

            private void Add(IEnumerable models, int depth)
            {
                foreach (object model in models)
                {
                    if (_branches.ContainsKey(model))
                        continue;
                    Branch branch = new Branch(model, depth, _owner.CanExpand(model));
                    branch.IsFirstBranch = _rows.Count == 0;
                    _branches.Add(model, branch);
                    _rows.Add(model);
                    if (_owner.IsExpanded(model))
                        Add(_owner.GetChildren(model), depth + 1);
                }
            }

            private TreeListView _owner;
            private ArrayList _rows = new ArrayList();
            private Dictionary<object, Branch> _branches = new Dictionary<object, Branch>();
        }
        #endregion Nested classes

        #region Variables
        private IEnumerable _roots;
        private CanExpandGetterDelegate _canExpandGetter;
        private ChildrenGetterDelegate _childrenGetter;
        private Tree _treeModel;
        private HashSet<object> _expanded = new HashSet<object>();
        #endregion Variables
    }
}
