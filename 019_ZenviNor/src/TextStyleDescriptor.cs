/// <summary>
/// Holds the text layout settings of one record, with value equality and hashing over every field
/// plus the HandleHolder3 part. BuildTextFormat turns these settings into a RenderState3. When the
/// fields match one of two fixed preset combinations, it hands back a clone of the matching shared
/// default state. Otherwise it builds a new state field by field. The extended payload feeds the
/// weights and texture cells into that state and also raises the value returned by GetKind.
/// </summary>
internal sealed class TextStyleDescriptor : HandleHolder3
{
    private LanguageId fontId;

    private DigitSubstitution colorValue;

    private float widthFactor;

    private HotkeyPrefix justification;

    private LanguageId fontSlant;

    private float lineSpacing;

    private ColorRecord fillColor;

    /// <summary>
    /// Besides being compared and hashed, this value sets how many texture cells BuildTextFormat
    /// copies out of the extended payload's vertices.
    /// </summary>
    private int backgroundMode;

    private ColorRecord outlineColor;

    /// <summary>
    /// May be null. Its weights and vertices are used only when present, and its own kind is added
    /// to GetKind.
    /// </summary>
    private MeshBuffers extendedPayload;

    private StringFormatOptions formatFlags;

    private int charsetCode;

    private float obliqueAngle;

    private float heightScale;

    private TextTrimmingMode trimming;

    internal LanguageId GetFontId()
    {
        TextStyleDescriptor self = this;
        return self.fontId;
    }

    internal void SetFontId(LanguageId value) { fontId = value; }

    internal DigitSubstitution GetColorValue()
    {
        TextStyleDescriptor self = this;
        return self.colorValue;
    }

    internal void SetColorValue(DigitSubstitution value) { colorValue = value; }

    internal float GetWidthFactor()
    {
        TextStyleDescriptor self = this;
        return self.widthFactor;
    }

    internal void SetWidthFactor(float value) { widthFactor = value; }

    internal HotkeyPrefix GetJustification()
    {
        TextStyleDescriptor self = this;
        return self.justification;
    }

    internal void SetJustification(HotkeyPrefix value) { justification = value; }

    internal LanguageId GetFontSlant()
    {
        TextStyleDescriptor self = this;
        return self.fontSlant;
    }

    internal void SetFontSlant(LanguageId value) { fontSlant = value; }

    internal float GetLineSpacing()
    {
        TextStyleDescriptor self = this;
        return self.lineSpacing;
    }

    internal void SetLineSpacing(float value) { lineSpacing = value; }

    internal ColorRecord GetFillColor()
    {
        TextStyleDescriptor self = this;
        return self.fillColor;
    }

    internal void SetFillColor(ColorRecord value) { fillColor = value; }

    internal int GetBackgroundMode()
    {
        TextStyleDescriptor self = this;
        return self.backgroundMode;
    }

    internal void SetBackgroundMode(int value) { backgroundMode = value; }

    internal ColorRecord GetOutlineColor()
    {
        TextStyleDescriptor self = this;
        return self.outlineColor;
    }

    internal void SetOutlineColor(ColorRecord value) { outlineColor = value; }

    internal MeshBuffers GetExtendedPayload()
    {
        TextStyleDescriptor self = this;
        return self.extendedPayload;
    }

    internal void SetExtendedPayload(MeshBuffers value) { extendedPayload = value; }

    internal StringFormatOptions GetFormatFlags()
    {
        TextStyleDescriptor self = this;
        return self.formatFlags;
    }

    internal void SetFormatFlags(StringFormatOptions value) { formatFlags = value; }

    internal int GetCharsetCode()
    {
        TextStyleDescriptor self = this;
        return self.charsetCode;
    }

    internal void SetCharsetCode(int value) { charsetCode = value; }

    internal float GetObliqueAngle()
    {
        TextStyleDescriptor self = this;
        return self.obliqueAngle;
    }

    internal void SetObliqueAngle(float value) { obliqueAngle = value; }

    internal float GetHeightScale()
    {
        TextStyleDescriptor self = this;
        return self.heightScale;
    }

    internal void SetHeightScale(float value) { heightScale = value; }

    internal TextTrimmingMode GetTrimming()
    {
        TextStyleDescriptor self = this;
        return self.trimming;
    }

    internal void SetTrimming(TextTrimmingMode value) { trimming = value; }

