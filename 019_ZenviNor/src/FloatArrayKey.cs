/// <summary>
/// A value key pairing a float array with a uint code, compared by content. GetKind returns 4 plus
/// 4 times the code.
/// </summary>
internal class FloatArrayKey : ChangeNotifier3
{
    private float[] Unknown_values_0;
    private uint Unknown_values_1;

    public float[] GetValues()
    {
        return this.Unknown_values_0;
    }

    public void SetValues(float[] value)
    {
        this.Unknown_values_0 = value;
    }

    public uint GetCode()
    {
        return this.Unknown_values_1;
    }

    public void SetCode(uint value)
    {
        this.Unknown_values_1 = value;
    }

    public override string ToString()
    {
        var str_double = new System.Text.StringBuilder();
        // Every value, including the last, is followed by a comma.
        foreach (var d in Unknown_values_0)
            str_double.Append(d.ToString() + ",");
        return string.Format("Unknown_values_0=[{0}],Unknown_values_1={1}", str_double, Unknown_values_1);
    }

    protected bool EqualsContent(FloatArrayKey other)
    {
        return TextLayout2.ArraysEqual<float>(Unknown_values_0, other.Unknown_values_0) && Unknown_values_1 == other.Unknown_values_1;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // An exact runtime type match is required, so a subclass instance never equals a base
        // instance.
        if (obj.GetType() != GetType()) return false;
        return EqualsContent((FloatArrayKey)obj);
    }

    /// <summary>
    /// Hashes the array by its elements, so equal content in different arrays hashes alike.
    /// </summary>
    public override int GetHashCode()
    {
        // The code is cast to int bit for bit, so codes above int.MaxValue still hash
        // consistently.
        return (ArrayHelper.GetArrayHashCode(this.Unknown_values_0) * 397) ^ (int)this.Unknown_values_1;
    }

    internal override int GetKind()
    {
        // Example: code 3 gives 4 + 4*3 = 16.
        return 4 + 4 * (int)this.Unknown_values_1;
    }
}
