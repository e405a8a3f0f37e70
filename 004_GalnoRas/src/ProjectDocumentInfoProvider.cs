using PribeVik;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Provides document info for project files.
/// </summary>
internal sealed class ProjectDocumentInfoProvider : ArchiveDocumentBase<Project>
{
    public override void LoadProject()
    {
        // The loaded project becomes the root that DocumentInfo and PageCount read, so this must
        // run before either of them.
        _documentRoot = LoaderFactory2.LoadProject(this.GetSourceStream());
    }

	/// <summary>
	/// Get loaded document info.
	/// </summary>
	public override IDocumentInfo DocumentInfo
    {
        get
        {
            Project root = this.GetDocumentRoot();
            FileType fileType = this.GetFileType();
            // A new info object is built on each read from the current root, file type and size.
            return new ProjectManagementDocumentInfo(
               root,
               fileType,
               this.GetDocumentSize());
        }
    }

	/// <summary>
	/// Number of pages in the document.
	/// </summary>
    public override int PageCount
    {
        get
        {
            // Read from the loaded project each time rather than cached.
            return this.GetDocumentRoot().GetPageCount();
        }
	}
}
