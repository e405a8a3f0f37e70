internal sealed class FilterPipeline
{
    public FilterPipeline()
    {
        // The filter must exist before the pattern, since the pattern is built around it.
        this.vertexFilter = new IntersectionSolver();
        this.dashPattern = new GamutLookupMapper(this.vertexFilter);
    }


    public void ApplyFilter(float[] values)
    {
        // No second argument is passed, so the pattern gets only the values.
        this.dashPattern.SetPattern(values, null);
    }

    /// <summary>
    /// The vertex filter.
    /// </summary>
    private IVertexFilter vertexFilter;

    /// <summary>
    /// The pattern that uses the vertex filter.
    /// </summary>
    private IDashPattern dashPattern;
}
