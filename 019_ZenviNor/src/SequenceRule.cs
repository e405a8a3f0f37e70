/*
 * Matches a shape pattern in a glyph run at a given position and, on a match, dispatches each of
 * the shape's sub-shapes to a handler from the factory provider. TryMatch first checks the header
 * predicate on the item's code, then picks a candidate list through the footer. FindShape chooses
 * the first candidate whose code sequence matches from the next position, and TryMatch finally
 * advances the caller's position past the match.
 */
using ZenviNor.FileFormats._3DS.Structures;
using ZenviNor.FileFormats._3DS.Utilities;

internal sealed class SequenceRule : IMatcher
{
    private Section2 section;

    private ElementBase element;

    private EntityHandle2 entityHandle;

    private IFactoryProvider factoryProvider;

    internal SequenceRule(Section2 sectionValue, ElementBase elementValue, EntityHandle2 handle, IFactoryProvider provider)
    {
        section = sectionValue;
        element = elementValue;
        factoryProvider = provider;
        entityHandle = handle;
    }

    public bool TryMatch(GlyphRun run, ref int position)
    {
        if (!section.GetHeader().eife(run.GetRun(position).bjxt()))
        {
            return false;
        }
        int shapeIndex = section.GetFooter().aizo(run.GetRun(position).bjxt());
        ShapeDefinition shape = FindShape(run, position, shapeIndex);
        if (shape == null)
        {
            return false;
        }
        bool reverse = false;
        for (int i = 0; i < shape.GetSubShapeCount(); i++)
        {
            int subPosition;
            if (reverse)
            {
                subPosition = position - shape.GetSubShape(i).bmyy();
                if (subPosition < 0)
                {
                    throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923715841), i, section.GetTypeName()));
                }
            }
            else
            {
                subPosition = position + shape.GetSubShape(i).bmyy();
                // Each sub-shape's bmyy offset must land inside the run; an offset past the end
                // throws DwfFormatException naming the sub-shape index and the section type.
                if (subPosition >= run.GetRunCount())
                {
                    throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923715841), i, section.GetTypeName()));
                }
            }
            // subPosition goes to the handler by ref, but it is a fresh local for each sub-shape,
            // so the handler cannot move the outer position.
            factoryProvider.Create(entityHandle, shape.GetSubShape(i).bmyz()).__n978523f50cd971116b91c9a9(run, ref subPosition, position + shape.GetShapeNumber());
        }
        if (!reverse)
        {
            // Leaves position on the last covered item: at position 10 with shape number 4 it
            // becomes 13.
            position = position + (shape.GetShapeNumber() - 1);
        }
        return true;
    }

    private ShapeDefinition FindShape(GlyphRun run, int position, int shapeIndex)
    {
        EntryCollection5<ShapeDefinition> shapes = section[shapeIndex];
        if (shapes == null)
        {
            return null;
        }
        // Candidates are tried in list order on a snapshot array, and the first match wins; a
        // missing list or no match returns null, which TryMatch reports as false.
        foreach (ShapeDefinition shape in shapes.ToArray())
        {
            if (PatternMatcherBase.MatchSequence(run, position + 1, shape.GetCodes(), section.GetFooter(), true))
            {
                return shape;
            }
        }
        return null;
    }
}
