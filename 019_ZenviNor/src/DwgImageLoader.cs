/*
 * Wraps one CadDocument2 created in the constructor. Load reads the header with DwgHeaderLoader,
 * keeps the version store it produces, copies any option settings into that store's style, and
 * then passes stream, document and store to the reader that DwgObjectReaderFactory picks.
 * CheckFormat only probes the header and rewinds the stream. LoadClassEntities later copies the
 * document context's class records into an EldeTix.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Loads a binary drawing into a CadDocument2 and copies its class definitions into a EldeTix.
/// </summary>
internal sealed class DwgImageLoader
{
    private CadDocument2 document;

    /// <summary>
    /// Null until Load has read the header.
    /// </summary>
    private DimensionData documentInfo;

    public DwgImageLoader()
    {
        document = new CadDocument2();
    }

    public CadDocument2 GetObjectMap()
    {
        return this.document;
    }

    public DimensionData GetDocumentInfo()
    {
        return this.documentInfo;
    }

    public void Load(Stream stream, LoadOptions loadOptions)
    {
        DwgHeaderLoader reader = new DwgHeaderLoader(stream, this.document);
        reader.ReadBody();
        this.documentInfo = reader.GetVersionStore();
        if (loadOptions != null)
        {
            // These settings are applied after the header pass but before ReadDwg, so only the
            // body read can use them.
            reader.GetVersionStore().GetStyle().SetSpecifiedEncoding(loadOptions.SpecifiedEncoding);
            reader.GetVersionStore().GetStyle().SetSpecifiedMifEncoding(loadOptions.SpecifiedMifEncoding);
            reader.GetVersionStore().GetStyle().SetRecoverMalformedCifMif(loadOptions.RecoverMalformedCifMif);
        }

        // Without options the body read cannot be cancelled, since CancellationToken.None is
        // passed.
        System.Threading.CancellationToken cancellationToken = loadOptions == null ? System.Threading.CancellationToken.None : loadOptions.CancellationToken;

        // Read the dwg file and populate the entities list
        DwgObjectReaderFactory.CreateFactory(reader.GetVersionStore()).ReadDwg(stream, this.document, reader.GetVersionStore(), cancellationToken);
    }

    /// <summary>
    /// Same as Load(stream, null): no style settings are applied and no cancellation is possible.
    /// </summary>
    public void Load(Stream stream)
    {
        Load(stream, null);
    }

    internal bool CheckFormat(Stream stream)
    {
        DwgHeaderLoader reader = new DwgHeaderLoader(stream, this.document);
        bool result = reader.TryLoad();
        // Rewinds so a following Load starts at the beginning, which requires a seekable stream.
        stream.Position = 0;
        return result;
    }

    /// <summary>
    /// Reads the class entities.
    /// </summary>
    /// <param name = "image">The image.</param>
    internal void LoadClassEntities(EldeTix image)
    {
        // put data from the ClassEntities section into image object structure
        if (image.ClassEntities.Count > 0)
        {
            // An image that already has class entities is left unchanged, so repeated calls do not
            // replace them.
            return;
        }

        if (this.document.GetDocumentContext() == null)
        {
            return;
        }

        CadClassList classes = new CadClassList();
        foreach (ObjectHeaderData cadClass in this.document.GetDocumentContext())
        {
            CadClassEntity entity = new CadClassEntity();
            entity.Name = cadClass.GetSecondLabel();
            entity.CppName = cadClass.GetThirdLabel();
            entity.ApplicationName = cadClass.GetFirstLabel();
            entity.ProxyCapabilitiesFlag = cadClass.GetSecondCode();
            entity.Classnum = cadClass.GetFirstCode();
            entity.DwgVer = cadClass.GetFourthCode();
            entity.ItemClassId = cadClass.GetFifthCode();
            entity.MaintenanceRelease = cadClass.GetSeventhCode();
            // CountForCustomClass is copied only when the sixth flag is set; otherwise the entity
            // keeps its own default.
            if (cadClass.GetSixthFlag())
            {
                entity.CountForCustomClass = cadClass.GetSixthValue();
            }
            classes.Add(entity);
        }
        image.ClassEntities = classes;
    }
}
