/*
 * Wraps a loaded Content object and forwards searching, image lookup, document info, preview,
 * content access and disposal to it. Each Save overload reads a length before and after its
 * content call. It packs those lengths, the stopwatch's elapsed time and cropAligmentResultCount
 * into a MediaSegmentInfo. Only the parameterless Save stops the stopwatch; the other overloads
 * read Elapsed without stopping it.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark
{
  [ComVisible(false)]
  public partial class Watermarker : IDisposable
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Content content;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int cropAligmentResultCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stopwatch stopwatch;

    /// <summary>
    /// Asks the content again on every access; nothing is cached here.
    /// </summary>
    public SearchableObjects SearchableObjects => this.content.GetSearchableObjects();

    public void Dispose()
    {
      this.content.Dispose();
    }

    public IDocumentInfo GetDocumentInfo()
    {
      return this.content.GetDocumentInfo();
    }

    /// <summary>
    /// Both lengths come from the content's source stream. The stopwatch is stopped before Elapsed
    /// is read, so later calls report the same time.
    /// </summary>
    public MediaSegmentInfo Save()
    {
      long fileLength1 = this.content.GetSource().GetLength();
      this.content.Save();
      this.stopwatch.Stop();
      long fileLength2 = this.content.GetSource().GetLength();
      return new MediaSegmentInfo(fileLength1, this.stopwatch.Elapsed, fileLength2, this.cropAligmentResultCount);
    }

    /// <summary>
    /// Lengths come from the file at filePath, with 0 before if it does not exist. The second
    /// FileInfo.Length read throws FileNotFoundException if the file is still missing after the
    /// content call.
    /// </summary>
    public MediaSegmentInfo Save(string filePath)
    {
      long fileLength1 = File.Exists(filePath) ? new FileInfo(filePath).Length : 0L;
      this.content.Load(filePath);
      long fileLength2 = new FileInfo(filePath).Length;
      return new MediaSegmentInfo(fileLength1, this.stopwatch.Elapsed, fileLength2, this.cropAligmentResultCount);
    }

    public MediaSegmentInfo Save(SaveOptions options)
    {
      long fileLength1 = this.content.GetSource().GetLength();
      this.content.Save2(options);
      long fileLength2 = this.content.GetSource().GetLength();
      return new MediaSegmentInfo(fileLength1, this.stopwatch.Elapsed, fileLength2, this.cropAligmentResultCount);
    }

    /// <summary>
    /// Lengths are taken from the content's source, not from the file at filePath.
    /// </summary>
    public MediaSegmentInfo Save(string filePath, SaveOptions options)
    {
      long fileLength1 = this.content.GetSource().GetLength();
      this.content.Save(filePath, options);
      long fileLength2 = this.content.GetSource().GetLength();
      return new MediaSegmentInfo(fileLength1, this.stopwatch.Elapsed, fileLength2, this.cropAligmentResultCount);
    }

    public void GeneratePreview(PreviewOptions previewOptions)
    {
      this.content.GeneratePreview(previewOptions);
    }

    public PossibleWatermarkCollection Search()
    {
      // Searching with no arguments uses criteria that match all watermarks.
      return this.Search((SearchCriteria) new AllWatermarksCriteria());
    }

    public WatermarkableImageCollection GetImages(ImageSearchCriteria searchCriteria)
    {
      return this.content.FindImages(searchCriteria);
    }

    public WatermarkableImageCollection GetImages()
    {
      // With no criteria, null is passed straight to FindImages.
      return this.GetImages((ImageSearchCriteria) null);
    }

    /// <summary>
    /// Uses a type pattern test, so asking for a Content type that does not match the wrapped
    /// content throws InvalidCastException naming the requested type.
    /// </summary>
    public T GetContent<T>() where T : Content
    {
      if (!(this.content is T content))
        throw new InvalidCastException(string.Format("Cannot get {0}", (object) typeof (T)));
      return content;
    }

    /// <summary>
    /// Builds a new SearchableObjects, so the result does not share that container with the source.
    /// The six per-format values and the Logger are assigned from the source directly.
    /// </summary>
    private static WatermarkerSettings CloneSettings(
      WatermarkerSettings watermarkerSettingsSource)
    {
      SearchableObjects searchableObjects = new SearchableObjects();
      searchableObjects.SpreadsheetSearchableObjects = watermarkerSettingsSource.SearchableObjects.SpreadsheetSearchableObjects;
      searchableObjects.DiagramSearchableObjects = watermarkerSettingsSource.SearchableObjects.DiagramSearchableObjects;
      searchableObjects.PresentationSearchableObjects = watermarkerSettingsSource.SearchableObjects.PresentationSearchableObjects;
      searchableObjects.WordProcessingSearchableObjects = watermarkerSettingsSource.SearchableObjects.WordProcessingSearchableObjects;
      searchableObjects.PdfSearchableObjects = watermarkerSettingsSource.SearchableObjects.PdfSearchableObjects;
      searchableObjects.EmailSearchableObjects = watermarkerSettingsSource.SearchableObjects.EmailSearchableObjects;
      return new WatermarkerSettings()
      {
        SearchableObjects = searchableObjects, 
        Logger = watermarkerSettingsSource.Logger
      };
    }
  }
}
