/// <summary>
/// Holds a label string and a DefinitionRecord behind plain getter and setter pairs; neither setter
/// checks its value, so both may be null.
/// </summary>
internal sealed class LabelledEntry : BooleanValueBase
{
    private string label;
    private DefinitionRecord record;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public DefinitionRecord GetRecord()
    {
        return record;
    }

    public void SetRecord(DefinitionRecord value)
    {
        record = value;
    }
}
