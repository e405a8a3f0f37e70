/*
 * Writes text runs as text operators to an ImageDataWriter2. DrawGlyphs prepares the text and
 * font, then calls DrawRun once, or once per word when capitals are not normal. DrawRun opens a
 * text block if needed, sets font, spacing, position and render mode, and writes the characters.
 * State kept between runs tracks whether a block is open, the last matrix and position, and a
 * one-shot position suffix.
 */
using System.Drawing.Drawing2D;
using System.Text;
using Aspose.Drawing;
using Aspose.Rendering;

internal sealed class GlyphRenderer
{
    private readonly RenderContext3 context;
    private readonly ImageDataWriter2 writer;
    /// <summary>
    /// True between BeginText and EndText; each of those methods does nothing when already in the
    /// requested state.
    /// </summary>
    private bool textStarted;
    private float lastX;
    private float lastY;
    private Transform2D currentMatrix;
    /// <summary>
    /// Operator written after each run's text. UpdateTextMatrix can replace it for one run, and
    /// both text writers reset it to the default afterwards.
    /// </summary>
    private string positionSuffix;

    internal GlyphRenderer(RenderContext3 renderContext, ImageDataWriter2 dataWriter)
    {
        context = renderContext;
        writer = dataWriter;
    }

    internal void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        hpn fallbackOptions;
        bool checkFallback;
        string text = ExpandTabs(glyphs.qni());

        // Fallback options come from a per-font-name table when it has an entry for this font, and
        // from the default options otherwise.
        if (context.GetOptions().djrg().vby(glyphs.dpqv().akeh())) {
            fallbackOptions = context.GetOptions().djrg()[glyphs.dpqv().akeh()];
        } else {
            fallbackOptions = context.GetOptions().djrh();
        }

        checkFallback = true;

        // With UseWingdingRanges, pure ASCII text turns fallback checking off. Non-ASCII text gets
        // TryUseMainSlot added unless KeepBoldness or TryUseMainSlot is already set.
        if (CollectionHelper.ContainsFlags((int)fallbackOptions, (int)hpn.UseWingdingRanges)) {
            checkFallback = !GeneralUtils.IsAscii(text);

            if (checkFallback && !CollectionHelper.ContainsFlags((int)fallbackOptions, (int)hpn.KeepBoldness) && !CollectionHelper.ContainsFlags((int)fallbackOptions, (int)hpn.TryUseMainSlot)) {
                fallbackOptions |= hpn.TryUseMainSlot;
            }
        }

        WordSplitter splitter;
        TextFont font = glyphs.dpqv();
        
        // A font missing any character of the text is swapped for a fallback before the face is
        // requested.
        if (!HasAllGlyphs(font, text)) {
            font = ResolveFont(font, text);
        }

        FontFaceBase face = context.GetPrimaryResource().cizz(font, checkFallback, fallbackOptions);

        if (glyphs.dpqv().akef() == FontCapitals.Normal) {
            DrawRun(text, face, glyphs.dprf(), 1f, checkFallback, glyphs);
            return;
        }

        // For other capital styles, each word is drawn separately. Words for which azuq is true
        // are upper-cased and drawn at the akeg scale. The pen then advances by akeu of the
        // original word.
        splitter = new WordSplitter(text);
        System.Drawing.PointF position = glyphs.dprf();

