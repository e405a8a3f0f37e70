/// <summary>
/// Answers ScaledPageLayout's metric queries from the parts of a ReportContext. Each getter reads
/// one value from the shape list, style book, link table or image source, and returns 0 or another
/// getter's result when that part is null; each setter writes back through a narrowing cast. Glyph
/// advances come from the text frame through Project, and MeasureChar divides them by GetFlags. The
/// origin and the scaling matrix are built once on first use under double-checked locks and then
/// reused.
/// </summary>
internal sealed class TextMetricsProvider : ScaledPageLayout
{
    private ReportContext context;
    private Vector42 origin;
    private AffineMatrix matrix;
    private NameRecordBase nameRecord;
    /// <summary>
    /// Separate lock objects, so building the origin and building the matrix never wait on each
    /// other.
    /// </summary>
    private object originLock = new object();
    private object matrixLock = new object();

    internal TextMetricsProvider(ReportContext context)
    {
        this.context = context;
        if (context != null)
        {
            if (context.GetColorPalette() != null)
            {
                // Only the first returned record is kept; with none, nameRecord stays null and
                // MeasureChar returns 0 for every character.
                NameRecordBase[] records = context.GetColorPalette().FindRecords(3, 1);
                if (records != null && records.Length > 0)
                {
                    this.nameRecord = records[0];
                }
            }
        }
    }

    /// <summary>
    /// Maps the character to a glyph index, takes that glyph's advance from Project and divides it
    /// by GetFlags: an advance of 500 with 1000 units gives 0.5. The null character and a missing
    /// name record both give 0.
    /// </summary>
    internal double MeasureChar(char character)
    {
        if (this.nameRecord != null && character != char.MinValue)
        {
            int glyphIndex = this.nameRecord.GetGlyphIndex(character);
            return this.Project(new IntegerKey(glyphIndex), null) / (double)this.GetFlags();
        }
        return 0D;
    }

    /// <summary>
    /// Integer keys are glyph indexes. A one-glyph table answers every index with glyph 0, and an
    /// index within the table picks that glyph. Anything else falls back to the shape list's
    /// maximum X, or to 0 without a shape list; with three glyphs, index 5 takes the shape list
    /// value. Other keys go to the base class.
    /// </summary>
    public override double Project(EquatableKey key, TransformSettings settings)
    {
        IntegerKey lineKey = key as IntegerKey;
        if (lineKey != null)
        {
            double width = 0.0;
            if (this.context.GetTextFrame() != null && this.context.GetTextFrame().GetGlyphTable().GetCount() == 1)
            {
                width = this.context.GetTextFrame().GetGlyphTable().GetGlyph(0).Advance;
            }
            else if (this.context.GetTextFrame() != null && lineKey.GetValue() <= this.context.GetTextFrame().GetGlyphTable().GetCount() - 1)
            {
                width = this.context.GetTextFrame().GetGlyphTable().GetGlyph(lineKey.GetValue()).Advance;
            }
            else if (this.context.GetShapeList() != null)
            {
                width = this.context.GetShapeList().GetMaxX();
            }

            return width;
        }
        return base.Project(key, settings);
    }

    public override double GetX()
    {
        if (this.context.GetShapeList() != null)
        {
            return this.context.GetShapeList().GetOffsetX();
        }
        return 0D;
    }

    public override void SetX(double value)
    {
        if (this.context.GetShapeList() != null)
        {
            // The cast drops the fraction, so 12.7 is stored as 12 and GetX then returns 12.
            this.context.GetShapeList().SetOffsetX((short)value);
        }
    }

