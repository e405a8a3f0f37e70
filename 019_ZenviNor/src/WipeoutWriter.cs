/*
 * Serializes a CadWipeout through the entity handler base, using the wipeout kept by the
 * constructor. HasExtraData writes its fields in a fixed order, ending with the boundary count and
 * each boundary point. CollectReferences adds a handle entry for the image definition and one for
 * its reactor, each only when its hex string is not null or empty.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class WipeoutWriter : EntityHandlerBase
{
    private readonly CadWipeout wipeout;

    public WipeoutWriter(BitWriter5 writer, CadWipeout wipeout, DimensionData data) : base(writer, wipeout, AcDbObjectType.WIPEOUT, data)
    {
        this.wipeout = wipeout;
    }

    protected override bool HasExtraData()
    {
        // Fields are written back to back in this order, so reordering any write changes the
        // layout of everything after it.
        WriteInteger(wipeout.ClassVersion);

        WritePoint3D(wipeout.InsertionPoint);
        WritePoint3D(wipeout.VectorU);
        WritePoint3D(wipeout.VectorV);
        WritePoint2DCoords(wipeout.ImageSizeInPixels);
        WriteSmallInt(wipeout.ImageDisplayProp);
        // Only a ClippingState of 1 writes true; any other value writes false.
        WriteFlag(wipeout.ClippingState == 1);
        WriteByte((byte) wipeout.WipeoutBrightness);
        WriteByte((byte) wipeout.WipeoutContrast);
        WriteByte((byte) wipeout.Fade);
        // WriteClipFlag is empty in this class, so the clipping mode writes nothing unless a
        // subclass overrides it.
        WriteClipFlag(wipeout.ClippingMode);
        WriteSmallInt(wipeout.ClippingBoundaryType);

        // The count comes from ClipBoundariesCount rather than from enumerating ClipBoundaries, so
        // the two must agree for the count to match the points that follow.
        WriteInteger(wipeout.ClipBoundariesCount);
        foreach (Cad2DPoint boundaryPoint in wipeout.ClipBoundaries)
        {
            WritePoint2DCoords(boundaryPoint);
        }

        return true;
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        base.CollectReferences(items);

        if (!string.IsNullOrEmpty(wipeout.ImageDefReference))
        {
            // Parses the string as base 16, so "1A" gives handle 26; a string that is not hex
            // makes Convert.ToInt64 throw.
            long definitionHandle = System.Convert.ToInt64(wipeout.ImageDefReference, 16);
            HandleEntry definitionEntry = new HandleEntry();
            // This entry uses code 5 and the reactor entry uses code 3. Each index comes from
            // CountSignificantBytes of its handle.
            definitionEntry.SetCode(5);
            definitionEntry.SetIndex(CountSignificantBytes(definitionHandle));
            definitionEntry.SetHandle(definitionHandle);
            References.Add(definitionEntry);
        }

        if (!string.IsNullOrEmpty(wipeout.ImageDefReactorReference))
        {
            long reactorHandle = System.Convert.ToInt64(wipeout.ImageDefReactorReference, 16);
            HandleEntry reactorEntry = new HandleEntry();
            reactorEntry.SetCode(3);
            reactorEntry.SetIndex(CountSignificantBytes(reactorHandle));
            reactorEntry.SetHandle(reactorHandle);
            References.Add(reactorEntry);
        }
    }

    public override void WriteString(string value)
    {
        WriteStringField(value);
    }

    protected virtual void WriteClipFlag(bool clipping)
    {
    }
}
