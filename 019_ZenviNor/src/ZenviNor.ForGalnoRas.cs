internal class TextLayoutEngine2
{
    protected internal FontGlyph Font;

    protected internal Offset2D Origin;

    protected internal Offset2D Offset;

    /// <summary>
    /// Set by ApplyFormat to a quarter of the font's Size(), and HalfEm below to a half of it; for
    /// example, size 12 gives 3 and 6. UpdateOffset builds its placement offsets from these two
    /// values.
    /// </summary>
    public float QuarterEm;

    public float HalfEm;

    /// <summary>
    /// Selects the branch in Transform, LineFeed, CarriageReturn, FlushRun and UpdateAlignment. In
    /// modes 1 and 3 callers pass the cursor to Transform as (Y, X), and Transform builds the
    /// result's X from its second argument, so the swap is undone in the point it returns.
    /// </summary>
    protected internal int Mode;

    protected internal float VectorX;

    protected internal float VectorY;

    protected internal bool IsRelative;

    protected internal float Angle;

    protected internal float FontSize;

    protected internal bool IsWrapped;

    protected internal float Scale;

    /// <summary>
    /// Any value other than Off makes Transform return the input point unchanged, so cursor moves
    /// and run offsets no longer rotate or shift.
    /// </summary>
    protected internal ToggleState Overflow;

    protected internal FillMode4 Alignment;

    protected internal Offset2D Cursor;

    protected internal string Text;

    /// <summary>
    /// Holds the characters of the run being built. FlushRun replaces it with a new builder after
    /// each run, including when it is empty, and FillRun may replace it with a reversed copy.
    /// </summary>
    public System.Text.StringBuilder Buffer;

    /// <summary>
    /// Drives UpdateAlignment and UpdateOffset. Values outside the sets those methods test leave
    /// Alignment unchanged and give a zero offset, and 21 makes UpdateCursor start from the host
    /// pen position.
    /// </summary>
    protected internal int Placement = 1;

    /// <summary>
    /// While true, GetRunGap may insert a gap before a run that continues LastRun. The control
    /// characters and LayoutChar clear it, and GetRunGap sets it again, so only one run skips the
    /// gap.
    /// </summary>
    protected internal bool SkipNext = true;

    internal IGraphicsContext Host;

    /// <summary>
    /// The most recently emitted run. CarriageReturn measures how far to step back from it, and
    /// ContinuesLastRun compares each new run against it.
    /// </summary>
    public BrushBuilder LastRun;

    /// <summary>
    /// Initialize runs before Host is set; it does not use Host, so the order is harmless.
    /// </summary>
    internal TextLayoutEngine2(IGraphicsContext host)
    {
        Initialize();
        Host = host;
    }

    /// <summary>
    /// FontSize stays 0 here, so ApplyFormat keeps Scale at 1 until a font size is set.
    /// </summary>
    private void Initialize()
    {
        Mode = 0;
        Scale = 1f;
        Overflow = ToggleState.Off;
        Alignment = FillMode4.Left;
        Buffer = new System.Text.StringBuilder();
    }

    public virtual FontGlyph Source()
    {
        return Font;
    }

    /// <summary>
    /// When a nonzero FontSize was set earlier, Scale is recomputed from the new font's
    /// DrawAdvance, so the requested size holds across font changes.
    /// </summary>
    public virtual void ApplyFormat(FontGlyph font)
    {
        Font = font;
        QuarterEm = font.Size() / 4f;
        HalfEm = font.Size() / 2f;
        if (FontSize != 0f)
        {
            ApplyFontSize(FontSize);
        }
    }

    public virtual Offset2D GetOrigin()
    {
        return Origin;
    }

    public virtual void SetOrigin(Offset2D origin)
    {
        Origin = origin;
    }

    public virtual Offset2D GetCursor()
    {
        return Cursor;
    }

    public virtual void SetCursor(Offset2D cursor)
    {
        Cursor = cursor;
    }

    public virtual string GetText()
    {
        return Text;
    }

    public virtual void SetText(string text)
    {
        Text = text;
    }

    public virtual float GetAngle()
    {
        return Angle;
    }

    public virtual void SetAngle(float angle)
    {
        Angle = angle;
    }

    public virtual float GetVectorX()
    {
        return VectorX;
    }

    public virtual float GetVectorY()
    {
        return VectorY;
    }

    public virtual bool GetIsRelative()
    {
        return IsRelative;
    }

    public virtual int GetMode()
    {
        return Mode;
    }

    public virtual void SetMode(int mode)
    {
        Mode = mode;
    }

    public virtual ToggleState GetOverflow()
    {
        return Overflow;
    }

    public virtual void SetOverflow(ToggleState overflow)
    {
        Overflow = overflow;
    }

    public virtual Offset2D GetOffset()
    {
        return Offset;
    }

    public virtual void SetOffset(Offset2D offset)
    {
        Offset = offset;
    }

    public virtual FillMode4 GetAlignment()
    {
        return Alignment;
    }

    public virtual void SetAlignment(FillMode4 alignment)
    {
        Alignment = alignment;
    }

    public virtual int GetPlacement()
    {
        return Placement;
    }

    public virtual void SetPlacement(int placement)
    {
        Placement = placement;
    }

    public virtual float GetFontSize()
    {
        return FontSize;
    }

    /// <summary>
    /// The size is applied only once a font is present; a size of 0 is stored but leaves Scale as
    /// it was, and ApplyFormat applies a stored nonzero size later.
    /// </summary>
    public virtual void SetFontSize(float size)
    {
        FontSize = size;
        if (Font != null && size != 0f)
        {
            ApplyFontSize(size);
        }
    }

    public virtual float GetScale()
    {
        return Scale;
    }

    public virtual void SetScale(float scale)
    {
        Scale = scale;
    }

    public virtual bool GetIsWrapped()
    {
        return IsWrapped;
    }

    public virtual void SetIsWrapped(bool isWrapped)
    {
        IsWrapped = isWrapped;
    }

    /// <summary>
    /// A null or empty string still resets Origin, the font, Alignment, Offset and Cursor before
    /// the empty list is returned. Buffer is not cleared here, so characters left in it from
    /// earlier would go into the first run.
    /// </summary>
    public virtual System.Collections.Generic.IList<BrushBuilder> Layout(string text, float x, float y, FontGlyph font)
    {
        System.Collections.Generic.IList<BrushBuilder> list = new System.Collections.Generic.List<BrushBuilder>();
        Origin = new Offset2D(x, y);
        ApplyFormat(font);
        UpdateAlignment();
        UpdateOffset();
        UpdateCursor();
        if (text == null || text.Length == 0)
        {
            return list;
        }
        char[] array = text.ToCharArray();
        ProcessChars(array, list);
        return list;
    }

    public virtual void MoveTo(float columns, float lines)
    {
        Cursor = Transform(Cursor.GetX(), Cursor.GetY(), columns * Font.DrawAdvance(), (0f - lines) * Font.Advance() * 1.1f);
    }

    /// <summary>
    /// Adds a displacement to (x, y). The displacement comes from LayoutMath's sine and cosine
    /// helpers applied to along and across at Angle, or at Angle + 90 in modes 1 and 3. Mode 1
    /// subtracts the combined term from the X it returns and mode 3 adds it. Mode 2 subtracts from
    /// x, where the default adds, and flips the sign of the cosine-across term in y.
    /// </summary>
    public virtual Offset2D Transform(float x, float y, float along, float across)
    {
        float resultX;
        float resultY;
        Offset2D result;
        if (!Overflow.Equals(ToggleState.Off))
        {
            resultX = x;
            resultY = y;
            result = new Offset2D(resultX, resultY);
        }
        else
        {
            switch (Mode)
            {
                case 1:
                    resultX = y - (LayoutMath.ScaleByCosine(Angle + 90f, along) + LayoutMath.ScaleBySine(Angle + 90f, across));
                    resultY = x + (LayoutMath.ScaleBySine(Angle + 90f, along) + LayoutMath.ScaleByCosine(Angle + 90f, across));
                    result = new Offset2D(resultX, resultY);
                    break;
                case 2:
                    resultX = x - (LayoutMath.ScaleBySine(Angle, across) + LayoutMath.ScaleByCosine(Angle, along));
                    resultY = y + (LayoutMath.ScaleByCosine(Angle, across) + LayoutMath.ScaleBySine(Angle, along));
                    result = new Offset2D(resultX, resultY);
                    break;
                case 3:
                    resultX = y + (LayoutMath.ScaleByCosine(Angle + 90f, along) + LayoutMath.ScaleBySine(Angle + 90f, across));
                    resultY = x + (LayoutMath.ScaleBySine(Angle + 90f, along) + LayoutMath.ScaleByCosine(Angle + 90f, across));
                    result = new Offset2D(resultX, resultY);
                    break;
                default:
                    resultX = x + LayoutMath.ScaleBySine(Angle, across) + LayoutMath.ScaleByCosine(Angle, along);
                    resultY = y - LayoutMath.ScaleByCosine(Angle, across) + LayoutMath.ScaleBySine(Angle, along);
                    result = new Offset2D(resultX, resultY);
                    break;
            }
        }
        return result;
    }

    public virtual void NewLine()
    {
        LineFeed();
        CarriageReturn();
    }

    /// <summary>
    /// Moves the cursor by one Font.Advance() across the line without changing its position along
    /// it. Modes 1 and 3 pass the cursor swapped, as Transform expects for those modes.
    /// </summary>
    public virtual void LineFeed()
    {
        float advance = Font.Advance();
        switch (Mode)
        {
            case 1:
                Cursor = Transform(Cursor.GetY(), Cursor.GetX(), 0f, advance);
                break;
            case 3:
                Cursor = Transform(Cursor.GetY(), Cursor.GetX(), 0f, advance);
                break;
            case 2:
                Cursor = Transform(Cursor.GetX(), Cursor.GetY(), 0f, advance);
                break;
            default:
                Cursor = Transform(Cursor.GetX(), Cursor.GetY(), 0f, advance);
                break;
        }
    }

    /// <summary>
    /// Steps back along the line by the extent of LastRun only: its character count times its
    /// font's BearingX in modes 1 and 3, with opposite signs for the two modes, and otherwise its
    /// measured width times the current Scale. Before any run has been emitted it does nothing.
    /// </summary>
    public virtual void CarriageReturn()
    {
        if (LastRun != null)
        {
            float shift = 0f;
            switch (Mode)
            {
                case 1:
                    shift = LastRun.FontName().Length * LastRun.Source().BearingX();
                    Cursor = Transform(Cursor.GetY(), Cursor.GetX(), shift, 0f);
                    break;
                case 3:
                    shift = (0f - LastRun.FontName().Length) * LastRun.Source().BearingX();
                    Cursor = Transform(Cursor.GetY(), Cursor.GetX(), shift, 0f);
                    break;
                case 2:
                    shift = (0f - LastRun.Source().MeasureText(LastRun.FontName())) * Scale;
                    Cursor = Transform(Cursor.GetX(), Cursor.GetY(), shift, 0f);
                    break;
                default:
                    shift = (0f - LastRun.Source().MeasureText(LastRun.FontName())) * Scale;
                    Cursor = Transform(Cursor.GetX(), Cursor.GetY(), shift, 0f);
                    break;
            }
        }
    }

    /// <summary>
    /// For '\n' the test picks LineFeed alone or NewLine. In mode 0, "ab\ncd" takes only LineFeed,
    /// so "cd" starts across from the end of "ab". After "\r\n", and in mode 1 always, NewLine also
    /// steps back. Mode 2 takes LineFeed alone only when '\n' is the first character.
    /// </summary>
    protected internal void ProcessChars(char[] chars, System.Collections.Generic.IList<BrushBuilder> runs)
    {
        for (int i = 0; i < chars.Length; i++)
        {
            switch (chars[i])
            {
                case '\n':
                    FlushRun(runs, bln: false);
                    if ((i == 0 && (Mode.Equals(2) || Mode.Equals(0) || Mode.Equals(3))) || (i > 0 && chars[i - 1] != '\r' && (Mode.Equals(0) || Mode.Equals(3))))
                    {
                        LineFeed();
                    }
                    else
                    {
                        NewLine();
                    }
                    break;
                case '\r':
                    // A '\r' followed by '\n' is skipped here, so the pair is handled once by the
                    // '\n' branch; the index check keeps a final '\r' from reading past the array.
                    if (i != chars.Length - 1 && chars[i + 1] == '\n')
                    {
                        break;
                    }
                    FlushRun(runs, bln: false);
                    CarriageReturn();
                    break;
                // Each of these two control characters ends the current run before the host path
                // call, so text on either side goes into different runs, and it clears SkipNext so
                // the next run gets no gap.
                case '\u000e':
                    FlushRun(runs, bln: false);
                    Host.EndPath();
                    SkipNext = false;
                    break;
                case '\u000f':
                    FlushRun(runs, bln: false);
                    Host.BeginPath();
                    SkipNext = false;
                    break;
                default:
                    Buffer.Append(chars[i]);
                    break;
            }
        }
        // Emits any text after the last break; with an empty buffer this adds nothing.
        FlushRun(runs, bln: false);
    }

    /// <summary>
    /// Clearing SkipNext makes the run's gap zero. Any characters already in Buffer join this run,
    /// and list[0] exists because the buffer is non-empty when FlushRun runs.
    /// </summary>
    protected internal BrushBuilder LayoutChar(char c)
    {
        SkipNext = false;
        Buffer.Append(c);
        System.Collections.Generic.List<BrushBuilder> list = new System.Collections.Generic.List<BrushBuilder>();
        FlushRun(list, bln: false);
        return list[0];
    }

    /// <summary>
    /// An empty buffer produces no run and leaves Cursor and LastRun unchanged. FillRun must come
    /// before GetRunGap, because ContinuesLastRun compares the new run's rotation, direction and
    /// mode with LastRun, and LastRun is replaced only at the end.
    /// </summary>
    public void FlushRun(System.Collections.Generic.IList<BrushBuilder> runs, bool bln)
    {
        float startY = 0f;
        float endY = 0f;
        if (Buffer.Length == 0)
        {
            Buffer = new System.Text.StringBuilder();
            return;
        }
        BrushBuilder run = new BrushBuilder();
        FillRun(run);
        runs.Add(run);
        float gap = GetRunGap(run);
        float runWidth = MeasureRun(run);
        float runHeight = MeasureRunHeight();
        float startX = 0f;
        float endX = 0f;
        // Start and end are distances along the line from the cursor. For the default mode with
        // width 30 and gap 0, left gives 0 to 30, center gives -15 to 15, and right gives -30 to
        // 0, so right-aligned runs leave the cursor where it was.
        float length = runWidth;
        // Modes 1 and 3 measure length by character count and keep it in startY and endY, which go
        // to Transform as the along argument while startX and endX stay 0 across.
        if (Mode.Equals(3) || Mode.Equals(1))
        {
            length = runHeight;
            if (Mode.Equals(3))
            {
                if (Alignment == FillMode4.Center)
                {
                    startY = 0f - length / 2f + gap;
                    endY = length / 2f + gap;
                }
                else if (Alignment == FillMode4.Right)
                {
                    startY = gap - Font.BearingX();
                    endY = length - Font.BearingX() + gap;
                }
                else
                {
                    startY = gap;
                    endY = length + gap;
                }
            }
            else if (Alignment == FillMode4.Center)
            {
                startY = 0f - length / 2f + gap;
                endY = length / 2f + gap;
            }
            else if (Alignment == FillMode4.Right)
            {
                startY = gap;
                endY = 0f - length + gap;
            }
            else
            {
                startY = gap;
                endY = length + gap;
            }
        }
        else if (Mode.Equals(2))
        {
            // Mode 2 counts the other way: left alignment starts at length + gap and ends at gap,
            // and right alignment runs from gap to length + gap.
            if (Alignment == FillMode4.Center)
            {
                startX = 0f - length / 2f + gap;
                endX = length / 2f + gap;
            }
            else if (Alignment == FillMode4.Right)
            {
                startX = gap;
                endX = length + gap;
            }
            else
            {
                startX = length + gap;
                endX = gap;
            }
        }
        else if (Alignment == FillMode4.Center)
        {
            startX = 0f - length / 2f + gap;
            endX = length / 2f + gap;
        }
        else if (Alignment == FillMode4.Right)
        {
            startX = 0f - length + gap;
            endX = gap;
        }
        else
        {
            startX = gap;
            endX = length + gap;
        }
        // The run is placed at the start point, and the cursor moves to the end point, where the
        // next run or CarriageReturn begins.
        if (Mode.Equals(3) || Mode.Equals(1))
        {
            Offset2D start = Transform(Cursor.GetY(), Cursor.GetX(), startY, startX);
            Cursor = Transform(Cursor.GetY(), Cursor.GetX(), endY, endX);
            run.SetOffsetX(start.GetX());
            run.SetOffsetY(start.GetY());
        }
        else
        {
            Offset2D start = Transform(Cursor.GetX(), Cursor.GetY(), startX, startY);
            Cursor = Transform(Cursor.GetX(), Cursor.GetY(), endX, endY);
            run.SetOffsetX(start.GetX());
            run.SetOffsetY(start.GetY());
        }
        LastRun = run;
        Buffer = new System.Text.StringBuilder();
    }

    protected internal float MeasureRun(BrushBuilder run)
    {
        return Font.MeasureText(run.FontName()) * Scale;
    }

    /// <summary>
    /// Counts characters times BearingX instead of measuring glyphs; reversing the buffer in
    /// FillRun does not change this length.
    /// </summary>
    protected internal float MeasureRunHeight()
    {
        return Buffer.Length * Font.BearingX();
    }

    /// <summary>
    /// The run's scale is stored as a percentage (Scale 1 gives 100), and ContinuesLastRun divides
    /// it by 100 again. A rotation is set only when Angle is nonzero.
    /// </summary>
    protected internal void FillRun(BrushBuilder run)
    {
        run.SetFontName(Buffer.ToString());
        run.ApplyFormat(Font);
        run.SetMode(Alignment);
        run.SetDirection(Mode);
        run.SetScale(Scale * 100f);
        if (Angle != 0f)
        {
            run.SetRotation(Angle);
        }
        // Text is reversed for every mode 2 run and for right-aligned runs in modes 1 and 3; for
        // example "abc" becomes "cba". The reversed text also replaces Buffer.
        if ((Mode.Equals(1) && Alignment == FillMode4.Right) || (Mode.Equals(3) && Alignment == FillMode4.Right) || Mode.Equals(2))
        {
            char[] array = Buffer.ToString().ToCharArray();
            System.Array.Reverse(array);
            System.Text.StringBuilder reversed = new System.Text.StringBuilder(new string(array));
            Buffer = reversed;
            run.SetFontName(reversed.ToString());
        }
    }

    /// <summary>
    /// Returns one glyph step when the run continues LastRun: DrawAdvance times Scale in modes 0
    /// and 2 (for example 6 × 2 = 12), or BearingX in modes 1 and 3. Otherwise it returns 0, and a
    /// cleared SkipNext is set again.
    /// </summary>
    public virtual float GetRunGap(BrushBuilder run)
    {
        float result = 0f;
        if (SkipNext)
        {
            if (ContinuesLastRun(run))
            {
                result = ((!Mode.Equals(3) && !Mode.Equals(1)) ? (Font.DrawAdvance() * Scale) : Font.BearingX());
            }
        }
        else
        {
            SkipNext = true;
        }
        return result;
    }

    /// <summary>
    /// In the default mode, placements 1–3 and 11–13 give Left, 4–6 and 14–16 give Center, and 7–9
    /// and 17–19 give Right; mode 2 swaps Left and Right. Modes 1 and 3 group placements by their
    /// steps of three within each set, such as 3, 6, 9, 13, 16 and 19, with mode 3 swapping mode
    /// 1's Left and Right.
    /// </summary>
    public virtual void UpdateAlignment()
    {
        if (Mode.Equals(1))
        {
            if (Placement == 3 || Placement == 6 || Placement == 9 || Placement == 13 || Placement == 16 || Placement == 19)
            {
                Alignment = FillMode4.Left;
            }
            else if (Placement == 12 || Placement == 2 || Placement == 5 || Placement == 15 || Placement == 8 || Placement == 18)
            {
                Alignment = FillMode4.Center;
            }
            else if (Placement == 1 || Placement == 4 || Placement == 7 || Placement == 11 || Placement == 14 || Placement == 17)
            {
                Alignment = FillMode4.Right;
            }
        }
        else if (Mode.Equals(3))
        {
            if (Placement == 3 || Placement == 6 || Placement == 9 || Placement == 13 || Placement == 16 || Placement == 19)
            {
                Alignment = FillMode4.Right;
            }
            else if (Placement == 12 || Placement == 2 || Placement == 5 || Placement == 15 || Placement == 8 || Placement == 18)
            {
                Alignment = FillMode4.Center;
            }
            else if (Placement == 1 || Placement == 4 || Placement == 7 || Placement == 11 || Placement == 14 || Placement == 17)
            {
                Alignment = FillMode4.Left;
            }
        }
        else if (Mode.Equals(2))
        {
            if ((Placement > 0 && Placement < 4) || (Placement > 10 && Placement < 14))
            {
                Alignment = FillMode4.Right;
            }
            else if ((Placement > 3 && Placement < 7) || (Placement > 13 && Placement < 17))
            {
                Alignment = FillMode4.Center;
            }
            else if ((Placement > 6 && Placement < 10) || (Placement > 16 && Placement < 20))
            {
                Alignment = FillMode4.Left;
            }
        }
        else if ((Placement > 0 && Placement < 4) || (Placement > 10 && Placement < 14))
        {
            Alignment = FillMode4.Left;
        }
        else if ((Placement > 3 && Placement < 7) || (Placement > 13 && Placement < 17))
        {
            Alignment = FillMode4.Center;
        }
        else if ((Placement > 6 && Placement < 10) || (Placement > 16 && Placement < 20))
        {
            Alignment = FillMode4.Right;
        }
    }

    /// <summary>
    /// Builds Offset from QuarterEm and HalfEm, so ApplyFormat must run first. In the default mode
    /// with QuarterEm 3 and HalfEm 6, Placement 3 gives (0, -9) and Placement 12 gives (3, -3);
    /// mode 2 flips the X part to (-3, -3). Placements not listed get 0.
    /// </summary>
    public virtual void UpdateOffset()
    {
        float offsetX = 0f;
        float offsetY = 0f;
        if (Mode.Equals(3) || Mode.Equals(1))
        {
            if (Placement == 13 || Placement == 12 || Placement == 11)
            {
                offsetX = QuarterEm;
            }
            else if (Placement == 16 || Placement == 6 || Placement == 5 || Placement == 15 || Placement == 4 || Placement == 14)
            {
                offsetX = 0f - QuarterEm;
            }
            else if (Placement == 9 || Placement == 8 || Placement == 7)
            {
                offsetX = 0f - HalfEm;
            }
            else if (Placement == 19 || Placement == 18 || Placement == 17)
            {
                offsetX = 0f - (HalfEm + QuarterEm);
            }
            else
            {
                offsetX = 0f;
            }
            // Mode 1 uses -0.75, -0.5 and +0.25 em for the three Y groups, while mode 3 uses
            // +0.25, +0.5 and -0.25 em.
            if (Mode.Equals(1))
            {
                if (Placement == 13 || Placement == 16 || Placement == 19)
                {
                    offsetY = 0f - (HalfEm + QuarterEm);
                }
                else if (Placement == 3 || Placement == 6 || Placement == 9)
                {
                    offsetY = 0f - HalfEm;
                }
                else if (Placement == 11 || Placement == 14 || Placement == 17)
                {
                    offsetY = QuarterEm;
                }
                else
                {
                    offsetY = 0f;
                }
            }
            else if (Placement == 13 || Placement == 16 || Placement == 19)
            {
                offsetY = QuarterEm;
            }
            else if (Placement == 3 || Placement == 6 || Placement == 9)
            {
                offsetY = HalfEm;
            }
            else if (Placement == 11 || Placement == 14 || Placement == 17)
            {
                offsetY = 0f - QuarterEm;
            }
            else
            {
                offsetY = 0f;
            }
        }
        else
        {
            if (Placement == 11 || Placement == 14 || Placement == 17)
            {
                offsetY = QuarterEm;
            }
            else if (Placement == 2 || Placement == 12 || Placement == 5 || Placement == 15 || Placement == 8 || Placement == 18)
            {
                offsetY = 0f - QuarterEm;
            }
            else if (Placement == 3 || Placement == 6 || Placement == 9)
            {
                offsetY = 0f - (HalfEm + QuarterEm);
            }
            else if (Placement == 13 || Placement == 16 || Placement == 19)
            {
                offsetY = 0f - (HalfEm + QuarterEm);
            }
            else
            {
                offsetY = 0f;
            }
            if (Mode.Equals(2))
            {
                if (Placement > 10 && Placement < 14)
                {
                    offsetX = 0f - QuarterEm;
                }
                else if (Placement > 16 && Placement < 20)
                {
                    offsetX = QuarterEm;
                }
                else
                {
                    offsetX = 0f;
                }
            }
            else if (Placement > 10 && Placement < 14)
            {
                offsetX = QuarterEm;
            }
            else if (Placement > 16 && Placement < 20)
            {
                offsetX = 0f - QuarterEm;
            }
            else
            {
                offsetX = 0f;
            }
        }
        Offset = new Offset2D(offsetX, offsetY);
    }

    /// <summary>
    /// Origin is changed in place, so calling this twice without resetting Origin adds Offset
    /// twice. With Placement 21 the host pen position replaces Origin and Offset is ignored.
    /// </summary>
    public virtual void UpdateCursor()
    {
        if (Placement == 21)
        {
            Offset2D position = Host.GetState().GetPen().GetPosition();
            Origin.SetX(position.GetX());
            Origin.SetY(position.GetY());
        }
        else
        {
            Origin.SetX(Origin.GetX() + Offset.GetX());
            Origin.SetY(Origin.GetY() + Offset.GetY());
        }
        Cursor = new Offset2D(Origin.GetX(), Origin.GetY());
    }

    /// <summary>
    /// A new run continues the last one only when rotation, direction and alignment match, the
    /// cursor shares the last run's cross-line coordinate, and it lies within half a glyph step of
    /// that run's far end. For example, OffsetX 10, width 30 and DrawAdvance 6 accept cursor X from
    /// 37 to 43. All sizes come from the last run's font.
    /// </summary>
    private bool ContinuesLastRun(BrushBuilder run)
    {
        if (LastRun == null)
        {
            return false;
        }
        if (LastRun.Rotation() != run.Rotation())
        {
            return false;
        }
        if (LastRun.Direction() != run.Direction())
        {
            return false;
        }
        if (LastRun.Mode() != run.Mode())
        {
            return false;
        }
        // Modes 1 and 3 check the same condition along Y: the far end is the character count times
        // BearingX from OffsetY, with half a BearingX allowed either side.
        if (Mode.Equals(3) || Mode.Equals(1))
        {
            if (LastRun.OffsetX() != Cursor.GetX())
            {
                return false;
            }
            float height = LastRun.FontName().Length * LastRun.Source().BearingX();
            float low = LastRun.OffsetY() + height - LastRun.Source().BearingX() / 2f;
            float high = LastRun.OffsetY() + height + LastRun.Source().BearingX() / 2f;
            if (Mode.Equals(1))
            {
                low = LastRun.OffsetY() - height - LastRun.Source().BearingX() / 2f;
                // In modes 1 and 2 the far end is measured backwards from the run's offset.
                high = LastRun.OffsetY() - height + LastRun.Source().BearingX() / 2f;
            }
            if (Cursor.GetY() < low || Cursor.GetY() > high)
            {
                return false;
            }
        }
        else
        {
            if (LastRun.OffsetY() != Cursor.GetY())
            {
                return false;
            }
            // Dividing by 100 undoes the percentage scale stored by FillRun.
            float width = LastRun.Source().MeasureText(LastRun.FontName()) * LastRun.Scale() / 100f;
            float low = LastRun.OffsetX() + width - LastRun.Source().DrawAdvance() / 2f;
            float high = LastRun.OffsetX() + width + LastRun.Source().DrawAdvance() / 2f;
            // Mode 2 looks for the far end at OffsetX minus the width, matching FlushRun's mode 2
            // placement.
            if (Mode.Equals(2))
            {
                low = LastRun.OffsetX() - width - LastRun.Source().DrawAdvance() / 2f;
                high = LastRun.OffsetX() - width + LastRun.Source().DrawAdvance() / 2f;
            }
            if (Cursor.GetX() < low || Cursor.GetX() > high)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Stores the vector as absolute, so RefreshDirection will not recompute it; 180 degrees is
    /// added to the LayoutMath angle when x is negative.
    /// </summary>
    public virtual void SetDirectionVector(float x, float y)
    {
        VectorX = x;
        VectorY = y;
        IsRelative = false;
        Angle = LayoutMath.AngleDegrees(x, y);
        if (x < 0f)
        {
            Angle += 180f;
        }
    }

    /// <summary>
    /// Reads and writes the same Angle field as GetAngle and SetAngle.
    /// </summary>
    public float GetRotation()
    {
        return Angle;
    }

    public void SetRotation(float angle)
    {
        Angle = angle;
    }

    /// <summary>
    /// Both components are multiplied by the host line width divided by 100 before the angle is
    /// computed. The vector is kept and marked relative so RefreshDirection can redo this later
    /// with the host's line width at that time.
    /// </summary>
    public virtual void SetRelativeDirectionVector(float x, float y)
    {
        VectorX = x;
        VectorY = y;
        IsRelative = true;
        float lineWidth = Host.GetLineWidth();
        Angle = LayoutMath.AngleDegrees(lineWidth * x / 100f, lineWidth * y / 100f);
        if (x < 0f)
        {
            Angle += 180f;
        }
    }

    public virtual void RefreshDirection()
    {
        if (IsRelative)
        {
            SetRelativeDirectionVector(VectorX, VectorY);
        }
    }

    /// <summary>
    /// Only Angle is cleared; the stored vector and IsRelative stay, so a later RefreshDirection on
    /// a relative vector sets the angle again.
    /// </summary>
    public virtual void ResetAngle()
    {
        Angle = 0f;
    }

    /// <summary>
    /// Scale is the requested size over the font's DrawAdvance; size 12 with DrawAdvance 6 gives 2.
    /// Font must be set, and a DrawAdvance of 0 gives an infinite or NaN float instead of an
    /// exception.
    /// </summary>
    public virtual void ApplyFontSize(float size)
    {
        Scale = size / Font.DrawAdvance();
    }
}
