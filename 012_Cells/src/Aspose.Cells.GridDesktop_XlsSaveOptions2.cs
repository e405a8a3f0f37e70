/*
 * Holds save settings: the target format in the inherited barr field, which these members only
 * ever set to Xlt or Excel97To2003, plus an autoFit flag and an IFlagSource kept in the inherited
 * basb field.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

internal sealed class XlsSaveOptions2 : SaveOptions
{
  internal bool autoFit;

  public XlsSaveOptions2() => this.barr = DocumentFormat.Excel97To2003;

  public XlsSaveOptions2(DocumentFormat format)
  {
    // Any format other than Xlt falls back to Excel97To2003.
    if (format == DocumentFormat.Xlt)
      this.barr = DocumentFormat.Xlt;
    else
      this.barr = DocumentFormat.Excel97To2003;
  }

  /// <summary>
  /// Builds the copy through the parameterless constructor, so it gets format Excel97To2003 and
  /// autoFit false.
  /// </summary>
  internal override SaveOptions Clone() => (SaveOptions) new XlsSaveOptions2();

  public IFlagSource GetWorkbookOptions() => this.basb;

  public void SetWorkbookOptions(IFlagSource options) => this.basb = options;

  [Obsolete("Use XlsSaveOptions(SaveFormat.Xlt) when it is template, otherwise use XlsSaveOptions().")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  [InternalUse]
  public bool IsTemplate
  {
    // Setting false always yields Excel97To2003, whatever format barr held before.
    set => this.barr = value ? DocumentFormat.Xlt : DocumentFormat.Excel97To2003;
    get => this.barr == DocumentFormat.Xlt;
  }

  public bool GetAutoFit() => this.autoFit;

  public void SetAutoFit(bool value) => this.autoFit = value;

  [SpecialName]
  internal override int GetVersionCode() => 4095 /*0x0FFF*/;
}
