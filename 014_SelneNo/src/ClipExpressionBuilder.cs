/*
 * Builds a LayerCache from a subject region and a clip region, with optional restriction and
 * exclusion steps chained in fluent style. Start must run first: it validates both regions and
 * sets the started flag. Exclude, Restrict and Build each check that flag and throw if it is not
 * set. Restrict narrows the subject, Exclude records one region that is combined into the clip at
 * Build time, and Build packs the final subject and clip into a single pair.
 */
using System;
internal sealed class ClipExpressionBuilder {
    /// <summary>
    /// Only Start sets this, and nothing resets it, so Build can run repeatedly. Calling Start
    /// again replaces subject and clip but keeps any exclusion.
    /// </summary>
    private bool started;
    private RunLengthRegion clip;
    private RunLengthRegion subject;
    /// <summary>
    /// Null until Exclude runs; each Exclude call overwrites the previous value.
    /// </summary>
    private RunLengthRegion exclusion;

    public ClipExpressionBuilder() {
    }

    private bool IsStarted() {
        return started;
    }

    private void SetStarted(bool value) {
        started = value;
    }

    private RunLengthRegion GetClip() {
        return clip;
    }

    private void SetClip(RunLengthRegion value) {
        clip = value;
    }

    private RunLengthRegion GetSubject() {
        return subject;
    }

    private void SetSubject(RunLengthRegion value) {
        subject = value;
    }

    private RunLengthRegion GetExclusion() {
        return exclusion;
    }

    private void SetExclusion(RunLengthRegion value) {
        exclusion = value;
    }

    internal ClipExpressionBuilder Start(RunLengthRegion subjectRegion, RunLengthRegion clipRegion) {
        if (subjectRegion == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522536146));
        }

        if (clipRegion == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522536135));
        }

        // Empty input regions are refused here, and also in Exclude and Restrict.
        if (subjectRegion.IsEmpty() || clipRegion.IsEmpty()) {
            throw new System.Exception(StringTable.GetString(1522536136));
        }

        SetSubject(subjectRegion);
        SetClip(clipRegion);
        SetStarted(true);
        return this;
    }

    internal ClipExpressionBuilder Exclude(RunLengthRegion region) {
        if (!IsStarted()) {
            throw new System.Exception(StringTable.GetString(1522536123));
        }

        if (region == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522536094));
        }

        if (region.IsEmpty()) {
            throw new System.Exception(StringTable.GetString(1522536136));
        }

        // Refuses a region whose aggl with the current clip is empty. Build later applies the same
        // aggl to the clip.
        if (GetClip().aggl(region).IsEmpty()) {
            throw new System.Exception(StringTable.GetString(1522536067));
        }

        SetExclusion(region);
        return this;
    }

    internal ClipExpressionBuilder Restrict(RunLengthRegion region, bool allowEmpty) {
        if (!IsStarted()) {
            throw new System.Exception(StringTable.GetString(1522536123));
        }

        if (region == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522534780));
        }

        if (region.IsEmpty()) {
            throw new System.Exception(StringTable.GetString(1522536136));
        }

        // Each call intersects with the subject as already narrowed, so repeated calls accumulate.
        // allowEmpty lets the subject become empty instead of throwing.
        RunLengthRegion intersection = GetSubject().Intersect(region);
        if (intersection.IsEmpty() && allowEmpty == false) {
            throw new System.Exception(StringTable.GetString(1522536067));
        }

        SetSubject(intersection);
        return this;
    }

    internal LayerCache Build() {
        if (!IsStarted()) {
            throw new System.Exception(StringTable.GetString(1522536123));
        }

        System.Collections.Generic.List<Pair<RunLengthRegion, RunLengthRegion>> pairs =
            new System.Collections.Generic.List<Pair<RunLengthRegion, RunLengthRegion>>();
        RunLengthRegion result = GetClip();
        // A null or empty exclusion leaves the clip unchanged.
        if (GetExclusion() != null && GetExclusion().IsEmpty() == false) {
            result = result.aggl(GetExclusion());
        }

        // The list only ever holds this one pair, so LayerCache receives a one-element array.
        pairs.Insert(0, new Pair<RunLengthRegion, RunLengthRegion>(GetSubject(), result));
        return new LayerCache(pairs.ToArray());
    }
}
