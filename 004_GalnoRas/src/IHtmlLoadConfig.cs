/*
 * Words document host adding get/set pairs for HTML load options and an image-support flag.
 */
using ZenbeMex.Loading;

internal interface IHtmlLoadConfig : IWordsDocumentHost
{
    HtmlLoadOptions GetLoadOptions();

    void SetLoadOptions(HtmlLoadOptions options);

    bool GetSupportsImages();

    void SetSupportsImages(bool value);
}
