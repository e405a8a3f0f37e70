using System;

internal sealed class StringValue : OperandBase
{
    private string text;

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public override object GetValue()
    {
        return GetText();
    }

    public override void SetValue(object value)
    {
        SetText((string)value);
    }

    /// <summary>
    /// Copies the tag first, then the text. Only object cells and other strings are accepted. Any
    /// other kind throws ArgumentOutOfRangeException, and the tag has already been overwritten by
    /// then.
    /// </summary>
    public override OperandBase Assign(OperandBase other)
    {
        SetTag(other.GetTag());

        switch (other.GetValueKind())
        {
            case ValueKind.Object:
                // The cast throws InvalidCastException if the cell holds a non-string. A null
                // value passes through as null.
                SetText((string)((ValueCell)other).GetValue3());

            break;
            case ValueKind.String:
                SetText(((StringValue)other).GetText());
            break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }


    public override OperandBase Clone()
    {
        var copy = new StringValue();

        copy.SetText(this.text);
        copy.SetTag(GetTag());

        return copy;
    }
}
