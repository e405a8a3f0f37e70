internal sealed partial class ExportContext
{
    private readonly ExportOwner owner;
    private string name;
    /// <summary>
    /// The start and end markers, like the three ranges below, begin as null.
    /// </summary>
    private Marker startMarker;
    private Marker endMarker;
    private ExportWriter writer;
    /// <summary>
    /// Both flags start false and are kept apart, so being started and being finished are tracked
    /// separately.
    /// </summary>
    private bool started;
    private bool finished;
    private ExportRange firstRange;
    private ExportRange secondRange;
    private ExportRange thirdRange;
    /// <summary>
    /// Both are set once by the private constructor and cannot change afterwards.
    /// </summary>
    private readonly bool hasFillSpace;
    private readonly bool hasLayout;
    /// <summary>
    /// The stack, queue and buffer are allocated by their initializers for every instance, before
    /// the constructor body runs.
    /// </summary>
    private readonly ExportStack stack = new ExportStack();
    private readonly ExportQueue queue = new ExportQueue();
    private readonly ExportBuffer buffer = new ExportBuffer();

    //----------------------------------------------------------------------

    private ExportContext(ExportOwner owner, bool hasFillSpace, bool hasLayout)
    {
        this.owner = owner;
        this.hasFillSpace = hasFillSpace;
        this.hasLayout = hasLayout;
    }
}
