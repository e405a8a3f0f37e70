/*
 * A callback that takes one HTML resource being saved and returns a string.
 */
using GalnoRas.Editor.HtmlCss.Resources;

namespace GalnoRas.Editor.Options
{
    public interface IHtmlSavingCallback
    {
        string SaveOneResource(IHtmlResource resource);
    }
}