    /// <summary>
    /// Checks the HandleHolder3 part and fontId first, so a mismatch there skips the long field
    /// comparison. Float fields use Equals rather than ==, so two NaN values count as equal and the
    /// result stays consistent with the float hash codes used in GetHashCode.
    /// </summary>
    protected bool IsEquivalentTo(TextStyleDescriptor other)
    {
        TextStyleDescriptor self = this;
        if (!HandleEquals(other) || self.fontId != other.fontId)
        {
            return false;
        }

        // Every remaining field must match. extendedPayload goes through object.Equals, so two
        // null payloads are equal and a null payload never equals a non-null one.
        if (colorValue == other.colorValue && widthFactor.Equals(other.widthFactor) && justification == other.justification && fontSlant == other.fontSlant && lineSpacing.Equals(other.lineSpacing) && fillColor == other.fillColor && backgroundMode == other.backgroundMode && outlineColor == other.outlineColor && object.Equals(extendedPayload, other.extendedPayload) && formatFlags == other.formatFlags && charsetCode == other.charsetCode && obliqueAngle.Equals(other.obliqueAngle) && heightScale.Equals(other.heightScale))
        {
            return trimming == other.trimming;
        }

        return false;
    }

    /// <summary>
    /// Определяет, равен ли текущий объект другому объекту.
    /// </summary>
    /// <param name="obj">Другой объект.</param>
    /// <returns>True если объекты равны, иначе False.</returns>
    public override bool Equals(object obj)
    {
        object candidate = obj;

        if (candidate == null)
        {
            return false;
        }

        TextStyleDescriptor self = this;
        object other = obj;
        // The reference check returns true for the same instance without comparing any fields.
        if ((object)self == other)
        {
            return true;
        }

        // The runtime types must match exactly. The class is sealed, so passing this check
        // guarantees the cast below succeeds.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEquivalentTo((TextStyleDescriptor)obj);
    }

