/// <summary>
/// Holds twelve string fields that callers set directly. Duplicate makes a shallow MemberwiseClone
/// copy, whose fields can then be reassigned without touching the original.
/// </summary>
internal sealed class TextProperties
{
    internal string TextValue1;
    internal string TextValue2;
    internal string TextValue3;
    internal string TextValue4;
    internal string TextValue5;
    internal string TextValue6;
    internal string TextValue7;
    internal string TextValue8;
    internal string TextValue9;
    internal string TextValue10;
    internal string TextValue11;
    internal string TextValue12;

    public TextProperties()
    {
    }

    internal TextProperties Duplicate()
    {
        return (TextProperties)MemberwiseClone();
    }
}
