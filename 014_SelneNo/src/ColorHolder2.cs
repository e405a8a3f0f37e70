/*
 * Keeps a solid color fill and passes its color between a class definition and that definition's
 * descriptor structures. Apply must run before Initialize, because Apply stores the definition
 * that Initialize writes the fill's color into. BindSource instead lets PsdDescriptorConverter
 * build descriptors into a copy of the definition's structures and stores that copy back. Pixel
 * rendering does nothing.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class ColorHolder2 : PixelRenderer {
    private ClassDefinition definition;
    private SolidColorFill fill;

    public ColorHolder2() {
        fill = new SolidColorFill();
    }

    public Color GetColor() {
        return this.fill.Color;
    }

    internal void SetColor(Color value) {
        this.fill.Color = value;
    }

    public SolidColorFill GetColorStore() {
        return this.fill;
    }

    public override void RenderPixels(int[] argb32Pixels, Rectangle bounds, int rowdelta, BlendModeKind myPicker, PsdLayer controller) {
    }

    public override FillDescriptor GetState() {
        return this.fill;
    }

    /// <summary>
    /// Only rejects null or non-solid fills with ResourceException2; an accepted fill is not
    /// stored, so GetState keeps returning the existing one.
    /// </summary>
    public override void SetState(FillDescriptor pen) {
        if (pen == null)
            throw new ResourceException2(StringDecoder.DecodeString(312981530));
        if (!(pen is SolidColorFill))
            throw new ResourceException2(StringDecoder.DecodeString(312981530));
    }

    public override void Apply(KeyedStreamBlock brush) {
        definition = (ClassDefinition)brush;
        fill.LoadColorFrom(brush);
    }

    public override void BindSource(ClassDefinition basePath) {
        List<KeyedStreamBlock> newPath = new List<KeyedStreamBlock>(basePath.GetStructures());
        PsdDescriptorConverter.BuildDescriptors(fill, newPath);
        basePath.SetStructures(newPath.ToArray());
    }

    public override int GetPriority() {
        return 0;
    }

    public override void Initialize() {
        PsdDescriptorConverter.WriteColor(fill, definition);
    }
}