    public override double GetY()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetPhaseStepA();
        }
        return 0D;
    }

    public override void SetY(double value)
    {
        if (this.context.GetStyleBook() != null)
        {
            this.context.GetStyleBook().SetPhaseStepA((ushort)value);
        }
    }

    public override double GetStart()
    {
        if (this.context.GetShapeList() != null)
        {
            return this.context.GetShapeList().GetOffsetY();
        }
        return 0D;
    }

    public override void SetStart(double value)
    {
        if (this.context.GetShapeList() != null)
        {
            this.context.GetShapeList().SetOffsetY((short)value);
        }
    }

    public override double GetEnd()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetPhaseStepB();
        }
        return 0D;
    }

    public override void SetEnd(double value)
    {
        if (this.context.GetStyleBook() != null)
        {
            this.context.GetStyleBook().SetPhaseStepB((ushort)value);
        }
    }

    public override double GetSweep()
    {
        if (this.context.GetShapeList() != null)
        {
            return this.context.GetShapeList().GetOffsetZ();
        }
        return 0D;
    }

    /// <summary>
    /// Without a style book the angle falls back to GetStart; in the same way, GetLength falls back
    /// to GetSweep and GetRadius falls back to GetX.
    /// </summary>
    public override double GetAngle()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetBiasStep();
        }
        return this.GetStart();
    }

    public override void SetAngle(double value)
    {
        if (this.context.GetStyleBook() != null)
        {
            this.context.GetStyleBook().SetBiasStep((short)value);
        }
    }

    public override double GetLength()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetWeightStep();
        }
        return this.GetSweep();
    }

    public override bool IsClosed()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().IsFlagSet();
        }
        return false;
    }

    public override double GetRadius()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetGainStep();
        }
        return this.GetX();
    }

    public override void SetRadius(double value)
    {
        if (this.context.GetStyleBook() != null)
        {
            this.context.GetStyleBook().SetGainStep((short)value);
        }
    }

    public override double GetLineGap()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetAttackRate();
        }
        return 0D;
    }

    public override double GetAverageWidth()
    {
        if (this.context.GetStyleBook() != null)
        {
            return this.context.GetStyleBook().GetDecayRate();
        }
        return 0D;
    }

    public override double GetMaxAdvance()
    {
        if (this.context.GetLinkTable() != null)
        {
            return this.context.GetLinkTable().GetMaxValue();
        }
        return 0D;
    }

    public override double GetMinAdvance()
    {
        if (this.context.GetLinkTable() != null)
        {
            return this.context.GetLinkTable().GetMinValue();
        }
        return 0D;
    }

    /// <summary>
    /// The second null check inside the lock keeps two threads from both building the origin. Once
    /// built, the origin is not rebuilt, even if the image source changes later.
    /// </summary>
    public override Vector42 GetOrigin()
    {
        if (this.origin == null)
        {
            lock (this.originLock)
            {
                if (this.origin == null)
                {
                    if (this.context.GetImageSource() != null)
                    {
                        this.origin = new Vector42((double)this.context.GetImageSource().GetLayerCount(), (double)this.context.GetImageSource().GetColorIndex(), (double)this.context.GetImageSource().GetPrecision(), (double)this.context.GetImageSource().GetLineWidth());
                    }
                    else
                    {
                        this.origin = new Vector42(0D, 0D, 0D, 0D);
                    }
                }
            }
        }
        return this.origin;
    }

    /// <summary>
    /// Scales both axes by 1 over GetFlags, for example 0.001 for 1000 units. The matrix is cached,
    /// so a later SetFlags does not change it.
    /// </summary>
    public override AffineMatrix GetBounds()
    {
        if (this.matrix == null)
        {
            lock (this.matrixLock)
            {
                if (this.matrix == null)
                {
                    this.matrix = new AffineMatrix(new double[] {1 / (double)this.GetFlags(), 0.0, 0.0, 1 / (double)this.GetFlags(), 0.0, 0.0});
                }
            }
        }
        return this.matrix;
    }

    /// <summary>
    /// Uses this layout's own stored entries first, then the timeline event's layout if that has
    /// any, and otherwise reports 0.
    /// </summary>
    public override double Distance(EquatableKey from, EquatableKey to)
    {
        if (this.storedEntries.Count > 0)
        {
            return base.Distance(from, to);
        }
        if (this.context.GetTimelineEvent() != null && this.context.GetTimelineEvent().GetLayout().storedEntries.Count > 0)
        {
            return this.context.GetTimelineEvent().GetLayout().Distance(from, to);
        }
        return 0.0D;
    }

    /// <summary>
    /// Serves as the divisor for MeasureChar and GetBounds: 1000 without an image source, otherwise
    /// the image source's value. If that value is 0, both divide by zero and give infinity or NaN
    /// rather than throwing.
    /// </summary>
    public override uint GetFlags()
    {
        if (this.context.GetImageSource() == null)
        {
            return 1000;
        }
        return this.context.GetImageSource().GetMaxRecordSize();
    }

    /// <summary>
    /// Without an image source the value is dropped, and GetFlags keeps returning 1000.
    /// </summary>
    public override void SetFlags(uint value)
    {
        if (this.context.GetImageSource() != null)
        {
            this.context.GetImageSource().SetMaxRecordSize(value);
        }
    }

    /// <summary>
    /// Integer keys are hashed by their value rather than as objects, so two keys holding the same
    /// value give the same result.
    /// </summary>
    internal override int GetKey(EquatableKey key)
    {
        IntegerKey lineKey = key as IntegerKey;
        if (lineKey != null)
        {
            return lineKey.GetValue().GetHashCode();
        }
        return key.GetHashCode();
    }
}
