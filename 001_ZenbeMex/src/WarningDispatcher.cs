/*
 * Forwards font substitution warnings and load progress to callbacks set through SetCallbacks;
 * until then, or when a callback is null, the matching call does nothing. WarningInfo and
 * DocumentLoadingArgs are built through their non-public instance constructors with
 * Activator.CreateInstance, using the invariant culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class WarningDispatcher : IDocumentOptions
{
  private IWarningCallback warningCallback;
  private IDocumentLoadingCallback loadingCallback;

  public WarningDispatcher()
  {
  }

  public void SetCallbacks(IWarningCallback warningCallback, IDocumentLoadingCallback loadingCallback)
  {
    this.warningCallback = warningCallback;
    this.loadingCallback = loadingCallback;
  }

  public void WarnFontSubstitution(string fontName, string requested, string substitute)
  {
    if (this.warningCallback == null)
      return;
    // A null or whitespace font name is replaced by a fixed looked-up name, and the other two
    // values go through RequireNonBlank with their own fixed strings.
    fontName = string.IsNullOrWhiteSpace(fontName) ? StringTable2.Lookup(-2077083923) : fontName;
    requested = StringExtensions.RequireNonBlank(requested, StringTable2.Lookup(-2077089084));
    substitute = StringExtensions.RequireNonBlank(substitute, StringTable2.Lookup(-2077089043));
    // Substitution warnings are tagged as FontSubstitution from the Pdf source.
    WarningInfo warningInfo = WarningDispatcher.CreateWarningInfo(WarningType.FontSubstitution, WarningSource.Pdf, string.Format(StringTable2.Lookup(-2077088488), (object) fontName, (object) requested, (object) substitute));
    this.warningCallback.Warning(warningInfo);
  }

  public void NotifyLoadProgress(double progress)
  {
    if (this.loadingCallback == null)
      return;
    object[] objArray = new object[1]{ (object) progress };
    // Progress is the only constructor argument, so DocumentLoadingArgs needs a non-public
    // instance constructor that takes one double, or CreateInstance throws.
    DocumentLoadingArgs args = (DocumentLoadingArgs) Activator.CreateInstance(typeof (DocumentLoadingArgs), BindingFlags.Instance | BindingFlags.NonPublic, Type.DefaultBinder, objArray, CultureInfo.InvariantCulture);
    this.loadingCallback.Notify(args);
  }

  private static WarningInfo CreateWarningInfo(WarningType type, WarningSource source, string description)
  {
    object[] objArray = new object[3]{ (object) type, (object) source, (object) description };
    return (WarningInfo) Activator.CreateInstance(typeof (WarningInfo), BindingFlags.Instance | BindingFlags.NonPublic, Type.DefaultBinder, objArray, CultureInfo.InvariantCulture);
  }
}
