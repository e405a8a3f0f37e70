// How Mode writes a value (from Mode's cases; PlainText is the default).
internal enum FormatKind
{
    PlainText,
    ImageScaling,
    HtmlEncode,
    Base64Encode,
}
