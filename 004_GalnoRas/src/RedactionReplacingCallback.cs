/*
 * Acts as a replace callback that redacts matched text. For each reported match it finds the runs
 * to change: it splits the matched run itself when the pattern matches that run's text, and
 * otherwise searches the whole parent paragraph. Each run change is checked with the redaction
 * validator. An accepted change either sets the run's text or, for DrawBox, inserts a filled PNG
 * box sized to the measured text and empties the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Replacing;
using GalnoRas.Redaction.Redactions;

internal sealed class RedactionReplacingCallback : IReplacingCallback
{
    public RedactionReplacingCallback(Regex rgx, ReplacementOptions opts, WordDocumentFormat availability)
    {
        this.SetReplacementOptions(opts);
        this.SetPattern(rgx);
        // Each callback starts with its own new RedactionContext, whose rules Replacing reads and
        // whose rejected flag ReplaceRun updates.
        this.SetRunState(new RedactionContext());
        this.SetRedactionValidator(availability);
    }

    public Regex GetPattern()
    {
        return pattern;
    }

    public void SetPattern(Regex value)
    {
        pattern = value;
    }

    public ReplacementOptions GetReplacementOptions()
    {
        return replacementOptions;
    }

    public void SetReplacementOptions(ReplacementOptions value)
    {
        replacementOptions = value;
    }

    public WordDocumentFormat GetRedactionValidator()
    {
        return redactionValidator;
    }

    public void SetRedactionValidator(WordDocumentFormat value)
    {
        redactionValidator = value;
    }

    public RedactionContext GetRunState()
    {
        return this.runState;
    }

    private void SetRunState(RedactionContext context)
    {
        runState = context;
    }

    public ReplaceAction Replacing(ReplacingArgs args)
    {
        string text = args.MatchNode.GetText();
        List<Node> list = new List<Node>();
        // When the pattern doesn't match the node's own text, the match may span several runs, so
        // the parent paragraph is searched instead. With no parent paragraph, nothing is replaced.
        if (!this.GetPattern().IsMatch(text))
        {
            Paragraph paragraph;
            if (!((paragraph = (args.MatchNode.ParentNode as Paragraph)) == null))
            {
                list.AddRange(this.FindParagraphMatches(paragraph));
            }
        }
        else
        {
            // When the node's text does match, only a Run is handled; other node types yield no
            // matches.
            Run run = args.MatchNode as Run;
            if (run != null)
            {
                list.AddRange(this.FindRunMatches(run));
            }
        }
        string replacement = this.GetReplacementOptions().Replacement;
        foreach (Node node in list)
        {
            Run matchedRun = node as Run;
            // Runs are changed only when the run state's rules contain DocumentText.
            if (matchedRun != null && this.GetRunState().GetRules().Contains(LicenseLevel2.DocumentText))
            {
                this.ReplaceRun(matchedRun, replacement);
                // Only the first run changed in this call receives the replacement text; later
                // runs, whether from one match or several, get an empty string. Runs "ab" and "cd"
                // become the replacement and "".
                replacement = string.Empty;
            }
        }
        // Always returns Skip; the edits are made directly on the runs above.
        return ReplaceAction.Skip;
    }

    private void ReplaceRun(Run run, string replacement)
    {
        TextReplacement textReplacement = new TextReplacement(0, run.Text, replacement);
        // The validator decides for each run; when it declines, the run is left as it was.
        bool flag = this.GetRedactionValidator().IsRedactionAccepted(new RedactionDescription(RedactionType.Text, RedactionActionType.Replacement, run.Text, textReplacement));
        if (flag)
        {
            // For DrawBox, the box image goes in at the run, the replacement (if any) becomes its
            // alternative text, and the run text is emptied. Other action types simply overwrite
            // the run text.
            if (this.GetReplacementOptions().ActionType == ReplacementType.DrawBox)
            {
                Document targetDocument = run.Document as Document;
                DocumentBuilder documentBuilder = new DocumentBuilder(targetDocument);
                documentBuilder.MoveTo(run);
                ZenbeMex.Drawing.Shape shape = documentBuilder.InsertImage(this.CreateBoxImage(run));
                if (!string.IsNullOrEmpty(replacement))
                {
                    shape.AlternativeText = replacement;
                }
                run.Text = string.Empty;
            }
            else
            {
                run.Text = replacement;
            }
        }
        // Records whether this run was declined. With several runs, only the last run's outcome
        // remains.
        this.GetRunState().SetUserRejected(!flag);
    }

    private List<Node> FindParagraphMatches(Paragraph paragraph)
    {
        return new ParagraphRegexMatcher(paragraph).FindMatches(this.GetPattern());
    }

    private List<Node> FindRunMatches(Run run)
    {
        List<Node> list = new List<Node>();
        Run current = run;
        // A run with empty text yields an empty list without any matching.
        if (!string.IsNullOrEmpty(current.GetText()))
        {
            Match match = null;
            do
            {
                string text = current.GetText();
                match = this.GetPattern().Match(text);
                if (match != null && match.Success)
                {
                    // Splits off any text before the match and continues from the match on; the
                    // next split cuts the match into its own run. For "aXbXc" and pattern X, this
                    // collects two "X" runs and stops at "c".
                    if (match.Index != 0)
                    {
                        current = ParagraphRegexMatcher.SplitRun(current, match.Index)[1];
                    }
                    Run[] array = ParagraphRegexMatcher.SplitRun(current, match.Value.Length);
                    list.Add(array[0]);
                    current = array[1];
                }
            }
            while (match != null && match.Success);
        }
        return list;
    }

    private byte[] CreateBoxImage(Run run)
    {
        // The box size comes from measuring the run's text with a drawing font derived from the
        // run's font.
        Size size = this.MeasureRun(run);
        byte[] array;
        using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                using (SolidBrush brush = new SolidBrush(this.GetReplacementOptions().BoxColor))
                {
                    graphics.FillRectangle(brush, 0f, 0f, (float)size.Width, (float)size.Height);
                }
            }
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // PNG bytes are what InsertImage receives in ReplaceRun.
                bitmap.Save(memoryStream, ImageFormat.Png);
                array = memoryStream.ToArray();
            }
        }
        return array;
    }

    private System.Drawing.Font ToDrawingFont(ZenbeMex.Font font)
    {
        FontStyle fontStyle = FontStyle.Regular;
        FontFamily fontFamily = new FontFamily(font.Name);
        // Only one style is kept, in the priority italic, bold, underline, strikeout; a bold
        // italic run is measured as italic only.
        if (font.Italic)
        {
            fontStyle = FontStyle.Italic;
        }
        else if (font.Bold)
        {
            fontStyle = FontStyle.Bold;
        }
        else if (font.Underline > 0)
        {
            fontStyle = FontStyle.Underline;
        }
        else if (font.DoubleStrikeThrough || font.StrikeThrough)
        {
            fontStyle = FontStyle.Strikeout;
        }
        // Size is reduced by 0.5, so a 12-point run is measured at 11.5. The family is disposed
        // once the font has been built from it.
        System.Drawing.Font drawingFont = new System.Drawing.Font(fontFamily, Convert.ToSingle(font.Size - 0.5), fontStyle);
        fontFamily.Dispose();
        return drawingFont;
    }

    private Size MeasureRun(Run run)
    {
        using (System.Drawing.Font drawingFont = this.ToDrawingFont(run.Font))
        {
            // The run's AllCaps flag is passed to the measurer along with the text; the drawing
            // font is disposed when measuring ends.
            Size size = TextMeasurer.MeasureText(run.Text, drawingFont, run.Font.AllCaps);
            return size;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Regex pattern;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReplacementOptions replacementOptions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WordDocumentFormat redactionValidator;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RedactionContext runState;
}
