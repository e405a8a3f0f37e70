using ZenbeMex.Fields;

/// <summary>
/// Field filter that accepts every field character.
/// </summary>
internal sealed class AlwaysTrueFieldFilter : IFieldVisitor
{
    private AlwaysTrueFieldFilter() { }

    /// <summary>
    /// Stateless shared instance; the private constructor keeps it the only one.
    /// </summary>
    internal static readonly IFieldVisitor Instance = new AlwaysTrueFieldFilter();
    bool IFieldVisitor.VisitFieldChar(FieldChar fieldChar)
    {
        return true;
    }
}
