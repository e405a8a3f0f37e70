/*
 * Turns header or footer text into runs and a picture for a host object, working against one
 * worksheet page. The constructor creates six parser states that each hold this block, and starts
 * in wrapMode. ProcessText lets the current state consume the text piece by piece, then emits the
 * accumulated pendingText through FlushPending. AppendText updates the shared textRun font from a
 * "font,styles" string. RenderToStream picks a picture field by alignment and page, renders it,
 * crops it and hands it to host. Detach clears host and the image cache, so host-dependent calls
 * must come before it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal sealed class TextBlock
{
    internal TagParserBase wrapMode;

    internal TagParserBase clipMode;

    internal TagParserBase justifyMode;

    internal TagParserBase fitMode;

    internal TagParserBase spacingMode;

    internal TagParserBase scaleMode;

    /// <summary>
    /// ProcessText only reads this field. Any change of state is made by code outside this class.
    /// </summary>
    [Tracked]
    internal TagParserBase currentMode;

    /// <summary>
    /// Holds text gathered since the last flush. FlushPending sends it as one run and then empties
    /// it.
    /// </summary>
    internal string pendingText;

    internal FontSpec textRun;

    [Tracked]
    internal Worksheet3 page;

    internal int columnIndex;

    internal int rowIndex;

    internal float widthPoints;

    internal float heightPoints;

    internal float indentPoints;

    [Tracked]
    internal eky host;

    private Hashtable imageCache;

    [Tracked]
    private PageSetup pageSetup;

    internal bool isRightToLeft;

    private double[] scale;

    internal float lineSpacing;

    public TextBlock(eky owner, Worksheet3 sheet, Hashtable cache, int column, int row, double width, double height)
    {
        wrapMode = new jrl(this);
        clipMode = new ne(this);
        justifyMode = new jop(this);
        fitMode = new SkipPrefixState(this);
        scaleMode = new FormatTokenParser(this);
        spacingMode = new FormatTagParser(this);
        page = sheet;
        textRun = new FontSpec(sheet.workbook, null, false);
        textRun.tij(page.oph().apnx().bmko(), null);
        currentMode = wrapMode;
        imageCache = cache;
        host = owner;
        columnIndex = column;
        rowIndex = row;
        pendingText = string.Empty;
        // The size is scaled by 72 into points, so a width of 1.5 becomes 108.
        widthPoints = (float)width * 72f;
        heightPoints = (float)height * 72f;
        pageSetup = page.oqm();
        // For sheets in state axmd, the page setup comes from the first entry of orc() and not
        // from oqm().
        if (page.opn() == SheetState.axmd)
        {
            pageSetup = page.orc()[0].bwsl();
        }
        scale = host.atkd;
        lineSpacing = host.atke;
        // Left, Right and Center all give an indent of 80% of the width, for example 108 becomes
        // 86.4. Any other alignment leaves the indent at 0.
        switch (host.atkf)
        {
        case Alignment8.Left:
        case Alignment8.Right:
            indentPoints = widthPoints * 0.8f;
            break;
        case Alignment8.Center:
            indentPoints = widthPoints * 0.8f;
            break;
        }
        ResetState();
    }

    public void AppendText(string text)
    {
        // Without a comma, the whole string is a font name. Otherwise the part before the first
        // comma picks the font. Two pooled names select the secondary or primary font from the
        // sheet settings, and fall back to the default font's tjc value when that font is empty.
        // Any other name is used as it stands.
        int num = text.IndexOf(',');
        if (num == -1)
        {
            textRun.tij(text, true, LinkTarget.None);
            return;
        }
        string fontPart = text.Substring(0, num);
        if (fontPart == StringPool.Lookup(-187815500))
        {
            string text2 = page.oph().apni().bsmv(LinkTarget.Secondary);
            if (string.IsNullOrEmpty(text2))
            {
                textRun.tjc(page.oph().apnx().bmko().tjc());
            }
            else
            {
                textRun.tij(text2, true, LinkTarget.None);
            }
        }
        else if (fontPart == StringPool.Lookup(-187705453))
        {
            string text3 = page.oph().apni().bsmv(LinkTarget.Primary);
            if (string.IsNullOrEmpty(text3))
            {
                textRun.tjc(page.oph().apnx().bmko().tjc());
            }
            else
            {
                textRun.tij(text3, true, LinkTarget.None);
            }
        }
        else
        {
            textRun.tij(fontPart, true, LinkTarget.None);
        }
        AnnotationSettings settings = page.oph().apni().bsns();
        text = text.Substring(num + 1);
        string[] array = text.Split(' ');
        // These two flags are cleared before the style words are applied, so only the words listed
        // after the comma can set them again.
        textRun.tip(false);
        textRun.tig(false);
        for (int i = 0; i < array.Length; i++)
        {
            string styleName = settings.ypf(array[i]);
            StyleNameApplier.ApplyNamedStyle(textRun, styleName);
        }
    }

    public ParseResult ProcessText(ref string text)
    {
        string a = text;
        // The direction is taken from the whole input before the parsers shorten it.
        isRightToLeft = StringChecks.bnob(a);
        ParseResult result = ParseResult.bfej;
        try
        {
            // The loop runs while text remains and each step returns bfej; the current mode
            // shortens text through the ref parameter. Any exception ends parsing at once and
            // returns the last result without flushing pendingText.
            while (text.Length > 0 && result == ParseResult.bfej)
            {
                result = currentMode.ConsumePrefix(ref text);
            }
        }
        catch
        {
            return result;
        }
        if (pendingText.Length > 0)
        {
            FlushPending();
        }
        return result;
    }

    public void ResetState()
    {
    }

    public void ReleaseHost()
    {
        cvk handle = host.atkj();
    }

    public void RenderToStream()
    {
        AnnotationField field = FindPictureField();
        // A field is required here. FindPictureField returns null when the page setup has no shape
        // collection.
        MemoryStream memoryStream = SpreadsheetHelpers.RenderPictureStream(page.oph().apnn().bcxw().ywr(), field, field.btre() - 1, null, imageCache);
        RectangleF crop = GetCropRectangle(field, memoryStream);
        // The crop step reads the stream, so it is rewound before host receives it.
        memoryStream.Seek(0L, SeekOrigin.Begin);
        // The target size is the field's width times scale[0] and its albx() times scale[1].
        host.atkj(memoryStream, crop, new SizeF((float)((double)field.GetWidthPoints() * scale[0]), (float)((double)field.albx() * scale[1])));
    }

    public void FlushPending()
    {
        ArrayList arrayList = new ArrayList();
        TextRun2 run = new TextRun2();
        arrayList.Add(run);
        run.bggw = new FontSpec(page.workbook, null, false);
        run.bggw.tij(textRun, null);
        run.bggv = pendingText;
        // When txc returns false for this font and text, host's aohi substitute is tried. If aohi
        // returns null, ResolveCellFonts works on the run list instead.
        if (!FontCatalog2.awxp().txc(run.bggw.tjc(), run.bggw.tjs(), run.bggv))
        {
            string text = host.atkh.sgr().aohi(run.bggw.tjc(), run.bggw.tjs(), false, run.bggv);
            if (text != null)
            {
                run.bggw.tij(text, true, LinkTarget.None);
            }
            else
            {
                SpreadsheetHelpers.ResolveCellFonts(arrayList, page.oph(), false, host.atkh.sgr());
            }
        }
        // Every run in the list goes to host with the direction found in ProcessText.
        foreach (TextRun2 item in arrayList)
        {
            host.atkj(item, isRightToLeft);
        }
        pendingText = string.Empty;
    }

    private AnnotationField FindPictureField()
    {
        AnnotationField field = null;
        // Reloads pageSetup from oqm() on each call, replacing any setup chosen in the
        // constructor.
        pageSetup = page.oqm();
        ShapeCollection2 shapes = pageSetup.bmqb();
        int num = 0;
        Alignment8 alignment = host.atkf;
        // The alignment maps to a slot: Left 0, Center 1, Right 2. Any other alignment keeps 0.
        switch (alignment)
        {
        case Alignment8.Left:
            num = 0;
            break;
        case Alignment8.Right:
            num = 2;
            break;
        case Alignment8.Center:
            num = 1;
            break;
        }
        bool isHeader = true;
        if (host.atkg == Alignment8.Bottom)
        {
            isHeader = false;
        }
        // The first-page variant applies when bmpr() holds and columnIndex is 1. The even variant
        // applies when bmpp() holds and columnIndex is even, for example 4.
        bool firstPage = pageSetup.bmpr() && columnIndex == 1;
        bool evenPage = pageSetup.bmpp() && (columnIndex & 1) == 0;
        if (shapes != null)
        {
            field = pageSetup.bmnq(firstPage, evenPage, isHeader, num);
        }
        return field;
    }

    [Toggle(true)]
    private RectangleF GetCropRectangle(AnnotationField field, Stream stream)
    {
        ProfileState state = field.GetShadowFormat();
        double num = state.ReadRawC();
        double num2 = state.ReadRawD();
        double num3 = state.ReadRawA();
        double num4 = state.ReadRawB();
        // The four values are fractions of the image size. When their sum is within 0.001 of zero,
        // an empty rectangle is returned.
        if (Math.Abs(num + num2 + num3 + num4) < 0.0010000000474974513)
        {
            return RectangleF.Empty;
        }
        using (Image image = Image.FromStream(stream))
        {
            float imageWidth = (float)UnitConverter2.bqzx(image.Width, DpiHelper.GetDpi());
            float imageHeight = (float)UnitConverter2.bqzx(image.Height, DpiHelper.GetDpi());
            // For example, on an image 100 points wide, C 0.1 and D 0.2 give x 10 and width 70. A
            // and B set y and height the same way.
            float num5 = (float)(imageWidth * num);
            float num6 = (float)(imageHeight * num3);
            float width = (float)(imageWidth * (1.0 - num - num2));
            float height = (float)(imageHeight * (1.0 - num3 - num4));
            return new RectangleF(num5, num6, width, height);
        }
    }

    internal void Detach()
    {
        // After this call, RenderToStream and FlushPending cannot be used, because both need host.
        host = null;
        imageCache = null;
    }
}
