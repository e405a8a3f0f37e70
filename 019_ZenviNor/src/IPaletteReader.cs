/// <summary>
/// CanRead tests a stream; Read turns that stream into a writer using a palette.
/// </summary>
interface IPaletteReader
{
    bool CanRead(ZenviNor.StreamContainer stream);

    IStreamWriter Read(
        ZenviNor.StreamContainer stream, ZenviNor.IColorPalette palette);
}
