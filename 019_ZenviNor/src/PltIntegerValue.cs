internal sealed partial class PltIntegerValue : FilterKind2
{
    /// <summary>
    /// Gets the command parameter opcode.
    /// </summary>
    internal override int GetCode() => 22;

    /// <summary>
    /// Truncates toward zero.
    /// </summary>
    internal int ToInt() => (int)GetPrimary();

    /// <summary>
    /// Creates the solid fill for the owner color.
    /// </summary>
    /// <returns>
    /// A new solid fill.
    /// </returns>
    internal override Brush3 CreateShape(ArgbColor3 ownerBuilder, PenSettings item, ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        return new SolidFill(ownerBuilder);
    }

    /// <summary>
    /// Creates a copy of another PW
    /// </summary>
    /// <returns>True if the other parameter is a PW</returns>
    protected override bool TryCreate(FilterKind2 other, out FilterKind2 param)
    {
        param = null;
        if (!(other is PltIntegerValue o))
        {
            return false;
        }

        param = new PltIntegerValue(o.ToInt());
        return true;
    }

    /// <summary>
    /// Only opcode 22 is accepted. With no arguments, the parameterless constructor's default is
    /// used.
    /// </summary>
    protected override bool TryCreate(int command, double[] args, out FilterKind2 param)
    {
        param = null;

        if (command != GetCode())
        {
            return false;
        }

        if (args.Length != 0)
        {
            param = new PltIntegerValue(args[0]);
        }
        else
        {
            param = new PltIntegerValue();
        }

        return true;
    }
}
