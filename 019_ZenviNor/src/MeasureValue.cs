partial class MeasureValue : Transformer {
    /// <summary>
    /// Copies only another MeasureValue, taking its weight and count; any other source yields false
    /// with a null result.
    /// </summary>
    protected override bool TryCreate(Transformer source, out Transformer result) {
        result = null;
        MeasureValue other = source as MeasureValue;
        if (other == null)
        {
            return false;
        }
        result = new MeasureValue(other.GetWeight(), other.GetCount());
        return true;
    }
    /// <summary>
    /// Builds an instance only for level 4, the value GetLevel reports; any other level returns
    /// false.
    /// </summary>
    protected override bool TryCreate(int level, double weight, int count, out Transformer result) {
        result = null;
        int requested = level;
        if (requested != 4)
        {
            return false;
        }
        result = new MeasureValue(weight, count);
        return true;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetLevel() {
        return 4;
    }
}
