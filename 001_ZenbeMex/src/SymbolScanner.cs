/// <summary>
/// Reports whether a geometry's records contain an enabled fill. Scan wraps the bounds in a
/// FieldBuffer, which calls back through IEnabled.ProcessNext while Process runs; a Fill record
/// whose loaded FillSettings are enabled sets the flag, and ProcessNext always returns true.
/// </summary>
internal sealed class SymbolScanner : IEnabled
{
    private bool found;
    private readonly FieldBuffer buffer;

    private SymbolScanner(GeometryBounds bounds)
    {
        buffer = new FieldBuffer(bounds, this);
    }

    internal static bool Scan(GeometryBounds bounds)
    {
        SymbolScanner scanner = new SymbolScanner(bounds);

        scanner.buffer.Process();

        return scanner.found;
    }

    bool IEnabled.ProcessNext()
    {
        if (buffer.GetRecord().GetCode() == BuiltinStyleCode.Fill)
        {
            FillSettings settings = new FillSettings(true);
            settings.Load(buffer.GetData());

            if (settings.IsEnabled())
            {
                found = true;
            }
        }

        return true;
    }
}
