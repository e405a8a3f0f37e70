namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources
{
    /// <summary>
    /// Encapsulates settings of the 'stroke' effect.
    /// </summary>
    public class StrokeSettings : IStrokeSettings
    {
        /// <summary>
        ///     Fill settings.
        /// </summary>
        private Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IFillSettings stroke;
        /// <summary>
        ///     Line cap type.
        /// </summary>
        private LineCapType lineCap;
        /// <summary>
        ///     Line join type.
        /// </summary>
        private LineJoinType lineJoin;
        /// <summary>
        ///     Flag that specify whether this stroke is enabled or not.
        /// </summary>
        private bool enabled;
        /// <summary>
        ///     Stroke size in pixels.
        /// </summary>
        private double strokeSize;

        /// <summary>
        ///     Line dash options.
        /// </summary>
        private double[] lineDashset;
        /// <summary>
        ///     Gets or sets the line alignment.
        /// </summary>
        /// <value>The line alignment.</value>
        private Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.StrokePosition lineAlignment;
        /// <summary>
        /// Gets or sets a value indicating how ends of the stroke is painted.
        /// </summary>
        public LineCapType LineCap
        {
            get
            {
                return this.lineCap;
            }

            set
            {
                this.lineCap = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how joints between segments of stroke are rendered. 
        /// </summary>
        public LineJoinType LineJoin
        {
            get
            {
                return this.lineJoin;
            }

            set
            {
                this.lineJoin = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                this.enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the stroke in pixels.
        /// </summary>
        public double Size
        {
            get
            {
                return this.strokeSize;
            }

            set
            {
                // No range check is made, so zero or negative sizes are stored unchanged.
                this.strokeSize = value;
            }
        }

        /// <summary>
        /// Gets or sets an array of dash/space sizes in pixels.
        /// </summary>
        public double[] LineDashSet
        {
            get
            {
                // The stored array is returned itself, not a copy, so changing its elements
                // changes these settings.
                return this.lineDashset;
            }

            set
            {
                // Null is accepted and stored as given. A caller's array is kept by reference, so
                // later changes to it show up here.
                this.lineDashset = value;
            }
        }

        /// <summary>
        /// Gets or sets the stroke fill.
        /// </summary>
        public Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IFillSettings Fill
        {
            get
            {
                // This can be null on an instance made with the parameterless constructor, because
                // only CreateDefault assigns a fill.
                return this.stroke;
            }

            set
            {
                this.stroke = value;
            }
        }

        /// <summary>
        /// Creates the default stroke settings.
        /// </summary>
        /// <returns>StrokeSettings.</returns>
        internal static StrokeSettings CreateDefault()
        {
            // Defaults are a butt cap, a miter join, a size of 1 and a solid black colour fill,
            // with the stroke disabled. LineDashSet is left null and LineAlignment keeps the zero
            // value of StrokePosition, so readers of these defaults must accept a null dash array.
            return new StrokeSettings()
                       {
                           LineCap = LineCapType.ButtCap,
                           LineJoin = LineJoinType.MiterJoin,
                           Size = 1,
                           Enabled = false,
                           Fill = new Psd.Layers.FillSettings.ColorFillSettings { Color = Color.Black }
                       };
        }
        /// <summary>
        /// Gets or sets the line alignment.
        /// </summary>
        /// <value>The line alignment.</value>
        public Aspose.PSD.FileFormats.Psd.Layers.LayerEffects.StrokePosition LineAlignment
        {
            // This is never set by CreateDefault, so it stays at the zero value of StrokePosition
            // until assigned.
            get { return this.lineAlignment; }
            set { this.lineAlignment = value; }
        }
    }
}