    /// <summary>
    /// Возвращает хеш-код текущего объекта.
    /// Подходит для использования в хеш-таблицах.
    /// </summary>
    /// <returns>Числовое значение.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the repeated multiply by 397 wrap on overflow instead of throwing.
            // Each step multiplies the running hash by 397 and XORs in the next field. For
            // example, a running value of 1 followed by a field of 5 gives (1 * 397) ^ 5 = 392.
            int hash = base.GetHashCode() * 397;
            TextStyleDescriptor self = this;
            // fontId is cast to short before mixing, the same width used for it in
            // BuildTextFormat.
            var hashWithFont = (hash ^ (short)self.fontId) * 397;
            TextStyleDescriptor current = this;
            // The fields are mixed in the same order they are declared. A null extendedPayload
            // contributes 0.
            return (((((((((((((hashWithFont ^ (int)(uint)current.colorValue) * 397 ^ widthFactor.GetHashCode()) * 397 ^ (int)justification) * 397 ^ (short)fontSlant) * 397 ^ lineSpacing.GetHashCode()) * 397 ^ (int)(uint)fillColor) * 397 ^ backgroundMode) * 397 ^ (int)(uint)outlineColor) * 397 ^ (extendedPayload?.GetHashCode() ?? 0)) * 397 ^ (int)(uint)formatFlags) * 397 ^ charsetCode) * 397 ^ obliqueAngle.GetHashCode()) * 397 ^ heightScale.GetHashCode()) * 397 ^ (int)trimming;
        }
    }

    internal override int GetKind()
    {
        TextStyleDescriptor self = this;
        // Adds the payload's own kind to 60. With no payload the result is exactly 60.
        return 60 + (self.GetExtendedPayload()?.GetKind() ?? 0);
    }

    /// <summary>
    /// Получает строковое представление данных объекта.
    /// </summary>
    /// <returns>Значения данных объекта в строковом представлении.</returns>
    public override string ToString()
    {
        // The format string comes from the resource table and must have placeholders for the 16
        // arguments passed below, in this order.
        string format = ResourceStrings2.GetString(-923732747);

        return string.Format(format, base.ToString(), fontId, colorValue, widthFactor, justification, fontSlant, lineSpacing, fillColor, backgroundMode, outlineColor, extendedPayload, formatFlags, charsetCode, obliqueAngle, heightScale, trimming);
    }

    public RenderState3 BuildTextFormat()
    {
        TextStyleDescriptor self = this;

        // The preset checks run first because a matching combination needs no per-field work
        // beyond cloning a shared state.
        if (self.IsPlainDefault())
        {
            // Returns a clone so a caller that changes the result never changes the shared default
            // that later calls also clone.
            return RenderState3.GetDefault().Clone();
        }

        if (self.IsMinimalDefault())
        {
            return RenderState3.GetReadOnlyDefault().Clone();
        }

        RenderState3 state = null;

        // Uses a 1e-05 tolerance instead of exact equality. For example, an oblique angle of
        // 1.000004 and a height scale of 0.000003 both pass, so the read-only default is cloned
        // and only its handle is replaced by the format flags. Any other pair builds a new state
        // from the flags and the font slant.
        if (System.Math.Abs(self.GetObliqueAngle() - 1f) < 1e-05f &&
            System.Math.Abs(self.GetHeightScale()) < 1e-05f)
        {
            state = RenderState3.GetReadOnlyDefault().Clone();
            state.SetHandle((TextFlags)self.GetFormatFlags());
        }
        else
        {
            state = new RenderState3((TextFlags)self.GetFormatFlags(), (short)self.GetFontSlant());
        }

        // The outline color feeds the front mode and the fill color feeds the back mode, each
        // through a plain enum cast.
        state.SetFrontMode((BrushStyle2)self.GetOutlineColor());
        state.SetBackMode((BrushStyle2)self.GetFillColor());

        // ReportUnsupported is called only when both fontId and colorValue are nonzero. If either
        // one is 0, the call is skipped.
        if (self.GetFontId() != 0 && self.GetColorValue() != 0)
        {
            state.ReportUnsupported((short)self.GetFontId(), (CultureOption)self.GetColorValue());
        }

        state.SetStencilMode((PenStyle)self.GetJustification());

        // Weights are applied together with the width factor only when the payload exists and
        // carries a weights array.
        if (self.GetExtendedPayload() != null && self.GetExtendedPayload().GetWeights() != null)
        {
            state.SetScaleAndWeights(self.GetWidthFactor(), self.GetExtendedPayload().GetWeights());
        }

        state.SetTopology((ClipRegion)self.GetTrimming());

        // A zero or negative backgroundMode, a null payload or null vertices all skip the texture
        // step, leaving the state's textures as they are.
        if (self.GetBackgroundMode() > 0 && self.GetExtendedPayload() != null && self.GetExtendedPayload().GetVertices() != null)
        {
            // The array length equals backgroundMode. For example, a value of 3 converts vertices
            // 0, 1 and 2 into grid cells, in order.
            GridCell[] cells = new GridCell[self.GetBackgroundMode()];
            for (int index = 0; index < self.GetBackgroundMode(); index++)
            {
                cells[index] = self.GetExtendedPayload().GetVertices()[index].ToGridCell();
            }

            state.SetTextures(cells);
        }

        return state;
    }

    private bool IsPlainDefault()
    {
        TextStyleDescriptor self = this;

        // Floats are compared with exact ==, so the fractional constants here must match bit for
        // bit. A line spacing that differs in the last bit does not count as this preset.
        if (self.GetFontId() == 0 &&
            self.GetColorValue() == 0 &&
            self.GetWidthFactor() == 0f &&
            (int)self.GetJustification() == 0 &&
            self.GetFontSlant() == 0 &&
            self.GetLineSpacing() == 0.1666667f &&
            self.GetFillColor() == 0 &&
            self.GetBackgroundMode() == 0 &&
            self.GetOutlineColor() == 0)
        {
            // The payload counts as empty when it is null, or when both its vertices and its
            // weights are null or zero-length.
            if (self.GetExtendedPayload() == null ||
                ((self.GetExtendedPayload().GetVertices() == null || self.GetExtendedPayload().GetVertices().Length == 0) &&
                 (self.GetExtendedPayload().GetWeights() == null || self.GetExtendedPayload().GetWeights().Length == 0)))
            {
                // This preset differs from the one in IsMinimalDefault in its line spacing, format
                // flags, oblique angle, height scale and trimming mode.
                if (self.GetFormatFlags() == 0 &&
                    self.GetCharsetCode() == 0 &&
                    self.GetObliqueAngle() == 1.03f &&
                    self.GetHeightScale() == 0.1666667f)
                {
                    return self.GetTrimming() == TextTrimmingMode.StringTrimmingCharacter;
                }
            }
        }

        return false;
    }

    private bool IsMinimalDefault()
    {
        TextStyleDescriptor self = this;

        if (self.GetFontId() == 0 &&
            self.GetColorValue() == 0 &&
            self.GetWidthFactor() == 0f &&
            (int)self.GetJustification() == 0 &&
            self.GetFontSlant() == 0 &&
            self.GetLineSpacing() == 0f &&
            self.GetFillColor() == 0 &&
            self.GetBackgroundMode() == 0 &&
            self.GetOutlineColor() == 0)
        {
            if (self.GetExtendedPayload() == null ||
                ((self.GetExtendedPayload().GetVertices() == null || self.GetExtendedPayload().GetVertices().Length == 0) &&
                 (self.GetExtendedPayload().GetWeights() == null || self.GetExtendedPayload().GetWeights().Length == 0)))
            {
                // The format flags must equal exactly these three options combined. An extra flag,
                // or one missing, fails the check.
                if (self.GetFormatFlags() == (StringFormatOptions.StringFormatNoFitBlackBox | StringFormatOptions.StringFormatLineLimit | StringFormatOptions.StringFormatNoClip) &&
                    self.GetCharsetCode() == 0 &&
                    self.GetObliqueAngle() == 1f &&
                    self.GetHeightScale() == 0f)
                {
                    return self.GetTrimming() == TextTrimmingMode.StringTrimmingNone;
                }
            }
        }

        return false;
    }
}
