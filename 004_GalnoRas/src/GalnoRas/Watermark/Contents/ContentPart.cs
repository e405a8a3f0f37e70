/*
 * Models one node in a tree of document parts, where each part knows its parent, its child list
 * and the search engine it was built with. Searches hand the part and its criteria to that engine,
 * and FindImages turns the found watermarks into a list of distinct images. GetContent climbs the
 * parent chain to the Content at the root, which supplies the settings, so a part with no Content
 * ancestor yields null settings. Adding a watermark reports to EvaluationLimits with that root
 * content only outside evaluation mode.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;

namespace GalnoRas.Watermark.Contents
{
	/// <summary>
	/// Content part having the ability to search, change itself & detect watermark.
	/// </summary>
    [ComVisible(false)]
    public abstract class ContentPart
    {
        #region FIELDS

        /// <summary>
        /// Assigned only through SetChildren and stays null until then.
        /// </summary>
        private IReadableList<ContentPart> FChildParts;

        /// <summary>
        /// Null for the root; Content passes null here from its constructor.
        /// </summary>
        private ContentPart FParentPart;

        private IWatermarkApplier FSearchEngine;

        private readonly int? FMaxWatermarkCount;
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Neither argument is checked here; a null parent makes this part a root for the
        /// GetContent walk.
        /// </summary>
        internal ContentPart(ContentPart parentPart, IWatermarkApplier searchEngine)
        {
            SetParent(parentPart);
            SetSearchEngine(searchEngine);
        }

        #endregion

        #region COMMON PROPERTIES
        /// <summary>
        /// Gets child parts of the current object.
        /// </summary>
        internal IReadableList<ContentPart> GetChildren()
        {
            return FChildParts;
        }

        internal void SetChildren(IReadableList<ContentPart> value)
        {
            FChildParts = value;
        }

        internal virtual bool IsWatermarkable()
        {
            return true;
        }

        /// <summary>
        /// Gets parent part of the current object.
        /// </summary>
        internal ContentPart GetParent()
        {
            return FParentPart;
        }

        internal void SetParent(ContentPart value)
        {
            FParentPart = value;
        }

        /// <summary>
        /// Gets the search engine.
        /// </summary>
        internal IWatermarkApplier GetSearchEngine()
        {
            return FSearchEngine;
        }

        private void SetSearchEngine(IWatermarkApplier value)
        {
            FSearchEngine = value;
        }

        internal virtual int? GetPageLimit()
        {
            return FMaxWatermarkCount;
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Finds images.
        /// </summary>
        /// <param name="searchCriteria">Search criteria.</param>
        /// <returns>Watermarkable image collection.</returns>
        public WatermarkableImageCollection FindImages(ImageSearchCriteria searchCriteria)
        {
            // With null criteria the search falls back to IsImageSearchCriteria, which is how
            // FindImages() without arguments searches for images.
            PossibleWatermarkCollection results;
            if (searchCriteria == null)
            {
                var isImageSearchCriteria = new IsImageSearchCriteria();
                results = Search(isImageSearchCriteria);
            }
            else
            {
                results = Search(searchCriteria);
            }
            var список = new WatermarkableImageCollection();
            using (var enumerator = results.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var possibleWatermark = enumerator.Current;
                    // An image is added only if the collection does not already contain it, so
                    // three watermarks found in one image give a single entry, kept in order of
                    // first appearance.
                    if (!список.Contains(possibleWatermark.GetWatermarkableImage()))
                        список.AddItem(possibleWatermark.GetWatermarkableImage());
                }
            }
            return список;
        }

        /// <summary>
        /// Finds images.
        /// </summary>
        /// <returns>Watermarkable image collection.</returns>
        public WatermarkableImageCollection FindImages()
        {
            return FindImages(null);
        }

        /// <summary>
        /// Searches in current part.
        /// </summary>
        /// <param name="searchCriteria">Search critetia.</param>
        /// <returns>Found objects.</returns>
        public PossibleWatermarkCollection Search(GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria searchCriteria)
        {
            return RunSearch(searchCriteria);
        }

        /// <summary>
        /// Searches in current part.
        /// </summary>
        /// <returns>Found objects.</returns>
        public PossibleWatermarkCollection Search()
        {
            // Without criteria every watermark is searched for, via AllWatermarksCriteria.
            return Search(new AllWatermarksCriteria());
        }
        #endregion

        #region CUSTOM METHODS
        internal virtual void ScanWatermark(Watermark watermark)
        {
            GetSearchEngine().AddWatermark(this, watermark, null);
        }

        /// <summary>
        /// Every public search, both Search overloads and FindImages, ends here, so overriding this
        /// changes all of them at once.
        /// </summary>
        internal virtual PossibleWatermarkCollection RunSearch(GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria searchCriteria)
        {
            return GetSearchEngine().SearchWatermarks(this, searchCriteria);
        }

        internal virtual void OnBeforeSearch()
        {
        }

        /// <summary>
        /// Outside evaluation mode the watermark is reported with the root Content, which is null
        /// if this part has no Content ancestor.
        /// </summary>
        internal virtual void AddWatermark(Watermark watermark)
        {
            if (!EvaluationLimits.IsEvaluationMode())
            {
                EvaluationLimits.AddWatermark(GetContent(), watermark);
            }
        }

        internal Content GetContent()
        {
            ContentPart part = this;
            return GetContent(part);
        }

        /// <summary>
        /// Returns null when no Content is found up the chain, for example for a part built with a
        /// null parent that is not itself a Content.
        /// </summary>
        internal WatermarkerSettings GetSettings()
        {
            return GetContent() == null ? null : GetContent().GetSettings2();
        }

        /// <summary>
        /// Recursion follows parents: starting from a part whose parent's parent is a Content, the
        /// third call finds and returns it; reaching a null parent returns null.
        /// </summary>
        private static Content GetContent(ContentPart part)
        {
            if (part == null) return null;
            var possibleContent = part as Content;
            if (possibleContent != null) return possibleContent;

            return GetContent(part.GetParent());
        }
        #endregion
    }
}
