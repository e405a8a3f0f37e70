/*
 * Scans the entry list of a FontProvider and returns one launch option for the first entry that is
 * neither a known name nor an allowed name. Any other reader, and any target kind other than ime
 * or imf, gets an empty array. SelectTargets dispatches to SelectProviderTargets, which gates on
 * the kind, and CheckEntries does the scan. The third argument of the option comes from the
 * provider's platform flags through LacksLaunchFlags.
 */
using System.Collections.Generic;


/// <summary>
/// Selects launch options for the application entries of font providers.
/// </summary>
internal sealed class ProcessTargetSelector
{
  /// <summary>
  /// Default constructor.
  /// </summary>
  public ProcessTargetSelector()
  {
  }

  /// <summary>
  /// The list of known entries.
  /// </summary>
  private static readonly string[] knownEntries = new[] {
    ResourceStrings.GetString(-1405738216), ResourceStrings.GetString(-1405738164), ResourceStrings.GetString(-1405738157), ResourceStrings.GetString(-1405738138),
    ResourceStrings.GetString(-1405738193), ResourceStrings.GetString(-1405738131), ResourceStrings.GetString(-1405739945), ResourceStrings.GetString(-1405738128),
    ResourceStrings.GetString(-1405738225), ResourceStrings.GetString(-1405731702), ResourceStrings.GetString(-1405731807), ResourceStrings.GetString(-1405731788),
    ResourceStrings.GetString(-1405738183), ResourceStrings.GetString(-1405745566), ResourceStrings.GetString(-1405635785), ResourceStrings.GetString(-1405635782),
    ResourceStrings.GetString(-1405635775), ResourceStrings.GetString(-1405635756), ResourceStrings.GetString(-1405635749), ResourceStrings.GetString(-1405635730),
    ResourceStrings.GetString(-1405740820), ResourceStrings.GetString(-1405635723), ResourceStrings.GetString(-1405635720), ResourceStrings.GetString(-1405645681),
    ResourceStrings.GetString(-1405738190), ResourceStrings.GetString(-1405645678), ResourceStrings.GetString(-1405731650), ResourceStrings.GetString(-1405645671),
    ResourceStrings.GetString(-1405645652), ResourceStrings.GetString(-1405645645), ResourceStrings.GetString(-1405645626), ResourceStrings.GetString(-1405645619),
    ResourceStrings.GetString(-1405624073), ResourceStrings.GetString(-1405624070), ResourceStrings.GetString(-1405624319), ResourceStrings.GetString(-1405645732),
    ResourceStrings.GetString(-1405645751), ResourceStrings.GetString(-1405645725), ResourceStrings.GetString(-1405645616), ResourceStrings.GetString(-1405624300),
    ResourceStrings.GetString(-1405624293), ResourceStrings.GetString(-1405645593), ResourceStrings.GetString(-1405624274), ResourceStrings.GetString(-1405624267),
    ResourceStrings.GetString(-1405624264), ResourceStrings.GetString(-1405624241), ResourceStrings.GetString(-1405624238), ResourceStrings.GetString(-1405624231),
    ResourceStrings.GetString(-1405645590), ResourceStrings.GetString(-1405624212), ResourceStrings.GetString(-1405624205), ResourceStrings.GetString(-1405623930),
    ResourceStrings.GetString(-1405645583), ResourceStrings.GetString(-1405645820), ResourceStrings.GetString(-1405623923), ResourceStrings.GetString(-1405623920),
    ResourceStrings.GetString(-1405623897), ResourceStrings.GetString(-1405623894)
  };
  /// <summary>
  /// The list of further allowed entries.
  /// </summary>
  private static readonly List<string> allowedEntries = new List<string>() { ResourceStrings.GetString(-1405623887), ResourceStrings.GetString(-1405623868) };

  /// <summary>
  /// Ignores the given message.
  /// </summary>
  /// <param name="message">
  /// The message.
  /// </param>
  internal static void NoOp(string message)
  {
  }

  /// <summary>
  /// Checks the application entries of a font reader and returns the resulting launch options.
  /// </summary>
  /// <param name="reader">
  /// The font reader to check.
  /// </param>
  /// <param name="kind">
  /// The target kind.
  /// </param>
  /// <returns>
  /// An empty array if nothing is found; otherwise, a launch option for the first unknown entry.
  /// </returns>
  public static LaunchOption[] SelectTargets(IFontReader reader, TargetKind kind)
  {
    // Only a FontProvider exposes the entry list and platform flags used below, so any other
    // IFontReader gets no options.
    if (reader is FontProvider) {
      return SelectProviderTargets((FontProvider)reader, kind);
    }
    else {
      return EmptyTargets(kind);
    }
  }

  /// <summary>
  /// The kind is ignored; each call allocates a fresh zero-length array.
  /// </summary>
  private static LaunchOption[] EmptyTargets(TargetKind kind)
  {
    return (new LaunchOption[] { });
  }

  private static LaunchOption[] SelectProviderTargets(FontProvider provider, TargetKind kind)
  {
    // Only these two kinds trigger the entry check.
    if (kind == TargetKind.ime || kind == TargetKind.imf) {
      return CheckEntries(provider);
    }

    return EmptyTargets(kind);
  }

  private static LaunchOption[] CheckEntries(FontProvider provider)
  {
    var entries = provider.ije();
    // Trims each entry before matching, so an entry with surrounding spaces still matches the
    // lists. The trimmed strings are written back into the list returned by ije.
    for (int i = 0; i < entries.Count; i++) {
      entries[i] = entries[i].Trim();
    }

    // Returns at the first unmatched entry, so the result holds at most one option.
    foreach (var item in entries) {
      // Known names are compared ignoring case, but the allowed list uses List.Contains, which
      // matches case-sensitively.
      if (!IsKnownEntry(item) && !allowedEntries.Contains(item)) {
        // The flag passed here is true only when the provider's platform flags have at least one
        // of the bits tested in LacksLaunchFlags set.
        var options = new LaunchOption[] { new LaunchOption(string.Format(ResourceStrings.GetString(-1405623861), provider.GetFamilyName(), item), ResourceStrings.GetString(-1405624036), !LacksLaunchFlags(provider)) };
        return options;
      }
    }

    return EmptyTargets(TargetKind.ime);
  }

  private static bool IsKnownEntry(string entry)
  {
    foreach (var item in knownEntries) {
      // Uses the ignore-case overload of string.Compare, so case differences alone do not make an
      // entry unknown.
      if (string.Compare(item, entry, true) == 0) {
        return true;
      }
    }

    return false;
  }

  private static bool LacksLaunchFlags(FontProvider provider)
  {
    // Missing platform info, or a flags value of zero, counts as lacking every launch flag.
    PlatformInfo info = provider.GYiFd().htm();
    if (info == null) {
      return true;
    }

    uint flags = info.t();
    if (flags == 0) {
      return true;
    }

    // Tests bit positions 1, 2, 8 and 9 through BitCodec.IsBitSet; returns false as soon as any
    // one of them is set.
    return !(BitCodec.IsBitSet(flags, 1) || BitCodec.IsBitSet(flags, 2) || BitCodec.IsBitSet(flags, 8) || BitCodec.IsBitSet(flags, 9));
  }

  public static bool IsUnrestricted(FontProvider provider)
  {
    PlatformInfo info = provider.GYiFd().htm();
    if (info == null) {
      return true;
    }

    uint flags = info.t();
    // Only the exact values 0 and 8 count as unrestricted, so 10 (8 with 2 added) does not.
    // Missing platform info also counts as unrestricted.
    return flags == 0 || flags == 8;
  }
}
