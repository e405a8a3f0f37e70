internal sealed partial class OmittedSegment : IndexRange2
{
    /// <summary>
    /// One shared object built with -1, -1. GetInstance returns this same instance on every call,
    /// and it reports the Omitted token kind.
    /// </summary>
    private static readonly OmittedSegment Instance = new OmittedSegment(-1, -1);

    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.Omitted;
    }

    public override string ToString()
    {
        return ResourceStrings2.GetString(-923331288);
    }

    public static OmittedSegment GetInstance()
    {
        return Instance;
    }
}
