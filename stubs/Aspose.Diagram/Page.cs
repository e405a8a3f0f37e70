// Stands in for the diagram library's pages: name and size as LibreOffice Draw reads them.
using System.Collections.Generic;

namespace Aspose.Diagram
{
    public class PageCollection
    {
        private readonly List<Page> pages;

        internal PageCollection(List<Page> pages)
        {
            this.pages = pages;
        }

        public int Count
        {
            get { return this.pages.Count; }
        }

        public Page this[int index]
        {
            get { return this.pages[index]; }
        }
    }

    public class Page
    {
        internal Page(string name, double widthInches, double heightInches)
        {
            this.Name = name;
            this.PageSheet = new PageSheet(new PageProps(new DoubleValue(widthInches), new DoubleValue(heightInches)));
        }

        public string Name { get; set; }

        public PageSheet PageSheet { get; private set; }
    }

    public class PageSheet
    {
        internal PageSheet(PageProps pageProps)
        {
            this.PageProps = pageProps;
        }

        public PageProps PageProps { get; private set; }
    }

    public class PageProps
    {
        internal PageProps(DoubleValue pageWidth, DoubleValue pageHeight)
        {
            this.PageWidth = pageWidth;
            this.PageHeight = pageHeight;
        }

        /// <summary>
        /// Page width in inches.
        /// </summary>
        public DoubleValue PageWidth { get; private set; }

        /// <summary>
        /// Page height in inches.
        /// </summary>
        public DoubleValue PageHeight { get; private set; }
    }

    public class DoubleValue
    {
        internal DoubleValue(double value)
        {
            this.Value = value;
        }

        public double Value { get; set; }
    }
}
