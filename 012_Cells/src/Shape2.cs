/// <summary>
/// Abstract base deriving from czi; subclasses supply an int width, an int height and a FieldValue
/// fill.
/// </summary>
internal abstract class Shape2 : czi
{
    public abstract int GetWidth();

    public abstract int GetHeight();

    public abstract FieldValue GetFill();
}
