/// <summary>
/// Exposes a font program as a document.
/// </summary>
internal class DocumentAdapter : CadDocument
{
    /// <summary>
    /// Graphics state
    /// </summary>
    private GraphicsState3 state;

    /// <summary>
    /// Character map
    /// </summary>
    private FontCharMap charMap;

    /// <summary>
    /// Bounds source
    /// </summary>
    private SourceAdapter2 sourceAdapter;

    /// <summary>
    /// Font program
    /// </summary>
    private FontProgram fontProgram;

    /// <summary>
    /// Read buffer
    /// </summary>
    private SegmentedBuffer buffer;
    
    /// <summary>
    /// Pages
    /// </summary>
    private System.Collections.ArrayList pageList;

    /// <summary>
    /// Start point
    /// </summary>
    private SpellingDictionary startPoint;

    /// <summary>
    /// End point
    /// </summary>
    private SpellingDictionary endPoint;

    /// <summary>
    /// Lock for the start point
    /// </summary>
    private readonly object startPointLock = new object();

    /// <summary>
    /// Lock for the end point
    /// </summary>
    private readonly object endPointLock = new object();
    
    /// <summary>
    /// Lock for the character map
    /// </summary>
    private readonly object charMapLock = new object();
    
    /// <summary>
    /// Lock for the bounds source
    /// </summary>
    private readonly object sourceAdapterLock = new object();
    
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentAdapter"/> class.
    /// </summary>
    /// <param name="fontProgram">The font program.</param>
    internal DocumentAdapter(FontProgram fontProgram)
    {
        this.state = new GraphicsState3();
        this.buffer = new SegmentedBuffer();
       
        this.fontProgram = fontProgram;
        this.pageList = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Gets the graphics state.
    /// </summary>
    /// <returns></returns>
    internal virtual GraphicsState3 GetDocument()
    {
        return state;
    }

    /// <summary>
    /// Sets the graphics state.
    /// </summary>
    /// <param name="value">The value.</param>
    internal virtual void SetDocument(GraphicsState3 value)
    {
        this.state = value;
    }
    
    /// <summary>
    /// Gets the page list.
    /// </summary>
    /// <returns></returns>
    internal System.Collections.ArrayList GetPageList()
    {
        return this.pageList;
    }

    /// <summary>
    /// Gets the font file type.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override FontFileType GetStyle() 
    {
        return FontFileType.Type1;
    }
    
    /// <summary>
    /// Gets the category of the style.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDescription()
    {
        return GetDocument().GetStyle().GetCategory();
    }

    /// <summary>
    /// Sets the category of the style.
    /// </summary>
    /// <param name="value">The value.</param>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetVersion(string value)
    {
        GetDocument().GetStyle().SetCategory(value);
    }
    
    /// <summary>
    /// Gets the name.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTitle()
    {
        return GetDocument().GetName();
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    /// <param name="value">The value.</param>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetCaption(string value)
    {
        GetDocument().SetName(value);
    }

    /// <summary>
    /// Gets the start point.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override SpellingDictionary GetStartPoint()
    {
        // The unlocked check keeps the common path lock-free; the second check inside the lock
        // stops two threads that both saw null from each creating their own dictionary.
        if (this.startPoint == null)
        {
            // Ensure thread safety
            lock (this.startPointLock)
            {
                if (this.startPoint == null)
                {
                    // The dictionary is built from the title taken at first use, so renaming
                    // afterwards does not change it unless SetBounds replaces it.
                    this.startPoint = new SpellingDictionary(this.GetTitle());
                }
            }
        }

        return this.startPoint;
    }

    /// <summary>
    /// Sets the start point.
    /// </summary>
    /// <param name="value">The value.</param>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBounds(SpellingDictionary value)
    {
        // Assigned without taking startPointLock; setting null makes the next GetStartPoint build
        // a fresh dictionary from the current title.
        this.startPoint = value;
    }

    /// <summary>
    /// Gets the end point.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override SpellingDictionary GetEndPoint()
    {
        if (this.endPoint == null)
        {
            // Ensure thread safety
            lock (this.endPointLock)
            {
                // Same double check as GetStartPoint, guarded by a separate lock so the two lazy
                // fields never block each other.
                if (this.endPoint == null)
                {
                    this.endPoint = new SpellingDictionary(this.GetTitle());
                }
            }
        }

        return this.endPoint;
    }

    /// <summary>
    /// Sets the end point.
    /// </summary>
    /// <param name="value">The value.</param>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetOrigin(SpellingDictionary value)
    {        
        // Not locked; null here makes the next GetEndPoint rebuild it.
        this.endPoint = value;
    }

    /// <summary>
    /// Gets the tag of the style.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return GetDocument().GetStyle().GetTag();
    }

    /// <summary>
    /// Sets the tag of the style.
    /// </summary>
    /// <param name="value">The value.</param>
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetName(string value)
    {
        GetDocument().GetStyle().SetTag(value);
    }

    /// <summary>
    /// Gets the font style.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override FontStyle2 GetTemplate()
    {
        return this.ResolveFontStyle();
    }

    /// <summary>
    /// Gets the number of pages.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCount()
    {
        // Throws if the brush or its cmkj array is null, unlike GetItems, which returns null in
        // that case.
        return GetDocument().GetBrush().cmkj.Length;
    }

    /// <summary>
    /// Gets the bounds source.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override IGeometryMath GetBounds()
    {
        // Double-checked creation, same pattern as GetStartPoint; the adapter keeps a reference
        // back to this document.
        if (this.sourceAdapter == null)
        {
            // Ensure thread safety
            lock (this.sourceAdapterLock)
            {
                if (this.sourceAdapter == null)
                {
                    this.sourceAdapter = new SourceAdapter2(this);
                }
            }
        }

        return this.sourceAdapter;
    }
    
    /// <summary>
    /// Gets the character map.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override IEntryTable GetPalette()
    {
        if (this.charMap == null)
        {
            // Ensure thread safety
            lock (this.charMapLock)
            {
                if (this.charMap == null)
                {
                    // The map is built once and cached; MeasureText depends on it through
                    // GetProperties.
                    this.charMap = new FontCharMap(this);
                }
            }
        }

        return this.charMap;
    }

    /// <summary>
    /// Gets the page with the specified name.
    /// </summary>
    /// <param name="name">Name of the page.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The page, or null if there is none.</returns>
    public virtual DrawingModel FindPageByName(string name, TransformSettings settings)
    {
        DrawingModel result = null;

        // Unknown names yield null instead of throwing, so callers must handle a missing page.
        if (this.GetDocument().GetBrush().cmkk.ContainsKey(name))
        {
            // The name table stores the index into cmkj that LoadPage expects.
            result = this.LoadPage((int)this.GetDocument().GetBrush().cmkk[name]);
        }

        return result;
    }

    /// <summary>
    /// Gets the page with the specified index.
    /// </summary>
    /// <param name="pageIndex">Index of the page.</param>
    /// <returns>The page.</returns>
    public DrawingModel LoadPage(int pageIndex)
    {
        // No bounds check: an index outside cmkj throws from the array access.
        NamedBinaryBlob entry = this.GetDocument().GetBrush().cmkj[pageIndex];
        DrawingModel result = new DrawingModel();

        ActionRecordHandler handler = new ActionRecordHandler(this.GetDocument().GetPaint().egxi());
        DrawingCommandHandler commandHandler = new DrawingCommandHandler(handler, this, result);

        // The handler and command handler refer to each other, so the owner is set after both
        // exist and before any data is parsed.
        handler.SetOwner(commandHandler);

        try
        {
            // The shared buffer is filled, parsed and rewound within one call, so concurrent
            // LoadPage calls on one instance would interleave in it.
            this.buffer.Append(entry.GetData());
            handler.SetRoot(this.buffer);
        }
        finally
        {
            // Rewinding in finally leaves the buffer reusable for the next page even when parsing
            // throws.
            this.buffer.Rewind();
        }

        return result;
    }

    /// <summary>
    /// Gets the page for the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The page.</returns>
    public override DrawingModel Render(EquatableKey key, TransformSettings settings)
    {
        // Only string and integer keys are understood; any other key type, including null, falls
        // through to the exception.
        switch (key) 
        {
            case StringToken target:
            {
                return this.FindPageByName(target.GetValue(), settings);                
            }
            case IntegerKey target:
            {
                return this.LoadPage(target.GetValue());                
            }
        }

        throw new exp(ResourceStrings2.GetString(-923707021));
    }
    
    /// <summary>
    /// Gets the keys of all pages.
    /// </summary>
    /// <returns>The keys.</returns>
    public override EquatableKey[] GetItems()
    {
        // Stays null, not empty, when there is no brush or no cmkj array.
        EquatableKey[] result = null;
       
        if (this.GetDocument().GetBrush() != null)
        {
            if (this.GetDocument().GetBrush().cmkj != null)
            {
                result = new EquatableKey[this.GetDocument().GetBrush().cmkj.Length];

                int i = 0;

                foreach (NamedBinaryBlob item in this.GetDocument().GetBrush().cmkj)
                {
                    // Keys are names, so Render resolves them through FindPageByName.
                    result[i] = new StringToken(item.GetName());
                    i++;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the layers.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override LayerSet GetLayers()
    {                
        return default(LayerSet);
    }

    /// <summary>
    /// Gets the font program.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override FontProgram GetSettings()
    {
        return this.fontProgram;
    }

    /// <summary>
    /// Calculates the width of a text.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="scale">The scale.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>System.Double.</returns>
    public override double __nf07c893aeda2935fa5d9a949(string text, double scale, TransformSettings settings)
    {
        double width = 0;
        IntMap charCodes = ((FontCharMap)this.GetPalette()).GetProperties();

        for (int charIndex = 0; charIndex < text.Length; charIndex++)
        {
            // A character can map to several glyph names; they are tried in order, and the first
            // one that yields a width wins.
            int nameCount = NameClassifier.btbi().__n1d490824b15b247491e1aa41(text[charIndex]);

            for (int nameIndex = 0; nameIndex < nameCount; nameIndex++)
            {
                string glyphName = NameClassifier.btbi().__nf958617ec8562a5aa48ee9d6(text[charIndex], nameIndex);
                DrawingModel glyph;

                if (this is FontStyledText)
                {
                    double advance = ((SourceAdapter2)this.GetBounds()).Project(new StringToken(glyphName), settings);

                    // A zero advance means this name gives no width, so the next candidate name is
                    // tried.
                    if (advance == 0) 
                    {
                        continue;
                    }

                    width += advance;
                    break;
                }
                    
                // Names missing from the character map are skipped; a character with no match adds
                // nothing.
                if (charCodes.ContainsKey(glyphName))
                {                    
                    int code = charCodes[glyphName];
                    glyph = this.Render(new IntegerKey(code), settings);

                    if (glyph != null) 
                    {
                        width += glyph.GetOffsetX();
                        break;
                    }
                }                
            }
        }
        
        // Widths are in units of 1/1000 of the scale; for example, a total advance of 500 at scale
        // 12 gives 500 * 12 / 1000 = 6.
        return (width * scale) / 1000;
    }

    /// <summary>
    /// Creates the surface source.
    /// </summary>
    /// <returns>The surface source.</returns>
    public override ISurfaceSource GetResources()
    {
        // Styled text cannot provide a surface source and always throws here.
        if (this is FontStyledText)
        {
            throw new UnsupportedObjectException(ResourceStrings2.GetString(-923707081));
        }

        DocumentAdapter target = this;
       
        return new ThreadSafeProxy(target);
    }

    /// <summary>
    /// Gets the font style.
    /// </summary>
    /// <returns>FontStyle2.</returns>
    private FontStyle2 ResolveFontStyle()
    {
        FontStyle2 result = default(FontStyle2);

        string tn = this.GetDocument().GetStyle().GetTag();
        double sp = this.GetDocument().GetStyle().GetMinValue();

        if (tn != null)
        {
            string ltn = tn.ToLower();

            if (ltn.IndexOf(ResourceStrings2.GetString(-923398808)) != -1) 
            {
                result |= FontStyle2.Bold;
            }

            // A nonzero value from GetMinValue marks the style italic even when the tag holds no
            // italic marker.
            if (sp != 0 || ltn.IndexOf(ResourceStrings2.GetString(-923398787)) != -1 || ltn.IndexOf(ResourceStrings2.GetString(-923465388)) != -1) 
            {
                result |= FontStyle2.Italic;
            }
        }

        // Regular is used only when neither the bold nor the italic flag was set.
        if ((int)result == 0) 
        {
            result = FontStyle2.Regular;
        }

        return result;
    }
}
