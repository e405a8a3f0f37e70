/*
 * A BaseFormat that always reports FormatKind.Extended and carries one marked flag, false until
 * SetMarked changes it.
 */
#pragma warning disable 1591

internal sealed class ExtendedSection : BaseFormat
{
    private bool isMarked;

    internal override FormatKind Kind()
    {
        return FormatKind.Extended;
    }

    internal bool IsMarked()
    {
        return this.isMarked;
    }

    internal void SetMarked(bool marked)
    {
        this.isMarked = marked;
    }
}
