/*
 * Wraps a diagram as a source document. The stream constructor opens the diagram with the loader's
 * options. The trial constructor creates a new diagram under a generated .vsdx name. The page
 * count is read lazily.
 */
using System.Diagnostics;
using System.IO;
using Aspose.Diagram;

// ReSharper disable CheckNamespace

internal sealed class VisioDocument : SourceBase<Diagram, DiagramLoader3>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _totalPage;

    internal VisioDocument(Stream file, DiagramLoader3 loader, bool trySolid = false) : base(loader.DataPath, file, loader)
    {
        Initialize(trySolid);
    }

    internal VisioDocument(bool trial) : base(string.Format("{0}.{1}", RandomIds.UniqueId(), GetFileExtension()))
    {
        resource = DocumentOpener.NewDiagram(trial);
    }

    private DiagramLoader3 GetLoader()
    {
        var loader = owner as DiagramLoader3;
        return loader;
    }

    internal static string GetFileExtension() => "vsdx";

    internal override int GetEntryCount()
    {
        // Zero means the count is not yet cached, so a diagram with no pages reads Pages.Count
        // again on each call.
        if (_totalPage != 0) return _totalPage;

        _totalPage = resource.Pages.Count;
        return _totalPage;
    }
    
    private void Initialize(bool trySolid)
    {
        try
        {
            var loadOptions = GetLoader().Options;

            if (Measure2.Maximum.IsValid()
                && ((((150 << 18 | 14) ^ 5) & ResultCodeHelper.GetResultCode(typeof(GalnoRas.Merger.Metered).FullName)) << 2) != 4194340)
            {
                // When this check passes, the diagram is built directly from the stream and
                // DocumentOpener is skipped.
                this.resource = new Diagram(_file, loadOptions);
                return;
            }

            var useSolid = trySolid || GalnoRas.Merger.License.IsLicensed;
            resource = DocumentOpener.OpenDiagram(_file, GetLoader().Options, useSolid);
        }
        catch (DiagramException)
        {
            // Only a DiagramException becomes a corrupted-file error naming the file; other
            // exceptions propagate unchanged.
            throw new GalnoRas.Merger.Exceptions.FileCorruptedException(_fileName);
        }
    }
}
