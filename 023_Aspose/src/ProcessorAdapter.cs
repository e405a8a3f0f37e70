/// <summary>
/// Forwards a region to an image output together with a copy step.
/// </summary>
internal sealed class ProcessorAdapter : DecodeHandler
{
    #region Fields

    /// <summary>
    /// The output that receives the region.
    /// </summary>
    private readonly IImageOutput output;

    /// <summary>
    /// The copy step passed along with the region.
    /// </summary>
    private readonly CopyStepBase copyStep;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessorAdapter"/> class.
    /// </summary>
    /// <param name="output">The output that receives the region.</param>
    /// <param name="copyStep">The copy step passed along with the region.</param>
    public ProcessorAdapter(IImageOutput output, CopyStepBase copyStep)
    {
        // Both references are stored without null checks, so a null output fails only when Process
        // first calls it.
        this.output = output;
        this.copyStep = copyStep;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Passes the given region to the output.
    /// </summary>
    /// <param name="rect">The region to process.</param>
    public void Process(IntRect rect)
    {
        // Every call passes on the copy step given at construction; the adapter keeps no other
        // state between regions.
        this.output.oEiFd(rect, this.copyStep);
    }

    #endregion Methods
}
