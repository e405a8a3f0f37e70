/*
 * Supplies ARGB32 pixels for one page of a DICOM image. The constructor wraps the page, clones the
 * container's dqud as a DicomImageBase, and then runs Initialize. Initialize and
 * LoadPartialArgb32Pixels both pass this instance and their arguments to the shared script engine
 * from ScriptResourceLoader. Raw data is reported as unavailable, and its members throw
 * NotImplementedException.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Dicom;

internal sealed class DicomPageRasterLoader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly DicomImageBase dicomImage;
    private readonly ImageHolder<DicomPage> page;
    private readonly int pageIndex;
    private readonly LoadOptions loadOptions;
    private int width;
    private int height;

    public DicomPageRasterLoader(DicomPage page, int pageIndex, LoadOptions loadOptions)
    {
        this.page = new ImageHolder<DicomPage>(page);
        this.pageIndex = pageIndex;
        this.loadOptions = loadOptions;
        // The clone is taken before Initialize, so it already exists when this instance reaches
        // the engine. The as cast leaves it null if the clone is not a DicomImageBase.
        this.dicomImage = this.GetImage().dqud.Clone() as DicomImageBase;
        this.Initialize(pageIndex, loadOptions);
    }

    public RawDataSettings RawDataSettings => throw new NotImplementedException(StringTable.GetString(1523033138));

    public bool IsRawDataAvailable => false;

    private DicomImage GetImage() => this.GetPage().Container as DicomImage;

    private DicomPage GetPage() => this.page.apby();

    public void LoadRawData(Rectangle area, RawDataSettings desiredRawDataFormat, IPartialRawDataLoader partialRawDataLoader)
        => throw new NotImplementedException(StringTable.GetString(1523033103));

    public void LoadPartialArgb32Pixels(Rectangle atArea, IPartialArgb32PixelLoader partialPixelLoader)
        => ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, atArea, partialPixelLoader });

    /// <summary>Releases managed resources</summary>
    protected override void ReleaseManagedResources()
    {
        // Disposes only this page's frame, and only on the clone; the null check covers a clone
        // that failed the cast.
        this.dicomImage?.DisposeFrame(this.pageIndex);
        base.ReleaseManagedResources();
    }

    private void Initialize(int v, LoadOptions options) 
        => ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", new object[] { this, v, options });
}