        while (splitter.MoveNext()) {
            if (!splitter.Current.azuq()) {
                DrawRun(splitter.Current.azur(), face, position, 1f, checkFallback, glyphs);
            } else {
                DrawRun(splitter.Current.azur().ToUpperInvariant(), face, position, glyphs.dpqv().akeg(), checkFallback, glyphs);
            }

            position.X += glyphs.dpqv().akeu(splitter.Current.azur());
        }
    }

    private void DrawRun(string text, FontFaceBase face, System.Drawing.PointF origin, float scale, bool mapText, GarmenixGlyphs glyphs)
    {
        BeginText();
        context.GetAdapter().dbyn(face, glyphs.dpqv().akei(), writer);
        context.GetAdapter().dbyp(glyphs.dprr(), writer);
        UpdateTextMatrix(face, origin, scale);

        // An empty or fully transparent outline colour counts as no outline.
        bool noOutline = glyphs.dpqz().IsEmpty() || glyphs.dpqz().GetAlpha() == 0;

        // Without outline or synthetic bold, only render mode 0 and the fill colour are set.
        // Otherwise mode 2 is used for a non-transparent fill and mode 1 for a transparent one,
        // followed by a stroke width and colour.
        if (noOutline && !face.IsSyntheticBold()) {
            SetRenderMode(0);
            context.GetAdapter().dbyl(glyphs.dpqw(), false, writer);
        } else {
            if (glyphs.dpqw() != ArgbColor.Color00000000) {
                SetRenderMode(2);
                context.GetAdapter().dbyl(glyphs.dpqw(), false, writer);
            } else {
                SetRenderMode(1);
            }

            if (face.IsSyntheticBold() & noOutline) {
                // Synthetic bold without an outline strokes at one thirtieth of the font size,
                // e.g. 0.4 for size 12. It uses the fill colour, or the outline colour when the
                // fill is transparent.
                float lineWidth = glyphs.dpqv().akei() / 30f;
                writer.WriteLabelValue(StringTable.GetString(1522554213), PostScriptWriter.FormatFloat(lineWidth));
                ArgbColor strokeColor = glyphs.dpqw() != ArgbColor.Color00000000 ? glyphs.dpqw() : glyphs.dpqz();
                context.GetAdapter().dbyl(strokeColor, true, writer);
            } else if (!noOutline && face.IsSyntheticBold()) {
                // With an outline, the stroke uses the dprc width and the outline colour, whether
                // or not the face is synthetic bold.
                writer.WriteLabelValue(StringTable.GetString(1522554213), PostScriptWriter.FormatFloat(glyphs.dprc()));
                context.GetAdapter().dbyl(glyphs.dpqz(), true, writer);
            } else if (!noOutline) {
                writer.WriteLabelValue(StringTable.GetString(1522554213), PostScriptWriter.FormatFloat(glyphs.dprc()));
                context.GetAdapter().dbyl(glyphs.dpqz(), true, writer);
            }
        }

        if (mapText) {
            bool mapped = WriteMappedText(text, (TextLayoutFont)face);
            bool hasSpacing = !(glyphs.dprr() == 0f);

            // When mapping reports false and there is no extra spacing, lastX advances by the dprk
            // width.
            if (!mapped && !hasSpacing) {
                lastX += glyphs.dprk().Width;
            }
        } else {
            WriteTrackedText(text, (TrackingTextFormatter)face);
        }
    }

    internal void BeginText()
    {
        if (textStarted) {
            return;
        }

        writer.WriteLabel(StringTable.GetString(1522551099));
        textStarted = true;
        positionSuffix = StringTable.GetString(1522551074);
        currentMatrix = new Transform2D();
    }

    internal void EndText()
    {
        if (!textStarted) {
            return;
        }

        writer.WriteLabel(StringTable.GetString(1522551061));
        textStarted = false;
    }

    private void UpdateTextMatrix(FontFaceBase face, System.Drawing.PointF origin, float scale)
    {
        Transform2D matrix = CreateTextMatrix(face, origin);
        
        matrix.Scale(scale, scale, MatrixOrder.Prepend);

        // A full matrix is written whenever the new or the previous matrix is not upright.
        // BeginText resets currentMatrix, so the first run compares against a fresh matrix.
        if (!IsUprightMatrix(matrix) || !IsUprightMatrix(currentMatrix)) {
            WriteTextMatrix(matrix);
            StorePosition(matrix);
            currentMatrix = matrix;
            return;
        }

        if (matrix.OffsetX == lastX && matrix.OffsetY == lastY) {
            return;
        }

        // Deltas are measured from the previous matrix. y is negated when written, because upright
        // matrices carry a y scale of -1.
        float deltaX = matrix.OffsetX - currentMatrix.OffsetX;
        float deltaY = matrix.OffsetY - currentMatrix.OffsetY;

        // A purely vertical move goes through dbym only when deltaY differs from the stored cdio
        // value. It also switches the suffix for the next run.
        if (deltaX == 0f) {
            if (deltaY != context.GetAdapter().dbyw().cdio()) {
                context.GetAdapter().dbym(deltaY, writer);
            }

            positionSuffix = StringTable.GetString(1522931961);
        } else if (deltaY == context.GetAdapter().dbyw().cdio()) {
            writer.WriteLabelValues(StringTable.GetString(1522551068), PostScriptWriter.FormatFloat(deltaX), PostScriptWriter.FormatFloat(-deltaY));
        } else {
            writer.WriteLabelValues(StringTable.GetString(1522551055), PostScriptWriter.FormatFloat(deltaX), PostScriptWriter.FormatFloat(-deltaY));
            context.GetAdapter().dbyw().cdip(deltaY);
        }

        StorePosition(matrix);
        currentMatrix = matrix;
    }

    private void WriteTextMatrix(Transform2D matrix)
    {
        writer.WriteNamedValue(matrix, StringTable.GetString(1522551294));
    }

    private static bool IsUprightMatrix(Transform2D matrix)
    {
        if (matrix.ScaleX == 1f && matrix.ShearY == 0f && matrix.ShearX == 0f && matrix.ScaleY == -1f) {
            return true;
        }

        return false;
    }

    private static Transform2D CreateTextMatrix(FontFaceBase face, System.Drawing.PointF origin)
    {
        return new Transform2D(1f, 0f, face.IsSyntheticItalic() ? 0.34906584f : 0f, -1f, origin.X, origin.Y);
    }

    private void StorePosition(Transform2D matrix)
    {
        lastX = matrix.OffsetX;
        lastY = matrix.OffsetY;
    }

    private void SetRenderMode(int mode)
    {
        context.GetAdapter().dbyo(mode, writer);
    }

    private bool WriteMappedText(string text, TextLayoutFont font)
    {
        writer.WriteText(StringTable.GetString(1522931819));

        if (font.GetFullName().IndexOf(StringTable.GetString(1522551265)) != -1) {
            text = text.Replace(StringTable.GetString(1522551256), StringTable.GetString(1522551235));
            text = text.Replace(StringTable.GetString(1522551220), StringTable.GetString(1522551231));
            text = text.Replace(StringTable.GetString(1522551200), StringTable.GetString(1522551211));
            text = text.Replace(StringTable.GetString(1522551196), StringTable.GetString(1522551175));
        }

        bool mapped = font.TryMapText(text, writer.GetWriter());
        writer.WriteLabel(StringTable.GetString(1522931795));
        writer.WriteLabel(positionSuffix);
        positionSuffix = StringTable.GetString(1522551074);
        return mapped;
    }

    /// <summary>
    /// Returns false at the first character whose cgpb lookup equals the cgoz value; empty text
    /// returns true.
    /// </summary>
    internal static bool HasAllGlyphs(TextFont font, string text)
    {
        string characters = text;
        
        for (int index = 0; index < characters.Length; index++) {
            char character = characters[index];
            
            if (font.akeb().coog().cgpb(character).Equals(font.akeb().coog().cgoz())) {
                return false;
            }
        }
        
        return true;
    }

    public static TextFont ResolveFont(TextFont font, string text)
    {
        TextFont preferredFallback = null;

        if (FontFactory2.bajj().qkz(StringTable.GetString(1522551176), font.akec()) != null) {
            preferredFallback = FontFactory2.bajj().qky(StringTable.GetString(1522551176), font.akei(), font.akec());
        }

        TextFont defaultFallback = FontFactory2.bajj().qky(StringTable.GetString(1522550881), font.akei(), font.akec());
        TextFont symbolFallback = FontFactory2.bajj().qky(StringTable.GetString(1522890052), font.akei(), font.akec());

        // One specific font name tries only the preferred fallback. All other fonts try the symbol
        // fallback first, then the preferred one. defaultFallback is returned last, without
        // checking its coverage.
        if (font.akeh() == StringTable.GetString(1522890082)) {
            if (preferredFallback != null && HasAllGlyphs(preferredFallback, text)) {
                return preferredFallback;
            }

            return defaultFallback;
        }

        if (HasAllGlyphs(symbolFallback, text)) {
            return symbolFallback;
        }

        if (preferredFallback != null && HasAllGlyphs(preferredFallback, text)) {
            return preferredFallback;
        }

        return defaultFallback;
    }

    private void WriteTrackedText(string text, RangeCharacterMap characterMap)
    {
        writer.WriteText(StringTable.GetString(1522931819));
        characterMap.MarkCharacters(text);
        writer.WriteAscii(text);
        writer.WriteLabel(StringTable.GetString(1522931795));
        writer.WriteLabel(positionSuffix);
        positionSuffix = StringTable.GetString(1522551074);
    }

    private string ExpandTabs(string text)
    {
        // Each tab becomes djrl spaces regardless of column. For example, with 4, the text a, tab,
        // b becomes a, four spaces, b.
        if (text.IndexOf('\t') == -1) {
            return text;
        }

        StringBuilder builder = new StringBuilder();

        for (int count = 0; count < context.GetOptions().djrl(); count++) {
            builder.Append(' ');
        }

        string tabReplacement = builder.ToString();
        builder = new StringBuilder();
        string source = text;

        for (int index = 0; index < source.Length; index++) {
            char character = source[index];

            if (character == '\t') {
                builder.Append(tabReplacement);
            } else {
                builder.Append(character);
            }
        }

        return builder.ToString();
    }
}
