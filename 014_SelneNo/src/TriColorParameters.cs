/// <summary>
/// Reads two three-component vectors, separated by one weight, from a byte buffer of doubles.
/// </summary>
[TagAttribute]
internal class TriColorParameters : BinaryBufferReader
{
    private Vector3D firstColor;

    private double weight;

    private Vector3D secondColor;

    /// <summary>
    /// Both vectors start bound to the same group codes, Cad010, Cad020 and Cad030.
    /// </summary>
    public TriColorParameters(byte[] data) : base(data)
    {
        SetOwner(ParameterKind.Double);
        firstColor = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        secondColor = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
    }

    public Vector3D GetFirstColor()
    {
        return firstColor;
    }

    public void SetFirstColor(Vector3D value)
    {
        firstColor = value;
    }

    public double GetWeight()
    {
        return weight;
    }

    public void SetWeight(double value)
    {
        weight = value;
    }

    public Vector3D GetSecondColor()
    {
        return secondColor;
    }

    public void SetSecondColor(Vector3D value)
    {
        secondColor = value;
    }

    /// <summary>
    /// Reads seven doubles in a fixed order: the first vector's X, Y and backing value, then the
    /// weight, then the same three for the second vector. The buffer layout must match this order.
    /// </summary>
    public override void ResetState()
    {
        GetFirstColor().GetXBinding().Value = ReadDouble();
        GetFirstColor().GetYBinding().Value = ReadDouble();
        GetFirstColor().GetBackingValue().Value = ReadDouble();

        SetWeight(ReadDouble());
        GetSecondColor().GetXBinding().Value = ReadDouble();
        GetSecondColor().GetYBinding().Value = ReadDouble();
        GetSecondColor().GetBackingValue().Value = ReadDouble();
    }
}
