/// <summary>
/// Writes to a font stream, tries rendering with a brush and a matrix, and returns a reference
/// string.
/// </summary>
internal interface ITextRenderer
{
    [MarkerAttribute2(true)]
    void WriteTo(FontStream stream);

    bool TryRender(Brush2 brush, TransformMatrix matrix);

    string ReferenceString();
}
