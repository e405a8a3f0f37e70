/// <summary>
/// Saves and loads annotation versions for ZenbeMex documents. Saving converts the input to its
/// detected format, loads it, and hands it with the current version's annotations to the annotation
/// processor. Loading reads versions back through AnnotationImporter, and WriteVersions leaves all
/// work to the injected version saver.
/// </summary>
internal sealed class WordsAnnotationExporter : IVersionStore
{
    private readonly DefaultSettingsHolder defaultSettings;
    private readonly System.Globalization.CultureInfo culture;
    private readonly ICultureFormatter cultureFormatter;
    private readonly IVersionSaver versionSaver;
    private readonly AnnotationProcessor<ZenbeMex.Document> annotationProcessor;

    public WordsAnnotationExporter(
        IVersionSaver diagramExtractor,
        AnnotationProcessor<ZenbeMex.Document> tagsAppender,
        System.Globalization.CultureInfo culture,
        ICultureFormatter textStorage)
    {
        versionSaver = diagramExtractor;
        annotationProcessor = tagsAppender;
        this.culture = culture;
        cultureFormatter = textStorage;
        defaultSettings = DefaultSettingsHolder.GetInstance();
    }

    public void SaveVersion(System.IO.Stream outputStream, GalnoRas.Annotation.Document document,
        GalnoRas.Annotation.Models.VersionsList annotationsData, GalnoRas.Annotation.Options.SaveOptions saveOptions)
    {
        // Only the annotations of the version named by the list's own Version property are
        // applied.
        var annotations = annotationsData.GetVersion(annotationsData.Version);
        // The input is converted to its own detected format before ZenbeMex loads it.
        var stream = MailConverter.ConvertFormat(document.Stream, DocumentTypeDetector.DetectFormat(document.Stream, document.Password));
        var wordDocument = DocumentLoader6.LoadDocument(stream, document.Password);
        // Rewinding lets the second format detection read the converted stream from its start.
        stream.Position = 0L;
        // The processor receives the detected format and the output stream, in that order, in an
        // object array.
        annotationProcessor.Process(wordDocument, annotations,
            new object[] { DocumentTypeDetector.DetectFormat(stream, document.Password), outputStream });
    }


    public void SaveVersion(System.IO.Stream outputStream, GalnoRas.Annotation.Document document,
        GalnoRas.Annotation.Models.VersionsList annotationsData)
    {
        SaveVersion(outputStream, document, annotationsData, new GalnoRas.Annotation.Options.SaveOptions());
    }

    public GalnoRas.Annotation.Models.VersionsList LoadVersions(GalnoRas.Annotation.Document document)
    {
        // Passes the localized "EXTRACTING.BEGIN" text at Info level to beju on the shared
        // settings before loading.
        defaultSettings.beju(cultureFormatter.LocalizeWithCulture("EXTRACTING.BEGIN", culture), LogLevel2.Info, null);

        // Unlike SaveVersion, loading reads the original stream directly, with no format
        // conversion.
        var wordsDocument = DocumentLoader6.LoadDocument(document.Stream, document.Password);
        var annotationsLoader = new AnnotationImporter(culture);
        return annotationsLoader.BuildVersions(wordsDocument);
    }

    public void WriteVersions(System.IO.Stream outputStream, GalnoRas.Annotation.Document document,
        GalnoRas.Annotation.Models.VersionsList annotationsData)
    {
        versionSaver.SaveVersion(document, outputStream, annotationsData);
    }
}
