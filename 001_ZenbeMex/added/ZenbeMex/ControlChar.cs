namespace ZenbeMex
{
    // Control characters of document text (line, page, column, paragraph and cell breaks, spaces, hyphens) the library
    // files use; only the plainly named ones, with the characters the document formats give them.
    public static class ControlChar
    {
        public const string Cr = "\r";

        public const string Lf = "\n";

        public const string CrLf = "\r\n";

        public const string LineFeed = "\n";

        public const char LineFeedChar = '\n';

        public const string Tab = "\t";

        public const string ParagraphBreak = "\r";

        public const string LineBreak = "\v";

        public const char LineBreakChar = '\v';

        public const string PageBreak = "\f";

        public const string PageBreakString = "\f";

        public const char PageBreakChar = '\f';

        public const char SectionBreakChar = '\f';

        public const string ColumnBreak = "\x000e";

        public const string ColumnBreakString = "\x000e";

        public const char ColumnBreakChar = '\x000e';

        public const string Cell = "\a";

        public const string NonBreakingSpace = "\x00a0";

        public const char NonBreakingSpaceChar = '\x00a0';

        public const char NonBreakingHyphenChar = '\x001e';

        public const char OptionalHyphenChar = '\x001f';
    }
}
