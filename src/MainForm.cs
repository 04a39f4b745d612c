/*
 * Shows performance statistics as a four-tier tree (desktops, workspaces, apps, analysis
 * techniques) and rebuilds it from a shared PerformanceData object on every timer tick. The
 * left-hand level list sets which ViewLevel the tick asks GetModel for and which tier becomes the
 * tree roots. A level change or a column toggle only raises _viewLevelChanged; the next tick
 * applies it through UpdateTreeListColumns, which clears the flag. The PipeServer is built over
 * the same PerformanceData instance the timer reads. A context menu on the tree toggles columns,
 * the always-on-top setting, and expand or collapse of all rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using PerformanceWindow.Properties;

namespace PerformanceWindow
{
    internal class MainForm : Form
    {
        private const uint ID_HELP = 151055;    // Monitor Help

        /// <summary>
        /// Called with 1 from InitializePipeServer at startup and with 0 from MainForm_FormClosed;
        /// the returned value is ignored in both places.
        /// </summary>
        [DllImport("orlib20.dll")]
        private static extern int NotifyPerformanceWindowRunning(int running);

        /// <summary>
        /// Called only from the F1 handler, always with ID_HELP and 0.
        /// </summary>
        [DllImport("PerformanceMonitor.dll")]
        private static extern void ClientDisplayHelpURL(uint nMapid, int nCmd);

        /// <summary>
        /// Wraps one ViewLevel so the level list can bind cLevel, whose AspectName is "Level", to a
        /// localized caption.
        /// </summary>
        private class DisplayLevel
        {
            private ViewLevel _level;

            internal DisplayLevel(ViewLevel level)
            {
                _level = level;
            }

            public String Level
            {
                get
                {
                    // Any level the switch does not list keeps its enum name as the caption.
                    string strLevel = _level.ToString();
                    switch(_level)
                    {
                        case ViewLevel.Charting:
                            strLevel = Resources.StrChartAnalysis;
                            break;
                        case ViewLevel.AnalysisTechnique:
                            strLevel = Resources.StrAnalysisTechnique;
                            break;
                        case ViewLevel.Desktop:
                            strLevel = Resources.StrColDesktop;
                            break;
                        case ViewLevel.Workspace:
                            strLevel = Resources.StrColWorkspace;
                            break;
                    }
                    return strLevel;
                }
            }
        }

        /// <summary>
        /// Shared data source: readDataTimer_Tick pulls a model from it, and the PipeServer is
        /// constructed over the same instance.
        /// </summary>
        private PerformanceData _data;
        private PipeServer _pipe;
        /// <summary>
        /// Decides both which model GetModel returns and which element type RefreshObjects casts
        /// the roots to, so the two must stay in step.
        /// </summary>
        private ViewLevel _viewLevel;
        /// <summary>
        /// Dirty flag consumed by UpdateTreeListColumns. InitializeLevels, a level selection and a
        /// column toggle set it, and only UpdateTreeListColumns clears it.
        /// </summary>
        private bool _viewLevelChanged;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer readDataTimer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private BrightIdeasSoftware.TreeListView treeView;
        private BrightIdeasSoftware.OLVColumn cName;
        private BrightIdeasSoftware.OLVColumn cAvgExecTime;
        private BrightIdeasSoftware.OLVColumn cMaxExecTime;
        private BrightIdeasSoftware.OLVColumn cTotalExecTime;
        private BrightIdeasSoftware.OLVColumn cAvgCalls;
        private BrightIdeasSoftware.OLVColumn cMaxCalls;
        private BrightIdeasSoftware.OLVColumn cTotalCalls;
        private BrightIdeasSoftware.OLVColumn cWorkspace;
        private BrightIdeasSoftware.OLVColumn cCharting;
        private BrightIdeasSoftware.OLVColumn cLoad;
        private BrightIdeasSoftware.OLVColumn cDesktop;
        private BrightIdeasSoftware.OLVColumn cPercent;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem columnsToolStripMenuItem;
        private BrightIdeasSoftware.ObjectListView ListViewLevels;
        private BrightIdeasSoftware.OLVColumn cLevel;
        private ToolStripMenuItem preferencesToolStripMenuItem;
        private ToolStripMenuItem alwaysOnTopToolStripMenuItem;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        private ToolStripMenuItem collapseAllToolStripMenuItem;


        #region Basic Form Operations
        public MainForm()
        {
            // Must run first, because every later step uses the controls it creates.
            InitializeComponent();

            InitializeLevels();

            InitializeTreeList();

            // Must come before UpdateTreeListColumns, which reads and hides the Columns submenu
            // items at indexes 0 and 1.
            InitializeTreeListStripMenu();

            // Does real work here only because InitializeLevels has already set _viewLevelChanged.
            UpdateTreeListColumns();

            InitializePipeServer();

            FormClosed += MainForm_FormClosed;
        }

        private void InitializeLevels()
        {
            List<DisplayLevel> list = new List<DisplayLevel>();

            // Desktop is the starting level, matching the row selected below.
            _viewLevel = ViewLevel.Desktop;
            // The row order must follow the ViewLevel numeric values, because a row index is cast
            // to ViewLevel in ListViewLevels_SelectedIndexChanged and a ViewLevel is cast back to
            // an index on the next line.
            list.Add(new DisplayLevel(ViewLevel.Desktop));
            list.Add(new DisplayLevel(ViewLevel.Workspace));
            list.Add(new DisplayLevel(ViewLevel.Charting));
            list.Add(new DisplayLevel(ViewLevel.AnalysisTechnique));
            ListViewLevels.SetObjects(list);

            ListViewLevels.SelectedIndex = (int)_viewLevel;
            // Forces the first UpdateTreeListColumns call to configure the columns for the
            // starting level.
            _viewLevelChanged = true;

            ListViewLevels.HighlightForegroundColor = Color.White;
            ListViewLevels.HighlightBackgroundColor = Color.FromArgb(0,0,128);
            ListViewLevels.UnfocusedHighlightForegroundColor = Color.White;
            ListViewLevels.UnfocusedHighlightBackgroundColor = Color.FromArgb(0, 0, 128);
            ListViewLevels.FullRowSelect = true;

        }

        private void InitializeTreeList()
        {
            // Expandability is decided by item type, not by whether a node has children. Analysis
            // technique items are always leaves.
            treeView.CanExpandGetter = x =>
            {
                return (   (x is DesktopPerformanceItem) || (x is WorkspacePerformanceItem) || (x is AppPerformanceItem));
            };
            treeView.ChildrenGetter = x =>
            {
                if ((x != null) && (x is DesktopPerformanceItem))
                    return (x as DesktopPerformanceItem).Workspaces;

                if ((x != null) && (x is WorkspacePerformanceItem))
                    return (x as WorkspacePerformanceItem).Apps;

                if ((x != null) && (x is AppPerformanceItem))
                    return (x as AppPerformanceItem).Ats;

                // Leaves and any unknown type report no children.
                return null;
            };

            cTotalExecTime.AspectToStringConverter = x =>
            {
                // The raw value is multiplied by 10 because a TimeSpan tick is 100 ns, so the
                // value is read as microseconds. For example, 1,234,567 becomes 12,345,670 ticks,
                // or 1.234567 s, and is shown as "0:0:1:234". The fields are not zero-padded.
                TimeSpan timeSpan = new TimeSpan((long)x * 10);
                return string.Format("{0}:{1}:{2}:{3}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
            };

            cPercent.ToolTipText = Resources.TooltipPercent;
            cAvgExecTime.ToolTipText = Resources.TooltipAvExTime;
            cMaxExecTime.ToolTipText = Resources.TooltipMaxExTime;
            cTotalExecTime.ToolTipText = Resources.TooltipTotExTime;
            cAvgCalls.ToolTipText = Resources.TooltipAvCalls;
            cMaxCalls.ToolTipText = Resources.TooltipMaxCalls;
            cTotalCalls.ToolTipText = Resources.TooltipTotCalls;

            treeView.HighlightForegroundColor = Color.White;
            treeView.HighlightBackgroundColor = Color.FromArgb(0,0,128);
        }

        void InitializePipeServer()
        {
            _data = new PerformanceData();
            // The pipe server receives the same PerformanceData object that the timer reads.
            _pipe = new PipeServer(_data);

            NotifyPerformanceWindowRunning(1);
        }

        private void treeView_HeaderToolTipShowing(object sender, BrightIdeasSoftware.ToolTipShowingEventArgs e)
        {
            // Keeps a header tooltip up for 30000 ms, long enough to read the column descriptions
            // set in InitializeTreeList.
            e.AutoPopDelay = 30000;
        }


        /// <summary>
        /// GetBranch returns null for a model the tree does not know yet, so such items are
        /// skipped. RefreshObjects calls this for every item below the root tier.
        /// </summary>
        private void RemoveIsFirst(object model)
        {
            BrightIdeasSoftware.TreeListView.Branch branch = treeView.TreeModel.GetBranch(model);
            if (branch != null)
                branch.IsFirstBranch = false;
        }

        /// <summary>
        /// Walks the model one tier per nesting level, starting at the tier that forms the roots
        /// for _viewLevel. If a foreach cast fails because an element has another type, the
        /// exception is swallowed and the remaining items stay unrefreshed.
        /// </summary>
        private void RefreshObjects(ArrayList model)
        {
            try
            {
                // A deeper root tier needs fewer nested loops. At Desktop level three tiers are
                // walked below each root, while at AnalysisTechnique level only the roots
                // themselves are refreshed.
                switch (_viewLevel)
                {
                    case ViewLevel.Desktop:
                        foreach (DesktopPerformanceItem performanceItem in model)
                        {
                            treeView.RefreshObject(performanceItem);
                            foreach (WorkspacePerformanceItem performanceItemWs in performanceItem.Workspaces)
                            {
                                RemoveIsFirst(performanceItemWs);
                                treeView.RefreshObject(performanceItemWs);

                                foreach (AppPerformanceItem performanceItemApp in performanceItemWs.Apps)
                                {
                                    RemoveIsFirst(performanceItemApp);
                                    treeView.RefreshObject(performanceItemApp);
                                    foreach (ATPerformanceItem performanceItemAT in performanceItemApp.Ats)
                                        RemoveIsFirst(performanceItemAT);
                                }
                            }
                        }
                        break;

                    case ViewLevel.Workspace:
                        foreach (WorkspacePerformanceItem performanceItemWs in model)
                        {
                            treeView.RefreshObject(performanceItemWs);

                            foreach (AppPerformanceItem performanceItemApp in performanceItemWs.Apps)
                            {
                                RemoveIsFirst(performanceItemApp);
                                treeView.RefreshObject(performanceItemApp);
                                foreach (ATPerformanceItem performanceItemAT in performanceItemApp.Ats)
                                    RemoveIsFirst(performanceItemAT);
                            }
                        }
                        break;

                    case ViewLevel.Charting:
                        foreach (AppPerformanceItem performanceItemApp in model)
                        {
                            treeView.RefreshObject(performanceItemApp);
                            foreach (ATPerformanceItem performanceItemAT in performanceItemApp.Ats)
                                RemoveIsFirst(performanceItemAT);
                        }
                        break;

                    case ViewLevel.AnalysisTechnique:
                        // Analysis technique items have no children, so each root is simply
                        // refreshed.
                        foreach (ATPerformanceItem performanceItemAT in model)
                        {
                            treeView.RefreshObject(performanceItemAT);
                        }
                        break;
                }
            }
            catch (Exception)
            { }
        }
        #endregion

        #region Main Form Timer
        /// <summary>
        /// Runs every 1000 ms, as set in InitializeComponent. Any exception is swallowed, so a
        /// failed tick leaves the tree as it was and the next tick tries again.
        /// </summary>
        private void readDataTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_data != null)
                {
                    ArrayList model = _data.GetModel(_viewLevel);
                    // A null model leaves the tree untouched for this tick.
                    if (model != null)
                    {
                        // BeginUpdate suspends painting while the roots are replaced; EndUpdate in
                        // the finally block resumes it.
                        treeView.BeginUpdate();
                        try
                        {
                            // The selection is captured before the roots are replaced and restored
                            // after BuildList, so the rebuild once a second does not drop the
                            // user's selected row.
                            object selectedObject = treeView.GetSelectedObject();

                            treeView.Roots = model;
                            // Returns at once unless _viewLevelChanged is set, so columns are
                            // rebuilt only after a level change or a column toggle.
                            UpdateTreeListColumns();
                            RefreshObjects(model);

                            // Passing true asks the list to keep its current state while it
                            // rebuilds.
                            treeView.BuildList(true);
                            treeView.SelectObject(selectedObject);
                        }
                        finally
                        {
                            // Also after a failed rebuild, so that the tree paints again.
                            treeView.EndUpdate();
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Handling the ListView
        private void ListViewLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared. That case is ignored, so the last
            // chosen level stays in force.
            if(ListViewLevels.SelectedIndex != -1)
            {
                _viewLevel = (ViewLevel)ListViewLevels.SelectedIndex;
                _viewLevelChanged = true;
            }
        }
        #endregion

        #region Handling the TreeList
        /// <summary>
        /// The nullable flag controls the column and its menu item separately. With true, both
        /// start visible and checked; with false, both are off; with null, the column starts hidden
        /// but the item is checked. That checked state is what UpdateTreeListColumns later reads
        /// through GetStripMenuItemState to show the column at deeper levels.
        /// </summary>
        private ToolStripMenuItem CreateMenuItemFromColumn(BrightIdeasSoftware.OLVColumn column, bool? bChecked)
        {
            column.IsVisible = bChecked.HasValue ? bChecked.Value : false;

            ToolStripMenuItem item = new ToolStripMenuItem(column.Text);
            item.Checked = bChecked.HasValue ? bChecked.Value : true;
            item.CheckOnClick = true;
            // The handler is attached after Checked is set, so the initial value does not trigger
            // columnsStripMenuItem_CheckedChanged.
            item.CheckedChanged += columnsStripMenuItem_CheckedChanged;
            item.Tag = column;
            return item;
        }
        private void InitializeTreeListStripMenu()
        {
            // Adding these items first gives cDesktop index 0 and cWorkspace index 1, the fixed
            // indexes that UpdateTreeListColumns passes to UpdateStripMenuItem and
            // GetStripMenuItemState.
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cDesktop, null));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cWorkspace, null));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cPercent, true));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cAvgExecTime, true));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cMaxExecTime, true));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cTotalExecTime, true));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cAvgCalls, true));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cMaxCalls, true));
            columnsToolStripMenuItem.DropDownItems.Add(CreateMenuItemFromColumn(cTotalCalls, true));
        }
        /// <summary>
        /// Hides or shows a menu item without changing its checked state, so the user's choice is
        /// kept for when the item reappears at another level.
        /// </summary>
        void UpdateStripMenuItem(int index, bool bVisible)
        {
            ToolStripMenuItem item = columnsToolStripMenuItem.DropDownItems[index] as ToolStripMenuItem;
            if(item != null)
            {
                item.Visible = bVisible;
            }
        }
        /// <summary>
        /// Falls back to true when the entry at index is not a ToolStripMenuItem.
        /// </summary>
        bool GetStripMenuItemState(int index)
        {
            ToolStripMenuItem item = columnsToolStripMenuItem.DropDownItems[index] as ToolStripMenuItem;
            if(item != null)
            {
                return item.Checked;
            }
            return true;
        }
        /// <summary>
        /// Only the column's IsVisible changes here. Because the flag is set, the next timer tick
        /// rebuilds the columns and renumbers their display order.
        /// </summary>
        private void columnsStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if(item.Tag != null)
            {
                (item.Tag as BrightIdeasSoftware.OLVColumn).IsVisible = item.Checked;
                _viewLevelChanged = true;
            }
        }
        /// <summary>
        /// The designer starts both TopMost and this item's check as true, so the two stay in
        /// agreement.
        /// </summary>
        private void alwaysOnTopToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if(item != null)
                TopMost = item.Checked;
        }
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView.ExpandAll();
        }
        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            treeView.CollapseAll();
        }
        /// <summary>
        /// Runs when the context menu opens and counts only the rows the tree model currently
        /// lists, so children inside collapsed nodes are not counted. For example, with two roots
        /// where one is expanded and shows three collapsed expandable children, nExpanded is 1 and
        /// nCanExpand is 5, so Expand All is enabled.
        /// </summary>
        void OnContextMenu(object sender, EventArgs e)
        {
            int nExpanded = 0;
            int nCanExpand = 0;
            for(int j=0; j<treeView.TreeModel.GetObjectCount(); j++)
            {
                object model = treeView.TreeModel.GetNthObject(j);
                if (treeView.IsExpanded(model))
                {
                    nExpanded += 1;
                }
                if(treeView.TreeModel.GetBranch(model).CanExpand)
                {
                    nCanExpand += 1;
                }
            }
            expandAllToolStripMenuItem.Enabled = !(nExpanded == nCanExpand);
            collapseAllToolStripMenuItem.Enabled = nExpanded > 0;
        }
        #endregion

        #region Other Tree List stuff
        /// <summary>
        /// At each level, the name column takes that tier's caption, and ancestor columns become
        /// available only below their own tier. Their visibility follows the Columns menu checks,
        /// and their menu items are hidden where they do not apply. cCharting has no menu item and
        /// is shown only at AnalysisTechnique level.
        /// </summary>
        private void UpdateTreeListColumns()
        {
            if (_viewLevelChanged)
            {
                switch (_viewLevel)
                {
                    case ViewLevel.Desktop:
                        cName.Text = Resources.StrColDesktop;
                        cDesktop.IsVisible = false;
                        cWorkspace.IsVisible = false;
                        cCharting.IsVisible = false;
                        UpdateStripMenuItem(0, false);
                        UpdateStripMenuItem(1, false);
                        break;

                    case ViewLevel.Workspace:
                        cName.Text = Resources.StrColWorkspace;
                        cDesktop.IsVisible = GetStripMenuItemState(0);
                        cWorkspace.IsVisible = false;
                        cCharting.IsVisible = false;
                        UpdateStripMenuItem(0, true);
                        UpdateStripMenuItem(1, false);
                        break;

                    case ViewLevel.Charting:
                        cName.Text = Resources.StrColChart;
                        cDesktop.IsVisible = GetStripMenuItemState(0);
                        cWorkspace.IsVisible = GetStripMenuItemState(1);
                        cCharting.IsVisible = false;
                        UpdateStripMenuItem(0, true);
                        UpdateStripMenuItem(1, true);
                        break;

                    case ViewLevel.AnalysisTechnique:
                        cName.Text = Resources.StrAnalysisTechnique;
                        cDesktop.IsVisible = GetStripMenuItemState(0);
                        cWorkspace.IsVisible = GetStripMenuItemState(1);
                        cCharting.IsVisible = true;
                        UpdateStripMenuItem(0, true);
                        UpdateStripMenuItem(1, true);
                        break;
                }
                // The display order is assigned after RebuildColumns, so it numbers only the
                // columns now present in the view.
                treeView.RebuildColumns();
                // Visible columns get consecutive positions in a fixed order. For example, at
                // Charting level with Desktop checked, Workspace unchecked, cLoad hidden and all
                // statistics shown, cName gets 0, cDesktop 1, cPercent 2 and so on up to
                // cTotalCalls at 8.
                int index = 0;
                cName.DisplayIndex = index++;
                if(cDesktop.IsVisible)
                    cDesktop.DisplayIndex = index++;
                if (cWorkspace.IsVisible)
                    cWorkspace.DisplayIndex = index++;
                if (cCharting.IsVisible)
                    cCharting.DisplayIndex = index++;
                if (cLoad.IsVisible)
                    cLoad.DisplayIndex = index++;
                if (cPercent.IsVisible)
                    cPercent.DisplayIndex = index++;
                if (cAvgExecTime.IsVisible)
                    cAvgExecTime.DisplayIndex = index++;
                if (cMaxExecTime.IsVisible)
                    cMaxExecTime.DisplayIndex = index++;
                if (cTotalExecTime.IsVisible)
                    cTotalExecTime.DisplayIndex = index++;
                if (cAvgCalls.IsVisible)
                    cAvgCalls.DisplayIndex = index++;
                if (cMaxCalls.IsVisible)
                    cMaxCalls.DisplayIndex = index++;
                // No increment here because nothing follows it.
                if (cTotalCalls.IsVisible)
                    cTotalCalls.DisplayIndex = index;
                _viewLevelChanged = false;
            }


        }

        /// <summary>
        /// Shades rows by tier, lighter for each tier down. Desktop rows also get white text, and
        /// analysis technique rows keep the list's default colours.
        /// </summary>
        private void treeView_FormatRow(object sender, BrightIdeasSoftware.FormatRowEventArgs e)
        {
            if (e.Model is DesktopPerformanceItem)
            {
                e.Item.BackColor = Color.FromArgb(40, 40, 40);
                e.Item.ForeColor = Color.White;
            }
            else if (e.Model is WorkspacePerformanceItem)
            {
                e.Item.BackColor = Color.FromArgb(80, 80, 80);
            }
            else if (e.Model is AppPerformanceItem)
            {
                e.Item.BackColor = Color.FromArgb(120, 120, 120);
            }
        }

        private void treeView_CellToolTipShowing(object sender, BrightIdeasSoftware.ToolTipShowingEventArgs e)
        {
            if (e.Model is ATPerformanceItem)
            {
                ATPerformanceItem atItem = e.Model as ATPerformanceItem;
                // The cell tooltip is replaced only when the strategy name string is non-empty;
                // otherwise the default tooltip stays.
                if (atItem.StrategyNames.Length > 0)
                    e.Text = atItem.StrategyNames;
            }
        }
        #endregion

        #region Other Form callbacks
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so the form receives F1 even while a child
            // control has focus.
            if (e.KeyCode == Keys.F1)
            {   // Display the Monitor Help file
                ClientDisplayHelpURL(ID_HELP, 0);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Both RightToLeft and RightToLeftLayout are set, since a form mirrors its layout only
            // when both are on.
            if(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
            {
                RightToLeftLayout = true;
                RightToLeft = RightToLeft.Yes;
            }

            // One header style object is shared by both lists, so changing it restyles both
            // headers.
            BrightIdeasSoftware.HeaderFormatStyle grey = new BrightIdeasSoftware.HeaderFormatStyle();
            grey.SetBackColor(Color.FromArgb(30,30,30));
            grey.SetForeColor(Color.White);
            ListViewLevels.HeaderFormatStyle = grey;
            treeView.HeaderFormatStyle = grey;

        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Tells the native side the window is gone, pairing the 1 sent at startup.
            NotifyPerformanceWindowRunning(0);
        }
        #endregion



        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The timer is enabled here with a 1000 ms interval, cLoad is registered
        /// in AllColumns but not added to Columns and starts hidden, the tree runs in VirtualMode,
        /// and the form starts TopMost.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.readDataTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.ListViewLevels = new BrightIdeasSoftware.ObjectListView();
            this.cLevel = new BrightIdeasSoftware.OLVColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.treeView = new BrightIdeasSoftware.TreeListView();
            this.cName = new BrightIdeasSoftware.OLVColumn();
            this.cDesktop = new BrightIdeasSoftware.OLVColumn();
            this.cWorkspace = new BrightIdeasSoftware.OLVColumn();
            this.cCharting = new BrightIdeasSoftware.OLVColumn();
            this.cPercent = new BrightIdeasSoftware.OLVColumn();
            this.cLoad = new BrightIdeasSoftware.OLVColumn();
            this.cAvgExecTime = new BrightIdeasSoftware.OLVColumn();
            this.cMaxExecTime = new BrightIdeasSoftware.OLVColumn();
            this.cTotalExecTime = new BrightIdeasSoftware.OLVColumn();
            this.cAvgCalls = new BrightIdeasSoftware.OLVColumn();
            this.cMaxCalls = new BrightIdeasSoftware.OLVColumn();
            this.cTotalCalls = new BrightIdeasSoftware.OLVColumn();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.columnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alwaysOnTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ListViewLevels)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // readDataTimer
            // 
            this.readDataTimer.Enabled = true;
            this.readDataTimer.Interval = 1000;
            this.readDataTimer.Tick += new System.EventHandler(this.readDataTimer_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ListViewLevels);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(112, 419);
            this.panel1.TabIndex = 4;
            // 
            // ListViewLevels
            // 
            this.ListViewLevels.AlternateRowBackColor = System.Drawing.Color.White;
            this.ListViewLevels.AllColumns.Add(this.cLevel);
            this.ListViewLevels.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55)))));
            this.ListViewLevels.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cLevel});
            this.ListViewLevels.Dock = System.Windows.Forms.DockStyle.Left;
            this.ListViewLevels.ForeColor = System.Drawing.SystemColors.Window;
            this.ListViewLevels.Location = new System.Drawing.Point(0, 0);
            this.ListViewLevels.Margin = new System.Windows.Forms.Padding(0);
            this.ListViewLevels.MultiSelect = false;
            this.ListViewLevels.Name = "ListViewLevels";
            this.ListViewLevels.HighlightBackgroundColor = System.Drawing.SystemColors.Window;
            this.ListViewLevels.HighlightForegroundColor = System.Drawing.SystemColors.WindowText;
            this.ListViewLevels.OwnerDraw = true;
            this.ListViewLevels.Scrollable = false;
            this.ListViewLevels.Size = new System.Drawing.Size(195, 419);
            this.ListViewLevels.SortGroupItemsByPrimaryColumn = false;
            this.ListViewLevels.TabIndex = 0;
            this.ListViewLevels.UseCompatibleStateImageBehavior = false;
            this.ListViewLevels.View = System.Windows.Forms.View.Details;
            this.ListViewLevels.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.ListViewLevels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ListViewLevels.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListViewLevels.HeaderUsesThemes = false;
            this.ListViewLevels.HideSelection = false;
            this.ListViewLevels.ShowGroups = false;
            this.ListViewLevels.ShowSortIndicators = false;
            this.ListViewLevels.SelectedIndexChanged += ListViewLevels_SelectedIndexChanged;
            // 
            // cLevel
            // 
            this.cLevel.AspectName = "Level";
            this.cLevel.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cLevel.IsEditable = false;
            this.cLevel.MaximumWidth = 115;
            this.cLevel.MinimumWidth = 105;
            this.cLevel.Text = Resources.StrColView;
            this.cLevel.Width = 112; 
            this.cLevel.WordWrap = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeView);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(112, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(750, 419);
            this.panel2.TabIndex = 4;
            // 
            // treeView
            // 
            this.treeView.AlternateRowBackColor = System.Drawing.Color.FromArgb(192,192,255);
            this.treeView.AllColumns.Add(this.cName);
            this.treeView.AllColumns.Add(this.cDesktop);
            this.treeView.AllColumns.Add(this.cWorkspace);
            this.treeView.AllColumns.Add(this.cCharting);
            this.treeView.AllColumns.Add(this.cPercent);
            this.treeView.AllColumns.Add(this.cLoad);
            this.treeView.AllColumns.Add(this.cAvgExecTime);
            this.treeView.AllColumns.Add(this.cMaxExecTime);
            this.treeView.AllColumns.Add(this.cTotalExecTime);
            this.treeView.AllColumns.Add(this.cAvgCalls);
            this.treeView.AllColumns.Add(this.cMaxCalls);
            this.treeView.AllColumns.Add(this.cTotalCalls);
            this.treeView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55)))));
            this.treeView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cName,
            this.cDesktop,
            this.cWorkspace,
            this.cCharting,
            this.cPercent,
            this.cAvgExecTime,
            this.cMaxExecTime,
            this.cTotalExecTime,
            this.cAvgCalls,
            this.cMaxCalls,
            this.cTotalCalls});
            this.treeView.ContextMenuStrip = contextMenu;
            this.treeView.CopySelectionOnControlC = false;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.ForeColor = System.Drawing.SystemColors.Window;
            this.treeView.FullRowSelect = true;
            this.treeView.HeaderUsesThemes = false;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.OwnerDraw = true;
            this.treeView.SelectColumnsMenuStaysOpen = false;
            this.treeView.SelectColumnsOnRightClick = false;
            this.treeView.ShowGroups = false;
            this.treeView.Size = new System.Drawing.Size(750, 419);
            this.treeView.TabIndex = 4;
            this.treeView.UseCompatibleStateImageBehavior = false;
            this.treeView.View = System.Windows.Forms.View.Details;
            this.treeView.VirtualMode = true;
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.CellToolTipShowing += treeView_CellToolTipShowing;
            this.treeView.FormatRow += treeView_FormatRow;
            this.treeView.HeaderToolTipShowing += treeView_HeaderToolTipShowing;
            // 
            // cName
            // 
            this.cName.AspectName = "Name";
            this.cName.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cName.IsEditable = false;
            this.cName.Text = Resources.StrColName;
            this.cName.Width = 120;
            // 
            // cDesktop
            // 
            this.cDesktop.AspectName = "Desktop";
            this.cDesktop.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cDesktop.IsEditable = false;
            this.cDesktop.Text = Resources.StrColDesktop;
            this.cDesktop.Width = 100;
            // 
            // cWorkspace
            // 
            this.cWorkspace.AspectName = "Workspace";
            this.cWorkspace.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cWorkspace.IsEditable = false;
            this.cWorkspace.Text = Resources.StrColWorkspace;
            this.cWorkspace.Width = 100;
            // 
            // cCharting
            // 
            this.cCharting.AspectName = "App";
            this.cCharting.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cCharting.IsEditable = false;
            this.cCharting.Text = Resources.StrColChart;
            this.cCharting.Width = 100;
            // 
            // cPercent
            // 
            this.cPercent.AspectName = "Percent";
            this.cPercent.AspectToStringFormat = "{0:P}";
            this.cPercent.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cPercent.IsEditable = false;
            this.cPercent.Text = Resources.StrColCalcDistribution;
            this.cPercent.Width = 100;
            // 
            // cLoad
            // 
            this.cLoad.AspectName = "Load";
            this.cLoad.AspectToStringFormat = "{0:P}";
            this.cLoad.DisplayIndex = 5;
            this.cLoad.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cLoad.IsEditable = false;
            this.cLoad.IsVisible = false;
            this.cLoad.Text = Resources.StrColLoad;
            // 
            // cAvgExecTime
            // 
            this.cAvgExecTime.AspectName = "AvgExecTime";
            this.cAvgExecTime.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cAvgExecTime.IsEditable = false;
            this.cAvgExecTime.Text = Resources.StrColAvgTime;
            this.cAvgExecTime.Width = 100;
            // 
            // cMaxExecTime
            // 
            this.cMaxExecTime.AspectName = "MaxExecTime";
            this.cMaxExecTime.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cMaxExecTime.IsEditable = false;
            this.cMaxExecTime.Text = Resources.StrColMaxTime;
            this.cMaxExecTime.Width = 100;
            // 
            // cTotalExecTime
            // 
            this.cTotalExecTime.AspectName = "TotalExecTime";
            this.cTotalExecTime.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cTotalExecTime.IsEditable = false;
            this.cTotalExecTime.Text = Resources.StrColTotalTime;
            this.cTotalExecTime.Width = 100;
            // 
            // cAvgCalls
            // 
            this.cAvgCalls.AspectName = "AvgCalls";
            this.cAvgCalls.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cAvgCalls.IsEditable = false;
            this.cAvgCalls.Text = Resources.StrColAvgCalls;
            this.cAvgCalls.Width = 70;
            // 
            // cMaxCalls
            // 
            this.cMaxCalls.AspectName = "MaxCalls";
            this.cMaxCalls.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cMaxCalls.IsEditable = false;
            this.cMaxCalls.Text = Resources.StrColMaxCalls;
            this.cMaxCalls.Width = 70;
            // 
            // cTotalCalls
            // 
            this.cTotalCalls.AspectName = "TotalCalls";
            this.cTotalCalls.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.cTotalCalls.IsEditable = false;
            this.cTotalCalls.Text = Resources.StrColTotalCalls;
            this.cTotalCalls.Width = 70;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnsToolStripMenuItem,
            this.preferencesToolStripMenuItem,
            this.expandAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(137, 92);
            this.contextMenu.Opened += OnContextMenu;
            // 
            // columnsToolStripMenuItem
            // 
            this.columnsToolStripMenuItem.Name = "columnsToolStripMenuItem";
            this.columnsToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.columnsToolStripMenuItem.Text = Resources.StrMenuColumns;
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alwaysOnTopToolStripMenuItem});
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.preferencesToolStripMenuItem.Text = Resources.StrMenuPreferences;
            // 
            // alwaysOnTopToolStripMenuItem
            // 
            this.alwaysOnTopToolStripMenuItem.Checked = true;
            this.alwaysOnTopToolStripMenuItem.CheckOnClick = true;
            this.alwaysOnTopToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.alwaysOnTopToolStripMenuItem.Name = "alwaysOnTopToolStripMenuItem";
            this.alwaysOnTopToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.alwaysOnTopToolStripMenuItem.Text = Resources.StrMenuAlwaysOnTop;
            this.alwaysOnTopToolStripMenuItem.CheckedChanged += alwaysOnTopToolStripMenuItem_CheckedChanged;
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.expandAllToolStripMenuItem.Text = Resources.StrMenuExpandAll;
            this.expandAllToolStripMenuItem.Click += expandAllToolStripMenuItem_Click;
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.collapseAllToolStripMenuItem.Text = Resources.StrMenuCollapseAll;
            this.collapseAllToolStripMenuItem.Click += collapseAllToolStripMenuItem_Click;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(862, 419);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuadaRo EasyLanguage Utilization Monitor";
            this.TopMost = true;
            this.Load += MainForm_Load;
            this.KeyDown += this.MainForm_KeyDown;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ListViewLevels)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
