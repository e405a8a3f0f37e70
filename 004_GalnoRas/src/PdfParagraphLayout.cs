/*
 * Lays out a tracked-change element as text paragraphs with link annotations through the shared
 * comparison state. AppendParagraphs splits the element's rows into line groups by vertical gap
 * and turns each group into a text fragment with CreateFragment. It annotates each fragment's
 * hyperlinks with AddHyperlinkAnnotations, then appends the paragraph to the state's text builder
 * and records a region as the pending style. MeasureHeight runs the same fragment conversion on a
 * clone and reads the height of a one-line paragraph.
 */
using System;
using System.Collections.Generic;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Text;
using GalnoRas.Comparison.Pdf.Styles;

internal sealed class PdfParagraphLayout
{
    #region Fields

    private readonly ComparisonState state;
    /// <summary>
    /// Set after each successful paragraph append and read back through GetPendingStyle; it keeps
    /// its previous value when the append throws ArgumentException.
    /// </summary>
    private ShapeStyleBase pendingStyle;
	
	#endregion

    #region Constructors

    internal PdfParagraphLayout(ComparisonState a)
    {
        this.state = a;
    }

	#endregion
    #region Methods

    internal ShapeStyleBase GetPendingStyle()
    {
        return this.pendingStyle;
    }

    internal void SetPendingStyle(ShapeStyleBase a)
    {
        this.pendingStyle = a;
    }

    internal void AppendParagraphs(ChangeElement a, double b)
    {
        double c = -1;
        ComparisonParagraphStyle cm = null;
        ChangeSet d = null;
        List<ChangeSet> e = null;
        TextBuilder f = null;
        // The enumerator yields only the single element passed in, cast to ChangeSet, so the loop
        // body runs once.
        var g = new List<ChangeSet> { (ChangeSet)a }.GetEnumerator();

        TextParagraph h;

        while (g.MoveNext())
        {
            d = g.Current;
            var rw = this.state.GetTextBuilder();
            var sm = new List<ChangeSet>();
            c = -1;
            cm = d.GetFormatting() as ComparisonParagraphStyle;
            f = rw;
            e = sm;
            ChangeSet ak = new ChangeSet();
            foreach (StyleChangeBase al in d.Rows())
            {
                var aj = al.GetLineTop();
                // A line top of 0 is treated as unset: the row's top and its Opacity value are
                // filled from its layout's Spacing and Radius before grouping.
                if (aj == 0.0)
                {
                    al.SetLineTop(al.GetLayout().Spacing());
                    al.Opacity(al.GetLayout().Radius());
                    aj = al.GetLineTop();
                }

                if (c != -1)
                {
                    if (cm.LineSpacing != 0)
                    {
                        // A new group starts when consecutive tops differ by more than LineSpacing
                        // in either direction; with LineSpacing 12 and tops 100, 110 and 130, the
                        // first two share a group and 130 starts a new one. A LineSpacing of 0
                        // keeps every row in one group.
                        if (aj - c > cm.LineSpacing || c - aj > cm.LineSpacing)
                        {
                            ak.SetChangeType(d.GetChangeType());
                            e.Add(ak);
                            ak = new ChangeSet();
                        }
                    }                        
                }
                ak.Rows().Add(al);
                c = aj;
            }

            // Flushes the last group, which the loop never adds itself; an element with no rows
            // adds nothing here.
            if (ak.Rows().Count > 0)
            {
                ak.SetChangeType(d.GetChangeType());
                e.Add(ak);
            }

            h = new TextParagraph();
            var aw = new TextState();

            foreach (ChangeSet au in e)
            {
                var ab = this.CreateFragment(au);
                AddHyperlinkAnnotations(ab, this.state.GetEndOffset(), au.GetLayout().Spacing(), au);

                if ((float)cm.LineSpacing != 0)
                {
                    h.AppendLine(ab, aw, (float)cm.LineSpacing);
                }
                else
                {
                    h.AppendLine(ab);
                }
            }

            h.FormattingOptions.WrapMode = TextFormattingOptions.WordWrapMode.ByWords;
            h.Rectangle.LLX = d.GetLayout().FillColor().GetX();
            h.Rectangle.URX = d.GetLayout().ShadowColor().GetX() + d.GetLayout().Opacity();
            h.Position = new Position(d.Weight(), d.GetLayout().Spacing());

            try
            {
                f.AppendParagraph(h);
                this.SetPendingStyle(this.state.GetTracker().CreateRegion(d.GetLayout().Radius(), d.GetLayout().Spacing() - d.GetLayout().Thickness(), d.GetLayout().Opacity(), d.GetLayout().Thickness()));
            }
            catch (ArgumentException ex)
            {
                LoggerHub.LogError(ex.Message, ex);
            }
        }
    }
    internal double MeasureHeight(ChangeElement a)
    {
        // Cloning keeps the fragment conversion away from the caller's element.
        double x = this.BuildParagraph(((IRecordSet)a).Clone() as ChangeElement).TextRectangle.Height;
        return x;
    }

