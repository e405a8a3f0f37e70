/*
 * Holds one line of text fragments, with the line's bounding rectangle, three flags and a gap
 * value. UpdateBounds recomputes the rectangle from the fragments. UpdateGap derives the gap from
 * a preceding line's rectangle, so bounds should be current on both lines before it runs.
 */
using DraneZo;
using DraneZo.Text;
using System.Collections.Generic;

internal sealed class TextLine2
{
    #region Private Fields

    /// <summary>
    /// This rectangle is a reference object: UpdateBounds changes it in place, so any holder of the
    /// instance passed to SetBounds sees the changes.
    /// </summary>
    private Rectangle _fragmentsRectangle;
    private List<TextFragment> _fragments;
    private bool _isTable;
    private bool _isGeneratedNumbering;
    private bool _isTextBox;
    private double _maximumHeight;
    #endregion
    #region Internal Constructors
    /// <summary>
    /// Starts with an empty fragment list, a zero rectangle, all flags false and a gap of 0.
    /// </summary>
    internal TextLine2()
    {
        this.SetFragments(new List<TextFragment>());
        this.SetBounds(new Rectangle(0, 0, 0, 0, true));
        this.SetGapLocked(false);
        this.SetMarkedStart(false);
        this.SetMarkedEnd(false);
        this.SetGap(0);
    }

    #endregion
    #region Internal Methods
    internal Rectangle Bounds()
    {
        return _fragmentsRectangle;
    }
    internal void SetBounds(Rectangle value)
    {
        _fragmentsRectangle = value;
    }
    internal List<TextFragment> Fragments()
    {
        return _fragments;
    }
    internal void SetFragments(List<TextFragment> value)
    {
        _fragments = value;
    }
    internal bool IsGapLocked()
    {
        return _isTable;
    }
    internal void SetGapLocked(bool value)
    {
        _isTable = value;
    }
    internal bool IsMarkedStart()
    {
        return _isGeneratedNumbering;
    }
    internal void SetMarkedStart(bool value)
    {
        _isGeneratedNumbering = value;
    }
    internal bool IsMarkedEnd()
    {
        return _isTextBox;
    }
    internal void SetMarkedEnd(bool value)
    {
        _isTextBox = value;
    }
    internal double Gap()
    {
        return _maximumHeight;
    }
    internal void SetGap(double value)
    {
        _maximumHeight = value;
    }
    internal void UpdateGap(TextLine2 oldHelper)
    {
        // Unless locked, the gap is the distance between the other line's LLY and this line's URY.
        // For example, 700 and 690 give 10; Abs makes the order of the two values irrelevant.
        if (!this.IsGapLocked())
            this.SetGap(System.Math.Abs(oldHelper.Bounds().LLY - this.Bounds().URY));
    }
    internal void UpdateBounds()
    {
        // With no fragments, the rectangle is left unchanged.
        if (this.Fragments().Count > 0)
        {
            TextFragment firstFragment = this.Fragments()[0];
            TextFragment lastFragment = this.Fragments()[this.Fragments().Count - 1];
            // The X extent comes from the first and last fragments, so it depends on list order,
            // not on a min/max scan.
            Bounds().LLX = firstFragment.Rectangle.LLX;
            Bounds().URX = lastFragment.Rectangle.URX;
            Bounds().URY = lastFragment.Rectangle.URY;
            Bounds().LLY = firstFragment.Rectangle.LLY;
            // The Y extent widens to the lowest LLY and the highest URY among all fragments.
            foreach (TextFragment fragment in this.Fragments())
            {
                if (Bounds().LLY > fragment.Rectangle.LLY)
                    Bounds().LLY = fragment.Rectangle.LLY;
                if (Bounds().URY < fragment.Rectangle.URY)
                    Bounds().URY = fragment.Rectangle.URY;
            }
        }
    }
    #endregion
}
