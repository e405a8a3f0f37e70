namespace GalnoRas.Search.QueryParser
{
    /// <summary>
    /// Specifies the possible query types.
    /// </summary>
    internal enum QueryType
    {
        /// <summary>
        /// This is an empty or unrecognized query.
        /// </summary>
        Undefined,

        /// <summary>
        /// This is a containter query.
        /// </summary>
        Root,

        /// <summary>
        /// This is a logical AND query.
        /// </summary>
        And,

        /// <summary>
        /// This is a logical OR query.
        /// </summary>
        Or,

        /// <summary>
        /// This is a logical NOT query.
        /// </summary>
        Not,

        /// <summary>
        /// This is a term query.
        /// </summary>
        Term,

        /// <summary>
        /// This is a field name query.
        /// </summary>
        FieldName,

        /// <summary>
        /// This is a phrase query.
        /// </summary>
        Phrase,

        /// <summary>
        /// This is a regular expression query.
        /// </summary>
        Regex,

        /// <summary>
        /// This is a numeric range query.
        /// </summary>
        NumericRange,

        /// <summary>
        /// This is a date range query.
        /// </summary>
        DateRange,

        /// <summary>
        /// This is a query in round brackets.
        /// </summary>
        Parentheses,

        /// <summary>
        /// This is a wildcard query.
        /// </summary>
        Wildcard,

        /// <summary>
        /// This is a word pattern query.
        /// </summary>
        WordPattern
    }
}
