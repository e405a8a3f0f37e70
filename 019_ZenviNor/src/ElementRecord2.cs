/*
 * Holds an element's id, level, properties and symbology values. The getters are public and the
 * setters are private, so code outside this class can read these values but cannot change them
 * through it.
 */
using ZenviNor.FileFormats.Dgn;

internal sealed class ElementRecord2
{
    private ushort elementId;

    private short level;

    private DgnElementProperties properties;

    private PackedShortFields symbology;

    public ushort GetElementId()
    {
        return this.elementId;
    }

    private void SetElementId(ushort a)
    {
        this.elementId = a;
    }

    public short GetLevel()
    {
        return this.level;
    }

    private void SetLevel(short a)
    {
        this.level = a;
    }

    public DgnElementProperties GetProperties()
    {
        return this.properties;
    }

    private void SetProperties(DgnElementProperties a)
    {
        this.properties = a;
    }

    public PackedShortFields GetSymbology()
    {
        return this.symbology;
    }

    private void SetSymbology(PackedShortFields a)
    {
        this.symbology = a;
    }
}
