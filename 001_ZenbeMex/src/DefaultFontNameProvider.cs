/// <summary>
/// Holds a font name that starts as one table string. When the base reports a default name source
/// and the name is not fixed, it switches to a second table string. Both name accessors return the
/// stored name unless fixed, when each returns its own table string.
/// </summary>
internal sealed class DefaultFontNameProvider : FontNameProvider
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string fontName = StringTable.Get(-612991365);

    internal DefaultFontNameProvider(FontContext context, DocumentSettings settings)
      : base(context)
    {
      // A null settings object leaves compatibility mode off instead of querying option 70.
      this.isCompatibilityMode = settings != null && CompatibilityChecker.IsOptionSet(settings, 70);
    }

    internal override bool TryApplyDefault()
    {
      if (this.GetSourceKind() != FontNameSourceKind.Default || this.isFixed)
        return false;
      // Calls SetName only when the name actually changes, yet still returns true when it is
      // already applied.
      if (this.fontName != StringTable.Get(-612897290))
      {
        this.fontName = StringTable.Get(-612897290);
        this.SetName(this.fontName);
      }
      return true;
    }

    protected override bool ComputeCompatibilityMode(DocumentSettings settings) => settings != null && CompatibilityChecker.IsOptionSet(settings, 70);

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetPrimaryName() => this.isFixed ? StringTable.Get(-612420781) : this.fontName;

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSecondaryName() => this.isFixed ? StringTable.Get(-612420787) : this.fontName;
}
