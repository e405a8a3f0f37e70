/// <summary>
/// Resolves a name for a code index: indices below cdmi() or at or past cdmi() plus the cdmk()
/// count go to cdmx(), and indices between those read cdmk() at index minus cdmi().
/// </summary>
internal sealed class ChainedListSource : FontSourceReader
{
    public override string GetNameForCode(int index)
    {
        if (index < GetSource().cdmi())
        {
            return GetSource().cdmx().GetNameForCode(index);
        }
        if(index < GetSource().cdmk().Count + GetSource().cdmi())
        {
            return GetSource().cdmk()[index - GetSource().cdmi()];
        }
        return GetSource().cdmx().GetNameForCode(index);
    }
}
