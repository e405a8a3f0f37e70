namespace GalnoRas.Search.QueryTree
{
    /// <summary>
    /// Specifies the possible query types.
    /// </summary>
    internal enum TreeQueryType
    {
        /// <summary>
        /// A single word query.
        /// </summary>
        Word,

        /// <summary>
        /// A single numeric range query.
        /// </summary>
        NumericRange,

        /// <summary>
        /// A single regular expression query.
        /// </summary>
        Regex,
    
        /// <summary>
        /// A single field query.
        /// </summary>
        Field,
    
        /// <summary>
        /// A single date range query.
        /// </summary>
        DateRange,
    
        /// <summary>
        /// A complex phrase query.
        /// </summary>
        PhraseSearch,

        /// <summary>
        /// A logical NOT complex query.
        /// </summary>
        Not,
    
        /// <summary>
        /// A logical OR complex query.
        /// </summary>
        Or,

        /// <summary>
        /// A logical AND complex query.
        /// </summary>
        And,
 
        /// <summary>
        /// A wildcard query.
        /// </summary>
        Wildcard,

        /// <summary>
        /// A word pattern query.
        /// </summary>
        WordPattern
    }
}
