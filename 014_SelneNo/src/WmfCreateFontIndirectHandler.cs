/*
 * Adds a create-font record's LogFont to the collection's fonts under the record's Index; any
 * other record type throws ArgumentException naming both types.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreateFontIndirectHandler : WmfRecordHandler
{
    public override void CreateFontInDirect(WmfObject obj, bool last, IPositionable wmr)
    {
        WmfCreateFontInDirect rec = obj as WmfCreateFontInDirect;
        if (rec == null)
        {
            throw new System.ArgumentException(this.GetType().Name + " to " + obj.GetType().Name);
        }

        wmr.GetObjectCollection().GetFonts().AddIndex(rec.Index, rec.LogFont);
    }
}
