/*
 * Holds three choices (highlighter kind, output target and output format) and turns them into a
 * highlighter. The settings round-trip through a stream as three variable-length integers. WriteTo
 * and the stream constructor must use the same order.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Highlighters;
using GalnoRas.Search.Options;
using System;
using System.IO;

internal sealed class SearchOutputSettings
{
    private DocumentSource3 highlighterType;

    private DataSourceKind outputAdapterType;

    private OutputFormat outputFormat;

    public SearchOutputSettings(DocumentSource3 highlighterType, DataSourceKind outputAdapterType, OutputFormat outputFormat)
    {
        this.SetKind(highlighterType);
        this.SetTarget(outputAdapterType);
        this.SetFormat(outputFormat);
    }

    public SearchOutputSettings(Stream input)
    {
        // Reads kind, target, format in the order WriteTo writes them. The casts accept any
        // integer, so an unknown value surfaces only later as InvalidOperationException from
        // CreateHighlighter or CreateOutputAdapter.
        this.SetKind((DocumentSource3)BinarySerializer.ReadVarInt(input));
        this.SetTarget((DataSourceKind)BinarySerializer.ReadVarInt(input));
        this.SetFormat((OutputFormat)BinarySerializer.ReadVarInt(input));
    }

    public DocumentSource3 Kind()
    {
        return this.highlighterType;
    }

    private void SetKind(DocumentSource3 value)
    {
        this.highlighterType = value;
    }

    public DataSourceKind Target()
    {
        return this.outputAdapterType;
    }

    private void SetTarget(DataSourceKind value)
    {
        this.outputAdapterType = value;
    }

    public OutputFormat Format()
    {
        return this.outputFormat;
    }

    private void SetFormat(OutputFormat value)
    {
        this.outputFormat = value;
    }

    public void WriteTo(Stream output)
    {
        // Enum members are stored as their integer values, so renumbering an enum changes the
        // meaning of data already written.
        BinarySerializer.WriteVarInt((int)this.Kind(), output);
        BinarySerializer.WriteVarInt((int)this.Target(), output);
        BinarySerializer.WriteVarInt((int)this.Format(), output);
    }

    public Highlighter CreateHighlighter(TempFileAllocator index, string rootLocalFolder)
    {
        switch (Kind())
        {
            // Only the Document highlighter needs an output adapter, and so the temp-file
            // allocator and folder. Fragment uses just the format.
            case DocumentSource3.Document:
                return new DocumentHighlighter(CreateOutputAdapter(Target(), Format(), index, rootLocalFolder));

            case DocumentSource3.Fragment:
                return new FragmentHighlighter(Format());

            default:
                throw new System.InvalidOperationException($"The specified highlighter type is not supported: {Kind().ToString()}");
        }
    }

    public static OutputAdapter CreateOutputAdapter(DataSourceKind adapterType, OutputFormat format, TempFileAllocator index, string location)
    {
        switch (adapterType)
        {
            case DataSourceKind.Stream:
                // Each call gets a fresh in-memory buffer.
                MemoryStream stream = new MemoryStream();
                return new StreamOutputAdapter(format, stream);

            case DataSourceKind.File:
                // The allocator chooses a temporary file path under the given folder.
                string filePath = index.CreateTempPath(location);
                return new FileOutputAdapter(format, filePath);

            case DataSourceKind.String:
                return new StringOutputAdapter(format);

            case DataSourceKind.Structure:
                return new StructureOutputAdapter(format);

            default:
                throw new System.InvalidOperationException($"The specified output adapter type is not supported: {adapterType.ToString()}");
        }
    }
}
