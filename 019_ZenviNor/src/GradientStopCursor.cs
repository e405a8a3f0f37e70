/// <summary>
/// Steps a color value along a sequence of piecewise-linear segments. Remaining distance is
/// measured in steps: the segment length divided by the span value. Clamp-only cursors have
/// infinite remaining distance and are done at once. For spread modes other than Clamp and Decal, a
/// total domain under 0.25 steps collapses to a fixed color. That color is the sum of each
/// segment's midpoint value weighted by the segment's length, with zero velocity. Otherwise
/// position is the intercept plus the slope times the bias, and velocity is the slope times the
/// span. Advance moves the position by velocity times the step. When a step crosses the remaining
/// distance, the cursor moves on to later segments, wrapping to the first except in Forward or
/// Decal mode, and restarts at that segment's start.
/// </summary>
internal sealed class GradientStopCursor
{
    private SpreadMode spreadMode;
    private WrapSegmentBuilder segments;
    private LinearMapping currentStop;
    private bool clampOnly;
    private float span;
    private FloatColor position;
    private FloatColor velocity;
    private float remaining;
    private bool done;

    public GradientStopCursor(SpreadMode wrapMode, WrapSegmentBuilder stops, LinearMapping firstStop, float posDomainBias, float invSpan, bool ClampOnly)
    {
        spreadMode = wrapMode;
        segments = stops;
        span = invSpan;
        clampOnly = ClampOnly;
        remaining = ClampOnly ? float.PositiveInfinity : (firstStop.GetEnd() - posDomainBias) / invSpan;
        currentStop = firstStop;
        done = false;

        switch (wrapMode)
        {
            case SpreadMode.Clamp: break;

            case SpreadMode.Decal: break;

            default:
                if (!ClampOnly && (stops.GetSegments()[stops.GetSegments().Count - 1].GetEnd() - stops.GetSegments()[0].GetStart()) / invSpan < 0.25f)
                {
                    ResolveAverage();
                    return;
                }
                break;
        }

        StartAt(posDomainBias);
    }

    public FloatColor GetPosition()
    {
        return position;
    }

    public void Advance(float ds)
    {
        if (ds >= remaining)
        {
            ds = AccumBySpan(ds);
        }

        position += velocity * ds;
        remaining -= ds;
    }

    public float GetRemaining()
    {
        return remaining;
    }

    public bool IsDone()
    {
        return done;
    }

    public FloatColor GetVelocity()
    {
        return velocity;
    }

    private void ResolveAverage()
    {
        remaining = float.PositiveInfinity;
        done = true;

        velocity = new FloatColor(0f);
        position = new FloatColor(0f);

        for (int i = 0; i < segments.GetSegments().Count; i++)
        {
            LinearMapping stopA = segments.GetSegments()[i];
            FloatColor resAB = stopA.GetIntercept() + stopA.GetSlope() * (stopA.GetStart() + stopA.GetEnd()) * 0.5f;
            position += resAB * (stopA.GetEnd() - stopA.GetStart());
        }
    }

    private void StartAt(float biasPos)
    {
        FloatColor cdir = currentStop.GetSlope();
        position = currentStop.GetIntercept() + cdir * biasPos;
        velocity = cdir * span;
        done = (clampOnly || cdir.IsEmpty());
    }

    private float AccumBySpan(float ds)
    {
        do
        {
            ds -= remaining;
            currentStop = NextStop(currentStop);
            remaining = (currentStop.GetEnd() - currentStop.GetStart()) / span;
        } while (ds >= remaining);

        StartAt(currentStop.GetStart());
        return ds;
    }

    private LinearMapping NextStop(LinearMapping item)
    {
        int index = segments.GetSegments().IndexOf(item);
        index++;

        switch (spreadMode)
        {
            case SpreadMode.Forward:
            case SpreadMode.Decal:
                return segments.GetSegments()[index];
        }

        if (index >= segments.GetSegments().Count)
        {
            return segments.GetSegments()[0];
        }
        return segments.GetSegments()[index];
    }
}
