/// <summary>
/// Writes an IMAGE entity. CollectReferences adds handle references for the image definition and
/// its reactor when their hex strings are present. HasExtraData writes the placement vectors,
/// sizes, display settings and clip boundary in a fixed order, and returns true on both of its
/// paths.
/// </summary>
internal class CadRasterImageWriter : EntityHandlerBase {
    protected readonly ZenviNor.FileFormats.Cad.CadObjects.CadRasterImage rasterImage;
    public CadRasterImageWriter(BitWriter5 buffer, ZenviNor.FileFormats.Cad.CadObjects.CadRasterImage image, DimensionData document) : base(buffer, image, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.IMAGE, document)
    {
        this.rasterImage = image;
    }

    public override void CollectReferences(ItemCollection12 collection)
    {
        base.CollectReferences(collection);
        if (!string.IsNullOrEmpty(this.rasterImage.ImageDefReference))
        {
            // References are stored as hex text, so "1A" becomes handle 26, and the handle's
            // significant-byte count becomes the entry index.
            long definitionHandle = System.Convert.ToInt64(this.rasterImage.ImageDefReference, 16);
            HandleEntry definitionEntry = new HandleEntry();
            definitionEntry.SetCode(5);
            definitionEntry.SetIndex(this.CountSignificantBytes(definitionHandle));
            definitionEntry.SetHandle(definitionHandle);
            HandleEntry definitionReference = definitionEntry;
            this.handleReferences.Add(definitionReference);
        }

        if (!string.IsNullOrEmpty(this.rasterImage.ImageDefReactorReference))
        {
            long reactorHandle = System.Convert.ToInt64(this.rasterImage.ImageDefReactorReference, 16);
            HandleEntry reactorEntry = new HandleEntry();
            reactorEntry.SetCode(3);
            reactorEntry.SetIndex(this.CountSignificantBytes(reactorHandle));
            reactorEntry.SetHandle(reactorHandle);
            HandleEntry reactorReference = reactorEntry;
            this.handleReferences.Add(reactorReference);
        }
    }

    public override void WriteString(string text)
    {
        this.WriteStringField(text);
    }

    protected override bool HasExtraData()
    {
        this.WriteInteger(0);
        this.WritePoint3D(this.rasterImage.InsertionPoint);
        this.WritePoint3D(this.rasterImage.UVector);
        this.WritePoint3D(this.rasterImage.VVector);
        this.WriteReal(this.rasterImage.ImageSizeU);
        this.WriteReal(this.rasterImage.ImageSizeV);
        this.WriteSmallInt(this.rasterImage.DisplayFlags);
        // Clipping state is reduced to one flag, and any nonzero value writes true.
        this.WriteFlag(this.rasterImage.ClippingState != 0);
        // The byte casts keep only the low 8 bits, so a value of 300 would be written as 44.
        this.WriteByte((byte) this.rasterImage.ImageBrightness);
        this.WriteByte((byte) this.rasterImage.ImageContrast);
        this.WriteByte((byte) this.rasterImage.fadeValue);
        // WriteExtraFlag writes nothing in this class; a subclass can emit a flag at this point.
        this.WriteExtraFlag(false);
        this.WriteSmallInt(this.rasterImage.ClippingBoundaryType);
        // Boundary type 1 writes two corners and needs at least one vertex; with a single vertex,
        // that corner is written twice.
        if (this.rasterImage.ClippingBoundaryType == 1)
        {
            ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint firstCorner = this.rasterImage.ClipBoundaryVertexList[0];
            this.WritePoint2DCoords(firstCorner);
            ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint secondCorner = this.rasterImage.ClipBoundaryVertexList.Count > 1 ? this.rasterImage.ClipBoundaryVertexList[1] : firstCorner;
            this.WritePoint2DCoords(secondCorner);
            return true;
        }

        // Any other boundary type writes the vertex count followed by each vertex, so 4 vertices
        // give one integer and four points.
        int vertexCount = this.rasterImage.ClipBoundaryVertexList.Count;
        this.WriteInteger(vertexCount);
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad2DPoint vertex in this.rasterImage.ClipBoundaryVertexList)
        {
            this.WritePoint2DCoords(vertex);
        }

        return true;
    }

    protected virtual void WriteExtraFlag(bool value)
    {
    }
}
