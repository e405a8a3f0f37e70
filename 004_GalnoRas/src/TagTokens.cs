internal static partial class TagTokens
{
    internal sealed partial class TagFlags
    {
        private bool flag1;
        private bool flag2;
        private bool flag3;
        private bool flag4;
        private bool flag5;
        private bool flag6;
        private bool flag7;

        /// <summary>
        /// Built in the static constructor. Despite its name, it passes false to qzm while the
        /// other six setters get true.
        /// </summary>
        public static readonly TagTokens.TagFlags AllEnabled;

        /// <summary>
        /// Built in the static constructor by passing false to all seven setters.
        /// </summary>
        public static readonly TagTokens.TagFlags NoneEnabled;

        /// <summary>
        /// Both shared instances are created and configured once, before TagFlags is first used,
        /// and each is configured through seven setter calls.
        /// </summary>
        static TagFlags()
        {
            TagTokens.TagFlags all = new TagTokens.TagFlags();
            all.qzj(true);
            all.qzk(true);
            all.qzl(true);
            all.qzm(false);
            all.qzn(true);
            all.qzo(true);
            all.qzp(true);
            AllEnabled = all;

            TagTokens.TagFlags none = new TagTokens.TagFlags();
            none.qzj(false);
            none.qzk(false);
            none.qzl(false);
            none.qzm(false);
            none.qzn(false);
            none.qzo(false);
            none.qzp(false);
            NoneEnabled = none;
        }
    }

    /// <summary>
    /// The byte values 0, 1 and 2 distinguish start, end and self-closing tags.
    /// </summary>
    private enum TagKind : byte
    {
        StartTag = 0,
        EndTag = 1,
        SelfClosingTag = 2
    }
}
