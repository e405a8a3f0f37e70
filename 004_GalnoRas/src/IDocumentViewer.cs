/*
 * Disposable viewer contract: the file type is read through FileType and changed through
 * SetFileType, and the load state through IsLoaded and SetLoaded; LoadDocument, LoadStream,
 * GetViewInfo and GetAttachments each take a CancellationToken, while ViewDocument takes only view
 * options.
 */
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A disposable GalnoRas.Viewer wrapper with file type, page count and load state.
/// </summary>
internal interface IDocumentViewer : System.IDisposable
{
    GalnoRas.Viewer.FileType FileType();

    GalnoRas.Viewer.FileType Attachments();

    void SetFileType(GalnoRas.Viewer.FileType p0);

    int PageCount();

    bool IsLoaded();

    void SetLoaded(bool p0);

    string DocumentName();

    void LoadDocument(string p0, Stream p1, LoadOptions p2, BaseViewOptions p3, System.Threading.CancellationToken p4);

    void ViewDocument(BaseViewOptions p0);

    ViewInfo GetViewInfo(System.Threading.CancellationToken p0);

    List<Attachment> GetAttachments(System.Threading.CancellationToken p0);

    OptionalString LoadStream(string p0, Stream p1, System.Threading.CancellationToken p2);
}
