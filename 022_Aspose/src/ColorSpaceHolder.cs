/// <summary>
/// Stores a BlockKind option; reading it while unset or set to null yields BlockKind.qvg, though
/// the field itself stays null.
/// </summary>
internal class ColorSpaceHolder : IInfoHolder
{
    private BlockKind options;

    public ColorSpaceHolder() : base()
    {
    }


    public BlockKind Options
    {
        get
        {
            BlockKind value = options;
            if (value == null)
            {
                return BlockKind.qvg;
            }

            return value;
        }

        set
        {
            options = value;
        }
    }
}
