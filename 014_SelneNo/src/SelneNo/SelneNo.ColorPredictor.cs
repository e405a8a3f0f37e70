namespace SelneNo
{
    /// <summary>
    /// Converts color values to RGB through ICC profile transforms.
    /// </summary>
    internal class ColorPredictor : PixelConverter2
    {
        #region Fields
        /// <summary>
        /// The transformed color components (for reuse).
        /// </summary>
        private readonly float[] components;

        /// <summary>
        /// The RGB result bytes (for reuse).
        /// </summary>
        private readonly byte[] rgb;

        /// <summary>
        /// The color transform pipeline.
        /// </summary>
        private ColorTransformPipeline pipeline;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPredictor" /> class.
        /// </summary>
        public ColorPredictor()
        {
            // Result buffers are allocated once and reused on every call, so callers of Predict
            // must copy the returned array before calling again.
            this.components = new float[3];
            this.rgb = new byte[3];
        }
        #endregion

        #region Public member functions
        /// <summary>
        /// Loads the input and output profiles.
        /// </summary>
        /// <param name="inputProfile">The input profile.</param>
        /// <param name="outputProfile">The output profile.</param>
        /// <param name="firstOption">The first pipeline option.</param>
        /// <param name="secondOption">The second pipeline option.</param>
        internal void LoadModels(StreamContainer inputProfile, StreamContainer outputProfile, bool firstOption, bool secondOption)
        {
            // Each profile is loaded with an embedded fallback profile, so the pipeline can still
            // be built when the supplied profile is unusable.
            var transform = new ColorTransformPipeline(true, firstOption, secondOption);
            var input = new IccProfile(inputProfile.Stream);
            transform.LoadWithFallback(input, new IccProfile(EmbeddedResources3.OpenInputProfileSource().Stream));

            var output = new IccProfile(outputProfile.Stream);
            transform.LoadWithFallback(output, new IccProfile(EmbeddedResources3.OpenOutputProfileSource().Stream));

            // Assigned only after both profiles load, so a failure leaves any earlier pipeline in
            // place.
            pipeline = transform;
        }

        /// <summary>
        /// Converts the color value into rgb.
        /// </summary>
        /// <param name="value">The color value.</param>
        /// <returns>The Rgb value for given color value.</returns>
        public byte[] Predict(float[] value)
        {
            this.pipeline.Transform(value, this.components);

            // Pipeline output is expected in 0..1; the cast truncates, so 0.999 gives 254.
            this.rgb[0] = (byte)(this.components[0] * 255);
            this.rgb[1] = (byte)(this.components[1] * 255);
            this.rgb[2] = (byte)(this.components[2] * 255);
            return this.rgb;
        }

        /// <summary>
        /// Writes raw pipeline output into the caller's array without scaling to bytes.
        /// </summary>
        internal void PredictInto(float[] value, float[] components)
        {
            this.pipeline.Transform(value, components);
        }
        #endregion

        protected override void ConvertRow11(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
        {
        }
    }
}
