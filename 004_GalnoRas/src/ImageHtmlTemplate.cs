/*
 * Supplies the HTML page template for image output: a page whose body holds a single img element,
 * with {title}, {styles} and {img-src} placeholders left in the text.
 */
using System.Drawing.Text;
using System.Resources;

internal abstract class ImageHtmlTemplate : HtmlPageRenderer4
{
    protected override string GetHtmlTemplate()
    {
        return "<!DOCTYPE html>\r\n" +
"<html lang=\"en\">\r\n" +
"<head>\r\n" +
"    <meta name=\"viewport\" content=\"width=device-width,initial-scale=1\">\r\n" +
"    <meta charset=\"utf-8\" />\r\n" +
"    <title>{title}</title>{styles}\r\n" +
"</head>\r\n" +
"<body>\r\n" +
"    <img id=\"main_image\" src=\"{img-src}\" alt=\"\"/>\r\n" +
"</body>\r\n" +
"</html>";
    }
}
