using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Dwf;

using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

/// <summary>
/// Represents source document information.
/// </summary>
internal class CadDocumentLoader : ArchiveDocumentBase<ZenviNor.Image>
{
    /// <summary>
    /// Only a EldeTix gets its size updated after loading. Other formats are used as loaded.
    /// </summary>
    public override void LoadImage()
    {
        brsu = LoaderFactory2.LoadCadWithOptions((System.IO.Stream)__nf535f5d83734048b6c50da68(), CreateLoadOptions());

        var eldeTix = brsu as EldeTix;
        if (eldeTix != null)
        {
            eldeTix.UpdateSize(true);
        }
    }

    private ZenviNor.LoadOptions CreateLoadOptions()
    {
        var loadOptions = new ZenviNor.LoadOptions();
        // Options that are not CadLoadOptions fall back to the default load options.
        var dwgLoadOptions = __n4f9809ebf324683e820f2fc2() as CadLoadOptions;
        if (dwgLoadOptions == null)
        {
            return loadOptions;
        }

        if (CollectionHelpers.HasItems(dwgLoadOptions.GetLayoutNameList()))
        {
            loadOptions.CustomFontFolders = dwgLoadOptions.GetLayoutNameList().ToArray();
        }

        return loadOptions;
    }

    /// <summary>
    /// Gets the information corresponding to the current source document.
    /// </summary>
    public override IDocumentInfo GetDocumentInfo()
    {
        return new CadDocumentInfo(brsy(), __nb889c596640aff37eda92552(), __nec4a2e58203853ced1825109());
    }

    /// <summary>
    /// Gets the pages count.
    /// </summary>
    public override int GetPageCount()
    {
        var eldeTix = brsy() as EldeTix;
        if (eldeTix != null)
        {
            // A CAD drawing counts its layouts as pages, with at least 1. A DWF counts its pages,
            // and zero pages gives 0. Anything else gives 1.
            return eldeTix.Layouts.Count > 0 ? eldeTix.Layouts.Count : 1;
        }
        var dwfImage = brsy() as DwfImage;
        return dwfImage?.Pages.Length ?? 1;
    }
}
