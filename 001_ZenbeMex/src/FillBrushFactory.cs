/*
 * Turns a gradient-like TreeNode into a fill result. CreateFill first follows an optional
 * reference attribute to another node, copies the referring node's attributes onto it, reads a lyy
 * settings object with ReadSettings and stores it on both nodes. BuildFill then reads those stored
 * settings back through akei() and collects the stop children. It returns a solid ShadingEffect, a
 * GradientFill sized to the given bounds, or a FramedShape over a fixed 75 by 75 box. Unexpected
 * children are reported to the PathDataTarget as warnings, not thrown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;

internal static class FillBrushFactory
{
    /// <summary>
    /// Used only by the framed branch of BuildFill, which ignores the caller's bounds.
    /// </summary>
    private static readonly RectangleF DefaultBounds = new RectangleF(0.0f, 0.0f, 75f, 75f);

    internal static AnchorResult CreateFill(PathDataTarget target, TreeNode node, RectangleF bounds)
    {
        TreeNode source = node;
        // If the referenced node is missing, the whole fill is null. Otherwise the referring
        // node's attributes overwrite same-named ones on the referenced node. That node also
        // receives source.agtx() through akdh and becomes the source for everything that follows.
        if (node.akdj(StringTable.cgza(1247103682)))
        {
            TreeNode referenced = target.alva(node.agtp(StringTable.cgza(1247103682), string.Empty));
            if (referenced == null)
            {
                return null;
            }
            foreach (string attributeName in node.akel())
            {
                referenced.akdg(attributeName, node.agtp(attributeName));
            }
            referenced.akdh(source.agtx());
            source = referenced;
        }
        // The settings must be attached before BuildFill runs, because BuildFill reads them from
        // the node with akei() rather than taking them as a parameter.
        node.akdg(ReadSettings(target, source));
        source.akdg(node.akei());
        return BuildFill(target, source, bounds);
    }

    private static lyy ReadSettings(PathDataTarget target, TreeNode node)
    {
        lyy settings = new lyy();
        settings.cskp(node.agtx() == StringTable.cgza(1247210820));
        settings.csks(xak.exyz(node, StringTable.cgza(1247210799), string.Empty) == StringTable.cgza(1247210960));
        settings.cskq(true);
        settings.cskr(true);
        settings.cskt(true);
        settings.cslc(true);
        settings.csld(true);
        settings.csle(true);
        // The two branches read different attribute sets: four coordinates seeded with 0, 0, 1 and
        // 0, or six coordinates where the first two are seeded with 0.5. Each ReadCoordinate call
        // takes its fallback from the current settings and threads a relative flag through isSet,
        // and the result is written back into settings.
        if (settings.cskq())
        {
            settings.cskp(0.0f);
            settings.csks(0.0f);
            settings.cskq(1f);
            settings.cskr(0.0f);
            bool isSet = settings.cskt();
            settings.cskp(ReadCoordinate(target, node, StringTable.cgza(1247210739), settings.cskw(), ref isSet, settings.cslc()));
            settings.cskq(isSet);
            isSet = settings.cskt();
            settings.csks(ReadCoordinate(target, node, StringTable.cgza(1247210730), settings.cskx(), ref isSet, settings.csld()));
            settings.cskr(isSet);
            isSet = settings.cskt();
            settings.cskq(ReadCoordinate(target, node, StringTable.cgza(1247031760), settings.csky(), ref isSet, settings.csle()));
            settings.cskt(isSet);
            isSet = settings.cskt();
            settings.cskr(ReadCoordinate(target, node, StringTable.cgza(1247210721), settings.cskz(), ref isSet, settings.cslf()));
            settings.cslc(isSet);
        }
        else
        {
            settings.cskp(0.5f);
            settings.csks(0.5f);
            bool isSet = settings.cskt();
            settings.cskp(ReadCoordinate(target, node, StringTable.cgza(1247210667), settings.cskw(), ref isSet, settings.cslc()));
            settings.cskq(isSet);
            isSet = settings.cskt();
            settings.csks(ReadCoordinate(target, node, StringTable.cgza(1247210658), settings.cskx(), ref isSet, settings.csld()));
            settings.cskr(isSet);
            isSet = settings.cslc();
            settings.cskq(ReadCoordinate(target, node, StringTable.cgza(1247210649), settings.cskw(), ref isSet, settings.cslc()));
            settings.cskt(isSet);
            isSet = settings.csld();
            settings.cskr(ReadCoordinate(target, node, StringTable.cgza(1247210640), settings.cskx(), ref isSet, settings.csld()));
            settings.cslc(isSet);
            isSet = settings.cskt();
            settings.cslc(ReadCoordinate(target, node, StringTable.cgza(1247037565), settings.cslb(), ref isSet, settings.cslg()));
            settings.csld(isSet);
            isSet = settings.cskt();
            settings.cskt(ReadCoordinate(target, node, StringTable.cgza(1247024161), settings.csla(), ref isSet, settings.cslh()));
            settings.csle(isSet);
        }
        // The wrap mode, a value read through xak.exyz with the current settings value as
        // fallback, and two raw attribute strings are read only after the coordinates.
        settings.cskp(ParseWrapMode(xak.exyz(node, StringTable.cgza(1247210771), string.Empty)));
        settings.cskp(xak.exyz(target, node, StringTable.cgza(1247210712), settings.cskv()));
        settings.csks(node.agtp(StringTable.cgza(1247103682), string.Empty));
        settings.cskp(node.agtp(StringTable.cgza(1247139446), string.Empty));
        return settings;
    }

    private static float ReadCoordinate(PathDataTarget target, TreeNode node, string attributeName, float defaultValue, ref bool isRelative, bool defaultIsRelative)
    {
        // An absent attribute returns the fallback and resets isRelative to the caller's default.
        // A present attribute is parsed first. If that parse reports a relative value, or the flag
        // was already true, the parsed number is used. Otherwise the attribute is read again
        // through xak.exza and the flag is cleared.
        if (!node.akdj(attributeName))
        {
            isRelative = defaultIsRelative;
            return defaultValue;
        }
        else
        {
            bool parsedRelative;
            float value = xak.exyz(node.agtp(attributeName), target, defaultValue, out parsedRelative);
            if (parsedRelative)
            {
                isRelative = true;
                return value;
            }
            if (isRelative)
            {
                return value;
            }
            isRelative = false;
            return xak.exza(target, node, attributeName, defaultValue);
        }
    }

    private static AnchorResult BuildFill(PathDataTarget target, TreeNode node, RectangleF bounds)
    {
        GradientStop2[] stops = ReadStops(target, node);
        // When the stops count as solid, the result is a single colour taken from the last stop.
        if (IsSolid(stops, node.akei()))
        {
            return new ShadingEffect(stops[stops.Length - 1].bobv());
        }
        lyy settings = node.akei();
        // Only the gradient branch uses the caller's bounds.
        if (!settings.cskq())
        {
            return CreateGradientFill(settings, bounds, stops);
        }
        return CreateFramedFill(DefaultBounds, stops, settings.csku());
    }

    private static FillResult CreateFramedFill(RectangleF bounds, GradientStop2[] stops, WrapMode wrapMode)
    {
        FramedShape shape = new FramedShape(bounds);
        shape.etyw(stops);
        shape.ecdp(wrapMode);
        return shape;
    }

    private static FillResult CreateGradientFill(lyy settings, RectangleF bounds, GradientStop2[] stops)
    {
        BytesUtil start = new BytesUtil(settings.cskw(), settings.cslc(), settings.cskx(), settings.csld());
        BytesUtil end = new BytesUtil(settings.csky(), settings.csle(), settings.cskz(), settings.cslf());
        KeyUtil startScale = new KeyUtil(settings.csla(), settings.cslh());
        KeyUtil endScale = new KeyUtil(settings.cslb(), settings.cslg());
        GradientFill fill = new GradientFill(start, startScale, end, endScale);
        fill.SetIsRelative(settings.cskr());
        fill.ecdp(settings.cskv());
        fill.etyw(stops);
        fill.ecdp(settings.csku());
        fill.SetBounds(bounds);
        return fill;
    }

    private static bool IsSolid(GradientStop2[] stops, lyy settings)
    {
        // An empty stop list is never solid, so it still builds a gradient or framed fill with
        // zero stops.
        if (stops.Length == 0)
        {
            return false;
        }
        ColorValue firstColor = stops[0].bobv();
        bool flag = true;
        foreach (GradientStop2 stop in stops)
        {
            flag &= firstColor == stop.bobv();
        }
        // Differing colours also count as solid when settings.cskq() holds and MathUtil.adye holds
        // for both pairs of coordinates. For example, stops red at 0 and red at 1 give a solid red
        // fill.
        if (settings.cskq() && MathUtil.adye(settings.cskw(), settings.csky()) && MathUtil.adye(settings.cskx(), settings.cskz()))
        {
            flag = true;
        }
        return flag;
    }

    private static GradientStop2[] ReadStops(PathDataTarget target, TreeNode node)
    {
        List<GradientStop2> items = new List<GradientStop2>();
        foreach (TreeNode child in node.akdl())
        {
            // Only children with the stop name are kept, in document order. Every other child
            // raises an UnexpectedContent warning and is skipped.
            if (child.agtx() == StringTable.cgza(1247210615))
            {
                items.Add(ReadStop(target, child));
            }
            else
            {
                target.alux(WarningType.UnexpectedContent, string.Format(StringTable.cgza(1247392199), child.agtx()));
            }
        }
        GradientStop2[] items2 = new GradientStop2[items.Count];
        items.CopyTo(items2, 0);
        NormalizeStops(items2);
        return items2;
    }

    private static GradientStop2 ReadStop(PathDataTarget target, TreeNode node)
    {
        float x = 0.0f;
        string position = node.agtp(StringTable.cgza(1247210604));
        // Without a position that StringHelper.dwlf accepts, the stop sits at 0. A missing colour
        // falls back to ColorValue.azgt.
        if (StringHelper.dwlf(position))
        {
            bool flag;
            x = xak.exyz(position, target, 0.0f, out flag);
        }
        ColorValue color = xak.exza(node, StringTable.cgza(1247210591));
        if (color == null)
        {
            color = ColorValue.azgt;
        }
        double alpha = node.akdr().byxx(StringTable.cgza(1247210574));
        // If MathUtil.adyr holds for the alpha, the colour is left unchanged. Otherwise the
        // colour's alpha becomes 255 times the value, truncated; for example, 0.5 gives 127.
        if (!MathUtil.adyr(alpha))
        {
            color = new ColorValue((int)(255.0 * alpha), color);
        }
        return new GradientStop2(color, x);
    }

    private static void NormalizeStops(GradientStop2[] stops)
    {
        if (stops.Length == 0)
        {
            return;
        }
        // Only the end stops are clamped and the order is not checked: stops at 0.2, 0.5 and 0.7
        // become 0, 0.5 and 1. With a single stop both checks hit index 0, so that stop always
        // ends at 1.
        if (stops[0].bobw() > 0.0f)
        {
            stops[0] = new GradientStop2(stops[0].bobv(), 0.0f);
        }
        if (stops[stops.Length - 1].bobw() < 1f)
        {
            stops[stops.Length - 1] = new GradientStop2(stops[stops.Length - 1].bobv(), 1f);
        }
    }

    private static WrapMode ParseWrapMode(string value)
    {
        // Two recognised strings map to TileFlipXY and Tile; anything else gives Clamp.
        if (value == StringTable.cgza(1247210639))
        {
            return WrapMode.TileFlipXY;
        }
        if (value == StringTable.cgza(1247210752))
        {
            return WrapMode.Tile;
        }
        return WrapMode.Clamp;
    }
}
