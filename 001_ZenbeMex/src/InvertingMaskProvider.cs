/// <summary>
/// Maps each value to a mask byte: 255 exactly when the boolean t() differs from "value is zero",
/// else 0.
/// </summary>
internal sealed class InvertingMaskProvider : tUM
{
    protected override byte tUMiFN(int value)
    {
        return (byte)(t()^value == 0 ? 255 : 0);
    }

    public InvertingMaskProvider(VUM source,oUp options,GUp context) : base(source,options,context)
    {
    }
}
