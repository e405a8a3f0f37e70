/// <summary>
/// Fills a track set with preset lists of shape states, appending to set.Tracks without clearing
/// it. One CreateTrack overload keys a state by an opcode and gives it a fixed width. The other
/// sets the same key plus a margin key from a reference opcode and a scale. The basic, extended,
/// full, minimal and standard presets add 2, 8, 11, 1 and 4 entries. AddExtendedTracks, for
/// example, adds widths 100, 100 and 36, then five states scaled against Code22: one at 0.78 and
/// four at 0.56. In AddFullTracks, six states have width 0, three scale against Code8 and two
/// against Code16.
/// </summary>
internal static class KeyframeFactory
{
    public static void AddBasicTracks(TrackSet set)
    {
        set.Tracks.Add(CreateTrack(OpCode3.Code61, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code16, 0f));
    }

    public static void AddExtendedTracks(TrackSet set)
    {
        set.Tracks.Add(CreateTrack(OpCode3.Code61, 100f));
        set.Tracks.Add(CreateTrack(OpCode3.Code16, 100f));
        set.Tracks.Add(CreateTrack(OpCode3.Code22, 36f));
        set.Tracks.Add(CreateTrack(OpCode3.Code27, OpCode3.Code22, 0.78f));
        set.Tracks.Add(CreateTrack(OpCode3.Code20, OpCode3.Code22, 0.56f));
        set.Tracks.Add(CreateTrack(OpCode3.Code25, OpCode3.Code22, 0.56f));
        set.Tracks.Add(CreateTrack(OpCode3.Code33, OpCode3.Code22, 0.56f));
        set.Tracks.Add(CreateTrack(OpCode3.Code6, OpCode3.Code22, 0.56f));
    }

    public static void AddFullTracks(TrackSet set)
    {
        set.Tracks.Add(CreateTrack(OpCode3.Code61, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code16, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code31, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code3, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code14, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code5, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code4, OpCode3.Code8, 0.22f));
        set.Tracks.Add(CreateTrack(OpCode3.Code15, OpCode3.Code8, 0.25f));
        set.Tracks.Add(CreateTrack(OpCode3.Code13, OpCode3.Code8, 1f));
        set.Tracks.Add(CreateTrack(OpCode3.Code62, OpCode3.Code16, 0.5f));
        set.Tracks.Add(CreateTrack(OpCode3.Code17, OpCode3.Code16, 1f));
    }

    public static void AddMinimalTrack(TrackSet set)
    {
        set.Tracks.Add(CreateTrack(OpCode3.Code30, 0f));
    }

    public static void AddStandardTracks(TrackSet set)
    {
        set.Tracks.Add(CreateTrack(OpCode3.Code30, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code1, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code4, 0f));
        set.Tracks.Add(CreateTrack(OpCode3.Code15, 0f));
    }

    private static ShapeState CreateTrack(OpCode3 code, float width)
    {
        ShapeState state = new ShapeState();
        state.SetOffset(new FormatKey2(code));
        state.SetWidth(width);
        return state;
    }

    private static ShapeState CreateTrack(OpCode3 code, OpCode3 reference, float scale)
    {
        ShapeState state = new ShapeState();
        state.SetOffset(new FormatKey2(code));
        state.SetMargin(new FormatKey2(reference));
        state.SetScale(scale);
        return state;
    }
}
