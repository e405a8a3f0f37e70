/*
 * Accepts an entry when its insets' btvy() value is at most GetIndex(), so an equal value passes.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class ItemCountRule : IndexedElementBase
{
    public override bool IsWithinLimit(DisplaySettings ixdEntry)
    {
        return ixdEntry.GetInsets().btvy() <= GetIndex();
    }
}
