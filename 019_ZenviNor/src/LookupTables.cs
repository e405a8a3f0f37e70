/// <summary>
/// A fixed 156 by 39 image without alpha that exposes four byte planes. Each getter returns its
/// readonly array reference itself, so callers can change the array's contents.
/// </summary>
internal sealed class LookupTables : ImageBase2
{
    private readonly byte[,] pixelsA;
    private readonly byte[,] pixelsB;
    private readonly byte[,] pixelsC;
    private readonly byte[,] pixelsD;

    public override bool HasAlpha() => false;

    public override int GetWidth() => 156;

    public override int GetHeight() => 39;

    public override byte[,] GetPixelsA() => pixelsA;

    public override byte[,] GetPixelsB() => pixelsB;

    public override byte[,] GetPixelsC() => pixelsC;

    public override byte[,] GetPixelsD() => pixelsD;
}
