/*
 * Wraps one eModel drawing node as a page and reads its drawables from the streams of the node's
 * section entities. The constructor takes the page size and name from the node; LoadDrawables then
 * makes several passes over the same sections, gathering resources, then links, then geometry.
 * Resources come from one whole-resource entity or, failing that, from two part entities merged
 * together, and they are given to each geometry reader as visitors, so they must be loaded before
 * the geometry pass. GetPageData runs LoadDrawables lazily and returns the mode taken from the
 * last geometry stream read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

namespace ZenviNor.FileFormats.Dwf.EModelInterface
{
    /// <summary>
    /// Represents DwfPageEModel
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "<Pending>")]
    [ComVisible(false)]
    public class DwfPageEModel : DwfPage
    {
        /// <summary>
        /// A null node is rejected before any page state is taken from it; the page size comes from
        /// the value of the node's bounds.
        /// </summary>
        internal DwfPageEModel(IDrawingNode2 sectionPage, LoadOptions loadOptions)
            : base(loadOptions)
        {
            if (sectionPage == null)
            {
                throw new ArgumentNullException("sectionData");
            }

            this.sectionEModel = sectionPage;

            this.SetPageSize(this.sectionEModel.GetBounds().GetValue());

            this.Name = this.sectionEModel.GetName();
        }
        
        /// <summary>
        /// Roles whose streams carry geometry; LoadDrawables matches only the first entry.
        /// </summary>
        internal static IList<string> GetContentRoles()
        {
            return new[] { "eModelStream" };
        }

        /// <summary>
        /// Only DwfLoadOptions carries the camera-clip switch, so any other options type yields
        /// false.
        /// </summary>
        internal bool ShouldApplyCameraClip()
        {
            var options = this.Options as DwfLoadOptions;
            if (options == null)
            {
                return false;
            }

            return options.ApplyCameraFieldsClip;
        }

        internal XmlElementNode[] GetResources()
        {
            return this.resources;
        }

        private void SetResources(XmlElementNode[] value)
        {
            this.resources = value;
        }

        internal IEnumerable<ChildElementNode> GetLinks()
        {
            return this.links;
        }

        private void SetLinks(IEnumerable<ChildElementNode> value)
        {
            this.links = value;
        }

        /// <summary>
        /// First access runs LoadDrawables, which sets the page data through SetPageData when a
        /// geometry stream exists; with no such stream the flag stays unset, so each call loads
        /// again and returns the unset field.
        /// </summary>
        internal PlaneRectangle GetPageData()
        {
            if (!this.isPageDataInitialized)
            {
                this.LoadDrawables();
            }

            return this.pageData;
        }

        /// <summary>
        /// Setting the flag with the value stops GetPageData from reloading, even when the reader
        /// had no mode and the value is null.
        /// </summary>
        private void SetPageData(PlaneRectangle value)
        {
            this.isPageDataInitialized = true;
            this.pageData = value;
        }

        /// <summary>
        /// Cached node and load results; resources and links stay null until an entity of the
        /// matching role with a stream is found.
        /// </summary>
        private IDrawingNode2 sectionEModel;
        private PlaneRectangle pageData;
        private bool isPageDataInitialized;
        private XmlElementNode[] resources;
        private IEnumerable<ChildElementNode> links;

        /// <summary>
        /// Role names are looked up in the resource string table on each call.
        /// </summary>
        private string GetResourcesRole()
        {
            return ResourceStrings2.GetString(-923390696);
        }

        private string GetFirstResourcesPartRole()
        {
            return ResourceStrings2.GetString(-923390224);
        }

        private string GetSecondResourcesPartRole()
        {
            return ResourceStrings2.GetString(-923390249);
        }

        private string GetLinksRole()
        {
            return ResourceStrings2.GetString(-923390292);
        }

        internal override List<DwfWhipDrawable> LoadDrawables()
        {
            var drawables = new List<DwfWhipDrawable>();
            // Whole-resource pass: each matching entity with a stream is parsed, and a later match
            // overwrites an earlier one, so the last wins.
            foreach (IFontFaceList section in this.sectionEModel.GetSections())
            {
                foreach (IDocumentContainer entity in section)
                {
                    if (entity.GetRole() == this.GetResourcesRole())
                    {
                        if (entity.GetStream() != null)
                        {
                            // Rewinds first, because the stream may already have been read, for
                            // example by an earlier call of this method.
                            entity.GetStream().Seek(0, SeekOrigin.Begin);
                            this.SetResources(XmlItemLoader.LoadItems(entity.GetStream()));
                        }
                    }
                }
            }

            // Fallback used only when no whole-resource entity was found: collect the two part
            // streams and merge them.
            if (this.GetResources() == null)
            {
                Stream firstPart = null;
                Stream secondPart = null;
                foreach (IFontFaceList section in this.sectionEModel.GetSections())
                {
                    foreach (IDocumentContainer entity in section)
                    {
                        if (entity.GetRole() == this.GetFirstResourcesPartRole() && entity.GetStream() != null)
                        {
                            entity.GetStream().Seek(0, SeekOrigin.Begin);
                            firstPart = entity.GetStream();
                        }

                        if (entity.GetRole() == this.GetSecondResourcesPartRole() && entity.GetStream() != null)
                        {
                            entity.GetStream().Seek(0, SeekOrigin.Begin);
                            secondPart = entity.GetStream();
                        }

                        // The part variables live outside both loops, so the two parts may come
                        // from different sections; once both are seen they are merged, the inner
                        // loop stops, and the check below ends the outer loop.
                        if (firstPart != null && secondPart != null)
                        {
                            this.SetResources(MergeStreams.MergeStreams2(firstPart, secondPart));
                            break;
                        }
                    }

                    if (this.GetResources() != null)
                    {
                        break;
                    }
                }
            }

            // Links pass; as with resources, the last matching entity with a stream wins.
            foreach (IFontFaceList section in this.sectionEModel.GetSections())
            {
                foreach (IDocumentContainer entity in section)
                {
                    if (entity.GetRole() == this.GetLinksRole() && entity.GetStream() != null)
                    {
                        entity.GetStream().Seek(0, SeekOrigin.Begin);
                        this.SetLinks(XmlElementReader.ReadXmlElements(entity.GetStream()));
                    }
                }
            }

            // check geometry if any
            foreach (IFontFaceList section in this.sectionEModel.GetSections())
            {
                foreach (IDocumentContainer entity in section)
                {
                    // Geometry pass: each content stream is read with the loaded resources as
                    // visitors, which are null when neither resource form was found.
                    if (entity.GetRole() == GetContentRoles()[0] && entity.GetStream() != null)
                    {
                        var reader = new DwfWhipReader(entity.GetStream());
                        reader.SetVisitors(this.GetResources());
                        IEnumerable<DwfWhipDrawable> readDrawables = reader.GetDrawables();
                        // The reader's mode supplies the transform, or a default Matrix4 is used
                        // when there is none; only bounded drawables receive it, the others are
                        // added unchanged.
                        Matrix4 transform = reader.GetMode() != null ? reader.GetMode().BuildTransform() : new Matrix4();
                        foreach (DwfWhipDrawable drawable in readDrawables)
                        {
                            var boundedDrawable = drawable as BoundedDrawable2;
                            if (boundedDrawable != null)
                            {
                                boundedDrawable.SetTransform(transform);
                            }

                            drawables.Add(drawable);
                        }

                        // Page data is replaced for each content entity, so with several content
                        // streams the mode of the last one is kept.
                        this.SetPageData(reader.GetMode());
                    }
                }
            }

            return drawables;
        }
    }
}
