/// <summary>
/// Extends ShapeBase with a color and an offset, which are filled from a flat float list after the
/// base class reads the same arguments and are compared in Equals.
/// </summary>
[global::TagAttribute]
internal sealed class JxjCodec : ShapeBase
{
    private Vector4D color;

    private float offset;

    public float GetOffset()
    {
        return offset;
    }

    public void SetOffset(float value)
    {
        offset = value;
    }

    public Vector4D GetColor()
    {
        return color;
    }

    public void SetColor(Vector4D value)
    {
        color = value;
    }

    public override string __nd0c16804cceaaf90fd091a74()
    {
        return global::StringDecoder.DecodeString(312958248);
    }

    public override void __nc1631c0bbf2beef213199b80(string queryIndex, System.Collections.Generic.List<int> queryType, System.Collections.Generic.List<float> queryValue, System.Collections.Generic.List<string> queryText)
    {
        base.__nc1631c0bbf2beef213199b80(queryIndex, queryType, queryValue, queryText);
        // queryValue needs at least 10 entries: 0–2 give the origin, 3 the offset and 7–9 the
        // color, and both vectors get 1.0 as fourth component.
        SetOrigin(new Vector4D((double)(queryValue[0]), (double)(queryValue[1]), (double)(queryValue[2]), 1.0));
        offset = queryValue[3];
        color = new Vector4D((double)(queryValue[7]), (double)(queryValue[8]), (double)(queryValue[9]), 1.0);
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        global::JxjCodec other = obj as global::JxjCodec;
        if (other == null)
        {
            return false;
        }

        return color == other.color && offset == other.offset;
    }

    /// <summary>
    /// The hash comes from the base alone, which stays consistent with Equals because equal objects
    /// are also base-equal.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
