/// <summary>
/// Mutable holder for field data: instruction and result text, kind, format, switches, arguments,
/// and locked and dirty flags. Each value has a getter and setter except dirty, which is set only
/// through MarkDirty. Locking clears dirty, unlocking leaves it as it was, and MarkDirty can set it
/// again whether or not the field is locked.
/// </summary>
internal sealed class FieldProperties
{
    private string instructionText;
    private string resultText;
    private ZenbeMex.Fields.FieldType fieldKind;
    private string format;
    private bool locked;
    private bool dirty;
    private string switches;
    private string arguments;

    public FieldProperties()
    {
    }

    internal string GetInstructionText()
    {
        return this.instructionText;
    }

    internal void SetInstructionText(string value)
    {
        this.instructionText = value;
    }

    internal string GetResultText()
    {
        return this.resultText;
    }

    internal void SetResultText(string value)
    {
        this.resultText = value;
    }

    internal ZenbeMex.Fields.FieldType GetFieldKind()
    {
        return this.fieldKind;
    }

    internal void SetFieldKind(ZenbeMex.Fields.FieldType value)
    {
        this.fieldKind = value;
    }

    internal string GetFormat()
    {
        return this.format;
    }

    internal void SetFormat(string value)
    {
        this.format = value;
    }

    internal bool IsLocked()
    {
        return this.locked;
    }

    internal void SetLocked(bool value)
    {
        this.locked = value;
        if (value)
        {
            this.dirty = false;
        }
    }

    internal bool IsDirty()
    {
        return this.dirty;
    }

    internal string GetSwitches()
    {
        return this.switches;
    }

    internal void SetSwitches(string value)
    {
        this.switches = value;
    }

    internal string GetArguments()
    {
        return this.arguments;
    }

    internal void SetArguments(string value)
    {
        this.arguments = value;
    }

    internal void MarkDirty()
    {
        this.dirty = true;
    }
}
