/*
 * A numeric data point that turns its value into text through an optional format string and a
 * divisor scale. It caches both the text and whether the format denotes a date. Setting a format
 * normalizes it through crgb and resets the cached date decision.
 */
using System;
using System.Diagnostics;

#nullable disable
internal sealed class FormattedValue : DataPoint
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly double value;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string format;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string formatText;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private string cachedText = string.Empty;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private double scale;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private TriState isDate = TriState.Unknown;

  internal FormattedValue(int index, double value)
    : this(index, value, (string) null)
  {
  }

  internal FormattedValue(int index, double value, string format)
    : this(index, value, format, 1.0)
  {
  }

  internal FormattedValue(int index, double value, string format, double scale)
    : base(index, EntryKind2.Number)
  {
    this.value = value;
    this.SetFormatText(format);
    this.scale = scale;
  }

  internal void SetScale(double scale) => this.scale = scale;

  internal static string FormatValue(double value, double scale, string format)
  {
    // NaN returns a fixed string before any scaling or format check.
    if (double.IsNaN(value))
      return StringTable2.Lookup(-2076762826);
    // Example: a value of 2500 with a scale of 1000 formats as 2.5; a zero scale gives infinity or
    // NaN rather than an exception.
    double num = value / scale;
    if (DateFormatter2.crfz(format))
      return AxisLayoutHelper.cehm(num);
    // The date branch receives the unscaled value, so scale affects only numeric output.
    return !DateFormatter2.crgc(format) ? AxisLayoutHelper.cehm(num, format) : FormattedValue.FormatDate(value, format);
  }

  private static string FormatDate(double value, string format)
  {
    // A negative value has no date form and formats as the empty string.
    if (value < 0.0)
      return string.Empty;
    DateTime dateTime = DictionaryHelper.czut(value);
    if (DateFormatter2.crfz(format))
      format = NumberFormatter3.dxgo();
    return AxisLayoutHelper.cehm(dateTime, format);
  }

  internal override string Text()
  {
    // An empty result is not kept, so a value that formats to empty is formatted again on every
    // call.
    if (string.IsNullOrEmpty(this.cachedText))
      this.cachedText = FormattedValue.FormatValue(this.value, this.scale, this.format);
    return this.cachedText;
  }

  internal override bool IsDate()
  {
    if (this.isDate == TriState.Unknown)
    {
      string culture = this.GetFormat();
      // When this point's own format is not valid, the format from bcni().bfmj() decides, provided
      // bcni() is set.
      if (!StringHelper.IsValid(culture) && this.bcni() != null)
        culture = this.bcni().bfmj();
      this.isDate = DateFormatter2.crgc(culture) ? TriState.True : TriState.False;
    }
    return this.isDate == TriState.True;
  }

  internal override double RawValue() => this.value;

  internal string GetFormat() => this.format;

  internal void SetFormat(string format)
  {
    this.format = DateFormatter2.crgb(format);
    this.isDate = TriState.Unknown;
  }

  internal string GetFormatText() => this.formatText;

  private void SetFormatText(string text)
  {
    this.formatText = text;
    this.SetFormat(this.formatText);
  }

  internal double Scaled() => this.value / this.scale;
}
