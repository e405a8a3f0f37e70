/// <summary>
/// Declares a selector that passes its base a looked-up name, a flag, the Number kind and an array
/// of the String and Number kinds. The same file declares three namespace keys, each built on the
/// one before, and color blending helpers. CombineByRop picks a shared BlendOperation instance for
/// each raster kind, and CombineByMode picks a private method that combines channels with bitwise
/// operators. Both first replace a destination whose alpha is 0 with white at alpha 0. Every
/// combining path takes the bitwise OR of the two alphas.
/// </summary>
internal sealed class MathTextStyle : FilteredSelector {
    #region public properties

    internal MathTextStyle() : base(StringTable2.Lookup(-2076721148), true, ValueKind3.Number, ArrayHelper3.Create(new[] {ValueKind3.String, ValueKind3.Number})) {
    }
    #endregion
}

internal static class XmlNamespaces
{
    #region static

    /// <summary>
    /// Static field initializers run in declaration order, so the root key must come first;
    /// otherwise Append below would run on a null field.
    /// </summary>
    internal static readonly ResourceKey2 rootNamespace = new ResourceKey2(StringTable2.Lookup(-2077927508));
    
    /// <summary>
    /// Built on rootNamespace, and in turn the base of leafNamespace.
    /// </summary>
    internal static readonly ResourceKey2 childNamespace = rootNamespace.Append(StringTable2.Lookup(-2077927467));
    
    internal static readonly ResourceKey2 leafNamespace = childNamespace.Append(StringTable2.Lookup(-2076898735));
    #endregion
}

internal static partial class ColorBlender {
    #region internal methods

    /// <summary>
    /// Combines the source and destination colors with a binary raster operation.
    /// </summary>
    public static RgbaColor CombineByRop(RgbaColor source, RgbaColor destination, GeometryKind operation) {
        // A source with alpha 0 returns the destination exactly as given, before
        // PrepareDestination runs, so a transparent destination stays unchanged in this case.
        if (source.GetAlpha() == 0) {
            return destination;
        }
        destination = PrepareDestination(destination);
        // Kinds not listed return the prepared destination, so a destination with alpha 0 comes
        // back as white with alpha 0.
        return operation switch {
                   GeometryKind.Not => BlendOperation.notDestOp.Apply(source, destination),
                   GeometryKind.MaskPen => BlendOperation.sourceOp.Apply(source, destination),
                   GeometryKind.MergePen => BlendOperation.destinationOp.Apply(source, destination),
                   GeometryKind.XorPen => BlendOperation.xorOp.Apply(source, destination),
                   GeometryKind.MaskNotPen => BlendOperation.copyOp.Apply(source, destination),
                   GeometryKind.MaskPenNot => BlendOperation.sourceInvertOp.Apply(source, destination),
                   GeometryKind.NotCopyPen => BlendOperation.notSourceOp.Apply(source, destination),
                   GeometryKind.MergeNotPen => BlendOperation.clearOp.Apply(source, destination),
                   GeometryKind.MergePenNot => BlendOperation.fillOp.Apply(source, destination),
                   GeometryKind.NotMaskPen => BlendOperation.nandOp.Apply(source, destination),
                   GeometryKind.NotMergePen => BlendOperation.norOp.Apply(source, destination),
                   GeometryKind.NotXorPen => BlendOperation.noOp.Apply(source, destination),
                   _ => destination
               };
    }
    
    /// <summary>
    /// Combines the source and destination colors with a ternary raster operation.
    /// </summary>
    public static RgbaColor CombineByMode(RgbaColor source, RgbaColor destination, ColorCode mode) {
        // Unlike CombineByRop, there is no shortcut for a source with alpha 0. Each mode handles
        // none or transparent colors itself.
        destination = PrepareDestination(destination);
        return mode switch {
                   ColorCode.SourceInvert => SourceInvert(source, destination),
                   ColorCode.SourceErase => SourceErase(source, destination),
                   ColorCode.SourcePaint => SourcePaint(source, destination),
                   ColorCode.SourceAnd => SourceAnd(source, destination),
                   ColorCode.MergePaint => MergePaint(source, destination),
                   _ => destination
               };
    }
    
