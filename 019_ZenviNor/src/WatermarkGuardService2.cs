/*
 * Keeps the watermark inputs and their outcome states for one image: either a text or a stream to
 * embed, and either a text or a stream to validate. InitContext must run first, because it stores
 * the image and creates the codec that ApplyTo, Reset and ValidationStatus call. Setting a
 * non-empty input marks its own side PENDING, marks the other side UNKNOWN, and clears the other
 * input kind on the same side. Reset settles a pending embedding through the codec.
 * ValidationStatus settles a pending check on its first call and falls back to rendering the image
 * when the codec match fails.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using ZenviNor.WatermarkGuard;

using System.Collections.Generic;
using System.IO;

/// <summary>
/// Stores the watermark-related data.
/// </summary>
internal sealed class WatermarkGuardService2 : IWatermarkGuardService, IWatermarkable
{
    /// <summary>
    /// The image the watermark belongs to.
    /// </summary>
    private ZenviNor.Image image;

    /// <summary>
    /// The watermarking service.
    /// </summary>
    private CadEntityCodec watermarkingService;

    /// <summary>
    /// Field for the <see cref="TextToEmbed" /> property.
    /// </summary>
    private string textToEmbed = string.Empty;

    /// <summary>
    /// Field for the <see cref="TextToValidate" /> property.
    /// </summary>
    private string textToValidate = string.Empty;

    /// <summary>
    /// Field for the <see cref="ImageToEmbed" /> property.
    /// </summary>
    private Stream imageToEmbed;

    /// <summary>
    /// Field for the <see cref="EmbeddingStatus" /> method.
    /// </summary>
    private WatermarkingStatus embeddingStatus;

    /// <summary>
    /// Field for the <see cref="ImageToValidate"/> property.
    /// </summary>
    private Stream imageToValidate;

    /// <summary>
    /// Field for the <see cref="ValidationStatus"/> method.
    /// </summary>
    private WatermarkingStatus validationStatus;

    private IRasterizer CreateRasterizer(ZenviNor.Image img)
    {
        // The dispatch uses the default fill mode and a null third argument, and the background
        // setting follows whether the image is 3D.
        IRasterizer rasterizer = ImageHandlerRegistry2.Dispatch(img, default(FillMode), null);
        rasterizer.SetUseBackground(img.Is3D);
        return rasterizer;
    }

    /// <inheritdoc />
    void IWatermarkable.InitContext(ZenviNor.Image img)
    {
        this.image = img;
        this.watermarkingService = new CadEntityCodec(this, img);
    }
    /// <inheritdoc />
    void IWatermarkable.ApplyTo(IDrawingEntity de)
    {
        // Each entity goes straight to the codec; calling this before InitContext dereferences a
        // null codec.
        this.watermarkingService.DispatchEntity(de);
    }

    /// <inheritdoc />
    void IWatermarkable.SetStatus(WatermarkingStatus status)
    {
        // Both status setters store the given value as it is, without checking the current state
        // or the inputs.
        this.embeddingStatus = status;
    }

    /// <inheritdoc />
    void IWatermarkable.NotifyStatus(WatermarkingStatus status)
    {
        this.validationStatus = status;
    }
    /// <inheritdoc />
    void IWatermarkable.Reset()
    {
        // Only a PENDING embedding is acted on. Text is tried before the stream, and if neither
        // input is present the status stays PENDING.
        if (embeddingStatus == WatermarkingStatus.PENDING)
        {
            if ((!string.IsNullOrEmpty(textToEmbed)) || imageToEmbed != null)
            {
                if (!string.IsNullOrEmpty(textToEmbed))
                {
                    embeddingStatus = watermarkingService.TryLoadFromString(textToEmbed) ? WatermarkingStatus.SUCCESS :
                        WatermarkingStatus.FAILURE;
                }
                else if (imageToEmbed != null)
                {
                    embeddingStatus = watermarkingService.TryLoadFromStream(imageToEmbed) ? WatermarkingStatus.SUCCESS :
                        WatermarkingStatus.FAILURE;
                }
            }
        }
    }

    /// <inheritdoc />
    GuardLevel IWatermarkable.GetGuard()
    {
        // The checks run in a fixed order: text to embed, text to validate, image to embed, image
        // to validate. For example, text to embed plus an image to validate gives TextEmbedding.
        if (!string.IsNullOrEmpty(textToEmbed))
        {
            return GuardLevel.TextEmbedding;
        }
        else if (!string.IsNullOrEmpty(textToValidate))
        {
            return GuardLevel.TextValidation;
        }
        else if (imageToEmbed != null)
        {
            return GuardLevel.ImageEmbedding;
        }
        else if (imageToValidate != null)
        {
            return GuardLevel.ImageValidation;
        }
        else
        {
            return GuardLevel.None;
        }
    }
    #region Public Properties

    /// <inheritdoc />
    public string TextToEmbed
    {
        get { return this.textToEmbed; }
        set
        {
            this.textToEmbed = value;
            // A null or empty value is stored without changing either status or clearing the
            // stream to embed.
            if (this.textToEmbed != string.Empty && this.textToEmbed != null)
            {
                this.embeddingStatus = WatermarkingStatus.PENDING;
                this.validationStatus = WatermarkingStatus.UNKNOWN;
                this.imageToEmbed = null;
            }
        }
    }

    /// <inheritdoc />
    public Stream ImageToEmbed
    {
        get { return this.imageToEmbed; }
        set
        {
            this.imageToEmbed = value;
            // Assigning null only stores null; the statuses and the text are left as they were.
            if (this.imageToEmbed != null)
            {
                this.embeddingStatus = WatermarkingStatus.PENDING;
                this.validationStatus = WatermarkingStatus.UNKNOWN;
                this.textToEmbed = string.Empty;
            }
        }
    }

    /// <inheritdoc/>
    public WatermarkingStatus EmbeddingStatus()
    {
        return this.embeddingStatus;
    }

    /// <inheritdoc />
    public string TextToValidate
    {
        get { return this.textToValidate; }
        set
        {
            this.textToValidate = value;
            // A null or empty value is stored as it is, with no status change and without clearing
            // the image to validate.
            if (this.textToValidate != string.Empty && this.textToValidate != null)
            {
                this.validationStatus = WatermarkingStatus.PENDING;
                this.embeddingStatus = WatermarkingStatus.UNKNOWN;
                this.imageToValidate = null;
            }
        }
    }

    /// <inheritdoc />
    public Stream ImageToValidate
    {
        get { return this.imageToValidate; }
        set
        {
            this.imageToValidate = value;
            // This mirrors the embedding setters. A non-null stream replaces any validation text
            // and resets the embedding side to UNKNOWN.
            if (this.imageToValidate != null)
            {
                this.validationStatus = WatermarkingStatus.PENDING;
                this.embeddingStatus = WatermarkingStatus.UNKNOWN;
                this.textToValidate = string.Empty;
            }
        }
    }

    /// <inheritdoc/>
    public WatermarkingStatus ValidationStatus()
    {
        // The result is cached: once SUCCESS or FAILURE is stored, later calls return it without
        // checking again.
        if (this.validationStatus == WatermarkingStatus.PENDING)
        {
            if ((!string.IsNullOrEmpty(textToValidate)) || imageToValidate != null)
            {
                if (!string.IsNullOrEmpty(textToValidate))
                {
                    this.validationStatus = watermarkingService.MatchesString(textToValidate) ? WatermarkingStatus.SUCCESS : WatermarkingStatus.FAILURE;

                }
                else if (imageToValidate != null)
                {
                    this.validationStatus = watermarkingService.MatchesStream(imageToValidate) ? WatermarkingStatus.SUCCESS : WatermarkingStatus.FAILURE;
                }

                // On a codec failure, the first rasterized layout is rendered with fresh options,
                // and the data source then decides the result.
                if (this.validationStatus == WatermarkingStatus.FAILURE)
                {
                    var rasterizer = this.CreateRasterizer(this.image);
                    ImageOptionsBase si = new GarmenixGroupOptions() { VectorRasterizationOptions = new CadRasterizationOptions()};
                    List<RenderSettings5> layouts = rasterizer.RasterizeEntities(si, null);

                    // With no layouts, null options or no data in the source, the status stays
                    // FAILURE.
                    if (layouts.Count > 0)
                    {
                        var layout = layouts[0].GetResolution();
                        rasterizer.Initialize(si, layout);
                        var tra = rasterizer.GetOptions();

                        if (tra != null)
                        {
                            // The data source gets an empty name, a null second argument and both
                            // validation inputs, one of which is normally empty.
                            var context = new DataSource(string.Empty, null, textToValidate, imageToValidate);
                            
                            if (context.HasData())
                            {

                                DrawingExportContext.Render((NodeBase5)tra, context, default(ExportKind));

                                // The flag read after Render replaces the earlier FAILURE with
                                // SUCCESS or confirms it.
                                this.validationStatus = context.GetFlag() ? WatermarkingStatus.SUCCESS :
                                        WatermarkingStatus.FAILURE;
                            }

                        }
                    }


                }
            }
        }
        return this.validationStatus;
    }
    #endregion
}
