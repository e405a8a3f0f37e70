/*
 * Keeps a RegionModel built from a rectangle and copies its hjj() value into the options under one
 * key, starting at revision 1. The constructor subscribes aewi to the model through aewg.
 * SetSource updates the stored value but does not subscribe the new model.
 */
using System;

#pragma warning disable HAA0101 // Array allocation for params parameter
#pragma warning disable HAA0301 // Closure allocation source

internal sealed class RectangleTracker : OptionsContainer
{
    private RegionModel source;
    private int revision;

    public RectangleTracker(Aspose.PSD.Rectangle rectangle)
    {
        SetRevision(1);
        SetSource(new RegionModel(rectangle));
        SetValue(StringTable.DecodeString(2109639915), (object)Source().hjj());
        SubscribeToSource();
    }

    public int Revision()
    {
        return revision;
    }

    private void SetRevision(int value)
    {
        revision = value;
    }

    public RegionModel Source()
    {
        return source;
    }

    internal void SetSource(RegionModel value)
    {
        source = value;
        SetValue(StringTable.DecodeString(2109639915), (object)value.hjj());
    }

    private void SubscribeToSource()
    {
        Source().aewg(new System.EventHandler(aewi));
    }
}
