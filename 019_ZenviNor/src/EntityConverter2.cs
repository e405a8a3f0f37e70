/*
 * Maps a fill or style object to a render description by testing its runtime type in a fixed
 * order. The solid-colour cases (ColorWrapper, AnnotatedRectangle, PointPath3) return a
 * RenderContext3 with state 0 and an ARGB integer in its depth slot. MaterialStyle adds the
 * Textured state and a brush picked by ToPixelFormat. ClippedRegion is rasterized and wrapped in
 * an OwnerLinkPair. Any other type, and null, fails every test and reaches the
 * ArgumentOutOfRangeException.
 */
using System;

internal static class EntityConverter2 {
    public static ShallowCopyable ConvertEntity(ScalarBase entity) {
        // The first matching type test wins, so if one of these types derives from another,
        // reordering the tests changes the result.
        if (entity is ColorWrapper) {
            int argb = (entity as ColorWrapper).GetFillColor().ToArgb();
            RenderContext3 context = new RenderContext3();
            context.SetDepth(argb);
            context.SetState(0);
            return context;
        }
        if (entity is MaterialStyle) {
            MaterialStyle material = entity as MaterialStyle;
            // The brush comes from the material's texture kind, while the ARGB value comes from
            // its ambient colour rather than a fill colour.
            BrushInfo brush = ToPixelFormat((entity as MaterialStyle).GetTexture());
            int argb2 = material.GetAmbientColor().ToArgb();
            RenderContext3 context2 = new RenderContext3();
            context2.SetDepth(argb2);
            context2.SetState(ColorValue3.Textured);
            context2.SetTarget(brush);
            return context2;
        }
        if (entity is ClippedRegion) {
            ClippedRegion region = entity as ClippedRegion;
            StreamBundle bundle = RasterConverter.Convert(region.Source(), region.ClipRect());
            OwnerLinkPair pair = new OwnerLinkPair();
            pair.SetPayload(bundle);
            pair.SetStateKind(0);
            return pair;
        }
        if (entity is AnnotatedRectangle) {
            // Only the first colour returned by bdqs() is used; any further entries are ignored.
            int argb3 = (entity as AnnotatedRectangle).GetCachedState().bdqs()[0].ToArgb();
            RenderContext3 context3 = new RenderContext3();
            context3.SetDepth(argb3);
            context3.SetState(0);
            return context3;
        }
        if (entity is PointPath3) {
            int argb4 = (entity as PointPath3).GetMetadata().bdqs()[0].ToArgb();
            RenderContext3 context4 = new RenderContext3();
            context4.SetDepth(argb4);
            context4.SetState(0);
            return context4;
        }
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685737), ResourceStrings2.GetString(-923685732));
    }

    /// <summary>
    /// Kinds without a listed case, including 0, fall back to BrushInfo.b, and five kinds (1, 24,
    /// 26, 28, 33) share BrushInfo.c. Example: kind 3 gives f, and kind 25 falls through to b.
    /// </summary>
    public static BrushInfo ToPixelFormat(ImageKind3 kind) {
        BrushInfo result = BrushInfo.b;
        switch (kind) {
            case (ImageKind3)1:
            case (ImageKind3)24:
            case (ImageKind3)26:
            case (ImageKind3)28:
            case (ImageKind3)33:
                result = BrushInfo.c;
                break;
            case (ImageKind3)2:
                result = BrushInfo.e;
                break;
            case (ImageKind3)3:
                result = BrushInfo.f;
                break;
            case (ImageKind3)4:
                result = BrushInfo.ben;
                break;
            case (ImageKind3)5:
                result = BrushInfo.d;
                break;
        }
        return result;
    }
}
