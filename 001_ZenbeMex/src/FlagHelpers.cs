/// <summary>
/// Sets and tests bits of a nif value. The Zero, One, Two, Four and Eight helpers stand for
/// nif.Document, SubDocument, TOC, CellEnd and OtherEnd. Each Apply method ORs its flag in. Each
/// OrNot variant returns flags unchanged when apply is false, so ApplyOneFlagOrNot(f, false) gives
/// f back. HasFlag is true only when every bit of flag is set, so a flag of zero always tests true.
/// None of these methods clears a bit.
/// </summary>
internal static class FlagHelpers
{
    public static nif ApplyZeroFlag(nif flags)
    {
        return ApplyZeroFlagOrNot(flags, true);
    }

    public static nif ApplyZeroFlagOrNot(nif flags, bool apply)
    {
        return ApplyFlag(flags, nif.Document, apply);
    }

    public static bool HasZeroFlag(nif flags)
    {
        return HasFlag(flags, nif.Document);
    }

    public static nif ApplyOneFlag(nif flags)
    {
        return ApplyOneFlagOrNot(flags, true);
    }

    public static nif ApplyOneFlagOrNot(nif flags, bool apply)
    {
        return ApplyFlag(flags, nif.SubDocument, apply);
    }

    public static bool HasOneFlag(nif flags)
    {
        return HasFlag(flags, nif.SubDocument);
    }

    public static nif ApplyTwoFlag(nif flags)
    {
        return ApplyTwoFlagOrNot(flags, true);
    }

    public static nif ApplyTwoFlagOrNot(nif flags, bool apply)
    {
        return ApplyFlag(flags, nif.TOC, apply);
    }

    public static bool HasTwoFlag(nif flags)
    {
        return HasFlag(flags, nif.TOC);
    }

    public static nif ApplyFourFlag(nif flags)
    {
        return ApplyFourFlagOrNot(flags, true);
    }

    public static nif ApplyFourFlagOrNot(nif flags, bool apply)
    {
        return ApplyFlag(flags, nif.CellEnd, apply);
    }

    public static bool HasFourFlag(nif flags)
    {
        return HasFlag(flags, nif.CellEnd);
    }

    public static nif ApplyEightFlag(nif flags)
    {
        return ApplyEightFlagOrNot(flags, true);
    }

    public static nif ApplyEightFlagOrNot(nif flags, bool apply)
    {
        return ApplyFlag(flags, nif.OtherEnd, apply);
    }

    public static bool HasEightFlag(nif flags)
    {
        return HasFlag(flags, nif.OtherEnd);
    }

    public static bool HasFlag(nif flags, nif flag)
    {
        return (flags & flag) == flag;
    }

    public static nif ApplyFlag(nif flags, nif flag, bool apply)
    {
        if (!apply)
            return flags;

        return flags | flag;
    }
}
