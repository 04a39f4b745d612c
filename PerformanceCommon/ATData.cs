using System;

namespace PerformanceCommon
{
    /// <summary>
    /// The figures of one analysis technique, sent by the host through elum_pipe.
    /// </summary>
    [Serializable]
    public class ATData
    {
        #region Properties
        /// <summary>
        /// The key of the technique, the same in each record it sends.
        /// </summary>
        public Guid Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Why the record is sent.
        /// </summary>
        public Reason Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        /// <summary>
        /// The name of the technique.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The names of the technique's strategies.
        /// </summary>
        public string StrategyNames
        {
            get { return _strategyNames; }
            set { _strategyNames = value; }
        }

        /// <summary>
        /// The name of the chart the technique runs on.
        /// </summary>
        public string App
        {
            get { return _app; }
            set { _app = value; }
        }

        /// <summary>
        /// The identifier of the chart the technique runs on.
        /// </summary>
        public int AppIdentifier
        {
            get { return _appIdentifier; }
            set { _appIdentifier = value; }
        }

        /// <summary>
        /// The name of the workspace of the chart.
        /// </summary>
        public string Workspace
        {
            get { return _workspace; }
            set { _workspace = value; }
        }

        /// <summary>
        /// The name of the desktop of the workspace.
        /// </summary>
        public string Desktop
        {
            get { return _desktop; }
            set { _desktop = value; }
        }

        /// <summary>
        /// The average execution time, in microseconds.
        /// </summary>
        public long AvgExecTime
        {
            get { return _avgExecTime; }
            set { _avgExecTime = value; }
        }

        /// <summary>
        /// The minimal execution time, in microseconds.
        /// </summary>
        public long MinExecTime
        {
            get { return _minExecTime; }
            set { _minExecTime = value; }
        }

        /// <summary>
        /// The maximal execution time, in microseconds.
        /// </summary>
        public long MaxExecTime
        {
            get { return _maxExecTime; }
            set { _maxExecTime = value; }
        }

        /// <summary>
        /// The total execution time, in microseconds.
        /// </summary>
        public long TotalExecTime
        {
            get { return _totalExecTime; }
            set { _totalExecTime = value; }
        }

        /// <summary>
        /// The average number of calls.
        /// </summary>
        public long AvgCalls
        {
            get { return _avgCalls; }
            set { _avgCalls = value; }
        }

        /// <summary>
        /// The minimal number of calls.
        /// </summary>
        public long MinCalls
        {
            get { return _minCalls; }
            set { _minCalls = value; }
        }

        /// <summary>
        /// The maximal number of calls.
        /// </summary>
        public long MaxCalls
        {
            get { return _maxCalls; }
            set { _maxCalls = value; }
        }

        /// <summary>
        /// The total number of calls.
        /// </summary>
        public long TotalCalls
        {
            get { return _totalCalls; }
            set { _totalCalls = value; }
        }

        /// <summary>
        /// The load the host gives the technique.
        /// </summary>
        public double Load
        {
            get { return _load; }
            set { _load = value; }
        }

        /// <summary>
        /// The technique's share of the total load, set by the window.
        /// </summary>
        public double Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
        #endregion Properties

        #region Variables
        private Guid _key;
        private Reason _reason;
        private string _name;
        private string _strategyNames;
        private string _app;
        private int _appIdentifier;
        private string _workspace;
        private string _desktop;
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
        #endregion Variables
    }
}
