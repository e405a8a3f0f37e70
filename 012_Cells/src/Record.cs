/// <summary>
/// Field-only record of an int id, a string label, and int width and height.
/// </summary>
internal sealed class Record
{
    internal int Id;

    internal string Label;

    internal int Width;

    internal int Height;
}
