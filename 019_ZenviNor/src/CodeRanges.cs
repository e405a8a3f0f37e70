/// <summary>
/// Classifies short resource codes and turns record sequences into PsdResource lists.
/// ConvertEntries maps each entry through DataBlockConverter in order. FilterCodes drops every
/// resource whose id is in the recognised set, which is 2000 through 2997 plus 2999; 2999 alone
/// also counts as the terminator code.
/// </summary>
internal static class CodeRanges {
  public static bool IsSupportedCode(short code) {
    // The range is inclusive: 2000 and 2997 pass, 2998 fails here and below, and 2999 passes
    // below.
    if (code >= 2000 && code <= 2997)
      return true;
    return code == 2999;
  }

  public static bool IsTerminatorCode(short code) {
    return code == 2999;
  }

  public static System.Collections.Generic.List<PsdResource> ConvertEntries(System.Collections.Generic.IEnumerable<NamedRecord4> entries) {
    // Null input throws before any work, and an empty sequence yields an empty list.
    if (entries == null)
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923763259));
    System.Collections.Generic.List<PsdResource> result = new System.Collections.Generic.List<PsdResource>();
    foreach (NamedRecord4 entry in entries)
      result.Add(DataBlockConverter.ToBlock(entry));

    return result;
  }

  public static System.Collections.Generic.List<PsdResource> FilterCodes(System.Collections.Generic.IEnumerable<PsdResource> resources) {
    if (resources == null)
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923763254));
    System.Collections.Generic.List<PsdResource> result = new System.Collections.Generic.List<PsdResource>();
    foreach (PsdResource resource in resources) {
      // Resources with a recognised code are skipped, so only ids outside the set are kept, in
      // input order.
      if (IsSupportedCode(resource.ResourceId()))
        continue;
      result.Add(resource);
    }

    return result;
  }
}
