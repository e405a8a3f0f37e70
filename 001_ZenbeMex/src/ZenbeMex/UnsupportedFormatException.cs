/*
 * Exception type carrying a fixed message about a missing WMF header.
 */
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class UnsupportedFormatException : ExceptionBase
    {
        internal UnsupportedFormatException()
            : base("WMF header is missed.")
        {
        }
    }
}
