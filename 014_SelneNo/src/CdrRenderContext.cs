/*
 * Holds the state used while rasterizing one page of a Corel Draw document: a RenderContext4 built
 * from the options, the page number, the document, the BufferPool2, the scale factors, the bounds,
 * the page size, the fill state and the power clip map. The two-argument constructor takes the
 * page number and pool from either a CdrImage or a CdrImagePage. The three-argument constructor
 * also records the loader page and, for a CdrImage, swaps in that page's memory manager when it
 * returns one. RenderPage fills the power clip map before handing this context to RenderTree, and
 * disposal disposes the RenderContext4.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.ImageOptions;

/// <summary>
/// Represents the Corel Draw rasterizer.
/// </summary>
internal sealed class CdrRenderContext : DisposableObject
    {
        /// <summary>
        /// Rasterization
        /// </summary>
        private readonly RenderContext4 rasterization;

        /// <summary>
        /// Page number
        /// </summary>
        private readonly int pageNumber;

        /// <summary>
        /// Scale horizontal koef
        /// </summary>
        private double xScale;

        /// <summary>
        /// Scale vertical koef
        /// </summary>
        private double yScale;

        /// <summary>
        /// Taken from the image in either constructor branch; RenderPage and FillPowerClips read it
        /// through GetDocument.
        /// </summary>
        private readonly SelneNo.FileFormats.Cdr.Objects.CdrDocument document;

        /// <summary>
        /// Nesting level
        /// </summary>
        private int nestingLevel;

        /// <summary>
        /// Maps a clip id to an object list and is set by FillPowerClips; it is either the
        /// document's own PowerClips dictionary or a new one built from it.
        /// </summary>
        private SortedDictionary<short, SelneNo.FileFormats.Cdr.Objects.CdrListObjects> powerClips;

        /// <summary>
        /// Page settings
        /// </summary>
        private readonly BufferPool2 pageSettings;

        /// <summary>
        /// Corel draw page
        /// </summary>
        private CdrImageLoader parentPage;

        /// <summary>
        /// The bounds, page size and fill state below are only stored and returned by this class;
        /// code outside it sets and reads them.
        /// </summary>
        private float left;

        private float top;

        private float right;

        private float bottom;

        private SizeF pageSize;

        private bool filled = false;

        private SelneNo.FileFormats.Cdr.Objects.CdrFill currentFill;

        private byte fillFlags;

        /// <summary>
        /// Initializes a new instance of the <see cref="CdrRenderContext"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="options">The rasterization options.</param>
        /// <param name="page">The Corel Draw page.</param>
        public CdrRenderContext(ICdrImage image, VectorRasterizationOptions options, CdrImageLoader page) : this(image, options)
            {
                this.SetParentPage(page);
                // Only a CdrImage gets the page's pool; for a CdrImagePage the pool from
                // imagePage.cwen() is kept.
                if (image is CdrImage)
                {
                        // A null page, or a page whose memory manager is null, leaves the pool
                        // chosen by the chained constructor in place.
                        this.pageSettings = page?.GetMemoryManager() ?? this.pageSettings;
                    }
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="CdrRenderContext"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="options">The rasterization options.</param>
        /// <exception cref="ArgumentException">Image type is not supported.</exception>
        public CdrRenderContext(ICdrImage image, VectorRasterizationOptions options)
            {
                // Created first and for every image type; ReleaseManagedResources disposes it.
                this.rasterization = new RenderContext4(options);
                CdrImage cdrImage = image as CdrImage;
                if (cdrImage != null)
                {
                        // A document with more than one page renders page 1 and a single-page
                        // document renders page 0; for example, PageCount 3 gives 1.
                        this.pageNumber = cdrImage.CdrDocument.PageCount > 1 ? 1 : 0;
                        // The parent page is assigned only after this constructor returns, so
                        // here this resolves to cwen(); the page constructor then applies the
                        // page's memory manager.
                        this.pageSettings = this.GetParentPage()?.GetMemoryManager() ?? cdrImage.cwen();
                    }
                else
                {
                        // Any image that is neither a CdrImage nor a CdrImagePage is rejected
                        // here.
                        if (!(image is CdrImagePage imagePage))
                        {
                                throw new System.ArgumentException(StringDecoder.DecodeString(312508572), StringDecoder.DecodeString(312508490));
                            }

                        this.pageSettings = imagePage.cwen();
                        // Versions above 300 shift the page index up by one; for example,
                        // PageNumber 2 gives 3 for version 400 but stays 2 for version 300.
                        if (image.CdrDocument.Version > 300)
                            {
                                this.pageNumber = imagePage.PageNumber + 1;
                            }
                        else
                            {
                                this.pageNumber = imagePage.PageNumber;
                            }
                    }

                this.document = image.CdrDocument;
            }

        /// <summary>
        /// Gets the rasterization.
        /// </summary>
        public RenderContext4 GetRasterization() { return this.rasterization; }

        /// <summary>
        /// Gets horizontal scale koef.
        /// </summary>
        public double GetXScale() { return this.xScale; }

        public void SetXScale(double value) { this.xScale = value; }

        /// <summary>
        /// Gets vertical scale koef.
        /// </summary>
        public double GetYScale() { return this.yScale; }

        public void SetYScale(double value) { this.yScale = value; }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public SelneNo.FileFormats.Cdr.Objects.CdrDocument GetDocument() { return this.document; }

        /// <summary>
        /// Gets the nesting level.
        /// </summary>
        public int GetNestingLevel() { return this.nestingLevel; }

        public void SetNestingLevel(int value) { this.nestingLevel = value; }

        public SortedDictionary<short, SelneNo.FileFormats.Cdr.Objects.CdrListObjects> GetPowerClips() { return this.powerClips; }

        public void SetPowerClips(SortedDictionary<short, SelneNo.FileFormats.Cdr.Objects.CdrListObjects> value) { this.powerClips = value; }

        /// <summary>
        /// Gets the page settings.
        /// </summary>
        public BufferPool2 GetPageSettings() { return this.pageSettings; }

        /// <summary>
        /// Gets the Corel draw page.
        /// </summary>
        public CdrImageLoader GetParentPage() { return this.parentPage; }

        public void SetParentPage(CdrImageLoader value) { this.parentPage = value; }

        internal float GetLeft() { return this.left; }

        internal void SetLeft(float value) { this.left = value; }

        internal float GetTop() { return this.top; }

        internal void SetTop(float value) { this.top = value; }

        internal float GetRight() { return this.right; }

        internal void SetRight(float value) { this.right = value; }

        internal float GetBottom() { return this.bottom; }

        internal void SetBottom(float value) { this.bottom = value; }

        internal SizeF GetPageSize() { return this.pageSize; }

        internal void SetPageSize(SizeF value) { this.pageSize = value; }

        internal bool IsFilled() { return this.filled; }

        internal void SetFilled(bool value) { this.filled = value; }

        internal SelneNo.FileFormats.Cdr.Objects.CdrFill GetCurrentFill() { return this.currentFill; }

        internal void SetCurrentFill(SelneNo.FileFormats.Cdr.Objects.CdrFill value) { this.currentFill = value; }

        internal byte GetFillFlags() { return this.fillFlags; }

        internal void SetFillFlags(byte value) { this.fillFlags = value; }

        internal void RenderPage()
            {
                // When no wrapper is created, nothing is rendered and the power clip map is left
                // as it was.
                var globalObjectsParser = CdrObjectWrapperFactory.CreateWrapper(this.GetDocument());
                if (globalObjectsParser != null)
                {
                        // Must come before RenderTree so that the clip map is in place while the
                        // tree is drawn.
                        this.FillPowerClips();

                        ToggleState3 chunkParserOptions = new ToggleState3();
                        // Carries the page number chosen in the constructor into the tree walk.
                        chunkParserOptions.SetValue(this.pageNumber);

                        globalObjectsParser.RenderTree(this, this.GetDocument(), chunkParserOptions);
                    }
            }

        /// <summary>
        /// Releases managed resources.
        /// </summary>
        protected override void ReleaseManagedResources()
            {
                if (this.rasterization != null)
                {
                        this.rasterization.Dispose();
                    }

                // The base cleanup runs after the rasterization context has been disposed.
                base.ReleaseManagedResources();
            }

        private void FillPowerClips()
            {
                // When ClipIds is empty or every id is already a key of PowerClips, the document's
                // own dictionary is used as it is, not copied.
                var clips = this.GetDocument().ClipIds;
                var needFill = false;
                for (int i = 0; i < clips.Count; i++)
                {
                        if (!this.GetDocument().PowerClips.ContainsKey(clips[i]))
                        {
                                needFill = true;
                                break;
                            }
                    }

                if (!needFill)
                    {
                        this.SetPowerClips(this.GetDocument().PowerClips);
                        return;
                    }

                // Otherwise a new map pairs each clip id, in ClipIds order, with the value at the
                // same position in PowerClips, whose entries are enumerated in ascending key
                // order.
                this.SetPowerClips(new SortedDictionary<short, SelneNo.FileFormats.Cdr.Objects.CdrListObjects>());

                SelneNo.FileFormats.Cdr.Objects.CdrListObjects list;
                var enu = GetDocument().PowerClips.GetEnumerator();
                list = null;
                foreach (var ptr in clips)
                {
                        // Once PowerClips runs out, later ids reuse the last list taken, or null
                        // if PowerClips is empty. Example: ClipIds [5, 2, 9] with PowerClips {1:
                        // A, 2: B} gives 5→A, 2→B and 9→B.
                        if (enu.MoveNext())
                        {
                                list = enu.Current.Value;
                            }

                        // A repeated clip id replaces its earlier entry, so the last occurrence
                        // wins.
                        if (this.GetPowerClips().ContainsKey(ptr))
                        {
                                this.GetPowerClips().Remove(ptr);
                            }

                        this.GetPowerClips().Add(ptr, list);
                    }
            }
    }
