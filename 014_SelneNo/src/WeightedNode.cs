internal sealed class WeightedNode : NamedCloneable
{
    private object _source;
    private int _offset;
    private int _length;

    /// <summary>
    /// Every instance reports the same key name.
    /// </summary>
    public override string GetKeyName()
    {
        return "Pointer";
    }

    public object GetPayload()
    {
        return this._source;
    }

    public void SetPayload(object value)
    {
        this._source = value;
    }

    public int GetKey()
    {
        return this._offset;
    }

    public void SetKey(int value)
    {
        this._offset = value;
    }

    public int GetWeight()
    {
        return this._length;
    }

    public void SetWeight(int value)
    {
        this._length = value;
    }

    /// <summary>
    /// Copies name, key and weight. The payload is copied by reference, so the clone shares that
    /// object with the original.
    /// </summary>
    public override NamedCloneable CloneShallow()
    {
        var result = new WeightedNode();
        result.SetName(this.GetName());
        result.SetPayload(this.GetPayload());
        result.SetKey(this.GetKey());
        result.SetWeight(this.GetWeight());

        return result;
    }
}
