/*
 * Provides two text helpers: XML escaping through SecurityElement.Escape, and dropping the leading
 * segment of prefixed text.
 */
namespace Aspose.Drawing
{
    using System;
    internal static class SecurityText
    {
        public static string EscapeXml(string text, bool doubleEscape)
        {
            return System.Security.SecurityElement.Escape(text);
        }

        public static string StripPrefix(string text)
        {
            if (text.StartsWith(StringTable.Get(2013423808)))
            {
                // Everything after the first colon is kept, further colons included.
                string[] parts = text.Split(new[] { ':' });
                // Text with no colon splits into one part, so zero parts are joined and the result
                // is empty.
                return string.Join(":", parts, 1, parts.Length - 1);
            }

            return text;
        }
    }
}
