/// <summary>
/// Replaces one specific ColorValue2 with another. When writing, it hands a single DrawCommand
/// holding that pair to the block's metadata. Both values are set in the constructor and cannot be
/// changed afterwards, because the setters are private.
/// </summary>
internal sealed class PairSubstitution : BinaryWriterBase
{
    private ColorValue2 source;

    private ColorValue2 replacement;

    private DrawCommand[] commands;

    private ColorValue2 GetSource()
    {
        return source;
    }

    private void SetSource(ColorValue2 d)
    {
        source = d;
    }

    private ColorValue2 GetReplacement()
    {
        return replacement;
    }

    private void SetReplacement(ColorValue2 d)
    {
        replacement = d;
    }

    private DrawCommand[] GetCommands()
    {
        return commands;
    }

    private void SetCommands(DrawCommand[] d)
    {
        commands = d;
    }

    public PairSubstitution(ColorValue2 d, ColorValue2 e)
    {
        SetSource(d);
        SetReplacement(e);
        // The command array is built once from the pair, so WriteTo always passes the same array
        // instance.
        SetCommands(new DrawCommand[1]
        {
            new DrawCommand(GetSource(), GetReplacement())
        });
    }

    public override void WriteTo(BlockNode d)
    {
        d.GetMetadata().ecco(GetCommands());
    }

    public override ColorValue2 Transform(ColorValue2 d)
    {
        // Matching uses Equals against the source. Any other value, including one that is merely
        // similar, comes back unchanged.
        if (!d.Equals(GetSource()))
        {
            return d;
        }
        return GetReplacement();
    }
}
