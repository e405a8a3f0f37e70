/*
 * Writes an int in base N, N being the alphabet's letter count, most significant letter first,
 * with a resource-string prefix for negatives.
 */
using System.Text;

internal sealed class IntegerBaseEncoder : LabelAlphabetBase
{
    public override string EncodeInt(int value)
    {
        if (value == 0) return GetAlphabet().GetLetters()[0];

        bool isNegative = false;

        // Negating as long keeps int.MinValue from overflowing.
        long v = value;
        if (v < 0)
        {
            isNegative = true; v *= -1;
        }

        StringBuilder sb = new StringBuilder();
        int divider = GetAlphabet().GetLetters().Count;

        // With ten letters, 120 yields letters[1], letters[2], letters[0].
        while (v != 0)
        {
            int rem = (int)(v % divider);
            sb.Insert(0, GetAlphabet().GetLetters()[rem]);
            v = (int)(v / divider);
        }

        if (isNegative) sb.Insert(0, ResourceStrings2.GetString(-923331280));

        return sb.ToString();
    }
}
