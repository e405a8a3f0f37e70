/*
 * Probes and loads a CAD drawing of one fixed file format into a DxfImage. CanLoad tries a
 * signature match and a header read, and accepts only when the version header value passes its
 * check; for DXF it falls back to searching for an entities section, and any exception counts as
 * no. Load reads all sections, copies each non-null table and collection onto the image, adds a
 * default layer when none were read, then runs the image's follow-up steps and sets its encoding.
 * On failure it raises an invalid-format error when the version header is missing or unknown, and
 * otherwise wraps the original exception in an ImageLoadException.
 */
using System;
using System.Threading;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.ImageOptions;

internal sealed class EldeTixLoader4 : IImageLoader2
{
    /// <summary>
    /// Fixed at construction; it drives both the signature check in CanLoad and the reader's
    /// parsing in Load.
    /// </summary>
    private readonly CadFileFormat fileFormat;

    static EldeTixLoader4()
    {
        HandlerRegistry2.RegisterEntry(10, 22223, 3, 358088574);
    }

    public EldeTixLoader4(CadFileFormat fileFormat)
    {
        this.fileFormat = fileFormat;
    }

    public bool CanLoad(StreamContainer stream, LoadOptions options)
    {
        bool result = false;
        try
        {
            stream.SeekBegin();
            if (CadFormatDetector.MatchesFormat(this.fileFormat, stream.Stream))
            {
                stream.SeekBegin();
                CadDocumentReader2 headerReader = new CadDocumentReader2(stream.Stream, this.fileFormat, new CodePageSettings(), CancellationToken.None);
                headerReader.ReadHeader();
                CadHeader cadHeader = headerReader.GetHeader();
                if (cadHeader.HeaderProperties.ContainsKey(CadHeaderAttribute.ACADVER)
                    && cadHeader.HeaderProperties[CadHeaderAttribute.ACADVER][0].frri())
                {
                    result = true;
                }
            }
            else
            {
                stream.Seek(0L, SeekOrigin.Begin);
                // DXF-only fallback: a stream that fails the signature match is still accepted if
                // an entities section can be found in it.
                if (this.fileFormat == CadFileFormat.Dxf && CadFormatDetector.HasEntitiesSection(stream.Stream, new CodePageSettings()))
                {
                    result = true;
                }

                stream.Seek(0L, SeekOrigin.Begin);
            }
        }
        catch
        {
        }

        // The stream is rewound on every exit path, including after a swallowed exception, so the
        // caller's next reader starts at the beginning.
        stream.SeekBegin();
        return result;
    }

