/*
 * Two token types keep a start and end index and store their text as an id in a static
 * ResourceTable3 shared by all tokens of that type. Each constructor registers its string and
 * keeps the returned id. Text is read back by that id, and because the two types use separate
 * tables, their ids aren't comparable.
 */
using System.Runtime.CompilerServices;

internal sealed class KeywordToken : IndexRange2
{
    public KeywordToken(string aString, int aStartIndex, int aEndIndex) : base(aStartIndex, aEndIndex)
    {
        this.LookupIndex(aString);
    }

    public string GetText()
    {
        return KeywordToken.names.GetString(this.index);
    }

    public void LookupIndex(string aName)
    {
        KeywordToken.names.GetOrAddId(aName, out this.index);
    }

    [SpecialName]
    public sealed override StepTokenKind CreateHandle()
    {
        return StepTokenKind.Keyword;
    }

    public override string ToString()
    {
        return this.GetText();
    }

    private static readonly ResourceTable3 names = new ResourceTable3();

    /// <summary>
    /// Stays -1 until LookupIndex stores an id, which the constructor always triggers.
    /// </summary>
    private int index = -1;
}

internal sealed class ConstantToken : IndexRange2
{
    public ConstantToken(string aString, int aStartIndex, int aEndIndex) : base(aStartIndex, aEndIndex)
    {
        this.LookupIndex(aString);
    }

    public string GetConstantText()
    {
        return ConstantToken.names.GetString(this.index);
    }

    public void LookupIndex(string aName)
    {
        ConstantToken.names.GetOrAddId(aName, out this.index);
    }

    [SpecialName]
    public sealed override StepTokenKind CreateHandle()
    {
        return StepTokenKind.ConstantInstance;
    }

    public override string ToString()
    {
        // Unlike KeywordToken, the text is prefixed with a resource string.
        return ResourceStrings2.GetString(-923331296) + this.GetConstantText();
    }

    private static readonly ResourceTable3 names = new ResourceTable3();

    private int index = -1;
}
