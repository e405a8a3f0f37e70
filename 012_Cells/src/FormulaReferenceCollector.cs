/// <summary>
/// For each tested buffer entry that is a formula, writes its length into a caller-supplied array,
/// indexed by call order.
/// </summary>
internal sealed class FormulaReferenceCollector : IMatchTest
{
    private int[] lengths;
    private int position = -1;

    internal FormulaReferenceCollector(int[] lengths)
    {
        this.lengths = lengths;
    }

    public bool Matches(ValueBuffer buffer, int index)
    {
        // The position advances on every call, match or not. The array therefore needs one slot
        // per call, and slots for non-formula entries keep their previous values.
        this.position++;
        if (buffer.GetHandle(index) != ValueKind11.Formula)
        {
            if (ErrorLogger.bxtg())
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187794503));
                DateConverter3.bbyy(stringBuilder, buffer.Capacity(), buffer.mwt(index));
                ErrorLogger.bxtg(stringBuilder.ToString());
            }
            return false;
        }
        this.lengths[this.position] = buffer.GetLength(index);
        return true;
    }
}
