internal abstract class NamePairBase : ProcessorBase2
{
    /// <summary>The first value.</summary>
    private string firstValue;
    /// <summary>The second value.</summary>
    private string secondValue;

    /// <summary>Initializes a new instance of the <see cref="NamePairBase"/> class.</summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    protected NamePairBase(string first, string second)
    {
        this.firstValue = first;
        this.secondValue = second;
    }

    /// <summary>Gets the first value.</summary>
    public string GetFirstValue()
    {
        return this.firstValue;
    }

    /// <summary>Gets the second value.</summary>
    public string GetSecondValue()
    {
        return this.secondValue;
    }
}
