/// <summary>
/// Converts a relation's related item into a vector and falls back to the unit Z vector (0, 0, 1)
/// when the conversion gives null.
/// </summary>
internal sealed class VectorResolver : AxisVectorHelper
{
    public static Vector34 ResolveVector(IIfcRelation relation)
    {
        Vector34 returnVector = AxisVectorHelper.ToVector(relation.GetRelated2());
        if (returnVector == null)
        {
            returnVector = new Vector34(0.0, 0.0, 1.0);
        }
        return returnVector;
    }
}
