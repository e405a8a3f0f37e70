/// <summary>
/// Wraps base closing with one extra step before it and one after. It adds one step before base
/// initialization and sends strings to edms without calling the base writer.
/// </summary>
internal sealed class TextElementWriter : OrdinateDimensionObject
{
    public override void Close()
    {
        __n32f4e4bec99dac74bc21ca30();
        base.Close();
        ccvg();
    }

    public override void WriteString(string value)
    {
        edms(value);
    }

    protected override void OnInitialize()
    {
        __nca9dff98ae994b4c6034753b();
        base.OnInitialize();
    }
}
