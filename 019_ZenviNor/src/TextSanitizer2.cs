using System;
using System.Security;

internal static class TextSanitizer2
{
  /// <summary>
  /// The option is not used, and the escaping is done only by SecurityElement.Escape.
  /// </summary>
  public static string EscapeXml(string text, bool option)
  {
    return SecurityElement.Escape(text);
  }

  /// <summary>
  /// When the prefix is present, every colon-separated part after the first is joined with
  /// colons; for "a:b:c" that gives "b:c".
  /// </summary>
  public static string StripPrefix(string value)
  {
    if (!value.StartsWith(ResourceStrings2.GetString(-923408284)))
      return value;
    string[] parts = value.Split(new char[1]
    {
      ':'
    });
    return string.Join(":", parts, 1, parts.Length - 1);
  }

  /// <summary>
  /// Null and empty input are returned unchanged.
  /// </summary>
  private static string ReplaceXmlEntities(string text) => string.IsNullOrEmpty(text) ? text :
	text.Replace(ResourceStrings2.GetString(-923333390), ResourceStrings2.GetString(-923408265)).Replace(ResourceStrings2.GetString(-923330428), ResourceStrings2.GetString(-923408262)).Replace(ResourceStrings2.GetString(-923330420), ResourceStrings2.GetString(-923408305)).Replace(ResourceStrings2.GetString(-923309250), ResourceStrings2.GetString(-923408300))
	.Replace(ResourceStrings2.GetString(-923336289), ResourceStrings2.GetString(-923408345));
}
