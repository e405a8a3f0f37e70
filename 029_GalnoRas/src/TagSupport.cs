internal static partial class TagSupport
{
    private enum TagKind : byte
    {
        StartTag,

        EndTag,

        SelfClosingTag,
    }

    internal sealed partial class TagRules
    {
        /// <summary>
        /// Eight independent flags; the static presets below fix a value for each one.
        /// </summary>
        private bool flag1;

        private bool flag2;

        private bool flag3;

        private bool flag4;

        private bool flag5;

        private bool flag6;

        private bool flag7;

        private bool flag8;

        public TagRules()
        {
        }

        /// <summary>
        /// Builds the two shared presets once. AllFlags sets every flag true except flag3 and
        /// flag5, and NoFlags sets all eight false.
        /// </summary>
        static TagRules()
        {
            var d1 = new TagRules();
            d1.SetFlag1(true);
            d1.SetFlag2(true);
            d1.SetFlag3(false);
            d1.SetFlag4(true);
            d1.SetFlag5(false);
            d1.SetFlag6(true);
            d1.SetFlag7(true);
            d1.SetFlag8(true);
            AllFlags = d1;
            var d2 = new TagRules();
            d2.SetFlag1(false);
            d2.SetFlag2(false);
            d2.SetFlag3(false);
            d2.SetFlag4(false);
            d2.SetFlag5(false);
            d2.SetFlag6(false);
            d2.SetFlag7(false);
            d2.SetFlag8(false);
            NoFlags = d2;
        }

        /// <summary>
        /// These instances are shared, so any setter call on them is seen by every user of the
        /// preset.
        /// </summary>
        public static readonly TagSupport.TagRules AllFlags, NoFlags;
    }
}
