using System.Collections.Generic;

using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;

/// <summary>
/// The STL format parser base abstraction.
/// </summary>
internal abstract class StreamProcessorBase : IStlParser
{
    /// <summary>
    /// The stl parser interpreter.
    /// </summary>
    private IStlInterpreterStrategy stlParserInterpreter;

    /// <summary>
    /// The stl file base name.
    /// </summary>
    private string baseName;

    /// <summary>
    /// The consuming buffer.
    /// </summary>
    private Queue<int> consumingBuffer;

    /// <summary>
    /// Gets the source of the content to be consumed.
    /// </summary>
    protected abstract QueueSource GetInputSource();

    /// <summary>
    /// Gets the decoder passed to the interpreter.
    /// </summary>
    protected abstract IDecoder GetDecoder();

    /// <summary>
    /// Gets the configuration passed to the interpreter.
    /// </summary>
    protected abstract IBinaryTextParser GetConfig();

    /// <summary>
    /// Gets the raw input from which the base name is read.
    /// </summary>
    protected abstract ChunkSink GetRawPath();

    /// <summary>
    /// Gets the default strategy provider.
    /// </summary>
    protected abstract IStlStrategyProvider GetDefaultOptions();

    /// <summary>
    /// Gets the locator used to find a suitable interpreter.
    /// </summary>
    protected abstract IStrategyLocator GetStrategyKey();

    /// <summary>
    /// Inits the consuming queue.
    /// </summary>
    /// <param name="source">The content source.</param>
    /// <param name="consumingBuffer">The consuming buffer.</param>
    /// <returns><c>True</c> if the provided content is initialized correctly into the <paramref name="consumingBuffer"/>; <c>False</c> otherwise.</returns>
    protected abstract bool TryReadTokens(QueueSource source, out Queue<int> consumingBuffer);

    /// <summary>
    /// Initializes an Stl parser interpreter.
    /// </summary>
    /// <param name="stlFileBaseName">The stl file base name.</param>
    /// <param name="locator">The locator to find an interpreter fit for interpretation.</param>
    /// <param name="stlParser">The checked interpreter.</param>
    /// <returns><c>True</c> if the interpreter is fit, <c>False</c> otherwise.</returns>
    protected abstract bool TryCreateStrategy(string stlFileBaseName, IStrategyLocator locator, out IStlInterpreterStrategy stlParser);

    /// <summary>
    /// Inits the base name.
    /// </summary>
    /// <param name="rawPath">The raw input.</param>
    /// <param name="baseName">Name of the base.</param>
    /// <returns><c>True</c> if the base name was read; <c>False</c> otherwise.</returns>
    protected abstract bool TryGetFormatName(ChunkSink rawPath, out string baseName);

    /// <summary>
    /// Gets the stl file base name.
    /// </summary>
    /// <returns>The stl file base name.</returns>
    public virtual string GetKey()
    {
        return this.baseName;
    }

    /// <summary>
    /// Sets the base name.
    /// </summary>
    /// <param name="baseName">The stl file base name.</param>
    private void SetKey(string baseName)
    {
        this.baseName = baseName;
    }

    /// <summary>
    /// Gets the consuming buffer.
    /// </summary>
    /// <returns>The consuming buffer.</returns>
    public virtual Queue<int> GetQueue()
    {
        return this.consumingBuffer;
    }

    /// <summary>
    /// Sets the consuming buffer.
    /// </summary>
    /// <param name="queue">The consuming queue.</param>
    private void SetQueue(Queue<int> queue)
    {
        this.consumingBuffer = queue;
    }

    /// <summary>
    /// Gets the stl parser interpreter.
    /// </summary>
    /// <returns>The stl parser interpreter.</returns>
    public IStlInterpreterStrategy GetStrategy()
    {
        return this.stlParserInterpreter;
    }

    /// <summary>
    /// Binds the interpreter to the current stl parsing workflow.
    /// </summary>
    /// <param name="strategyBase">The strategy base.</param>
    protected void InitStrategy(IStlInterpreterStrategy strategyBase)
    {
        // The field is set before the null check, so a null strategy clears any earlier one.
        this.stlParserInterpreter = strategyBase;

        if (this.stlParserInterpreter == null)
        {
            return;
        }

        // The interpreter gets its decoder and configuration only when it is bound, and before any
        // tokens are read.
        this.stlParserInterpreter.Init(this.GetDecoder(), this.GetConfig());
    }

    /// <summary>
    /// Initializes the interpretation.
    /// </summary>
    /// <returns><c>True</c> if no errors were found during the initialization; <c>False</c> otherwise.</returns>
    public bool IsDone()
    {
        // The steps run in order: name, strategy, binding, then tokens, and any failure stops the
        // rest.
        string baseName;

        // The base name is needed first because TryCreateStrategy chooses the interpreter from it.
        if (!this.TryGetFormatName(this.GetRawPath(), out baseName))
        {
            return false;
        }

        IStlInterpreterStrategy stlParserStrategy;

        if (!this.TryCreateStrategy(baseName, this.GetStrategyKey(), out stlParserStrategy))
        {
            return false;
        }

        this.InitStrategy(stlParserStrategy);

        // A creator may report success yet give a null strategy, and this catches that case.
        if (this.GetStrategy() == null)
        {
            return false;
        }

        Queue<int> consumingBuffer;

        // Tokens are read only once an interpreter is bound, so no input is consumed for an
        // unsupported file.
        if (!this.TryReadTokens(this.GetInputSource(), out consumingBuffer))
        {
            return false;
        }

        // The queue and name are stored only on full success, so a failed run keeps the earlier
        // values.
        this.SetQueue(consumingBuffer);
        this.SetKey(baseName);

        return true;
    }

    /// <summary>
    /// Evaluates the stl file interpretation.
    /// </summary>
    /// <returns><c>True</c> if no errors were found during the evaluation; <c>False</c> otherwise.</returns>
    public virtual bool IsBusy()
    {
        // Each call runs the full setup again, including reading tokens.
        if (!this.IsDone())
        {
            return false;
        }

        // A reader may succeed yet give out a null queue, which still counts as failure here.
        if (this.GetQueue() == null)
        {
            return false;
        }

        return true;
    }
}
