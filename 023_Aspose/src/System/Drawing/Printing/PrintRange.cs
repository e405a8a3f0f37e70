namespace System.Drawing.Printing
{
    /// <summary>Specifies the pages of a document that are printed.</summary>
    public enum PrintRange
    {
        AllPages = 0,

        Selection = 1,

        SomePages = 2,

        /// <summary>
        /// CurrentPage is a single high bit rather than the next ordinal, so it must stay at this
        /// value.
        /// </summary>
        CurrentPage = 4194304
    }
}
