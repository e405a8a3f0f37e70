/*
 * Builds character n-grams from a string and keeps only those for which the option set's
 * TryWriteText returns false. GenerateGrams can pad both ends, slides a window of length n across
 * the text and can add skip-grams that leave out one inner character. GenerateGrams and GetChoices
 * both record the input through SetName and return null for null or empty input. GetChoices passes
 * the subclass's GetOptions result through dbyp on the stored results multiset.
 */
using System.Text;
using System.Collections.ObjectModel;

/// <summary>
/// N-Gram based string tokenizer.
/// </summary>
internal abstract class NGramTokenizer : IOptionSource
{
    private int minimumLength;

    private int maximumLength;

    private ITextBuffer2 optionSet;

    private string name;

    private Multiset<string> results;


    public abstract Collection<string> GetOptions(string p0);


    [System.Runtime.CompilerServices.SpecialName]
    public abstract string GetDefaultChoice();


    protected NGramTokenizer()
    {
    }


    public Collection<string> GenerateGrams(string s, bool padding, int n, int skipGrams)
    {
        if (string.IsNullOrEmpty(s))
            return null;

        SetName(s);

        var len = s.Length;
        var padLen = 0;
        // padLen is n - 1 for positive n and 0 otherwise; it serves both as the pad repeat count
        // and as the prefix length of each skip-gram.
        if (n > 0)
            padLen = n - 1;

        var buf = new StringBuilder(len + (2 * padLen));
        if (padding)
        {
            buf.Insert(0, StringTable.cgza(1247271419), padLen);
        }

        buf.Append(s);

        if (padding)
        {
            buf.Insert(buf.Length, StringTable.cgza(1247086518), padLen);
        }

        string str = buf.ToString();

        // Unpadded text yields len - n + 1 windows: "abcd" with n = 2 gives "ab", "bc" and "cd".
        // Padded text yields len + padLen starts.
        var gramLen = padding ? len + padLen : len - n + 1;

        var result = new Collection<string>();
        for (var i = 0; i < gramLen; i++)
        {
            var nnn = str.Substring(i, n);
            // Repeats are kept in this first pass; only grams rejected by TryWriteText are left
            // out.
            if (!GetOptionSet().TryWriteText(nnn))
                result.Add(nnn);

        }

        if (skipGrams != 0)
        {
            str = buf.ToString();
            gramLen--;
            for (var i = 0; i < gramLen; ++i)
            {
                // Joins padLen characters from i with the character at i + n, skipping position i
                // + padLen: unpadded "abcde" with n = 3 gives "abd" and "bce". gramLen was reduced
                // by one, so there is one start fewer than in the first pass, and any gram already
                // in result is not added again.
                var nn = str.Substring(i, padLen) + str.Substring(i + n, 1);
                if (!GetOptionSet().TryWriteText(nn) && !result.Contains(nn))
                    result.Add(nn);

            }
        }

        return result;
    }


    public Collection<string> GetChoices(string s)
    {
        if (string.IsNullOrEmpty(s))
            return null;

        SetName(s);
        return GetResults().dbyp(GetOptions(s));
    }


    public int GetMinimumLength()
    {
        return minimumLength;
    }


    public void SetMinimumLength(int value)
    {
        minimumLength = value;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public string GetDefaultOption()
    {
        return string.Empty;
    }


    public int GetMaximumLength()
    {
        return maximumLength;
    }


    public void SetMaximumLength(int value)
    {
        maximumLength = value;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public ITextBuffer2 GetOptionSet()
    {
        return optionSet;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public void SetOptions(ITextBuffer2 value)
    {
        optionSet = value;
    }


    public string GetName()
    {
        return name;
    }


    public void SetName(string value)
    {
        name = value;
    }


    public Multiset<string> GetResults()
    {
        return results;
    }


    public void SetResults(Multiset<string> value)
    {
        results = value;
    }
}
