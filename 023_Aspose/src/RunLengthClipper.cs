/*
 * Clips scanline drawing calls to a rectangular window and forwards what remains to another Sink.
 * Bind sets both the target and the window, and the clip calls use target without a null check, so
 * Bind must come first. Calls on rows or columns outside the window are dropped, and run-length
 * coverage data is cut at the window edges, sometimes rewritten in place before it is forwarded.
 */
using System;

sealed class RunLengthClipper : Sink
{
    private Sink target;
    private Anchor bounds;
    /// <summary>
    /// Scratch arrays reused across calls and handed to the target; each use overwrites earlier
    /// contents.
    /// </summary>
    private byte[] coverageBuffer = new byte[2];
    private short[] lengthBuffer = new short[3];

    public RunLengthClipper ()
    {
    }

    public override bool IsEmpty ()
    {
        return target == null || target.IsEmpty ();
    }

    public override void SetEmpty (bool value)
    {
        if (target != null) {
            target.SetEmpty (value);
        }
    }

    public void Bind (Sink target, Anchor bounds)
    {
        this.target = target;
        this.bounds = bounds;
    }

    /// <summary>
    /// Trims the run to columns dyc up to dye: with dyc 10 and dye 20, x 5 and length 10 give end
    /// 15, then x 10 and length 5. A run that lies wholly outside the window ends with a length of
    /// zero or less and is dropped.
    /// </summary>
    public override void ClipRun (int x, int y, int length)
    {
        if (!InRows (y, bounds)) {
            return;
        }
        int end = x + length;
        if (x < bounds.dyc) {
            x = bounds.dyc;
        }
        if (end > bounds.dye) {
            end = bounds.dye;
        }
        length = end - x;
        if (length > 0) {
            target.ClipRun (x, y, length);
        }
    }

    /// <summary>
    /// runs lists run lengths ending in a 0 entry, and coverage is indexed by pixel offset, so each
    /// run's value sits at the offset where that run begins.
    /// </summary>
    public override void ClipRunData (int x, int y, Span<byte> coverage, Span<short> runs)
    {
        if (!InRows (y, bounds) || x >= bounds.dye) {
            return;
        }

        if (target.IsEmpty ()) {
            int start = x;
            int end = x + Sink.d (runs);
            if (end <= bounds.dyc) {
                return;
            }
            // Splitting first makes a run start exactly at the left edge, so slicing both spans by
            // skip lands on that run.
            if (start < bounds.dyc) {
                int skip = bounds.dyc - start;
                SplitRun (runs, coverage, skip);
                runs = runs.Slice (skip);
                coverage = coverage.Slice (skip);
                start = bounds.dyc;
            }
            // After the split a run starts at end - start, and writing 0 there ends the list at
            // the right edge.
            if (end > bounds.dye) {
                end = bounds.dye;
                SplitRun (runs, coverage, end - start);
                runs [end - start] = 0;
            }
            target.ClipRunData (start, y, coverage, runs);
            return;
        }

        // A first run longer than one pixel is handled only as the sole run: it is clipped as a
        // span and resent as a one-run list in lengthBuffer.
        if (runs [0] > 1) {
            if (runs [1] != 0) {
                throw new NotImplementedException ();
            }
            int left = x;
            int right = x + runs [0];
            if (left < bounds.dyc) {
                left = bounds.dyc;
            }
            if (right > bounds.dye) {
                right = bounds.dye;
            }
            if (left < right) {
                lengthBuffer [0] = (short) (right - left);
                lengthBuffer [1] = 0;
                target.ClipRunData (left, y, coverage, lengthBuffer);
            }
            return;
        }

        // Otherwise every run must be one pixel long. Pixels outside the columns have their
        // coverage zeroed in the caller's buffer, and if no pixel falls inside, the call is
        // dropped.
        int index = 0;
        bool allOutside = true;
        int column = x;
        while (runs [index] != 0) {
            if (runs [index] != 1) {
                throw new NotImplementedException ();
            }
            if (column >= bounds.dyc && column < bounds.dye) {
                allOutside = false;
            } else {
                coverage [index] = 0;
            }
            index++;
            column++;
        }
        if (allOutside) {
            return;
        }
        // The buffers are grown when the visible tail is longer than they hold.
        if (x < bounds.dyc) {
            // Entries from offset dyc - x onward are copied, with a new 0 terminator, so the
            // forwarded data starts at dyc.
            int offset = bounds.dyc - x;
            int from = offset;
            if (lengthBuffer.Length < runs.Length - offset) {
                lengthBuffer = new short [runs.Length - offset];
                coverageBuffer = new byte [runs.Length - offset];
            }
            for (; runs [from] != 0; from++) {
                coverageBuffer [from - offset] = coverage [from];
                lengthBuffer [from - offset] = runs [from];
            }
            lengthBuffer [from - offset] = 0;
            target.ClipRunData (bounds.dyc, y, coverageBuffer, lengthBuffer);
            return;
        }
        target.ClipRunData (x, y, coverage, runs);
    }

    /// <summary>
    /// Vertical counterpart of ClipRun, which keeps rows from dyd up to t for a column inside the
    /// window.
    /// </summary>
    public override void FillClipped (int x, int y, int length, byte value)
    {
        if (!InColumns (x, bounds)) {
            return;
        }
        int top = y;
        int bottom = y + length;
        if (top < bounds.dyd) {
            top = bounds.dyd;
        }
        if (bottom > bounds.t) {
            bottom = bounds.t;
        }
        if (top < bottom) {
            target.FillClipped (x, top, bottom - top, value);
        }
    }

    public override void ClipRect (int x, int y, int width, int height)
    {
        Anchor rect = default (Anchor);
        rect.d (x, y, x + width, y + height);
        if (rect.v (bounds)) {
            target.ClipRect (rect.dyc, rect.dyd, rect.d (), rect.v ());
        }
    }

    /// <summary>
    /// Splits the run that covers pixel offset count so that a new run begins there, copying its
    /// coverage. For example, runs [5, 0] with count 2 become a run of 2 at offset 0 and a run of 3
    /// at offset 2. A count that falls on an existing boundary changes nothing.
    /// </summary>
    private static void SplitRun (Span<short> runs, Span<byte> coverage, int count)
    {
        int position = 0;
        while (count > 0) {
            int run = runs [position];
            if (count < run) {
                coverage [position + count] = coverage [position];
                runs [position] = (short) count;
                runs [position + count] = (short) (run - count);
                return;
            }
            position += run;
            count -= run;
        }
    }

    /// <summary>
    /// The uint cast folds both checks into one comparison: a y below dyd wraps to a large value
    /// and fails, as does any y at or past dyd plus v().
    /// </summary>
    private static bool InRows (int y, Anchor bounds)
    {
        return (uint) (y - bounds.dyd) < (uint) bounds.v ();
    }

    private static bool InColumns (int x, Anchor bounds)
    {
        return (uint) (x - bounds.dyc) < (uint) bounds.d ();
    }
}
