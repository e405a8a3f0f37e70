internal sealed partial class PitchedFontValue : StyleValueBase
    {
        private readonly CssMeasure fontValue;
        private readonly Aspose.Css.Model.Type.Pitch pitch;

        /// <summary>
        /// Creates a new instance from the given style value code on every call.
        /// </summary>
        internal static PitchedFontValue Create(ValueCodeBase value) => new PitchedFontValue(value);

        public CssMeasure GetFontValue() => this.fontValue;
        public Aspose.Css.Model.Type.Pitch GetPitch() => this.pitch;
        /// <summary>
        /// Empty means no font measure is stored. The pitch is not part of this check.
        /// </summary>
        public bool IsEmpty() => this.fontValue == null;
    }