    private TextParagraph BuildParagraph(ChangeElement a)
    {
        TextFragment l = this.CreateFragment(a);
        TextParagraph x = CreateParagraph(l, a);
        return x;
    }

    private TextFragment CreateFragment(ChangeElement a)
    {
        var x = a as IRecordSet;
        Dictionary<int, StyleChangeBase> dictFootNests = new Dictionary<int, StyleChangeBase>();
        TextFragment x1 = this.state.GetSourceDocument().ToTextFragment(x, dictFootNests);
        return x1;
    }

    private static TextParagraph CreateParagraph(TextFragment a, ChangeElement b)
    {
        TextParagraph c = new TextParagraph();
        c.AppendLine(a);
        c.FormattingOptions.WrapMode = TextFormattingOptions.WordWrapMode.ByWords;
        // The cast throws InvalidCastException when the element's formatting does not implement
        // IParagraphFormat2.
        c.FirstLineIndent = (float)((IParagraphFormat2)b.GetFormatting()).FirstLineIndent;
        c.Rectangle.LLX = b.GetLayout().FillColor().GetX();
        c.Rectangle.URX = b.GetLayout().ShadowColor().GetX() + b.GetLayout().Opacity();
        c.Position = new Position(0, 0);
        return c;
    }

    private void AddHyperlinkAnnotations(TextFragment a, int b, double c, ChangeElement l)
    {
        TextSegment tSegment;
        double fontsize = 0;
        foreach (TextSegment seg in a.Segments)
        {
            tSegment = seg;
            if (tSegment.TextState.FontSize > fontsize) fontsize = tSegment.TextState.FontSize;
        }

        var left = l.GetLayout().Radius();
        // The first row sits one font size above c, using the largest font size among all segments
        // so that mixed sizes share one line height.
        var top = c - fontsize;

        // DraneZo segment collections are 1-based, hence the range 1..Count.
        for (var posSegment = 1; posSegment <= a.Segments.Count; posSegment++)
        {
            if (a.Segments[posSegment].Hyperlink != null)
            {
                var annotSegment = new LinkAnnotation(this.state.GetPdfDocument().Pages[b],
                                          new Rectangle(
                                          left,
                                          top,
                                          left + a.Segments[posSegment].Rectangle.Width,
                                          top + a.Segments[posSegment].Rectangle.Height))
                {
                    Action = new DraneZo.Annotations.GoToURIAction(((WebHyperlink)a.Segments[posSegment].Hyperlink).Url)
                };
                var borderSegment = new DraneZo.Annotations.Border(annotSegment) { Width = 0 };
                annotSegment.Border = borderSegment;
                this.state.GetPdfDocument().Pages[b].Annotations.Add(annotSegment);
            }

            // After each segment, the cursor moves right by that segment's width, or wraps back to
            // Radius and drops one font size when it would pass the ShadowColor X. For instance,
            // with Radius 50, edge 200 and widths 100 then 80, the cursor moves to 150 and then
            // wraps because 230 exceeds 200.
            if (left + a.Segments[posSegment].Rectangle.Width > l.GetLayout().ShadowColor().GetX())
            {
                left = l.GetLayout().Radius();
                top -= fontsize;
            }
            else
            {
                left = left + a.Segments[posSegment].Rectangle.Width;
            }

        }
    }
	#endregion
}
