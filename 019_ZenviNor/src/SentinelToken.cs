internal sealed partial class SentinelToken : IndexRange2
{
    /// <summary>
    /// This single shared instance with range (-1, -1) marks a version conflict, and its ToString
    /// reports that.
    /// </summary>
    private static readonly SentinelToken sentinel = new SentinelToken(-1, -1);

    [System.Runtime.CompilerServices.SpecialName]
    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.LeftParen;
    }

    /// <summary>
    /// Converts the numeric value of this instance to its equivalent string representation.
    /// </summary>
    /// <returns>
    /// The string representation of the value of this instance.
    /// </returns>
    public override string ToString()
    {
        return "(Conflicted by varying version)";
    }


    public static SentinelToken GetSentinel()
    {
        return sentinel;
    }

}
