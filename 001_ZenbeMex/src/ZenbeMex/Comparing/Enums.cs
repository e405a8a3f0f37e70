namespace ZenbeMex.Comparing
{
    #region ZenbeMex Module Features
    
    /// <summary>
    /// Type of ComparisonTarget
    /// </summary>
    public enum ComparisonTargetType
    {
        /// <summary>
        /// Current ComparisonTarget
        /// </summary>
        Current,

        /// <summary>
        /// New ComparisonTarget
        /// </summary>
        New,
    }

    /// <summary>
    /// Granularity level of the reviewing
    /// </summary>
    public enum Granularity
    {
        /// <summary>
        /// Char level reviewing
        /// </summary>
        CharLevel = 0,

        /// <summary>
        /// Word level reviewing
        /// </summary>
        WordLevel = 1,
    }

    #endregion ZenbeMex Module Features
}
