// Stand-in for the DraneZo PDF library's page resources and image XObjects (read and replaced through PDFsharp).
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;

namespace DraneZo
{
    public class Resources
    {
        private readonly Page _page;

        internal Resources(Page page)
        {
            _page = page;
        }

        public XImageCollection Images
        {
            get { return new XImageCollection(_page); }
        }
    }

    /// <summary>
    /// The image XObjects of the page's resources that its content draws, in their order there, numbered from 1.
    /// </summary>
    public class XImageCollection
    {
        private readonly Page _page;
        private readonly List<XImage> _images = new List<XImage>();

        internal XImageCollection(Page page)
        {
            _page = page;
            PdfDictionary resources = page.PdfPage.Elements.GetDictionary("/Resources");
            PdfDictionary xobjects = resources == null ? null : resources.Elements.GetDictionary("/XObject");
            if (xobjects == null)
                return;
            HashSet<string> drawn = ResourceOptimizer.ContentNames(page.PdfPage);
            foreach (string key in xobjects.Elements.Keys.Where(drawn.Contains))
            {
                PdfDictionary image = xobjects.Elements.GetDictionary(key);
                if (image != null && image.Elements.GetName("/Subtype") == "/Image")
                    _images.Add(new XImage(key.TrimStart('/'), image));
            }
        }

        public int Count
        {
            get { return _images.Count; }
        }

        internal IEnumerable<XImage> All()
        {
            return _images;
        }

        public XImage this[int index]
        {
            get
            {
                if (index < 1 || index > _images.Count)
                    throw new IndexOutOfRangeException("Invalid index: index should be in the range [1..n] where n equals to the images count.");
                return _images[index - 1];
            }
        }

        /// <summary>
        /// Puts the picture in the stream (any format System.Drawing reads) in place of the image, wherever it is drawn.
        /// </summary>
        public void Replace(int index, Stream stream)
        {
            XImage image = this[index];
            _page.Owner.Touch();
            ImageCodec.Replace(_page.Owner.Pdf, image.Dictionary, PageDraw.ReadAll(stream));
        }
    }

    public class XImage
    {
        internal readonly PdfDictionary Dictionary;

        internal XImage(string name, PdfDictionary dictionary)
        {
            // PDFsharp names the pictures drawn here I<n>; they are reported in the library's Im<n> form.
            Name = Regex.Replace(name, @"^I(\d+)$", "Im$1");
            Dictionary = dictionary;
        }

        public string Name { get; private set; }

        public int Width
        {
            get { return Dictionary.Elements.GetInteger("/Width"); }
        }

        public int Height
        {
            get { return Dictionary.Elements.GetInteger("/Height"); }
        }

        public void Save(Stream stream, ImageFormat format)
        {
            using (System.Drawing.Bitmap bitmap = ImageCodec.Decode(Dictionary))
                bitmap.Save(stream, format);
        }
    }
}
