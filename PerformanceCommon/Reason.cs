namespace PerformanceCommon
{
    /// <summary>
    /// Why the host sends an ATData record.
    /// </summary>
    public enum Reason
    {
        /// <summary>
        /// The technique is running and sends its current figures.
        /// </summary>
        At_update = 0,

        /// <summary>
        /// The technique has ended; the window drops it.
        /// </summary>
        At_destructor = 1
    }
}