    #endregion
    #region private methods

    private static RgbaColor MergePaint(RgbaColor source, RgbaColor destination) {
        // A pure white source is given alpha 0 before combining, so it adds nothing to the result
        // alpha.
        if (source.GetRed() == 255 && source.GetGreen() == 255 && source.GetBlue() == 255) {
            source = new RgbaColor(source, 0);
        }
        // Each channel ORs the destination with the complemented source. In the low 8 bits, a
        // destination of 0x10 and a source of 0xF0 give 0x1F.
        return new RgbaColor(
            destination.GetAlpha() | source.GetAlpha(),
            destination.GetRed() | ~source.GetRed(),
            destination.GetGreen() | ~source.GetGreen(),
            destination.GetBlue() | ~source.GetBlue()
       );
    }
    
    private static RgbaColor SourceAnd(RgbaColor source, RgbaColor destination) {
        // The checks run in order: a none source, then a none destination, then a transparent
        // source (which yields the destination), then a transparent destination (which yields the
        // source). Otherwise the channels are ANDed, so 0xF0 and 0x3C give 0x30.
        return source.IsNone() ? source :
                             destination.IsNone() ? destination :
                             source.IsTransparent() ? destination :
                             destination.IsTransparent() ? source :
                             new RgbaColor(
                                 source.GetAlpha() | destination.GetAlpha(),
                                 source.GetRed() & destination.GetRed(),
                                 source.GetGreen() & destination.GetGreen(),
                                 source.GetBlue() & destination.GetBlue()
                            );
    }
    
    private static RgbaColor SourceErase(RgbaColor source, RgbaColor destination) {
        // Keeps the source bits not set in the destination. In the low 8 bits, 0xF0 with 0x3C
        // gives 0xC0.
        return new RgbaColor(source.GetAlpha() | destination.GetAlpha(), source.GetRed() & ~destination.GetRed(), source.GetGreen() & ~destination.GetGreen(), source.GetBlue() & ~destination.GetBlue());
    }
    
    private static RgbaColor SourcePaint(RgbaColor source, RgbaColor destination) {
        // Only a none source over a destination with alpha 0 returns the destination; everything
        // else ORs the channels, so 0xF0 with 0x3C gives 0xFC.
        return source.IsNone() && destination.GetAlpha() == 0 ? destination :
                                          new RgbaColor(
                                              source.GetAlpha() | destination.GetAlpha(),
                                              source.GetRed() | destination.GetRed(),
                                              source.GetGreen() | destination.GetGreen(),
                                              source.GetBlue() | destination.GetBlue()
                                         );
    }
    
    private static RgbaColor SourceInvert(RgbaColor source, RgbaColor destination) {
        if (source.IsNone()) {
            return destination;
        }
        if (destination.IsNone()) {
            return source;
        }
        // Through CombineByMode, a transparent destination arrives as white with alpha 0. It
        // becomes opaque white here, so the XOR inverts the source channels.
        if (destination.GetAlpha() == 0) {
            destination = new RgbaColor(destination, 255);
        }
        return new RgbaColor(
                   source.GetAlpha() | destination.GetAlpha(),
                   source.GetRed() ^ destination.GetRed(),
                   source.GetGreen() ^ destination.GetGreen(),
                   source.GetBlue() ^ destination.GetBlue()
              );
    }
    
    private static RgbaColor PrepareDestination(RgbaColor destination) {
        // A destination with alpha 0 becomes alpha 0 with red, green and blue at 255.
        return destination.GetAlpha() != 0 ? destination : new RgbaColor(0, 255, 255, 255);
    }
    #endregion
    #region internal methods

