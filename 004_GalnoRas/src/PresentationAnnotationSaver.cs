/*
 * Opens a presentation from a document with Aspose.Slides and can trim its slides, either to a
 * page range or to the annotated slides. It then applies the current annotation version, writes
 * the versions list into the presentation and saves it to a stream. Loading reads the versions
 * back from a freshly opened presentation. A failure to open becomes
 * CorruptedOrDamagedFileException, and later failures become AnnotatorException, both with
 * culture-localized messages. Once a presentation is opened it is disposed on both the save and
 * the load path. WriteVersions skips all of this and delegates to the injected IVersionSaver.
 */
using GalnoRas.Annotation;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Aspose.Slides;

/// <summary>
/// Saver of annotated presentation documents based on Aspose.Slides library
/// </summary>
internal sealed class PresentationAnnotationSaver : IVersionStore
{
    private readonly IVersionSaver _versionSaver;
    private readonly CultureInfo _cultureInfo;
    private readonly AnnotationProcessor<Presentation> _annotationProcessor;
    private readonly ICultureFormatter _cultureFormatter;

    public PresentationAnnotationSaver(IVersionSaver versionSaver, AnnotationProcessor<Presentation> annotationProcessor, CultureInfo cultureInfo, ICultureFormatter cultureFormatter)
    {
        _versionSaver = versionSaver;
        _annotationProcessor = annotationProcessor;
        _cultureInfo = cultureInfo;
        _cultureFormatter = cultureFormatter;
    }

    public void SaveVersion(Stream outputStream, Document inputDoc, VersionsList results, SaveOptions saveOptions)
    {
        // These are the annotations of the current version. The same list goes to the slide
        // filters and the processor, and is then stored back as the last version.
        List<AnnotationBase> annotations = results.GetVersion(results.Version);
        Presentation presentation;
        try
        {
            presentation = PresentationLoader.OpenPresentation(inputDoc);
        }
        catch (Exception ex)
        {
            throw new CorruptedOrDamagedFileException(_cultureFormatter.LocalizeWithCulture("CANNOT.OPEN.SLIDES", _cultureInfo), ex);
        }

        // The range filter runs only when both bounds are set and ordered: FirstPage 2 with
        // LastPage 4 applies it, while 4 with 2, or any bound of -1, skips it.
        if (saveOptions != null && saveOptions.FirstPage > -1 && saveOptions.LastPage > -1 &&
            saveOptions.FirstPage <= saveOptions.LastPage)
        {
            PresentationSlideFilter.ApplySaveOptions(presentation, saveOptions, annotations);
        }

        // This step is skipped when the annotation list is empty, so RemoveUnlistedSlides never
        // receives an empty list.
        if (saveOptions != null && saveOptions.OnlyAnnotatedPages && annotations.Count > 0)
        {
            PresentationSlideFilter.RemoveUnlistedSlides(annotations, presentation);
        }

        try
        {
            _annotationProcessor.Process(presentation, annotations, Array.Empty<object>());
            results.ReplaceLastVersion(annotations);
            AnnotationVersionWriter.GetInstance().SaveVersions(presentation, results);
            presentation.Save(outputStream, PresentationSlideFilter.DetectSaveFormat(inputDoc.Stream));
        }
        catch (Exception ex)
        {
            throw new AnnotatorException(_cultureFormatter.LocalizeWithCulture("CANNOT.ADD.ANNOTATIONS.TO.PRESENTATION", _cultureInfo), ex);
        }
        finally
        {
            presentation.Dispose();
        }
    }
    
    /// <summary>
    /// Passing null options means neither the page-range filter nor the annotated-only filter is
    /// applied.
    /// </summary>
    public void SaveVersion(Stream outputStream, Document inputDoc, VersionsList results)
    {
        SaveVersion(outputStream, inputDoc, results, null);
    }

    public VersionsList LoadVersions(Document document)
    {
        Presentation presentation;
        try
        {
            presentation = PresentationLoader.OpenPresentation(document);
        }
        catch (Exception ex)
        {
            throw new CorruptedOrDamagedFileException(_cultureFormatter.LocalizeWithCulture("CANNOT.OPEN.SLIDES", _cultureInfo), ex);
        }
        try
        {
            return AnnotationVersionWriter.GetInstance().LoadVersions(presentation);
        }
        finally
        {
            presentation.Dispose();
        }
    }

    public void WriteVersions(Stream destination, Document source, VersionsList versions)
    {
        _versionSaver.SaveVersion(source, destination, versions);
    }
}
