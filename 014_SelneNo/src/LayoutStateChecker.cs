/// <summary>
/// Layout state whose constructor clears cyqo and whose Reset throws RecordParseException unless
/// byvq equals HeaderMagic.LutAToB.
/// </summary>
internal sealed class LayoutStateChecker : LayoutStateBase
{
    public LayoutStateChecker()
    {
        cyqo = false;
    }

    protected override void Reset()
    {
        if (byvq != HeaderMagic.LutAToB)
        {
            throw new RecordParseException();
        }
    }
}
