namespace GalnoRas.Parser
{
    public static partial class Resources
    {
        /// <summary>
        /// The parser's error messages by name, so that their callers compile. Their resource is absent:
        /// it holds no text, and every message is null (the exception then gives its own default message).
        /// </summary>
        internal static class ErrorMessages
        {
            internal static string GetString(string name)
            {
                return null;
            }
        }
    }
}
