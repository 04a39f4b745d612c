/*
 * Holds one execution time and one execution count as long values. Its constructor and both
 * properties are private, so only code inside this class can create an instance or read the
 * values.
 */
namespace PerformanceWindow
{
    class Item
    {
        #region Constructor

        private Item(long execTime, long execCounter) 
        {
            _execTime = execTime;
            _execCounter = execCounter;
        }
        #endregion Constructor

        #region private properties

        private long ExecTime
        {
            get { return _execTime; }
            set { _execTime = value; }
        }
        private long _execTime;

        private long ExecCounter
        {
            get { return _execCounter; }
            set { _execCounter = value; }
        }
        private long _execCounter;

        #endregion private properties
    }

}
