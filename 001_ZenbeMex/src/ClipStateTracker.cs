/*
 * Tracks a clip in two parts: the current clip and an accumulated reset clip. It reports their
 * intersection to the base class as the effective clip. Every change to the current clip is
 * followed by cbar and then cbat. The state can be read, restored from a saved TransformedPath, or
 * extracted. Extraction folds the current clip into the reset clip and then clears the current
 * clip.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ClipStateTracker : ioy
{
    private Geometry2 clip = Geometry2.bhfb();

    private Geometry2 resetClip = Geometry2.bhfb();

    public ClipStateTracker(RectangleF rect)
        : base(rect)
    {
    }

    public TransformedPath GetClipState()
    {
        return new TransformedPath(clip, cbas());
    }

    public void SetClipState(TransformedPath savedGraphicsState, Geometry2 resetSet)
    {
        clip = savedGraphicsState.GetTransform();
        resetClip = resetSet;
        cbar(savedGraphicsState.GetPath());
        this.cbat();
    }

    public TransformedPath ExtractClipState()
    {
        TransformedPath result = new TransformedPath(clip, cbas());
        // Uses bhet, the same call that serves CombineMode.Intersect, so the extracted clip still
        // limits the effective clip after the current clip is cleared.
        resetClip = resetClip.bhet(clip);
        clip = Geometry2.bhfb();
        return result;
    }

    public void CombineClip(Geometry2 region, CombineMode combineMode)
    {
        switch (combineMode)
        {
        case CombineMode.Replace:
            clip = region;
            break;
        case CombineMode.Intersect:
            clip = clip.bhet(region);
            break;
        case CombineMode.Union:
            clip = clip.bheu(region);
            break;
        case CombineMode.Xor:
            clip = clip.bhev(region);
            break;
        case CombineMode.Exclude:
            clip = clip.bhew(region);
            break;
        case CombineMode.Complement:
            clip = clip.bhex(region);
            break;
        // Any value outside the six listed modes throws.
        default:
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076961765));
        }
        cbar();
        this.cbat();
    }

    public void ScaleClip(SizeF size)
    {
        // An empty size leaves the clip unchanged and skips both refresh calls.
        if (!size.IsEmpty)
        {
            clip = clip.ahha(size.Width, size.Height);
            cbar();
            this.cbat();
        }
    }

    protected override Geometry2 ComputeEffectiveClip()
    {
        return clip.bhet(resetClip);
    }
}
