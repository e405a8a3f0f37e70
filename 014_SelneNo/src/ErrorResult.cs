/// <summary>
/// Holds two separate pieces. ErrorResult is a tree node that wraps an optional glyph entry; when
/// its own data is missing it falls back to its first child's values or to the glyph's sort order.
/// BlockErrorCalculator sums squared RGB differences between paired pixels of two buffers and stops
/// early once the sum passes a bound.
/// </summary>
internal class ErrorResult : ContainerNode {
    protected IGlyphEntry Content;

    public ErrorResult Owner;

    /// <summary>
    /// The value -1 marks Start, End and Position as unset. In that case the getters fall back to
    /// the glyph's sort order, or return -1 when there is no glyph.
    /// </summary>
    public int Start = -1;

    public int End = -1;

    public int Position = -1;

    public ErrorResult() { }

    /// <summary>
    /// Copies Content, Start and End, but not Position or Owner, so a copy starts with Position -1
    /// and a null Owner.
    /// </summary>
    public ErrorResult(ErrorResult that) : base(that) {
        Content = that.Content;
        Start = that.Start;
        End = that.End;
    }

    public ErrorResult(IGlyphEntry glyph)
    {
        Content = glyph;
    }

    public virtual IGlyphEntry GetContent()
    {
        return Content;
    }

    public override bool IsLeaf()
    {
        return Content == null;
    }

    public override int GetName()
    {
        if (Content == null)
        {
            return 0;
        }

        return Content.GetLeftEdge();
    }

    public override string GetLabel()
    {
        if (Content != null)
        {
            return Content.GetCaption();
        }

        return null;
    }

    public override int GetTop()
    {
        // A top of 0 counts as missing, like a null glyph. For example, a glyph at top 0 with one
        // child at top 14 reports 14. With no children the result is 0.
        if ((Content == null || Content.GetTop() == 0) && GetDepth() > 0)
        {
            return GetChild(0).GetTop();
        }
        return Content == null ? 0 : Content.GetTop();
    }

    public override int GetSize()
    {
        // A right edge of -1 means unset. When it is unset and there is no child to fall back on,
        // the size is 0.
        if ((Content == null || Content.GetRightEdge() == -1) && GetDepth() > 0)
        {
            return GetChild(0).GetSize();
        }
        return Content == null || Content.GetRightEdge() == -1 ? 0 : Content.GetRightEdge();
    }

    public override int GetStart()
    {
        if (Start == -1 && Content != null)
        {
            return Content.GetSortOrder();
        }
        return Start;
    }

    public override void SetWeight(int value)
    {
        Start = value;
    }

    public override int GetEnd()
    {
        if (End == -1 && Content != null)
        {
            return Content.GetSortOrder();
        }
        return End;
    }

    public override void SetEnd(int value)
    {
        End = value;
    }

    public override int GetIndex() { return Position; }

    public override void SetIndex(int value) {
        Position = value;
    }

    public override ITreeNode GetClone()
    {
        return Owner;
    }

    public override void SetClone(ITreeNode node)
    {
        Owner = (ErrorResult)node;
    }

    /// <summary>
    /// Builds a fresh copy through the copy constructor on each call, so two calls never return the
    /// same object.
    /// </summary>
    public override ITreeNode GetParent()
    {
        return new ErrorResult(this);
    }

    public override string ToString()
    {
        if (IsLeaf())
        {
            return StringDecoder.DecodeString(312693488);
        }
        if (GetName() == 0)
        {
            return StringDecoder.DecodeString(312693382);
        }
        return Content == null ? string.Empty : Content.GetCaption();
    }
}

internal static class BlockErrorCalculator {
    /// <summary>
    /// Compares the first `width` index pairs. Each entry is a linear pixel index into its buffer,
    /// or -1 for no pixel. Both index arrays need at least `width` entries.
    /// </summary>
    internal static double ComputeSquaredError(int[] bpixels, int[] tpixels, double bestDelta, double[] b, double[] t, PixelBuffer5 bbuffImg, PixelBuffer5 tbuffImg, int width)
    {
        double dist = 0.0d;
        int i, cp, ct, x1, x2, y1, y2, w1, w2, xx1, xx2;
        double dr, dg, db;

        int bsls = bbuffImg.GetStride();
        int btls = tbuffImg.GetStride();
        byte tpixelSize = tbuffImg.GetChannels();
        byte bpixelSize = bbuffImg.GetChannels();
        w1 = bbuffImg.GetWidth();
        w2 = tbuffImg.GetWidth();
        for (i = 0; i < width; i++)
        {
            cp = bpixels[i];
            ct = tpixels[i];

            if (cp != -1 && ct != -1)
            {
                // bottom
                x1 = (cp / w1);
                xx1 = cp % w1;
                // Turns the linear index into a row and column and then into an offset into the
                // channel array. For example, with width 10, index 23, stride 40 and 4 channels:
                // row 2, column 3, offset 40*2 + 3*4 = 92. Only the first three channels at that
                // offset are compared.
                y1 = (bsls * x1) + ((xx1) * bpixelSize);
                // top
                x2 = (ct / w2);
                xx2 = ct % w2;
                y2 = (btls * x2) + ((xx2) * tpixelSize);

                dr = b[y1] - t[y2];
                dg = b[y1 + 1] - t[y2 + 1];
                db = b[y1 + 2] - t[y2 + 2];

                dist += (dr * dr) + (dg * dg) + (db * db);
            }
            else
            {
                // A pair with either side missing adds this fixed penalty instead of a colour
                // difference.
                dist += 32668.1151;
            }
            // promising result was not found
            if (dist > bestDelta)
            {
                break;
            }
        }
        return dist;
    }
}
