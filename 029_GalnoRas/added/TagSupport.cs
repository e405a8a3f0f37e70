internal static partial class TagSupport
{
    internal sealed partial class TagRules
    {
        public void SetFlag1(bool value)
        {
            flag1 = value;
        }

        public void SetFlag2(bool value)
        {
            flag2 = value;
        }

        public void SetFlag3(bool value)
        {
            flag3 = value;
        }

        public void SetFlag4(bool value)
        {
            flag4 = value;
        }

        public void SetFlag5(bool value)
        {
            flag5 = value;
        }

        public void SetFlag6(bool value)
        {
            flag6 = value;
        }

        public void SetFlag7(bool value)
        {
            flag7 = value;
        }

        public void SetFlag8(bool value)
        {
            flag8 = value;
        }
    }
}
