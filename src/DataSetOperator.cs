namespace Intel.PVT.Common
{
    /// <summary>
    /// The mathematical operation to perform on a set of data values.
    /// </summary>
    public enum DataSetOperator
    {
        /// <summary>
        /// Order matters only if values are stored as numbers; reordering renumbers them.
        /// </summary>
        MIN,
        MAX,
        AVG,
        MED,
        SUM
    }
}