    public ZenviNor.Image Load(StreamContainer stream, LoadOptions options)
    {
        // LoadState carries the options into the unknown-object callback registered below, so
        // missing-class messages end up in the caller's error list.
        LoadState supportClass = new LoadState();
        supportClass.Options = options;
        HandlerRegistry2.DisposeStream<DxfImage>(stream, 10);
        DxfImage dxfImage = new DxfImage(CadAcadVersion.AC1009);
        dxfImage.fsgf = false;
        CodePageSettings cadEncoding = new CodePageSettings();
        // Without options, the default code-page settings and image encodings are kept, and the
        // reader gets a default token that is never cancelled.
        if (supportClass.Options != null)
        {
            cadEncoding.SetCodePage(supportClass.Options.SpecifiedEncoding);
            cadEncoding.SetMifCodePage(supportClass.Options.SpecifiedMifEncoding);
            cadEncoding.SetAutoDetect(supportClass.Options.RecoverMalformedCifMif);
            dxfImage.SpecifiedEncoding = supportClass.Options.SpecifiedEncoding;
            dxfImage.SpecifiedMifEncoding = supportClass.Options.SpecifiedMifEncoding;
        }

        CadDocumentReader2 cadDataReader = new CadDocumentReader2(stream.Stream, this.fileFormat,
            cadEncoding, (supportClass.Options != null) ? supportClass.Options.CancellationToken : default(CancellationToken));
        cadDataReader.AddUnknownObjectHandler(new CadDocumentReader2.UnknownObjectHandler(supportClass.AddMissingClassError));
        try
        {
            cadDataReader.ReadSections();
            if (stream is FileStreamContainer)
            {
                dxfImage.fnkv = ((FileStreamContainer)stream).FilePath;
            }

            if (cadDataReader.GetEntities() != null)
            {
                dxfImage.Entities = cadDataReader.GetEntities().ToArray();
            }

            if (cadDataReader.GetClasses() != null)
            {
                dxfImage.ClassEntities = cadDataReader.GetClasses();
            }

            if (cadDataReader.GetLineTypes() != null)
            {
                dxfImage.LineTypes = cadDataReader.GetLineTypes();
            }

            dxfImage.Header = cadDataReader.GetHeader();
            if (cadDataReader.GetStyles() != null)
            {
                dxfImage.Styles = cadDataReader.GetStyles();
            }

            try
            {
                // Dimension styles have their own guard. With IgnoreErrors set, a failure is
                // recorded as MissingDimensionStyles and loading continues; otherwise the
                // exception goes to the outer handler below.
                if (cadDataReader.GetDimensionStyles() != null && cadDataReader.GetDimensionStyles().Keys.Count > 0)
                {
                    dxfImage.DimensionStyles = cadDataReader.GetDimensionStyles();
                }
            }
            catch (Exception ex)
            {
                if (supportClass.Options != null && supportClass.Options.IgnoreErrors)
                {
                    supportClass.Options.Errors.Add(new RenderResult(ex.Message, RenderErrorCode.MissingDimensionStyles));
                }
                else
                {
                    throw ex;
                }
            }

            // A missing or empty layer table is replaced by one layer named "0", with color 7 and
            // the Continuous line type, so a drawing without layers still gets one.
            if (cadDataReader.GetLayers() != null && cadDataReader.GetLayers().Count > 0)
            {
                dxfImage.Layers = cadDataReader.GetLayers();
            }
            else
            {
                if (dxfImage.fnma() == null)
                {
                    dxfImage.Layers = new CadLayersList();
                }

                dxfImage.fnma().Add(new CadLayerTable
                {
                    Name = "0",
                    ColorId = 7,
                    Flags = 0,
                    LineTypeName = "Continuous"
                });
            }

            if (cadDataReader.GetBlocks() != null)
            {
                dxfImage.BlockEntities = cadDataReader.GetBlocks();
            }

            if (cadDataReader.GetBlockRecords() != null)
            {
                dxfImage.BlocksTables = cadDataReader.GetBlockRecords();
            }

            if (cadDataReader.GetObjects() != null)
            {
                dxfImage.Objects = cadDataReader.GetObjects().ToArray();
            }

            if (cadDataReader.GetVports() != null)
            {
                dxfImage.ViewPorts = cadDataReader.GetVports();
            }

            if (cadDataReader.GetViews() != null)
            {
                dxfImage.Views = cadDataReader.GetViews();
            }

            if (cadDataReader.GetUcs() != null)
            {
                dxfImage.UCSs = cadDataReader.GetUcs();
            }

            if (cadDataReader.GetAppIds() != null)
            {
                dxfImage.AppIdTables = cadDataReader.GetAppIds();
            }

            if (cadDataReader.GetThumbnail() != null)
            {
                dxfImage.ThumbnailImage = cadDataReader.GetThumbnail();
            }

            if (cadDataReader.GetAcds() != null)
            {
                dxfImage.CadAcds = cadDataReader.GetAcds();
            }

            if (cadDataReader.GetRootDictionary() != null)
            {
                dxfImage.__na63e3b9c70ab319e80582a86(cadDataReader.GetRootDictionary());
            }

            // These calls run only after every collection has been copied onto the image.
            // FileEncoding is set last, from the default code page of the object fnlw returns,
            // after fnlx has received cadEncoding.
            dxfImage.fnmg();
            dxfImage.fnmh();
            dxfImage.fnmc();
            dxfImage.fnmb();
            dxfImage.fnmi();
            dxfImage.fnlr(HeaderFlag.None);
            dxfImage.fnlx(cadEncoding);
            dxfImage.FileEncoding = dxfImage.fnlw().GetDefaultCodePage();
        }
        catch (Exception ex2)
        {
            // Every failure is sorted here, including a rethrown dimension-style error. No version
            // header, or a version NameRegistry does not know, becomes an invalid DXF format
            // error; a known version becomes an ImageLoadException wrapping the original.
            CadHeader cadHeader = cadDataReader.GetHeader();
            if (cadHeader != null && cadHeader.HeaderProperties.ContainsKey(CadHeaderAttribute.ACADVER))
            {
                if (!NameRegistry.IsKnown(((CadStringParameter)cadHeader.HeaderProperties[CadHeaderAttribute.ACADVER][0])
                        .Value))
                {
                    throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Dxf);
                }
            }
            else
            {
                throw new ExceptionFactory2().CreateInvalidFormat(CadFileFormat2.Dxf);
            }

            throw new ImageLoadException(ex2.Message, ex2);
        }

        return dxfImage;
    }

    /// <summary>
    /// Holds the load options for the reader's unknown-object callback; without options,
    /// missing-class reports are dropped.
    /// </summary>
    private sealed class LoadState
    {
        public LoadOptions Options;
        internal void AddMissingClassError(object sender, string message)
        {
            if (Options != null)
            {
                Options.Errors.Add(new RenderResult("Missing class " + message, RenderErrorCode.MissingClass));
            }
        }
    }
}
