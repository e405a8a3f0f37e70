/// <summary>
/// Wraps a coded value that is treated as a pair expression. The constructor splits its binary
/// operation: the left operand's brush becomes the channel set, and the right operand, when
/// present, is parsed into a CSS length. GetView turns the channels into an ARGB color.
/// </summary>
internal sealed class ElementWrapper : TypedWrapper
{
    private ChannelSet2 channels;
    private CssLength length;

    internal static ElementWrapper Create(CodedValue value)
    {
        return new ElementWrapper(value);
    }

    public Color2 GetView()
    {
        return this.channels.ToArgbColor();
    }

    private ElementWrapper(CodedValue value) : base(value)
    {
        BinaryOperation operation = ((PairExpression) (object) value).GetOperation();
        this.channels = operation.GetLeft().GetBrush();
        if (operation.GetRight() == null)
        {
            return;
        }

        this.length = CssLength.FromAny((CodedValue) operation.GetRight());
    }

    internal ChannelSet2 GetCore()
    {
        return this.channels;
    }

    public CssLength GetOwner()
    {
        return this.length;
    }
}
