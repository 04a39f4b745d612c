using PerformanceCommon;
using System;

namespace PerformanceWindow
{
    /// <summary>
    /// Leaf node of the tree. Every figure is read live from the ATData, so assigning a new Data
    /// changes all of them at once.
    /// </summary>
    internal class ATPerformanceItem : PerformanceItem
    {
        /// <summary>
        ///     The data, known in the Broker
        /// </summary>
        private ATData _atData;


        /// <summary>
        /// The display name is copied from atData once, at construction. Assigning Data later does
        /// not rename the node. A null atData throws here, before the field is set.
        /// </summary>
        internal ATPerformanceItem(ATData atData) : base(atData.Name)
        {
            this._atData = atData;
        }


        internal ATData Data
        {
            get { return this._atData; }
            // Replacing the data updates every value the node reports except Name.
            set { this._atData = value; }
        }


        /// <summary>
        ///      Names of the presentation strategies of this particular Application Trigger.
        /// </summary>
        public string StrategyNames
        {
            get { return this._atData.StrategyNames;  }
        }


        /// <summary>
        ///      String name of the application, that this particular Application Trigger is bound to.
        /// </summary>
        public string App
        {
            get
            {
                return this._atData.App;
            }
        }


        /// <summary>
        ///     The unique identifier of the root node, ie of the application.
        /// </summary>
        internal int AppIdentifier
        {
            get
            {
                return this._atData.AppIdentifier;
            }
        }








        /// <summary>
        ///     The name of the workspace, containing the application, containing this particular Application Trigger.
        /// </summary>
        public string Workspace
        {
            get
            {
                return this._atData.Workspace;
            }
        }


        /// <summary>
        ///     The name of the desktop, containing the application, containing this particular Application Trigger.
        /// </summary>
        public string Desktop
        {
            get
            {
                return this._atData.Desktop;
            }
        }


        /// <summary>
        ///      The avarage time, this Application Trigger took for executing the strategies.
        /// </summary>
        public override long AvgExecTime
        {
            get
            {
                return this._atData.AvgExecTime;
            }
        }


        /// <summary>
        ///      The minimal time, this Application Trigger took for executing the strategies.
        /// </summary>
        public override long MinExecTime
        {
            get
            {
                return this._atData.MinExecTime;
            }
        }


        /// <summary>
        ///      The maximal time, this Application Trigger took for executing the strategies.
        /// </summary>
        public override long MaxExecTime
        {
            get
            {
                return this._atData.MaxExecTime;
            }
        }


        /// <summary>
        ///      The total time this Application Trigger took for executing the strategies.
        /// </summary>
        public override long TotalExecTime
        {
            get
            {
                return this._atData.TotalExecTime;
            }
        }


        /// <summary>
        ///     The avarage number, this Application Trigger strategies were called.
        /// </summary>
        public override long AvgCalls
        {
            get
            {
                return this._atData.AvgCalls;
            }
        }


        /// <summary>
        ///     The minimal number, this Application Trigger strategies were called.
        /// </summary>
        public override long MinCalls
        {
            get
            {
                return this._atData.MinCalls;
            }
        }


        /// <summary>
        ///     The maximal number, this Application Trigger strategies were called.
        /// </summary>
        public override long MaxCalls
        {
            get
            {
                return this._atData.MaxCalls;
            }
        }


        /// <summary>
        ///     The total number, this Application Trigger strategies were called.
        /// </summary>
        public override long TotalCalls
        {
            get
            {
                return this._atData.TotalCalls;
            }
        }


        /// <summary>
        ///      The relationship between calls and the execution time.
        /// </summary>
        public override double Load
        {
            // Passed through as it stands, with no calculation in this class.
            get
            {
                return this._atData.Load;
            }
        }


        /// <summary>
        ///      The percentage, this particular Application Trigger have on the overall presentation.
        /// </summary>
        public override double Percent
        {
            get
            {
                return this._atData.Percent;
            }
            // Writes into the ATData object itself, so any other holder of that same ATData
            // instance sees the new percentage.
            set
            {
                this._atData.Percent = value;
            }
        }
    }
}
