/// <summary>
/// Measures a read-only char buffer against a width and height and returns a bool.
/// </summary>
internal interface IGlyphMeasure
{
    bool Measure(float width, float height, ReadOnlyBuffer<char> text);
}
