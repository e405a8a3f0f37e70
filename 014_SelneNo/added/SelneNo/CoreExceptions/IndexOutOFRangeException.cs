namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An index or position outside the valid range.
    /// </summary>
    public class IndexOutOFRangeException : Exception
    {
        public IndexOutOFRangeException(string message)
            : base(message)
        {
        }
    }
}
