/*
 * Forms one node of a tree of performance figures. CalculatePerformanceValues works bottom-up: it
 * clears this node's figures, recomputes each child and adds the child's values to this node.
 * UpdatePercent then walks down the tree and sets each descendant's share of a given total load.
 * Subclasses add children through the protected _childs list and can override the virtual figure
 * getters.
 */
using System.Collections.Generic;

namespace PerformanceWindow
{
    public class PerformanceItem
    {
        #region Constructor
        /// <summary>
        /// A new node starts with every figure at zero and an empty child list.
        /// </summary>
        public PerformanceItem(string name)
        {
            _name = name;
            _minExecTime = 0;
            _maxExecTime = 0;
            _minCalls = 0;
            _maxCalls = 0;
            _totalExecTime = 0;
            _totalCalls = 0;
            _avgExecTime = 0;
            _avgCalls = 0;
            _load = 0;
            _percent = 0;
            _childs = new List<PerformanceItem>();
        }

        #endregion Constructor

        #region virtual methods
        /// <summary>
        /// Every figure, including the min, max and average figures, is the sum over the children,
        /// not a minimum or a mean. For example, children with MaxExecTime 5 and 7 give this node
        /// 12. A node without children ends up with all figures at zero.
        /// </summary>
        public virtual void CalculatePerformanceValues()
        {
            _avgExecTime = 0;
            _minExecTime = 0;
            _maxExecTime = 0;
            _totalExecTime = 0;
            _avgCalls = 0;
            _minCalls = 0;
            _maxCalls = 0;
            _totalCalls = 0;
            _load = 0;
            
            // Each child is recomputed before its values are read, so the whole subtree is current
            // when the sums are taken.
            foreach(PerformanceItem performanceItemModel in _childs)
            {
                performanceItemModel.CalculatePerformanceValues();
                _avgExecTime += performanceItemModel.AvgExecTime;
                _minExecTime += performanceItemModel.MinExecTime;
                _maxExecTime += performanceItemModel.MaxExecTime;
                _totalExecTime += performanceItemModel.TotalExecTime;
                _avgCalls += performanceItemModel.AvgCalls;
                _minCalls += performanceItemModel.MinCalls;
                _maxCalls += performanceItemModel.MaxCalls;
                _totalCalls += performanceItemModel.TotalCalls;
                _load += performanceItemModel.Load;
            }
        }

        /// <summary>
        /// Sets the Percent of the descendants only. This node's own Percent is set by the caller.
        /// When total is 0, no Percent changes, but the recursion still runs.
        /// </summary>
        internal void UpdatePercent(double total)
        {
            foreach(PerformanceItem performanceItemModel in _childs)
            {
                if (0.0 != total)
                {
                    performanceItemModel.Percent = performanceItemModel.Load / total;
                }
                performanceItemModel.UpdatePercent(total);
            }
        }

        #endregion virtual methods

        #region Properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public virtual long AvgExecTime
        {
            get { return _avgExecTime; }
        }

        public virtual long MinExecTime
        {
            get { return _minExecTime; }
        }

        public virtual long MaxExecTime
        {
            get { return _maxExecTime; }
        }
        public virtual long TotalExecTime
        {
            get { return _totalExecTime; }
        }

        public virtual long AvgCalls
        {
            get { return _avgCalls; }
        }

        public virtual long MinCalls
        {
            get { return _minCalls; }
        }

        public virtual long MaxCalls
        {
            get { return _maxCalls; }
        }
        public virtual long TotalCalls
        {
            get { return _totalCalls; }
        }

        public virtual double Load
        {
            get { return _load; }
        }

        /// <summary>
        /// Settable from outside, because a parent or PerformanceData assigns it from a shared
        /// total.
        /// </summary>
        public virtual double Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }

        #endregion
        #region Variables

        private string _name;
        private long _avgExecTime;
        private long _minExecTime;
        private long _maxExecTime;
        private long _totalExecTime;
        private long _avgCalls;
        private long _minCalls;
        private long _maxCalls;
        private long _totalCalls;
        private double _load;
        private double _percent;
        /// <summary>
        /// Protected so that subclasses can expose the children under their own names and add to
        /// them.
        /// </summary>
        protected List<PerformanceItem> _childs;

        #endregion Variables


    }
}
