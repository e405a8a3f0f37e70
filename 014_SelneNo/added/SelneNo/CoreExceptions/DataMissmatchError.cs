namespace SelneNo.CoreExceptions
{
    using System;

    /// <summary>
    /// An error raised when data does not match what is expected of it.
    /// </summary>
    public class DataMissmatchError : Exception
    {
        public DataMissmatchError(string message)
            : base(message)
        {
        }
    }
}
