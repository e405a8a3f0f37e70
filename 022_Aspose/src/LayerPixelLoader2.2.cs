using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

/// <summary>
/// Raw data loader for a layer group of Adobe Photoshop (PSD) files.
/// </summary>
internal sealed class LayerPixelLoader2 : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    #region Data

    private LayerGroup layer_group;
    private RawDataSettings rawDataSettings = new RawDataSettings();

    #endregion

    #region Constructor

    public LayerPixelLoader2(LayerGroup layer_group)
    {
        this.layer_group = layer_group;
    }

    #endregion

    #region IRasterImageRawDataLoader Members

    /// <summary>
    /// Gets a value indicating whether CMYK data is available.
    /// </summary>
    /// <value>
    /// <c>true</c> if CMYK data available; otherwise, <c>false</c>.
    /// </value>
    public bool IsRawDataAvailable
    {
        get
        {
            // Raw data is available only for CMYK groups with a section.
            return layer_group.GetSection() != null && layer_group.GetSection().GetColorMode() == ColorModes.Cmyk;
        }
    }

    /// <summary>
    /// Gets CMYK output data settings.
    /// </summary>
    /// <value>The raw data settings.</value>
    public RawDataSettings RawDataSettings
    {
        get
        {
            return rawDataSettings;
        }
    }

    /// <summary>
    /// Loads the partial Argb32Pixels in area.
    /// </summary>
    /// <param name="area">Area to load.</param>
    /// <param name="partialArgb32PixelLoader">Argb32Pixels partial loader.</param>
    public void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle area, Aspose.PSD.IPartialArgb32PixelLoader partialArgb32PixelLoader)
    {
        // The area is moved by the group's origin, clamped at 0, before rendering.
        area.Location = CorrectArea(area.Location);

        var image = (PsdImage)layer_group.Container;
        // Locked on the image, since the layers share its state during rendering.
        lock (image.GetSyncRoot())
        {
            // Takes the group contents, while LoadRawData uses the direct Layers list.
            var layers = LayerTreeEditor.GetGroupContents(layer_group, true);

            IProgressReporter reporter = image;
            var tempProgressEventHandler = ProgressAdapter.Wrap(layers.Length, reporter.ProgressEventHandler);

            using (var helper = new PixelBlender.LayerRenderTask(
                layers, area, layer_group.GetSection(),
                partialArgb32PixelLoader, tempProgressEventHandler, image.HasAlphaData()))
            {
                helper.SetBackground(this.layer_group.BackgroundColor());
                PixelPipeline.Run(area, helper, null);
            }
        }
    }

    /// <summary>
    /// Loads the raw data in area.
    /// </summary>
    /// <param name="area">Area to load.</param>
    /// <param name="rawDataSettings">Raw data setting.</param>
    /// <param name="rawDataLoader">Raw data partial loader.</param>
    public void LoadRawData(Aspose.PSD.Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        area.Location = CorrectArea(area.Location);

        var image = (PsdImage)layer_group.Container;
        lock (image.GetSyncRoot())
        {
            // The settings given here replace the stored ones that the RawDataSettings property
            // returns.
            this.rawDataSettings = rawDataSettings;
            var tempProgressEventHandler = ProgressAdapter.Wrap(layer_group.Layers.Length,
                                                                ((IProgressReporter)image).ProgressEventHandler);
            var structurer = new PixelBlender.LayerRenderTask(layer_group.Layers, area, layer_group.GetSection(),
                                                 rawDataLoader, rawDataSettings, image.CmykColorProfile, image.RgbColorProfile, tempProgressEventHandler, image.HasAlphaData());

            try
            {
                structurer.SetBackground(this.layer_group.BackgroundColor());
                PixelPipeline.Run(area, structurer, null);
            }
            finally
            {
                ((IDisposable)structurer).Dispose();
            }
        }
    }

    private Point CorrectArea(Point start)
    {
        // A negative group offset counts as 0: bounds X of -5 keeps start X as it is.
        Aspose.PSD.Rectangle bounds = layer_group.Bounds();
        int layerX = bounds.X < 0 ? 0 : bounds.X;
        int layerY = bounds.Y < 0 ? 0 : bounds.Y;

        Point otherPoint = new Point(start.X + layerX, start.Y + layerY);

        return otherPoint;
    }
    #endregion
}
