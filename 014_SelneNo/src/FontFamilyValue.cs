/// <summary>
/// Wraps a style value and keeps a CssLength created from it. IsResolved reports true when that
/// length is auto.
/// </summary>
internal sealed class FontFamilyValue : StyleValueBase
    {
        private readonly CssLength familyValue;

        private FontFamilyValue(ValueCodeBase value) : base(value) => this.familyValue = CssLength.Create(value);

        internal static FontFamilyValue Create(ValueCodeBase value) => new FontFamilyValue(value);

        public bool IsResolved() => this.familyValue.IsAuto();
        public CssMeasure GetFamilyValue() => this.familyValue;
    }
