/// <summary>
/// BookmarkVisitor to reject bookmarks.
/// </summary>
internal sealed class BookmarkWarningVisitor : BookmarkVisitor {
  private readonly XamlLoadWarnings warnings;

  /// <summary>
  /// Constructs a new visitor.
  /// </summary>
  internal BookmarkWarningVisitor(XamlLoadWarnings warnings) : base() {
    this.warnings = warnings;
  }

  /// <summary>
  /// Not currently supported reports as bookmark loss. Bookmark is rejected.
  /// </summary>
  internal override void OnBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart) {
    // Each bookmark start raises its own data-loss warning, so the warning count equals the number
    // of dropped bookmarks.
    warnings.RaiseWarning(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076681579));
  }

  /// <summary>
  /// Bookmark end is rejected without a warning.
  /// </summary>
  internal override void OnBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd) {
  }

  /// <summary>
  /// Can revoke further visits.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal override bool IsEnabled() {
    // Always true, so visiting is never stopped early.
    return true;
  }
}
