/// <summary>
/// Holds a node's settings: a flag byte, a name, a first and a last ParameterSet, and arrays of
/// input and output sets, all read and written through plain getters and setters. Bit 0 of the
/// flags marks the node hidden and bit 1 marks it read-only, so flags 3 sets both and flags 2 only
/// read-only. It reports format version 0.
/// </summary>
internal sealed class NodeDescriptor : ConfigurationBase
{
    private byte flags;
    private ParameterSet first;
    private string name;
    private ParameterSet[] inputs;
    private ParameterSet[] outputs;
    private ParameterSet last;

    public byte GetFlags() => flags;
    public void SetFlags(byte value) => flags = value;

    public bool IsHidden() => (GetFlags() & 1) != 0;
    public bool IsReadOnly() => (GetFlags() & 2) != 0;

    public ParameterSet GetFirst()
    {
        return first;
    }

    public void SetFirst(ParameterSet value)
    {
        first = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public ParameterSet[] GetInputs()
    {
        return inputs;
    }

    public void SetInputs(ParameterSet[] value)
    {
        inputs = value;
    }

    public ParameterSet[] GetOutputs()
    {
        return outputs;
    }

    public void SetOutputs(ParameterSet[] value)
    {
        outputs = value;
    }

    public ParameterSet GetLast()
    {
        return last;
    }

    public void SetLast(ParameterSet value)
    {
        last = value;
    }

    public override byte GetFormatVersion()
    {
        return 0;
    }
}
