/*
 * Sets up a stream-processing pipeline for one file path. Factory overrides supply the decoder,
 * the ASCII sanitizer, the raw reader chain, the position reader and the interpreter strategy
 * lookup, which the base class combines. IsBusy defers to the base class only when the path names
 * an existing file with the expected extension. The Try methods turn a null input or an empty
 * result into false, with null or empty outputs.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;

internal sealed class StlFileLoader : StreamProcessorBase
{
    private string filePath;

    internal StlFileLoader(string path)
    {
        SetFilePath(path);
    }

    protected override QueueSource GetInputSource()
    {
        // The position reader is built around the base class's current strategy, so it reflects
        // whatever strategy is set at call time.
        return new StlFacetPositionReader(GetStrategy());
    }

    protected override IDecoder CreateDecoder()
    {
        // Each call creates a new decoder over the stored path.
        return new StreamEntry(GetFilePath(), new FileSystemReader());
    }

    protected override IBinaryTextParser GetConfig()
    {
        return new AsciiSanitizer();
    }

    protected override ChunkSink GetRawPath()
    {
        IDecoder decoder = CreateDecoder();
        // The raw path opens its own decoder, sanitizes it with the config, reads a version
        // string, and exposes the result as a string source.
        return new StringSourceReader(new VersionStringReader(decoder, GetConfig()));
    }

    protected override IStlStrategyProvider GetDefaultOptions()
    {
        return new StlInterpreterStrategyLoader();
    }

    protected override IStrategyLocator GetStrategyKey()
    {
        return new InterpreterLocator(GetDefaultOptions());
    }

    protected string GetExpectedExtension()
    {
        return ResourceStrings2.GetString(-923429749);
    }

    protected string GetFilePath()
    {
        return filePath;
    }

    private void SetFilePath(string path)
    {
        filePath = path;
    }

    public sealed override bool IsBusy()
    {
        // A missing, empty or wrongly named file reports not busy without consulting the base
        // class.
        if (!IsValidFile())
        {
            return false;
        }

        return base.IsBusy();
    }

    protected override bool TryReadTokens(QueueSource source, out Queue<int> tokens)
    {
        if (source == null)
        {
            tokens = null;
            return false;
        }

        Queue<int> positions = source.CollectPositions();
        // An empty position queue counts as failure, so a true result always carries at least one
        // position.
        if (positions.Count == 0)
        {
            tokens = null;
            return false;
        }

        tokens = positions;
        return true;
    }

    protected override bool TryCreateStrategy(string key, IStrategyLocator locator, out IStlInterpreterStrategy strategy)
    {
        if (locator == null)
        {
            strategy = null;
            return false;
        }

        strategy = locator.FindStrategy(key);
        // A locator that finds no strategy for the key yields false with a null strategy.
        return strategy != null;
    }

    protected override bool TryGetFormatName(ChunkSink sink, out string name)
    {
        // Every failure leaves the name as the empty string, never null.
        if (sink == null)
        {
            name = string.Empty;
            return false;
        }

        string foundName;
        if (sink.TryGetName(out foundName))
        {
            name = foundName;
            return true;
        }

        name = string.Empty;
        return false;
    }

    private bool IsValidFile()
    {
        if (string.IsNullOrEmpty(GetFilePath()))
        {
            return false;
        }

        if (!File.Exists(GetFilePath()))
        {
            return false;
        }

        // FileInfo.Extension includes the leading dot and is lower-cased with the current culture
        // before it is compared to the expected extension.
        return new FileInfo(GetFilePath()).Extension.ToLower() == GetExpectedExtension();
    }
}
