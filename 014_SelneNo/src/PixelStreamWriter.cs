/*
 * Write-only stream wrapper whose CopyFrom hands the source, plus the options, scale and level
 * stored at construction, to a newly configured mcq that writes into the wrapped stream.
 */
using System.IO;

internal sealed class PixelStreamWriter : WriteOnlyStream
{
    private readonly dbd options;
    private readonly float scale;
    private readonly int level;
    internal PixelStreamWriter(Stream stream, dbd options, float scale, int level)
        : base(stream)
    {
        this.options = options;
        this.scale = scale;
        this.level = level;
    }
    public override void CopyFrom(Stream source)
    {
        mcq encoder = new mcq();
        encoder.cpzi(hcr.Standard);
        encoder.cpze(a: false);
        encoder.cpzg(a: false);
        encoder.cpxu(source, options, scale, level, innerStream);
    }
}
