/*
 * Holds a named entity with a list of group-code/value pairs and lists of input and output string
 * properties. The constructor sets the style reference, registers the name column with
 * ColumnFactory and creates empty lists, so the getters return non-null lists until a setter
 * replaces them. The name is read and written through the registered property's Value.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class NamedComponent : EntityWithChildren
{
    private List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> pairs;

    public NamedComponent()
    {
        SetStyleRef(ObjectType.SORTENTSTABLE);
        SetPairs(new List<KeyValuePair<CadGroupCode, ValueDescriptorBase>>());
        nameProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, (DxfObject)this, StringDecoder.DecodeString(312962594));
        inputs = new List<StringProperty>();
        outputs = new List<StringProperty>();
    }

    public List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> GetPairs()
    {
        return pairs;
    }

    public void SetPairs(List<KeyValuePair<CadGroupCode, ValueDescriptorBase>> value)
    {
        pairs = value;
    }

    public List<StringProperty> GetOutputs()
    {
        return outputs;
    }

    public void SetOutputs(List<StringProperty> value)
    {
        outputs = value;
    }

    public List<StringProperty> GetInputs()
    {
        return inputs;
    }

    public void SetInputs(List<StringProperty> value)
    {
        inputs = value;
    }

    public string GetName()
    {
        return nameProperty.Value;
    }

    public void SetName(string value)
    {
        nameProperty.Value = value;
    }

    /// <summary>
    /// Double dispatch: the visitor's overload for NamedComponent handles this record.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.Visit(this);
    }
}
