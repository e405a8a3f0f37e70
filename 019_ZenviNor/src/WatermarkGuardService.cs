/*
 * Holds watermark requests to embed or to validate, each given as text or as an image, and tracks
 * an embedding status and a validation status. Setting a non-empty input marks its own side
 * PENDING and the other side UNKNOWN, and clears the other input of the same side. As a result
 * each side holds at most one of text or image. GetGuard reports which request is active.
 * ValidationStatus runs the validation on demand over the image given to SetImage. The
 * IWatermarkable status callbacks write the two statuses directly.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;
using ZenviNor.WatermarkGuard;

internal sealed class WatermarkGuardService : IWatermarkGuardService,
    IWatermarkable
{
    private Image image;
    private string textToEmbed = string.Empty;
    private Stream imageToEmbed;
    private WatermarkingStatus embeddingStatus;
    private string textToValidate = string.Empty;
    private Stream imageToValidate;
    private WatermarkingStatus validationStatus;

    public WatermarkGuardService()
    {
    }
    /// <summary>
    /// Picks a rasterizer for the drawing and turns its background on only for 3D drawings.
    /// </summary>
    private IRasterizer CreateRasterizer(Image source)
    {
        Image drawing = source;
        IRasterizer rasterizer = ImageHandlerRegistry2.Dispatch(drawing, FillMode.Default, null);
        rasterizer.SetUseBackground(drawing.Is3D);
        return rasterizer;
    }
    void IWatermarkable.SetImage(Image source)
    {
        image = source;
    }
    void IWatermarkable.ApplyTo(IDrawingEntity entity)
    {
    }
    /// <summary>
    /// These callbacks overwrite the stored statuses directly and skip the input checks done by the
    /// property setters.
    /// </summary>
    void IWatermarkable.SetStatus(WatermarkingStatus status)
    {
        embeddingStatus = status;
    }
    void IWatermarkable.NotifyStatus(WatermarkingStatus status)
    {
        validationStatus = status;
    }
    void IWatermarkable.Reset()
    {
    }
    /// <summary>
    /// The order sets the priority: embed text, then validate text, then embed image, then validate
    /// image. With both embed text and a validate image set, EmbedText is reported.
    /// </summary>
    GuardLevel IWatermarkable.GetGuard()
    {
        {
            if (textToEmbed != string.Empty && textToEmbed != null)
            {
                return GuardLevel.EmbedText;
            }
            if (textToValidate != string.Empty && textToValidate != null)
            {
                return GuardLevel.ValidateText;
            }
            if (imageToEmbed != null)
            {
                return GuardLevel.EmbedImage;
            }
            if (imageToValidate != null)
            {
                return GuardLevel.ValidateImage;
            }
            return GuardLevel.None;
        }
    }
    public string TextToEmbed
    {
        get => textToEmbed;
        // Null or empty text only stores the value; the statuses and the embed image stay as they
        // were.
        set
        {
            textToEmbed = value;
            if (textToEmbed != string.Empty && textToEmbed != null)
            {
                embeddingStatus = WatermarkingStatus.PENDING;
                validationStatus = WatermarkingStatus.UNKNOWN;
                imageToEmbed = null;
            }
        }
    }
    public Stream ImageToEmbed
    {
        get => imageToEmbed;
        set
        {
            imageToEmbed = value;
            if (imageToEmbed != null)
            {
                embeddingStatus = WatermarkingStatus.PENDING;
                validationStatus = WatermarkingStatus.UNKNOWN;
                textToEmbed = string.Empty;
            }
        }
    }
    /// <summary>
    /// Returns the stored value only; no embedding work happens here.
    /// </summary>
    public WatermarkingStatus EmbeddingStatus()
    {
        return embeddingStatus;
    }
    public string TextToValidate
    {
        get => textToValidate;
        set
        {
            textToValidate = value;
            if (textToValidate != string.Empty && textToValidate != null)
            {
                validationStatus = WatermarkingStatus.PENDING;
                embeddingStatus = WatermarkingStatus.UNKNOWN;
                imageToValidate = null;
            }
        }
    }
    public Stream ImageToValidate
    {
        get => imageToValidate;
        set
        {
            imageToValidate = value;
            if (imageToValidate != null)
            {
                validationStatus = WatermarkingStatus.PENDING;
                embeddingStatus = WatermarkingStatus.UNKNOWN;
                textToValidate = string.Empty;
            }
        }
    }
    /// <summary>
    /// Validation runs only while the status is PENDING and a validation input is set. If any step
    /// produces nothing (no render settings, null options or no data), the status stays PENDING and
    /// the next call tries again.
    /// </summary>
    public WatermarkingStatus ValidationStatus()
    {
        if (validationStatus == WatermarkingStatus.PENDING)
        {
            if ((textToValidate != string.Empty && textToValidate != null) || (imageToValidate != null))
            {
                IRasterizer rasterizer = CreateRasterizer(image);
                CadRasterizationOptions rasterizationOptions = new CadRasterizationOptions();
                GarmenixGroupOptions groupOptions = new GarmenixGroupOptions()
                {
                    VectorRasterizationOptions = rasterizationOptions
                };

                List<RenderSettings5> settings = rasterizer.RasterizeEntities(groupOptions, null);

                if (settings.Count > 0)
                {
                    // Only the first render setting's resolution is used to initialize the
                    // rasterizer.
                    int resolution = settings[0].GetResolution();
                    rasterizer.Initialize(groupOptions, resolution);

                    ToleranceValue options = rasterizer.GetOptions();
                    if (options != null)
                    {
                        // Both validation inputs are passed; the setters ensure that at most one
                        // of them is set.
                        DataSource dataSource = new DataSource(string.Empty, null, textToValidate, imageToValidate);
                        if (dataSource.HasData())
                        {
                            DrawingExportContext.ApplyFilter((NodeBase5)options, dataSource, ExportKind.Default);
                            // The filter reports its result through the data source's flag, which
                            // maps to SUCCESS or FAILURE.
                            if (dataSource.GetFlag())
                            {
                                validationStatus = WatermarkingStatus.SUCCESS;
                            }
                            else
                            {
                                validationStatus = WatermarkingStatus.FAILURE;
                            }
                        }
                    }
                }
            }
        }
        return validationStatus;
    }
}
