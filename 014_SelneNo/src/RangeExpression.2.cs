/*
 * Holds three typed records, the second of which may be null, and renders them either as a single
 * string or as a TextTriple; its text cannot be assigned.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class RangeExpression : ColorData
{
    public RangeExpression(TypedRecord defArg1, TypedRecord defArg2, TypedRecord content)
        : base(25)
    {
        firstArgument = defArg1;
        secondArgument = defArg2;
        contentRecord = content;
    }
    [SpecialName]
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(StringTable.GetString(1522947836));
        stringBuilder.Append(firstArgument.GetStringValue());
        stringBuilder.Append(StringTable.GetString(1522931808));
        stringBuilder.Append(contentRecord.GetStringValue());
        // When the second argument is null, neither its separator nor its value is written, so the
        // text ends with the content followed by ')'.
        if (secondArgument != null)
        {
            stringBuilder.Append(StringTable.GetString(1522931808));
            stringBuilder.Append(secondArgument.GetStringValue());
        }
        stringBuilder.Append(')');
        return stringBuilder.ToString();
    }
    [SpecialName]
    public override void SetText(string value)
    {
        // The text is built from the records, so any assignment throws.
        throw new StatusException(15);
    }
    public override TextTriple GetReference()
    {
        // Passes first, second, content, unlike ToString's first, content, second; a null second
        // stays null.
        return TextTriple.Create(firstArgument.GetStringValue(), (secondArgument != null) ? secondArgument.GetStringValue() : null, contentRecord.GetStringValue());
    }
    private TypedRecord firstArgument;
    /// <summary>
    /// May be null; both readers check for this.
    /// </summary>
    private TypedRecord secondArgument;
    private TypedRecord contentRecord;
}
