/*
 * Produces successive short codes from a counter: each call encodes the current counter value,
 * starting at 0, and then increments it.
 */
using System.Text;

internal sealed class LetterCodeGenerator
{
    private int nextId;

    /// <summary>
    /// Get encoded value of the ID
    /// </summary>
    public string NextCode()
    {
        int next = this.nextId++;
        return EncodeId(next);
    }

    private static string EncodeId(int id)
    {
        const int nCapitalLetters = 'Z' - 'A' + 1;
        const int nSmallLetters = 'z' - 'a' + 1;
        const int nLetters = nCapitalLetters + nSmallLetters;

        StringBuilder idString = new StringBuilder();
        while (true)
        {
            // Writes id in base 52, inserting each digit's character at the front so the most
            // significant digit comes first. An id of 53 gives the digits 1 and 1. An id of 0
            // still yields one character, because the loop body runs before id is tested.
            int currentDigit = id % nLetters;

            // convert to letter
            idString.Insert(0, ResourceStrings2.GetString(-923677701)[currentDigit]);
            id /= nLetters;

            if (id <= 0)
                break;
        }

        return idString.ToString();
    }
}
