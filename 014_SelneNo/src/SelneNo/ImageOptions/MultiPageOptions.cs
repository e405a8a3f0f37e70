using SelneNo.FileFormats.Pdf;

namespace SelneNo.ImageOptions
{
    using System;
    using Newtonsoft.Json;

    using SelneNo.Exif;

    [JsonObject(MemberSerialization.OptIn)]
    public partial class MultiPageOptions
    {
        /// <summary>
        /// Only fields marked JsonProperty are serialized, and Json.NET writes them directly on
        /// load, so the checks in the Pages and Mode setters do not run for deserialized values.
        /// </summary>
        [JsonProperty]
        private bool mergeLayers;

        [JsonProperty]
        private int[] pages;

        [JsonProperty]
        private string[] pageTitles;

        [JsonProperty]
        private TimeInterval timeInterval;

        [JsonProperty]
        private Rectangle exportArea = Rectangle.Empty;

        [JsonProperty]
        private VectorRasterizationOptions[] pageRasterizationOptions;

        [JsonProperty]
        private MultiPageMode mode = MultiPageMode.AllPages;

        [JsonProperty]
        private string[] outputLayersNames;

        /// <summary>
        /// Json.NET uses this constructor before filling the fields, so Mode starts as AllPages and
        /// is then overwritten by the stored value.
        /// </summary>
        [JsonConstructor]
        public MultiPageOptions()
        {
            this.Mode = MultiPageMode.AllPages;
        }

        /// <summary>
        /// Pages must be assigned before Mode, because the Mode setter rejects Pages or Range while
        /// pages is still null or empty.
        /// </summary>
        public MultiPageOptions(int[] pages)
        {
            this.Pages = pages;
            this.Mode = MultiPageMode.Pages;
        }

        public MultiPageOptions(int[] pages, Rectangle exportArea)
        {
            this.Pages = pages;
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Pages;
        }

        public MultiPageOptions(string[] pageTitles)
        {
            this.PageTitles = pageTitles;
            this.Mode = MultiPageMode.Titles;
        }

        public MultiPageOptions(string[] pageTitles, Rectangle exportArea)
        {
            this.PageTitles = pageTitles;
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Titles;
        }

        /// <summary>
        /// The Mode check below needs pages to be non-empty by this point, so InitPages must run
        /// first.
        /// </summary>
        public MultiPageOptions(IntRange[] ranges)
        {
            this.InitPages(ranges);
            this.Mode = MultiPageMode.Range;
        }

        public MultiPageOptions(IntRange[] ranges, Rectangle exportArea)
        {
            this.InitPages(ranges);
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Range;
        }

        /// <summary>
        /// A single range selects Mode Pages rather than Range; CheckModeFull validates both modes
        /// the same way.
        /// </summary>
        public MultiPageOptions(IntRange range)
        {
            this.InitPages(new[] {range});
            this.Mode = MultiPageMode.Pages;
        }

        public MultiPageOptions(IntRange range, Rectangle exportArea)
        {
            this.InitPages(new[] { range });
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Pages must be assigned before Mode, as in the constructors above.
        /// </summary>
        public MultiPageOptions(int page)
        {
            this.Pages = new[] { page };
            this.Mode = MultiPageMode.Pages;
        }

        public MultiPageOptions(int page, Rectangle exportArea)
        {
            this.Pages = new[] { page };
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Gets or sets array of page numbers to be exported.
        /// If null or length is 0, the whole document will be saved; otherwise only specified pages will be exported.
        /// </summary>
        /// <value>
        /// The array of page numbers to be exported.
        /// </value>
        public int[] Pages
        {
            get => this.pages;
            set
            {
                // Changing Pages does not re-check Mode, so clearing it after Mode is set to Pages
                // is not rejected.
                MultiPageOptions.PagesCheck(value);

                this.pages = value;
            }
        }

        /// <summary>
        /// Gets or sets array of page titles to be exported.
        /// If null or length is 0, the whole document will be saved; otherwise only specified pages will be exported.
        /// Currently it is supported for PDF documents only.
        /// </summary>
        /// <value>
        /// The array of page titles to be exported.
        /// </value>
        public string[] PageTitles
        {
            get => this.pageTitles;
            set => this.pageTitles = value;
        }

        /// <summary>
        /// Gets or sets the time interval between pages in msecs.
        /// It is used in GIF documents saving as TimeInterval property value. 
        /// </summary>
        /// <value>
        /// The time interval between pages in msecs.
        /// </value>
        public TimeInterval TimeInterval
        {
            get => this.timeInterval;
            set => this.timeInterval = value;
        }

        /// <summary>
        /// Gets or sets the array of <see cref="VectorRasterizationOptions"/> for every page.
        /// Currently it is used in PDF exporting only.
        /// </summary>
        /// <value>
        /// The array of Vector rasterization options for every page.
        /// </value>
        public VectorRasterizationOptions[] PageRasterizationOptions
        {
            get => this.pageRasterizationOptions;
            set => this.pageRasterizationOptions = value;
        }

        /// <summary>
        /// Image page rectangle area to be exported. If Rectangle.Empty, the whole page will be exported.
        /// Currently it is used in PDF exporting only, initiative part of the image could be exported for each page.
        /// </summary>
        /// <value>
        /// The export area of image.
        /// </value>
        public Rectangle ExportArea
        {
            get => this.exportArea;
            set => this.exportArea = value;
        }

        public MultiPageMode Mode
        {
            get => this.mode;
            set
            {
                // The derived availability check runs before the completeness check. When called
                // from a base constructor, an override runs before the derived constructor body.
                this.CheckModeAvailability(value);

                MultiPageOptions.CheckModeFull(value, this.pages, this.pageTitles);

                this.mode = value;
            }
        }

        /// <summary>
        /// Gets names of output layers in multipage image.
        /// </summary>
        public string[] OutputLayersNames
        {
            get => this.outputLayersNames;
            set => this.outputLayersNames = value;
        }
        
        /// <summary>
        /// If true merges all layers of the document into one layer (<see cref="RasterImage.Layers"/>[0]).
        /// </summary>
        public bool MergeLayers
        {
            get => mergeLayers;
            set => mergeLayers = value;
        }

        /// <summary>
        /// The default accepts every mode. A derived class can override this to reject modes it
        /// does not support.
        /// </summary>
        protected virtual void CheckModeAvailability(MultiPageMode mode)
        {
        }

        private static void CheckModeFull(MultiPageMode mode, int[] pages, string[] titles)
        {
            // AllPages and any other unlisted mode need no page data and always pass.
            switch (mode)
            {
                case MultiPageMode.Pages:
                case MultiPageMode.Range:
                    if (pages == null || pages.Length == 0)
                        throw new ArgumentException("\"Pages\" should not be null or empty when Mode is \"Pages\".");
                    break;
                case MultiPageMode.Titles:
                    if (titles == null || titles.Length == 0)
                        throw new ArgumentException("\"PageTitles\" should not be null or empty when Mode is \"Titles\".");
                    break;
            }
        }
        
        private static void PagesCheck(int[] pages)
        {
            // Null is allowed and means the whole document.
            if (pages == null)
                return;

            foreach (int page in pages)
            {
                // Only negative numbers are rejected; zero passes.
                if (page < 0)
                    throw new ArgumentException("Pages must be positive.", "pages");
            }
        }
    }
}
