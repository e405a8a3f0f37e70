using System;

internal sealed class StringValue : ValueNode
{
    private string text;
    public StringValue() : base(10)
    {
    }

    public string GetText() => text;
    public void SetText(string d) {
        text = d;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue() => GetText();

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object d) =>
        SetText((string)d);

    public override ValueNode Combine(ValueNode d) {
        SetState(d.GetState());
        switch (d.GetKind()) {
            case 7: SetText(((UInt16Value)d).GetUInt16().ToString());
                break;

            case 10: SetText(((StringValue)d).GetText());
                break;

            default: throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override ValueNode Clone() {
        StringValue copy = new StringValue();
        copy.SetText(GetText());
        copy.SetState(GetState());
        return copy;
    }
}
