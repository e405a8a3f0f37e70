/*
 * Presents an IFC entity collection and its header as an image. Width, Height and Depth come from
 * the current IfcBoundsCalculator. The constructor builds that calculator with a default
 * ObserverPoint, and SaveAsync replaces it with one using the options' observer point before the
 * base save runs. Entity enumeration, layer names and string collection all read the drawing,
 * which ReleaseContents clears.
 */
namespace ZenviNor.FileFormats.Ifc
{
    using ZenviNor.FileFormats.Ifc.Header;
    using ZenviNor.ImageOptions;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcImage : Image, IHasEntities<IIfcEntity>, IHasLayouts<IDrawingLayout<IIfcEntity>, IIfcEntity>, IDrawingLayout<IIfcEntity>
    {
        private readonly ZenviNor.FileFormats.Ifc.Header.IfcHeader header;
        internal IIfcEntityCollection drawing;
        internal readonly FeetSource entityFetcher = new FeetSource();
        private IfcBoundsCalculator context;

        internal IfcImage(ZenviNor.FileFormats.Ifc.Header.IfcHeader header, IIfcEntityCollection drawing)
        {
            this.header = header;
            this.drawing = drawing;
            // Takes the unit type from the drawing's registry, so drawing must be assigned first.
            this.unitType = this.drawing.GetRegistry().UnitTypeUnified;
            // Gives the image a default view so its dimensions can be read before any save.
            this.SetContext(new IfcBoundsCalculator(this, new ObserverPoint()));
        }

        public ZenviNor.FileFormats.Ifc.Header.IfcHeader Header => this.header;

        public void TryRemoveEntity(IIfcEntity entityToRemove)
        {
            // A null entity is ignored rather than passed to the collection.
            if (entityToRemove == null)
            {
                return;
            }
            this.drawing.RemoveEntity(entityToRemove);
        }

        internal IEnumerable<IDrawingNode> GetEntities()
        {
            return this.entityFetcher.EnumerateFeet(this.drawing);
        }

        public IList<string> Layers
        {
            get
            {
                return this.drawing.GetNames();
            }
        }

        /// <summary>
        /// Gets the value indicating whether a current image data was cached.
        /// </summary>
        public override bool IsCached
        {
            get { return true; }
        }


        protected override void SaveData(Stream stream)
        {
            var writer = new IfcExportWriter(stream, this);
            writer.WriteImage();
        }

        /// <summary>
        /// The bound is truncated to int, so a width of 12.9 reports as 12.
        /// </summary>
        public override int Width => (int)this.GetContext().GetWidth();

        public override int Height => (int)this.GetContext().GetHeight();

        public override int Depth => (int)this.GetContext().GetDepth();

        internal IfcBoundsCalculator GetContext()
        {
            return this.context;
        }

        void SetContext(IfcBoundsCalculator value)
        {
            this.context = value;
        }

        internal override async Task SaveAsync(Stream stream, ImageOptionsBase options, bool includeHidden)
        {
            // Missing rasterization options are filled with defaults on the caller's own options
            // object.
            if (options.VectorRasterizationOptions == null)
            {
                options.VectorRasterizationOptions = new CadRasterizationOptions();
            }

            // The cast throws InvalidCastException if the options hold another rasterization type.
            ObserverPoint observerPoint = ((CadRasterizationOptions)options.VectorRasterizationOptions).ObserverPoint;
            // Swapped before base.SaveAsync so the reported dimensions match this view; it is not
            // restored afterwards.
            this.SetContext(new IfcBoundsCalculator(this, observerPoint));

            await base.SaveAsync(stream, options, includeHidden);
        }

        public override string[] GetStrings()
        {
            var result = new List<string>(base.GetStrings());
            StringListHolder catcher = new StringListHolder(result);
            // Each node appends its text to the same list through the holder, after the base
            // strings.
            foreach (IDrawingNode drawable in GetEntities())
            {
                drawable.Accept(catcher);
            }
            return result.ToArray();
        }
        protected override void ReleaseContents()
        {
            base.ReleaseContents();
            // After this, members that read drawing, such as Layers and GetStrings, can no longer
            // run.
            this.drawing = null;
        }
    }
}
