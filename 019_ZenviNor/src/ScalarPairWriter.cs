/*
 * OnBeforeWrite consumes a short and two doubles without keeping them, and OnAfterRead writes
 * zeros in the same short, double, double layout.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ScalarPairWriter : ToleranceObjectHandler
{
    protected override void OnBeforeWrite()
    {
        var fCacheFriendly = this.ReadShort();
        this.ReadDoubleField();
        this.ReadDoubleField();
    }

    protected override void OnAfterRead()
    {
        this.reader.WriteSmallInt(0);
        this.reader.WriteDouble(0);
        this.reader.WriteDouble(0);
    }
}
