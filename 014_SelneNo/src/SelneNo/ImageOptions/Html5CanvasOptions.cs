/*
 * Holds settings for HTML5 canvas output: a canvas tag id, whether a full HTML page is written,
 * and the text encoding. The defaults are a full page in UTF-8.
 */
namespace SelneNo.ImageOptions
{
    using System.Text;

    public class Html5CanvasOptions : ImageOptionsBase
    {
        public Html5CanvasOptions()
        {
            FullHtmlPage = true;
            Encoding = Encoding.UTF8;
        }

        /// <summary>
        /// The constructor sets no default, so this stays null until assigned.
        /// </summary>
        public string CanvasTagId
        {
            get;
            set;
        }

        public bool FullHtmlPage
        {
            get;
            set;
        }

        public Encoding Encoding
        {
            get;
            set;
        }
    }
}
