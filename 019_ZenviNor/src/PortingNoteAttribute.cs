using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
[PortingNoteAttribute2("Autoporter functionality. Not needed in java.")]
internal sealed class PortingNoteAttribute : Attribute
{
    private string note;

    public string Note
    {
        get
        {
            return note;
        }
        set
        {
            note = value;
        }
    }

    public PortingNoteAttribute(string text)
    {
        note = text;
    }
}
