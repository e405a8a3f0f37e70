/*
 * Holds the loading flags copied from a PsdLoadOptions object. The constructor applies a default
 * PsdLoadOptions. ApplyOptions overwrites three values: the read-only flag from ReadOnlyMode, the
 * repaint flag, and the read-only kind from ReadOnlyType. ApplyOptions leaves the offset index
 * pair alone; it keeps its default until SetOffsetIndex is called.
 */
using Aspose.PSD.ImageLoadOptions;

internal sealed class PsdLoadSettings
{
    private bool readOnlyFlag;
    private bool allowNonChangedLayerRepaint;
    private ReadOnlyMode readOnlyKind;
    private Pair<long, int> offsetIndex;

    public PsdLoadSettings()
    {
        ApplyOptions(new PsdLoadOptions());
    }


    public bool ReadOnlyFlag()
    {
        return readOnlyFlag;
    }

    public void SetReadOnlyFlag(bool value)
    {
        readOnlyFlag = value;
    }


    public bool AllowNonChangedLayerRepaint()
    {
        return allowNonChangedLayerRepaint;
    }

    public void SetAllowNonChangedLayerRepaint(bool value)
    {
        allowNonChangedLayerRepaint = value;
    }


    public ReadOnlyMode ReadOnlyKind()
    {
        return readOnlyKind;
    }

    public void SetReadOnlyKind(ReadOnlyMode value)
    {
        readOnlyKind = value;
    }


    public Pair<long, int> OffsetIndex()
    {
        return offsetIndex;
    }

    public void SetOffsetIndex(Pair<long, int> value)
    {
        offsetIndex = value;
    }

    public void ApplyOptions(PsdLoadOptions psdLoadOptions)
    {
        SetReadOnlyFlag(psdLoadOptions.ReadOnlyMode);
        SetAllowNonChangedLayerRepaint(psdLoadOptions.AllowNonChangedLayerRepaint);
        SetReadOnlyKind(psdLoadOptions.ReadOnlyType);
    }
}
