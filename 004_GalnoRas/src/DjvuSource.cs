/*
 * Opens a DjVu image from a path, a stream or a loaded image and exposes it to comparison. Each
 * page is wrapped as a renderer, and Compare hands this source, its stored size and the options to
 * ComparisonRunner. The change type is plain state that callers set and read. Disposing releases
 * the image.
 */
using SelneNo.FileFormats.Djvu;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

#nullable disable
internal sealed class DjvuSource : ICompareSession, IChangeTypeHolder2, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly DjvuImage image;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly double size;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ChangeType changeType;

  public DjvuSource(string path)
  {
    try
    {
      // The file is opened only to read its byte length. It is closed before SelneNo loads
      // it again by path.
      Stream file = (Stream) new FileStream(path, FileMode.Open, FileAccess.Read);
      this.size = (double) file.Length;
      file.Close();
      file.Dispose();
      this.image = (DjvuImage) SelneNo.Image.Load(path);
    }
    catch (Exception ex)
    {
      // The error is logged, then rethrown with its original stack trace.
      LoggerHub.LogError(ex.Message, ex);
      throw;
    }
  }

  public DjvuSource(Stream stream)
  {
    // The stream must support Length. The stream's byte length is stored as the size.
    this.size = (double) stream.Length;
    this.image = (DjvuImage) SelneNo.Image.Load(stream);
  }

  internal DjvuSource(DjvuImage image, double sizeInMb)
  {
    this.size = sizeInMb;
    this.image = image;
  }

  /// <summary>
  /// Returns the stored size, the same value that Compare passes on.
  /// </summary>
  public double Progress() => this.size;

  public string Name() => "Image";

  public ChangeType GetChangeType() => this.changeType;

  public void SetChangeType(ChangeType value) => this.changeType = value;

  public object GetDocument() => (object) this.image;

  /// <summary>
  /// One renderer is produced per page, in the image's page order.
  /// </summary>
  public List<IDocumentRenderer> Changes()
  {
    List<IDocumentRenderer> pageList = new List<IDocumentRenderer>();
    foreach (DjvuPage page in this.image.Pages)
      pageList.Add((IDocumentRenderer) new DjvuPageCompare(page));
    return pageList;
  }

  public IComparisonResult Compare(
    ICompareSession sourceDocument,
    SaveOptions saveOptions,
    CompareOptions compareOptions)
  {
    return ComparisonRunner.RunComparison(this, this.size, sourceDocument, saveOptions, compareOptions);
  }

  public void Dispose() => this.image.Dispose();

  public FileType FileType2() => FileType.DJVU;
}
