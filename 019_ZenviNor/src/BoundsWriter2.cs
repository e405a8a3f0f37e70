/// <summary>
/// Serializes a CmykColor3 by casting the incoming object and writing its channels in magenta,
/// yellow, black, cyan order.
/// </summary>
internal sealed class BoundsWriter2 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase a, System.IO.BinaryWriter b)
    {
        var color = (CmykColor3)(object)a;

        b.Write(color.GetMagenta());

        b.Write(color.GetYellow());

        b.Write(color.GetBlack());

        b.Write(color.GetCyan());
    }
}
