/// <summary>
/// Sets a graphic item's index from a 16-bit value that is halved and then reduced by one; objects
/// that are not graphic items are left unread.
/// </summary>
sealed class CdrRadiusAssigner : CdrObjectReader
{
    protected override void ReadObjectBody (ChunkStreamReader reader, CdrImageLoader loader, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int length)
    {
        CdrGraphicItem item = cdrObject as CdrGraphicItem;

        if (item == null)
        {
            return;
        }
        else
        {
            // Integer division truncates toward zero, so a stored 6 or 7 gives 2, and a stored 0
            // or 1 gives -1.
            item.Index = reader.ReadInt16() / 2 - 1;
            return;
        }
    }
}
