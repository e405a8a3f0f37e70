/// <summary>
/// Builds a ScriptElement with a '\0' character, storing ascent via SetLeft and descent via
/// SetRight.
/// </summary>
internal sealed class OffsetText : ScriptElement
{
    public OffsetText(ArrayValue document, float ascent, float descent, string name)
        : base(document, name, '\0')
    {
        SetLeft(ascent);
        SetRight(descent);
    }
}
