/// <summary>
/// Static helpers that set or test three Fga flags (c, d, e) using bitwise OR and AND. HasFlag is
/// true only when every bit of flag is present in value. SetFlag ORs the flag in when enabled is
/// true. When enabled is false it returns the value as is, so a flag that is already set stays set.
/// </summary>
internal static class FlagHelper
{
  internal static Fga SetFirstFlag(Fga value) => FlagHelper.SetFirstFlag(value, true);

  internal static Fga SetFirstFlag(Fga value, bool enabled) => FlagHelper.SetFlag(value, Fga.c, enabled);

  internal static Fga SetSecondFlag(Fga value) => FlagHelper.SetSecondFlag(value, true);

  internal static Fga SetSecondFlag(Fga value, bool enabled) => FlagHelper.SetFlag(value, Fga.d, enabled);

  internal static Fga SetThirdFlag(Fga value) => FlagHelper.SetThirdFlag(value, true);

  internal static Fga SetThirdFlag(Fga value, bool enabled) => FlagHelper.SetFlag(value, Fga.e, enabled);

  internal static bool HasFirstFlag(Fga value) => FlagHelper.HasFlag(value, Fga.c);

  internal static bool HasSecondFlag(Fga value) => FlagHelper.HasFlag(value, Fga.d);

  internal static bool HasThirdFlag(Fga value) => FlagHelper.HasFlag(value, Fga.e);

  internal static bool HasFlag(Fga value, Fga flag) => (value & flag) == flag;

  internal static Fga SetFlag(Fga value, Fga flag, bool enabled)
  {
    if (!enabled)
      return value;
    return value | flag;
  }
}
