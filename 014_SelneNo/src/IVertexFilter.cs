/// <summary>
/// Applies a predicate and a dash pattern to a float array of vertex values.
/// </summary>
internal interface IVertexFilter
{
    void Apply(float[] values, Predicate2 predicate, IDashPattern pattern);
}
