/*
 * Turns one ePlot section into a page of drawables. LoadDrawables reads entities with a drawing
 * role first, then raster overlays, which BuildRasterStream turns into an in-memory image record;
 * ReadDrawables makes one reader per entity and appends it to pagesSectionsContainer. The
 * real-world properties and Layers all work from that list, calling LoadDrawables whenever it is
 * empty, and the units and real-world objects use only readers whose title equals the first
 * drawing role. The first such reader also sets the plot scale and page rotation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.Primitives;

namespace ZenviNor.FileFormats.Dwf.EPlotInterface
{
    /// <summary>
    /// Represents DwfPageEPlot
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "<Pending>")]
    [ComVisible(false)]
    public class DwfPageEPlot : DwfPage
    {
        /// <summary>
        /// The list of objects.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1002:DoNotExposeGenericLists", Justification = "Undone in ZenviNor library scope")]
        [SuppressMessage("?", "CA1051", Justification = "Undone in ZenviNor library scope")]
        internal readonly List<TextRecord7> mObjectsList = new List<TextRecord7>();
        /// <summary>
        /// Set after the first reader titled with the first drawing role, so only that reader
        /// supplies scale and rotation.
        /// </summary>
        private bool defaultLayoutFound;
        /// <summary>
        /// Built once by the Layers getter; null means it has not been built yet.
        /// </summary>
        private List<Whip.Objects.DwfWhipLayer> layers;
        /// <summary>
        /// One reader per entity read, in load order: drawing-role entities first, then raster
        /// overlays. An empty list is taken to mean that LoadDrawables has not run.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1002:DoNotExposeGenericLists", Justification = "Undone in ZenviNor library scope")]
        private List<DwfDocumentReader> pagesSectionsContainer = new List<DwfDocumentReader>();
        /// <summary>
        /// NaN marks the rotation as not yet computed; the getter replaces it on first use.
        /// </summary>
        private double realWorldXYCoordinatesRotation = Double.NaN;
        private IEntityDocument sectionEPlot;

        /// <summary>
        /// Initializes a new instance of the <see cref="DwfPageEPlot" /> class.
        /// </summary>
        /// <param name="objSectionPage">The sectionData object.</param>
        /// <param name="loadOptions">The load options.</param>
        protected DwfPageEPlot(object objSectionPage, LoadOptions loadOptions)
            : base(loadOptions)
        {
            // Any object that is not an IEntityDocument, null included, is rejected.
            var sectionPage = objSectionPage as IEntityDocument;
            if (sectionPage == null)
            {
                throw new ArgumentNullException("sectionData");
            }

            // The section must be stored first, because the page size, name, id and paper info are
            // all read back from it.
            this.SetSection(sectionPage);
            this.SetPageSize(this.GetSection().GetFooter().GetBounds());
            this.Name = this.GetSection().GetName();
            this.ObjectId = this.GetSection().GetTitle();
            this.SetPaperInfo(sectionPage.GetFooter());
        }

        internal static DwfPageEPlot Create(IEntityDocument sectionPage, LoadOptions loadOptions)
        {
            return new DwfPageEPlot(sectionPage, loadOptions);
        }

        /// <summary>Gets the real world units.</summary>
        public string RealWorldUnits
        {
            get
            {
                // Loads on demand; if loading yields no readers the list stays empty and every
                // call loads again.
                if (this.pagesSectionsContainer.Count == 0)
                {
                    this.LoadDrawables();
                }

                foreach (DwfDocumentReader planarPageSection in this.pagesSectionsContainer)
                {
                    // The first reader whose title matches gives the units; with no match the
                    // result is an empty string.
                    if (planarPageSection.GetTitle() == GetDrawingRoles()[0])
                    {
                        return planarPageSection.LoadDocument().GetRealWorldUnits();
                    }
                }

                return String.Empty;
            }
        }

        /// <summary>Gets the real world maximum point.</summary>
        public Cad3DPoint RealWorldMaxPoint
        {
            get
            {
                // Bounds are built from the real-world drawables, collected afresh on each call;
                // null when there are none.
                var objectsInRealWorldCoordinates = this.DrawObjectsInRealWorldCoordinates;
                if (objectsInRealWorldCoordinates == null)
                {
                    return null;
                }

                DwfPageBounds boundingBox = new DwfPageBounds(this, true, objectsInRealWorldCoordinates);
                Point3D maxPoint;

                // The paper maximum takes priority, and the maximum computed over the drawables is
                // used only when the bounds have no paper maximum.
                if (boundingBox.GetPaperMax() == null)
                {
                    maxPoint = boundingBox.GetMaxPoint();
                }
                else
                {
                    maxPoint = boundingBox.GetPaperMax();
                }

                return new Cad3DPoint(maxPoint.X, maxPoint.Y, maxPoint.Z);
            }
        }

        /// <summary>Gets the draw objects in real world coordinates.</summary>
        public DwfWhipDrawable[] DrawObjectsInRealWorldCoordinates
        {
            get
            {
                if (this.pagesSectionsContainer.Count == 0)
                {
                    this.LoadDrawables();
                }

                // Joins the view drawables of every matching reader; an empty result comes back as
                // null rather than an empty array, which the min and max getters test for.
                List<DwfWhipDrawable> retObjects = new List<DwfWhipDrawable>();
                foreach (DwfDocumentReader planarPageSection in this.pagesSectionsContainer)
                {
                    if (planarPageSection.GetTitle() == GetDrawingRoles()[0])
                    {
                        retObjects.AddRange(planarPageSection.GetDrawablesForView());
                    }
                }

                if (retObjects.Count > 0)
                {
                    return retObjects.ToArray();
                }

                return null;
            }
        }

        /// <summary>Gets the real world minimum point.</summary>
        public Cad3DPoint RealWorldMinPoint
        {
            get
            {
                var objectsInRealWorldCoordinates = this.DrawObjectsInRealWorldCoordinates;
                if (objectsInRealWorldCoordinates == null)
                {
                    return null;
                }

                DwfPageBounds boundingBox = new DwfPageBounds(this, true, objectsInRealWorldCoordinates);
                Point3D minPoint;

                // Same rule as the maximum: the paper minimum wins when the bounds provide one.
                if (boundingBox.GetPaperMin() == null)
                {
                    minPoint = boundingBox.GetMinPoint();
                }
                else
                {
                    minPoint = boundingBox.GetPaperMin();
                }

                return new Cad3DPoint(minPoint.X, minPoint.Y, minPoint.Z);
            }
        }

        /// <summary>Gets the real world coordinates rotation.</summary>
        public double RealWorldCoordinatesRotation
        {
            get
            {
                // Computed once: the field is set to 0 before loading, so a page without readers
                // caches 0 and later calls skip loading.
                if (Double.IsNaN(this.realWorldXYCoordinatesRotation))
                {
                    this.realWorldXYCoordinatesRotation = 0;

                    if (this.pagesSectionsContainer.Count == 0)
                    {
                        this.LoadDrawables();
                    }

                    if (this.pagesSectionsContainer.Count > 0)
                    {
                        // Rotation comes from the first section read, which is a planar section
                        // since raster overlays are added after the planar sections.
                        this.realWorldXYCoordinatesRotation = this.pagesSectionsContainer[0].ComputeRotation();
                    }
                }

                return this.realWorldXYCoordinatesRotation;
            }
        }

        /// <summary>
        /// A new array on each call; index 0 is the role the real-world members and ReadDrawables
        /// match against, while LoadDrawables accepts either role.
        /// </summary>
        internal static IList<string> GetDrawingRoles()
        {
            return new[] { "eRasterPyramid", "eplotVector" };
        }

        /// <summary>
        /// Gets the graphics extension role.
        /// </summary>
        /// <value>
        /// The graphics extension role.
        /// </value>
        protected string GraphicsExtensionRole
        {
            get
            {
                return "eplotVectExt";
            }
        }

        internal IEntityDocument GetSection()
        {
            return this.sectionEPlot;
        }

        private void SetSection(IEntityDocument value)
        {
            this.sectionEPlot = value;
        }

        /// <summary>
        /// Gets the raster overlay role.
        /// </summary>
        /// <value>
        /// The raster overlay role.
        /// </value>
        protected string RasterOverlayRole
        {
            get
            {
                return "eRasterOverlay";
            }
        }

        internal override List<DwfWhipDrawable> LoadDrawables()
        {
            var drawables = new List<DwfWhipDrawable>();
            // Drawing-role entities are read before overlays so their readers come first in the
            // list, and the rotation getter reads index 0.
            foreach (IFontFaceList section in this.GetSection().GetSections())
            {
                // Process only planar sections.
                foreach (IDocumentContainer entity in section)
                {
                    // Process a page section.
                    if (GetDrawingRoles().Contains(entity.GetRole()) && entity.GetStream() != null)
                    {
                        drawables.AddRange(this.ReadDrawables(entity, entity.GetStream()));
                    }
                }
            }

            // Draw raster layer if present.
            foreach (IFontFaceList section in this.GetSection().GetSections())
            {
                foreach (IDocumentContainer entity in section)
                {
                    // No stream check is needed here, since BuildRasterStream returns null for
                    // entities that are not images or have no stream.
                    if (entity.GetRole() == this.RasterOverlayRole)
                    {
                        Stream stream = this.BuildRasterStream(entity);
                        if (stream != null)
                        {
                            // The converted stream is created for this read only and is disposed
                            // once its drawables are read.
                            using (stream)
                            {
                                drawables.AddRange(this.ReadDrawables(entity, stream));
                            }
                        }
                    }
                }
            }

            return drawables;
        }

        internal List<DwfWhipDrawable> ReadDrawables(IDocumentContainer entity, Stream stream)
        {
            // IsEmbedded chooses the list returned: view drawables for embedded pages, plain
            // drawables otherwise.
            DwfDocumentReader planarSectionEntity = new DwfDocumentReader(entity, stream, this.IsEmbedded);

            // Only the first reader titled with the first drawing role sets plot scale and page
            // rotation; later ones are still read and stored.
            if (GetDrawingRoles()[0] == planarSectionEntity.GetTitle())
            {
                if (!this.defaultLayoutFound)
                {
                    this.SetObjectPlotStyle(planarSectionEntity.GetScale());
                    this.PageRotation = planarSectionEntity.GetRotation();
                    this.defaultLayoutFound = true;
                }
            }

            // Every reader is kept, overlays included, for the real-world properties and Layers.
            this.pagesSectionsContainer.Add(planarSectionEntity);
            if (this.IsEmbedded)
            {
                return planarSectionEntity.GetDrawablesForView();
            }

            return planarSectionEntity.GetDrawables();
        }

        /// <summary>
        /// Gets the layers.
        /// </summary>
        /// <value>
        /// The layers.
        /// </value>
        protected internal override List<DwfWhipLayer> Layers
        {
            get
            {
                // Built on first access from every stored reader, overlay readers included;
                // assigning null through the setter makes the next get rebuild it.
                if (this.layers == null)
                {
                    this.layers = new List<DwfWhipLayer>();
                    if (this.pagesSectionsContainer.Count == 0)
                    {
                        this.LoadDrawables();
                    }

                    if (this.pagesSectionsContainer.Count > 0)
                    {
                        foreach (DwfDocumentReader planarPageSection in this.pagesSectionsContainer)
                        {
                            this.layers.AddRange(planarPageSection.GetLayers());
                        }
                    }
                }

                return this.layers;
            }

            protected set
            {
                this.layers = value;
            }
        }

        /// <summary>
        /// Converts an overlay image to PNG with white made transparent and wraps it in an ASCII
        /// image record with a binary header, so the same reader used for drawing sections can
        /// parse it. Returns null when the entity is not a RectangleElement3 or has no stream. For
        /// 32-bit and 24-bit images the entity's stream is replaced by the PNG; other formats keep
        /// their stream, which is copied as it is.
        /// </summary>
        internal Stream BuildRasterStream(IDocumentContainer entity)
        {
            RectangleElement3 graphicsEntity = entity as RectangleElement3;
            if (graphicsEntity == null)
            {
                return null;
            }

            if (graphicsEntity.GetStream() == null)
            {
                return null;
            }

            // Header values written after the stream marker; the id, origin and offset stay zero
            // and the image hint is a fixed value.
            int ObjectUID = 0;
            ushort ImageHint = 12; // 0x0C
            ushort Width;
            ushort Height;
            int OriginX = 0;
            int OriginY = 0;
            int LineSpan = 0;
            int Scale = 0;
            int Offset = 0;
            int length;

            using (RasterImage3 rasterImage = new RasterImage3(graphicsEntity.GetStream()))
            {
                // 32-bit images already have alpha, so pixels are edited in place in the locked
                // buffer.
                if (rasterImage.GetHandle() == PixelFormat3.Format32bppArgb || rasterImage.GetHandle() == PixelFormat3.Format32bppPArgb)
                {
                    graphicsEntity.SetStream(new MemoryStream());
                    IntRectangle areaToLock = new IntRectangle(0, 0, rasterImage.GetWidth(), rasterImage.GetHeight());
                    IndexRecord2 rasterImageLock = rasterImage.LockBits(
                        areaToLock,
                        LockMode.ReadWrite,
                        rasterImage.GetHandle());

                    IntPtr pBits = rasterImageLock.Handle();
                    // Uses the absolute stride times the height because the stride can be
                    // negative; for example a stride of 400 and a height of 50 give a 20000-byte
                    // buffer.
                    int nBufferSize = Math.Abs(rasterImageLock.ThirdIndex()) * rasterImage.GetHeight();
                    byte[] pixelValues = new byte[nBufferSize];
                    Marshal.Copy(
                        pBits,
                        pixelValues,
                        0,
                        nBufferSize);

                    // Steps through the buffer four bytes at a time with i on the alpha byte; a
                    // pixel whose three colour bytes are all 255 gets alpha 0, so 255,255,255,200
                    // becomes 255,255,255,0.
                    for (int i = 3; i < pixelValues.Length; i = i + 4)
                    {
                        if (pixelValues[i - 3] == 255 && pixelValues[i - 2] == 255 &&
                            pixelValues[i - 1] == 255)
                        {
                            pixelValues[i] = 0;
                        }
                    }

                    // The edited bytes must be copied back before unlocking, or the PNG would be
                    // written from the unchanged pixels.
                    Marshal.Copy(
                        pixelValues,
                        0,
                        pBits,
                        nBufferSize);
                    rasterImage.UnlockBits(rasterImageLock);

                    rasterImage.Write6(graphicsEntity.GetStream(), ImageFormatId.GetPng());
                }
                else if (rasterImage.GetHandle() == PixelFormat3.Format24bppRgb)
                {
                    graphicsEntity.SetStream(new MemoryStream());
                    using (RasterImage3 overlayImage = new RasterImage3(
                               rasterImage.GetWidth(),
                               rasterImage.GetHeight(),
                               PixelFormat3.Format32bppArgb))
                    {
                        IndexRecord2 imageToDrawLock = rasterImage.LockBits(
                            new IntRectangle(0, 0, rasterImage.GetWidth(), rasterImage.GetHeight()),
                            LockMode.ReadWrite,
                            rasterImage.GetHandle());
                        IndexRecord2 overlayLock = overlayImage.LockBits(
                            new IntRectangle(0, 0, overlayImage.GetWidth(), overlayImage.GetHeight()),
                            LockMode.ReadWrite,
                            overlayImage.GetHandle());

                        IntPtr pToDrawBits = imageToDrawLock.Handle();
                        IntPtr pOverlayBits = overlayLock.Handle();
                        int nToDrawBufferSize = Math.Abs(imageToDrawLock.ThirdIndex()) * rasterImage.GetHeight();
                        int nOverlayBufferSize = Math.Abs(overlayLock.ThirdIndex()) * overlayImage.GetHeight();
                        byte[] toDrawPixelValues = new byte[nToDrawBufferSize];
                        byte[] overlayPixelValues = new byte[nOverlayBufferSize];
                        Marshal.Copy(
                            pToDrawBits,
                            toDrawPixelValues,
                            0,
                            nToDrawBufferSize);
                        Marshal.Copy(
                            pOverlayBits,
                            overlayPixelValues,
                            0,
                            nOverlayBufferSize);

                        for (int heightIndex = 0;
                             heightIndex < rasterImage.GetHeight();
                             heightIndex++)
                        {
                            // Row offsets use each buffer's own stride, because a 24-bit row may
                            // be padded beyond three bytes per pixel.
                            int toDrawHeightOffset = heightIndex * imageToDrawLock.ThirdIndex();
                            int overlayHeightOffset = heightIndex * overlayLock.ThirdIndex();
                            for (int widthIndex = 0;
                                 widthIndex < rasterImage.GetWidth();
                                 widthIndex++)
                            {
                                // Column x reads source bytes 3x to 3x+2 and writes target bytes
                                // 4x to 4x+2; for x = 2 that is source 6 to 8 into target 8 to 10,
                                // with alpha at 11.
                                overlayPixelValues[overlayHeightOffset + widthIndex * 4] =
                                    toDrawPixelValues[toDrawHeightOffset + widthIndex * 3];
                                overlayPixelValues[overlayHeightOffset + (widthIndex * 4 + 1)] =
                                    toDrawPixelValues[toDrawHeightOffset + (widthIndex * 3 + 1)];
                                overlayPixelValues[overlayHeightOffset + (widthIndex * 4 + 2)] =
                                    toDrawPixelValues[toDrawHeightOffset + (widthIndex * 3 + 2)];
                                // Pure white becomes fully transparent and every other colour
                                // fully opaque.
                                if (toDrawPixelValues[toDrawHeightOffset + widthIndex * 3] == 255 &&
                                    toDrawPixelValues[toDrawHeightOffset + (widthIndex * 3 + 1)] == 255 &&
                                    toDrawPixelValues[toDrawHeightOffset + (widthIndex * 3 + 2)] == 255)
                                {
                                    overlayPixelValues[overlayHeightOffset + (widthIndex * 4 + 3)] = 0;
                                }
                                else
                                {
                                    overlayPixelValues[overlayHeightOffset + (widthIndex * 4 + 3)] = 255;
                                }
                            }
                        }

                        // The source bytes go back unchanged; only the overlay image is written as
                        // PNG.
                        Marshal.Copy(
                            toDrawPixelValues,
                            0,
                            pToDrawBits,
                            nToDrawBufferSize);
                        Marshal.Copy(
                            overlayPixelValues,
                            0,
                            pOverlayBits,
                            nOverlayBufferSize);
                        rasterImage.UnlockBits(imageToDrawLock);
                        overlayImage.UnlockBits(overlayLock);

                        overlayImage.Write6(graphicsEntity.GetStream(), ImageFormatId.GetPng());
                    }
                }

                // Use stream positions properly.
                graphicsEntity.GetStream().Seek(0, SeekOrigin.Begin);

                // Dimensions are cast to ushort, so a side longer than 65535 pixels wraps.
                Width = (ushort) rasterImage.GetWidth();
                Height = (ushort) rasterImage.GetHeight();

                length = (int) graphicsEntity.GetStream().Length;

                // LineSpan and Scale take the width and height of the source image.
                LineSpan = rasterImage.GetWidth();
                Scale = rasterImage.GetHeight();
            }

            // The record is built in a new memory stream that is returned rewound; the caller owns
            // and disposes it.
            var writer = new BinaryWriter(new MemoryStream());

            writer.Write(Encoding.ASCII.GetBytes(">Image\n"));
            // A hints line is written only when the entity has label text; that text is parsed as
            // a matrix, inverted, and its four columns formatted into the OBJUID attribute.
            if (!string.IsNullOrEmpty(graphicsEntity.GetLabel4()))
            {
                var crefString = new Matrix43(graphicsEntity.GetLabel4());
                var crefSplit = new Matrix43(crefString.Inverse().GetElements());

                writer.Write(
                    Encoding.ASCII.GetBytes(
                        string.Format(
                            ">Hints OBJUID=\"{0} {1} {2} {3}\">\n",
                            crefSplit.FormatColumn(0),
                            crefSplit.FormatColumn(1),
                            crefSplit.FormatColumn(2),
                            crefSplit.FormatColumn(3))));
            }

            writer.Write(Encoding.ASCII.GetBytes("<Stream>\ngR0lG"));
            // The header follows the marker in BinaryWriter's little-endian layout: one int, three
            // ushorts, then six ints ending with the image length, 34 bytes in all.
            writer.Write(ObjectUID);
            writer.Write(ImageHint);
            writer.Write(Width);
            writer.Write(Height);
            writer.Write(OriginX);
            writer.Write(OriginY);
            writer.Write(LineSpan);
            writer.Write(Scale);
            writer.Write(Offset);
            writer.Write(length);

            // Copies exactly length bytes of image data; the reader is not disposed, so the
            // entity's stream stays open.
            var br = new BinaryReader(graphicsEntity.GetStream());
            writer.Write(br.ReadBytes(length));
            writer.Write(Encoding.ASCII.GetBytes("\r\n</Stream>\n"));
            writer.Write(Encoding.ASCII.GetBytes("</Image>\n"));

            writer.BaseStream.Seek(0, SeekOrigin.Begin);
            return writer.BaseStream;
        }
    }
}