    public static RgbaColor InvertColor(RgbaColor color) {
        // Alpha is kept and only the three color channels are complemented.
        return new RgbaColor(color.GetAlpha(), ~color.GetRed(), ~color.GetGreen(), ~color.GetBlue());
    }
    #endregion

    private abstract partial class BlendOperation {
        #region standard logic operators

        /// <summary>
        /// One shared instance per operation. CombineByRop selects them by raster kind, and the
        /// field noOp holds the XNOR operation.
        /// </summary>
        public static readonly ColorBlender.BlendOperation notDestOp = new NotDestinationOp();

        public static readonly ColorBlender.BlendOperation norOp = new NorOp();

        public static readonly ColorBlender.BlendOperation copyOp = new CopyOp();

        public static readonly ColorBlender.BlendOperation notSourceOp = new NotSourceOp();

        public static readonly ColorBlender.BlendOperation sourceInvertOp = new SourceInvertOp();

        public static readonly ColorBlender.BlendOperation xorOp = new XorOp();

        public static readonly ColorBlender.BlendOperation nandOp = new NandOp();

        public static readonly ColorBlender.BlendOperation sourceOp = new SourceCopyOp();

        public static readonly ColorBlender.BlendOperation noOp = new XnorOp();

        public static readonly ColorBlender.BlendOperation clearOp = new ClearOp();

        public static readonly ColorBlender.BlendOperation fillOp = new FillOp();

        public static readonly ColorBlender.BlendOperation destinationOp = new DestinationOp();
        #endregion

        /// <summary>
        /// Combines one channel value of the source with the same channel of the destination.
        /// </summary>
        protected abstract int Combine(int source, int destination);
    }

    /// <summary>
    /// Inverts the destination value.
    /// </summary>
    private sealed class NotDestinationOp : ColorBlender.BlendOperation {
        public NotDestinationOp() {
        }
        
        protected override int Combine(int source, int destination) {
            // The source is ignored.
            return ~destination;
        }
    }
    
    private sealed partial class ClearOp : ColorBlender.BlendOperation {
        public ClearOp() {
        }
    }
    
    private sealed class XnorOp : ColorBlender.BlendOperation {
        public XnorOp() {
        }
        protected override int Combine(int source, int destination) {
            // Bits that are equal in both become 1. In the low 8 bits, 0xF0 with 0x3C gives 0x33.
            return ~(destination ^ source);
        }
    }
    
    private sealed partial class SourceCopyOp : ColorBlender.BlendOperation {
        public SourceCopyOp() {
        }
    }
    
    private sealed class NandOp : ColorBlender.BlendOperation {
        public NandOp() {
        }
        protected override int Combine(int source, int destination) {
            // In the low 8 bits, 0xF0 with 0x3C gives 0xCF.
            return ~(destination & source);
        }
    }
    
    private sealed partial class SourceInvertOp : ColorBlender.BlendOperation {
        public SourceInvertOp() {
        }
    }
    
    private sealed class NorOp : ColorBlender.BlendOperation {
        public NorOp() {
        }
        protected override int Combine(int source, int destination) {
            // In the low 8 bits, 0xF0 with 0x3C gives 0x03.
            return ~(destination | source);
        }
    }
    
    private sealed partial class CopyOp : ColorBlender.BlendOperation {
        public CopyOp() {
        }
    }
    
    private sealed class NotSourceOp : ColorBlender.BlendOperation {
        public NotSourceOp() {
        }
        protected override int Combine(int source, int destination) {
            // The destination is ignored.
            return ~source;
        }
    }
    
    private sealed partial class DestinationOp : ColorBlender.BlendOperation {
        public DestinationOp() {
        }
    }
    
    private sealed class XorOp : ColorBlender.BlendOperation {
        public XorOp() {
        }
        protected override int Combine(int source, int destination) {
            // In the low 8 bits, 0xF0 with 0x3C gives 0xCC.
            return destination ^ source;
        }
    }
    
    private sealed partial class FillOp : ColorBlender.BlendOperation {
        public FillOp() {
        }
    }
}
