/*
 * Presents an IGES drawable source as an image. One bounds calculator, built at construction,
 * supplies Height, Width and Depth from its counts. GetStrings visits every drawable in every row
 * of the source's grid and adds its text after the base strings.
 */
namespace ZenviNor.FileFormats.Iges
{
    using ZenviNor.FileFormats.Iges.Drawables;
    using System.Collections.Generic;

    public class IgesImage : Image, IHasEntities<IgesDrawableBase>
    {
        internal IIgesDrawableSource2 document;
        internal IPointProvider3D bounds;

        internal IgesImage(IIgesDrawableSource2 document)
        {
            this.document = document;
            // Built once from this image; the dimension properties read from it on each call.
            this.bounds = new IgesBoundsCalculator(this);
        }

        internal IIgesDrawable[][] GetDrawableLayers()
        {
            return this.document.GetDrawableGrid();
        }

        internal IPointProvider3D GetBounds()
        {
            return this.bounds;
        }

        public override int Height => this.bounds.GetVertexCount();

        public override int Width => this.bounds.GetFacetCount();

        public override int Depth => this.bounds.GetEdgeCount();

        /// <summary>
        /// Gets a value indicating whether a current image data was cached.
        /// </summary>
        public override bool IsCached
        {
            get { return true; }
        }

        public override string[] GetStrings()
        {
            var result = new List<string>(base.GetStrings());
            TextCollector catcher = new TextCollector(result);
            foreach (var iIgesDrawable in this.GetDrawableLayers())
            {
                // Each drawable must implement IVisitable2, or the cast throws
                // InvalidCastException.
                foreach (var entity in iIgesDrawable)
                {
                    ((IVisitable2)entity).Handle(catcher);
                }
            }

            return result.ToArray();
        }
        protected override void ReleaseContents()
        {
            base.ReleaseContents();
            // GetDrawableLayers and GetStrings read document, so they need to run before release.
            this.document = null;
        }
    }
}
