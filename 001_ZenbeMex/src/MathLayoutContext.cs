/*
 * Keeps math layout fields for one document, with an ordered OfficeMath map that is created only
 * on request.
 */
using ZenbeMex;
using ZenbeMex.Math;

internal sealed partial class MathLayoutContext
{
    internal MathLayoutContext(bool needOrderedOfficeMathCollection, DocumentBase doc)
    {
        document = doc;
        needOrderedCollection = needOrderedOfficeMathCollection;
        // Without this flag the map stays null.
        if (needOrderedCollection)
            officeMaths = new SeriesIndexMap<OfficeMath>();
    }

    private MathLayoutState state;
    private int position;
    private int count;
    private int level;
    private readonly bool needOrderedCollection;
    private readonly SeriesIndexMap<OfficeMath> officeMaths;
    private readonly DocumentBase document;
}
