/// <summary>
/// Supplies the parts the base stream processor asks for: the wrapped input stream as decoder, an
/// ASCII sanitizer as text config, a name reader built from those two, a position reader over the
/// current strategy, and a strategy locator over an interpreter strategy loader. Each getter builds
/// a new object per call, except the decoder, which is the single CopiedStream made in the
/// constructor. The Try methods turn a null input or a failed lookup into false, with a null or
/// empty out value.
/// </summary>
internal sealed class StlFormatHandler2 : StreamProcessorBase
{
    private CopiedStream stream;

    internal StlFormatHandler2(System.IO.Stream fileStream)
    {
        if (fileStream == null)
        {
            throw new System.ArgumentNullException("fileStream");
        }

        stream = new CopiedStream(fileStream);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override QueueSource GetInputSource()
    {
        return new StlFacetPositionReader(GetStrategy());
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override IDecoder GetDecoder()
    {
        return stream;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override IBinaryTextParser GetConfig()
    {
        return new AsciiSanitizer();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override ChunkSink GetRawPath()
    {
        // Calls both getters again, so the name reader shares the one wrapped stream but gets its
        // own sanitizer.
        return new StringSourceReader(new VersionStringReader(GetDecoder(), GetConfig()));
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override IStlStrategyProvider GetDefaultOptions()
    {
        return new StlInterpreterStrategyLoader();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override IStrategyLocator GetStrategyKey()
    {
        return new InterpreterLocator(GetDefaultOptions());
    }

    protected override bool TryReadTokens(QueueSource source, out System.Collections.Generic.Queue<int> tokens)
    {
        if (source == null)
        {
            tokens = null;
            return false;
        }
        System.Collections.Generic.Queue<int> queue = source.CollectPositions();
        // The collected positions are kept only when the strategy accepts their count; otherwise
        // they are dropped and false is returned.
        if (GetStrategy().CheckResultCount(queue))
        {
            tokens = queue;
            return true;
        }
        tokens = null;
        return false;
    }

    protected override bool TryCreateStrategy(string name, IStrategyLocator locator, out ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter.IStlInterpreterStrategy strategy)
    {
        if (locator == null)
        {
            strategy = null;
            return false;
        }

        // A null from the locator means no strategy matches the name, which gives false.
        strategy = locator.FindStrategy(name);
        if (strategy == null)
        {
            return false;
        }

        return true;
    }

    protected override bool TryGetFormatName(ChunkSink sink, out string name)
    {
        if (sink == null)
        {
            name = string.Empty;
            return false;
        }
        if (!sink.TryGetName(out var value))
        {
            name = string.Empty;
            return false;
        }

        name = value;
        return true;
    }
}
