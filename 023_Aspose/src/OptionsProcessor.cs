/// <summary>
/// Processor created from options.
/// </summary>
internal sealed class OptionsProcessor : ParameterizedBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OptionsProcessor"/> class.
    /// </summary>
    /// <param name="options">The options.</param>
    public OptionsProcessor(ProcessorOptions2 options)
        : base(options)
    {
    }
}
