/*
 * A FrameworkException subclass for XMP structure errors that takes a caller-supplied message;
 * DefaultMessage is internal text.
 */
namespace ZenviNor.CadExceptions
{
    public class XmpException : FrameworkException
    {
        internal const string DefaultMessage = "Invalid XMP structure";

        public XmpException(string message)
            : base(message)
        {
        }
    }
}
