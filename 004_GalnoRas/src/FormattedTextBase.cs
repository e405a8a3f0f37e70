/*
 * Keeps one XML string and offers helpers that pull a regex group out of text or put formatted
 * arguments in front of the held string.
 */
using System.Text.RegularExpressions;

internal class FormattedTextBase
{
  private string content;

  internal FormattedTextBase(string xmlContent)
  {
    this.SetValue(xmlContent);
  }

  protected string GetValue()
  {
    return this.content;
  }

  protected void SetValue(string newXml)
  {
    this.content = newXml;
  }

  /// <summary>
  /// Returns the DATA named group of the first match. A failed match, or a pattern with no DATA
  /// group, yields an empty string.
  /// </summary>
  protected string ExtractData(string searchString, string patern)
  {
    string str = string.Empty;
    Match match = new Regex(patern).Match(searchString);
    if (match.Success)
      str = match.Groups["DATA"].Value;
    return str;
  }

  protected string FormatWithArguments(string wrapper, object[] values)
  {
    string str = string.Empty;
    // Yields empty unless the first argument has non-empty text. For example, wrapper "<b>{0}</b>"
    // with "x" and held "y" gives "<b>x</b>y".
    if (values.Length != 0 && values[0] != null && !string.IsNullOrEmpty(values[0].ToString()))
      str = string.Format(wrapper, values) + this.GetValue();
    return str;
  }
}
