using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Common.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Comparison general exception.
    /// </summary>
    [ComVisible(false)]
    public class DocumentComparisonException : Exception
    {
        public DocumentComparisonException()
        {
        }

        public DocumentComparisonException(string message) : base(message)
        {
        }
    }
}
