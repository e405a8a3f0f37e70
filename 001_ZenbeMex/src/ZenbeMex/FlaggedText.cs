namespace ZenbeMex
{
    /// <summary>
    /// An immutable pair of a text and a flag.
    /// </summary>
    internal sealed class FlaggedText
    {
        /// <summary>
        /// Both fields are readonly and set only by the constructor, so an instance never changes
        /// after it is built.
        /// </summary>
        private readonly string text;
        private readonly bool flag;

        internal FlaggedText(string text, bool flag)
        {
            this.text = text;
            this.flag = flag;
        }

        internal string GetText()
        {
            return text;
        }

        internal bool IsFlagged()
        {
            return flag;
        }
    }
}
