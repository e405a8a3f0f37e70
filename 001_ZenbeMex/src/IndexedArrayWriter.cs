/*
 * Writes a bracketed listing of the segments from the CharMapBase. It writes an opening line with
 * the segment count, then one "[count [values]]" line per segment whose array is non-empty, then a
 * closing bracket.
 */
using System.IO;

internal sealed class IndexedArrayWriter : ChunkWriter
{
    #region constructors

    public IndexedArrayWriter(CharMapBase inputData)
        : base(true)
    {
        this.inputData = inputData;
    }

    protected override void WriteContent(Stream stream)
    {
        IndexedList<int[]> segments = inputData.dfob();

        this.brim(stream, "[", FormatHelper.FormatIntCurrent(segments.afbu()));

        for (int i = 0; i < segments.afbu(); i++)
        {
            int count = segments.afbn(i);
            // Empty segments are left out of the body but still counted in the opening total.
            if (segments.afbm(i).Length > 0)
            {
                brin(stream, string.Format("[{0} [{1}]]", FormatHelper.FormatIntWidthD(count), ChunkWriter.brim(segments.afbm(i))));
            }
        }

        brin(stream, "]");
    }       
    #endregion

    #region fields

    private readonly CharMapBase inputData;

    #endregion

}
