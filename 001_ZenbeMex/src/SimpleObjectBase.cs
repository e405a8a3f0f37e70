/// <summary>
/// Abstract FieldElement subtype that adds only a protected parameterless constructor.
/// </summary>
internal abstract class SimpleObjectBase : FieldElement
{
    protected SimpleObjectBase()
    {
    }
}
