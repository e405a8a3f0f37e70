using System.Text;

internal sealed class ColumnNameProvider : LabelAlphabetBase
{
    /// <summary>
    /// An index of 0 or below goes to a different provider.
    /// </summary>
    public override string __n5720dbc2dddd3dad9b3caf9e(int index)
    {
        if (index <= 0)
        {
            return emoh().avol().__n5720dbc2dddd3dad9b3caf9e(index);
        }

        StringBuilder builder = new StringBuilder();
        int letterCount = emoh().avny().Count;
        // With 26 letters, index 27 gives letter 0 repeated twice, (27-1)/26 = 1 extra, which
        // yields "AA". Index 26 gives letter 25 once.
        int letterIndex = (index - 1) % letterCount;
        int repeats = (index - 1) / letterCount;
        do
        {
            builder.Append(emoh().avny()[letterIndex]);
            repeats--;
        }
        while (repeats >= 0);

        return builder.ToString();
    }
}
