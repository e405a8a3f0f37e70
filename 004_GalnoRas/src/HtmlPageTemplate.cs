/// <summary>
/// Returns an HTML page with a viewport meta tag, UTF-8 charset and one image whose id is
/// main_image, with {title}, {styles} and {img-src} placeholders. Without the base license, a red
/// 10pt Arial div holding {trial-message} sits above the image.
/// </summary>
internal abstract class HtmlPageTemplate : HtmlPageWriter3 {
    protected override string GetPageTemplate() {
    if (!LicenseLoader2.HasBaseLicense())
        return "" + "<!DOCTYPE html>\r\n" + "<html lang=\"en\">\r\n" + "<head>\r\n" + "    <meta name=\"viewport\" content=\"width=device-width,initial-scale=1\">\r\n" + "    <meta charset=\"utf-8\" />\r\n" + "    <title>{title}</title>{styles}\r\n" + "</head>\r\n" + "<body>\r\n" + "    <div style='color:red;font-size:10pt;font-family:Arial'>{trial-message}</div>\r\n" + "    <img id=\"main_image\" src=\"{img-src}\" alt=\"\"/>\r\n" + "</body>\r\n" + "</html>";
    else
        return "" + "<!DOCTYPE html>\r\n" + "<html lang=\"en\">\r\n" + "<head>\r\n" + "    <meta name=\"viewport\" content=\"width=device-width,initial-scale=1\">\r\n" + "    <meta charset=\"utf-8\" />\r\n" + "    <title>{title}</title>{styles}\r\n" + "</head>\r\n" + "<body>\r\n" + "    <img id=\"main_image\" src=\"{img-src}\" alt=\"\"/>\r\n" + "</body>\r\n" + "</html>";
}
}
