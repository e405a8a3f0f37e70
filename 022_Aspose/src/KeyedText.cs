internal sealed partial class KeyedText
{
    int position;
    string text;
    public static readonly char delimiter;
    /// <summary>
    /// Chains to the string constructor with null, so ltt runs no matter which constructor is used.
    /// </summary>
    public KeyedText() : this(null)
    {
    }
    
    public KeyedText(string text)
    {
        ltt(text);
    }
}
