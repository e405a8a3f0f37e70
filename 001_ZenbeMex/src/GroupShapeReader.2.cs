/// <summary>
/// Reads a group shape only when the current element's local name matches one table string, then
/// walks its children until that element closes. A child matching a second name is built by
/// GroupShapeBuilder and other children are skipped. The last child built is returned, or null if
/// there is none.
/// </summary>
internal sealed class GroupShapeReader : ReaderBase
{
    private GroupShapeReader()
    {
    }

    internal static ZenbeMex.Drawing.GroupShape ReadGroupShape(ReaderContext context)
    {
        ReaderBase2 reader = context.GetReader();
        if (reader.GetLocalName() != StringTable2.Lookup(-2076312160))
        {
            return null;
        }

        ZenbeMex.Drawing.GroupShape groupShape = null;
        while (reader.ReadUntilElement(StringTable2.Lookup(-2076312160)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076794009))
            {
                groupShape = GroupShapeBuilder.TryCreateFlaggedGroup(context);
            }
            else
            {
                ReaderBase.SkipElement(reader);
            }
        }

        return groupShape;
    }
}
