/// <summary>
/// A named group of OperatorRule implementations with a dispatch rule: a single implementation runs
/// unconditionally, and otherwise the first one whose IsApplicable returns true runs, in the order
/// added. The name and the implementation list are the serialized state.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class OverloadSet : BaseValue
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Collections.Generic.List<OperatorRule> implementations;

    private string operatorName;

    public OverloadSet(string name)
    {
        // Null and empty names are both rejected.
        if (string.IsNullOrEmpty(name))
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312945362));
        }

        OperatorName = name;
        implementations = new System.Collections.Generic.List<OperatorRule>();
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public string OperatorName
    {
        get
        {
            return operatorName;
        }

        private set
        {
            operatorName = value;
        }
    }

    public void AddImplementation(OperatorRule implementation)
    {
        if (implementation == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312945377));
        }

        implementations.Add(implementation);
    }

    public override BaseValue Duplicate()
    {
        throw new System.NotSupportedException(StringDecoder.DecodeString(312945396));
    }

    public void Invoke()
    {
        // With exactly one implementation, IsApplicable is not consulted.
        if (implementations.Count == 1)
        {
            implementations[0].Execute();
            return;
        }

        InvokeFirstApplicable();
    }

    private void InvokeFirstApplicable()
    {
        foreach (OperatorRule implementation in implementations)
        {
            if (!implementation.IsApplicable())
            {
                continue;
            }

            implementation.Execute();
            return;
        }

        // Reached when nothing applies, including when the set is empty; the message is formatted
        // with OperatorName.
        throw new System.ApplicationException(string.Format(StringDecoder.DecodeString(312945310), (object)OperatorName));
    }

    public override string ToString()
    {
        return OperatorName;
    }
}
