using System.Collections.Generic;
using System;
using ZenbeMex;
using ZenbeMex.AI;
using ZenbeMex.LowCode;

using ZenbeMex.Saving;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Loads every input, hands all of them to the AI model in one call, and saves the single resulting
/// document to the outputs.
/// </summary>
internal sealed class SummaryProcessor : Processor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly SummaryRequest settings;

    internal SummaryProcessor(SummaryRequest summarizeSettings) : base(summarizeSettings)
    {
        this.settings = summarizeSettings;
    }

    /// <summary>
    ///     Creates processor with specified configuration.
    /// </summary>
    /// <param name="summarizeSettings">AI summarize settings (see <see cref="SummaryRequest" />).</param>
    /// <returns>Configured processor.</returns>
    public static SummaryProcessor Create(SummaryRequest summarizeSettings)
    {
        return new SummaryProcessor(summarizeSettings);
    }

    protected override void ExecuteCore()
    {
        // Documents reach the model in the order they were added with From.
        Document[] documents = new Document[this.fgmy().Count];
        for (int i = 0; i < this.fgmy().Count; i++)
        {
            documents[i] = this.fgmy()[i].fams();
        }

        // The result document must be set before the base step runs, because that step writes it
        // to the outputs.
        this.mResultDocument = this.settings.ejut().Summarize(documents, this.settings.ejus());
        base.ExecuteCore();
    }

    /// <summary>
    ///     Summarize text in specified input file and store the result to another file.
    /// </summary>
    /// <param name="inputFileName">Input file name to summarize.</param>
    /// <param name="outputFileName">
    ///     Output file name. The output format is detected automatically using output file name extension.
    /// </param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    public static void SummarizeFile(string inputFileName, string outputFileName, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        // A single file is wrapped in a one-element array so it takes the same path as several
        // files.
        SummarizeFiles(new[] { inputFileName }, outputFileName, aiModel, aiGenerateOptions);
    }

    /// <summary>
    ///     Summarize text in multiple input files and store the result to another file.
    /// </summary>
    /// <param name="inputFileNames">Multiple input file names to summarize.</param>
    /// <param name="outputFileName">
    ///     Output file name. The output format is detected automatically using output file name extension.
    /// </param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    public static void SummarizeFiles(string[] inputFileNames, string outputFileName, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        // The output file name's extension decides the save format; for example, a name ending in
        // .pdf selects Pdf.
        SaveFormat saveFormat = FileFormatUtil.ExtensionToSaveFormat(Path.GetExtension(outputFileName));
        SummarizeFilesAs(inputFileNames, outputFileName, saveFormat, aiModel, aiGenerateOptions);
    }


    /// <summary>
    ///     Summarize text in specified input file and store the result to another file.
    /// </summary>
    /// <param name="inputFileName">Input file name to summarize.</param>
    /// <param name="outputFileName">Output file name.</param>
    /// <param name="saveFormat">Output file format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    public static void SummarizeFileAs(string inputFileName, string outputFileName, SaveFormat saveFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        SummarizeFilesAs(new[] { inputFileName }, outputFileName, saveFormat, aiModel, aiGenerateOptions);
    }

    /// <summary>
    ///     Summarize text in multiple input files and store the result to another file.
    /// </summary>
    /// <param name="inputFileNames">Multiple input file names to summarize.</param>
    /// <param name="outputFileName">Output file name.</param>
    /// <param name="saveFormat">Output file format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    public static void SummarizeFilesAs(string[] inputFileNames, string outputFileName, SaveFormat saveFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        // Only the model is checked here. A null input array fails later in the foreach with a
        // NullReferenceException.
        if (aiModel == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076972849));
        }

        // The options are copied onto the request before the processor is created, because Create
        // reads the request once.
        SummaryRequest aiSettings = new SummaryRequest(aiModel);
        aiSettings.ejus(aiGenerateOptions);
        Processor processor = Create(aiSettings);
        // All files go into one processor, so several inputs yield one combined summary rather
        // than one per file.
        foreach (string inputFileName in inputFileNames)
        {
            processor.From(inputFileName);
        }

        // Nothing is loaded, sent to the model or written until Execute runs.
        processor.To(outputFileName, saveFormat).Execute();
    }

    /// <summary>
    ///     Summarize text in specified input stream and store the result to another stream.
    /// </summary>
    /// <param name="inputStream">Input stream to summarize.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Output file format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    public static void SummarizeStream(Stream inputStream, Stream outputStream, SaveFormat saveFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        SummarizeStreams(new[] { inputStream }, outputStream, saveFormat, aiModel, aiGenerateOptions);
    }

    /// <summary>
    ///     Summarize text in multiple input streams and store the result to another stream.
    /// </summary>
    /// <param name="inputStreams">Multiple input streams to summarize.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Output file format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    public static void SummarizeStreams(Stream[] inputStreams, Stream outputStream, SaveFormat saveFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        // Same model check as the file overloads; the caller keeps ownership of the streams passed
        // in.
        if (aiModel == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076972849));
        }

        SummaryRequest aiSettings = new SummaryRequest(aiModel);
        aiSettings.ejus(aiGenerateOptions);
        Processor processor = Create(aiSettings);
        foreach (Stream inputStream in inputStreams)
        {
            processor.From(inputStream);
        }

        // The summary is written to the caller's output stream, which is not closed here.
        processor.To(outputStream, saveFormat).Execute();
    }

    /// <summary>
    ///     Summarize text in specified input file and store the result in the image streams.
    /// </summary>
    /// <param name="inputFileName">Input file name.</param>
    /// <param name="imageFormat">Output image format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    /// <returns>Collection of output image streams.</returns>
    public static Stream[] SummarizeToImages(string inputFileName, ImageSaveOptions imageFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        return SummarizeFilesToImages(new[] { inputFileName }, imageFormat, aiModel, aiGenerateOptions);
    }

    /// <summary>
    ///     Summarize text in specified files and store the result in the image streams.
    /// </summary>
    /// <param name="inputFileNames">Input file names.</param>
    /// <param name="imageFormat">Output image format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    /// <returns>Collection of output image streams.</returns>
    public static Stream[] SummarizeFilesToImages(string[] inputFileNames, ImageSaveOptions imageFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        if (aiModel == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076972849));
        }

        SummaryRequest aiSettings = new SummaryRequest(aiModel);
        aiSettings.ejus(aiGenerateOptions);
        // The processor fills this list during Execute, one stream per produced image. The list is
        // returned as an array, and the caller owns those streams.
        List<Stream> outputStreams = new List<Stream>();
        Processor processor = Create(aiSettings);
        foreach (string inputFileName in inputFileNames)
        {
            processor.From(inputFileName);
        }

        processor.To(outputStreams, imageFormat).Execute();
        return outputStreams.ToArray();
    }

    /// <summary>
    ///     Summarize text in the specified stream and write the result to multiple image streams.
    /// </summary>
    /// <param name="inputStream">Input stream.</param>
    /// <param name="imageFormat">Output stream image format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    /// <returns>Collection of output image streams.</returns>
    public static Stream[] SummarizeStreamToImages(Stream inputStream, ImageSaveOptions imageFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        return SummarizeStreamsToImages(new[] { inputStream }, imageFormat, aiModel, aiGenerateOptions);
    }

    /// <summary>
    ///     Summarize text in the specified streams and write the result to multiple image streams.
    /// </summary>
    /// <param name="inputStreams">Input streams.</param>
    /// <param name="imageFormat">Output stream image format.</param>
    /// <param name="aiModel">AI model that will be used for processing.</param>
    /// <param name="aiGenerateOptions">Options for text summarization (see <see cref="SummarizeOptions" />).</param>
    /// <returns>Collection of output image streams.</returns>
    public static Stream[] SummarizeStreamsToImages(Stream[] inputStreams, ImageSaveOptions imageFormat, AiModel aiModel, SummarizeOptions aiGenerateOptions)
    {
        if (aiModel == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076972849));
        }

        SummaryRequest aiSettings = new SummaryRequest(aiModel);
        aiSettings.ejus(aiGenerateOptions);
        List<Stream> outputStreams = new List<Stream>();
        Processor processor = Create(aiSettings);
        foreach (Stream inputStream in inputStreams)
        {
            processor.From(inputStream);
        }

        processor.To(outputStreams, imageFormat).Execute();
        return outputStreams.ToArray();
    }
}
