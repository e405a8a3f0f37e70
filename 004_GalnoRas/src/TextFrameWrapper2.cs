/*
 * Wraps an ITextFrame for comparison. Text reads and writes go straight to the frame. Paragraphs
 * are wrapped as ParagraphComparisonItem objects once and cached. The bounds are stored locally
 * and are not taken from the frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Slides;

internal sealed class TextFrameWrapper2 : TextFrameBase
{
    private readonly ITextFrame _textFrame;

    private List<BlockStyleBase> _paragraphs;

    private RectangleF _bounds;

    internal TextFrameWrapper2(ITextFrame textFrame)
    {
        _textFrame = textFrame;
    }

    /// <summary>
    /// Read failures are logged and become an empty string; SetText catches nothing.
    /// </summary>
    internal override string GetText()
    {
        try
        {
            return _textFrame.Text;
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            return "";
        }
    }

    internal override void SetText(string value)
    {
        _textFrame.Text = value;
    }

    /// <summary>
    /// The list is built on the first call and cached, so later paragraph edits in the frame are
    /// not reflected. It is assigned only after the loop completes, so a failure part-way is
    /// logged, returns null, and leaves the next call to try again.
    /// </summary>
    internal override List<BlockStyleBase> GetParagraphs()
    {
        try
        {
            if (_paragraphs == null)
            {
                List<BlockStyleBase> paragraphs = new List<BlockStyleBase>();
                foreach (IParagraph paragraph in _textFrame.Paragraphs)
                {
                    paragraphs.Add(new ParagraphComparisonItem(paragraph));
                }
                _paragraphs = paragraphs;
            }

            return _paragraphs;
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
            return null;
        }
    }

    internal override ITextFrame GetTextFrame()
    {
        return _textFrame;
    }

    /// <summary>
    /// Holds an empty RectangleF until SetBounds is called.
    /// </summary>
    internal override RectangleF GetBounds()
    {
        return _bounds;
    }

    internal override void SetBounds(RectangleF value)
    {
        _bounds = value;
    }
}
