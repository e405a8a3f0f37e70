/*
 * Turns a sequence of visit calls into drawing on a PsdImage2 session. Tolerance values notify the
 * entity list. Visitable nodes and shape groups push state onto the shared NodeSerializer3 stack
 * in Add4 or Add2 and restore it in Remove4 or Remove2, with the OnBeforeNode and OnAfterNode
 * hooks around them. HatchBuilder gathers shape groups and their paths and commits them when the
 * group is removed, and text shapes go to a ShapeRenderer6 built on the same serializer. Bitmap
 * textures are decoded and copied into a new layer with the stack's transforms applied, so the Add
 * and Remove calls must nest for the stack to unwind.
 */
using System;
using System.IO;
using System.Linq;

internal partial class ImageLoader : VisualNode, IHandlerRegistry
{
    private readonly IEntityList3 entityList;

    private readonly HatchBuilder hatchBuilder;

    private readonly NodeSerializer3 nodeSerializer;

    private readonly ShapeRenderer6 shapeRenderer;

    public ImageLoader(PsdImage2 a, IEntityList3 b, NodeSerializer3 c)
    {
        anri = a;
        entityList = b;
        hatchBuilder = new HatchBuilder();
        nodeSerializer = c;
        // The renderer shares this serializer, so text is drawn under the same state stack that
        // the node and group handlers maintain.
        shapeRenderer = new ShapeRenderer6(nodeSerializer);
    }

    protected PsdImage2 GetSession()
    {
        return anri;
    }

    protected NodeSerializer3 GetStore()
    {
        return nodeSerializer;
    }

    protected HatchBuilder GetState()
    {
        return hatchBuilder;
    }

    public override void Add5(ToleranceValue a)
    {
        base.Add5(a);
        entityList.__n768e794b923cab32702ef1d3(anri);
    }

    public override void Remove5(ToleranceValue a)
    {
        base.Remove5(a);
        entityList.__nabda2234e551bcefa1bfac8c(anri);
    }

    public override void Add4(VisitableNode2 a)
    {
        base.Add4(a);
        nodeSerializer.PushState((IHistoryEntry)a);
        OnBeforeNode(a);
    }

    public override void Remove4(VisitableNode2 a)
    {
        base.Remove4(a);
        nodeSerializer.RestoreState(a);
        OnAfterNode(a);
    }

    public override void Add2(ShapeGroup a)
    {
        nodeSerializer.PushState((IHistoryEntry)a);
        OnBeforeNode(a);
        // The hatch source is read from the entity list for the session before the group starts
        // collecting paths.
        ImageSource d = entityList.__nbc3c30ea4aa035d3f39bd432(anri);
        hatchBuilder.SetSource(d);
        hatchBuilder.Add2(a);
    }

    public override void Remove2(ShapeGroup a)
    {
        hatchBuilder.Remove2(a);
        // Paths are transformed by the stack before RestoreState runs, so the group's own pushed
        // state still applies to them. Commit then follows.
        hatchBuilder.TransformPaths(nodeSerializer.GetStack());
        hatchBuilder.Commit();
        nodeSerializer.RestoreState(a);
        OnAfterNode(a);
    }

    public override void Add3(PathGeometry3 a)
    {
        hatchBuilder.Add3(a);
    }

    public override void Remove3(PathGeometry3 a)
    {
        hatchBuilder.Remove3(a);
    }

    public override void SetTarget(PointSequence3 a)
    {
        hatchBuilder.SetTarget(a);
    }

    public override void SetSource(BezierSegment a)
    {
        hatchBuilder.SetSource(a);
    }

    public override void __ndef89a04178b3c0a136d8a93(TextShape a)
    {
        OnBeforeNode(a);
        shapeRenderer.Render(anri, a);
        OnAfterNode(a);
    }

    /// <summary>
    /// If drawing throws, the texture is tried once more as a copy without its palette. An
    /// exception from that second attempt propagates.
    /// </summary>
    public override void SetParent(BitmapTexture a)
    {
        try
        {
            DrawTexture(a);
        }
        catch
        {
            DrawTexture(BitmapTexture.CloneWithoutPalette(a));
        }
    }

    public virtual void Clear()
    {
    }

    protected virtual void OnBeforeNode(IHistoryEntry a)
    {
    }

    protected virtual void OnAfterNode(IHistoryEntry a)
    {
    }

    private void DrawTexture(BitmapTexture a)
    {
        // The pixel data is decoded from memory into a canvas, which is disposed when drawing
        // ends.
        using (RasterCanvas canvas = (RasterCanvas)CadRasterImage2.Load(new MemoryStream(a.GetPixelData())))
        {
            ImageSource target = GetSession().AddNewLayer();
            Transform2 combined = new Transform2();
            Transform2[] transforms = GetStore().GetStack().ToArray();
            // Combines every stack transform except the last, appending them in stack order. With
            // three transforms on the stack, only the first two are combined here.
            for (int index = 0; index < transforms.Length - 1; index++)
            {
                combined.ayoh(transforms[index], MatrixOrder.Append);
            }
            TransformMatrix2 matrix = new TransformMatrix2();
            matrix.SetMatrix(new double[6]
            {
                combined.ayou(),
                combined.ayov(),
                combined.ayow(),
                combined.ayox(),
                combined.ayoy(),
                combined.ayoz()
            });
            if (matrix.GetIsIdentity())
            {
                AffineImageTransform imageTransform = new AffineImageTransform(matrix.GetMatrix(), canvas.GetDpiX(), canvas.GetDpiY());
                RectangleDrawer drawer = new RectangleDrawer(canvas, imageTransform);
                TileWriter2.WriteTiles(canvas.__n18bb25ccec122b23cebc0db1(), (IBoundsAware)drawer, null);
                canvas.Resize(imageTransform.GetBounds().Width, imageTransform.GetBounds().Height, ImageTransform.None);
                canvas.Layout(imageTransform.GetBounds(), imageTransform.GetPixels());
            }
            // The last transform is handled alone. When its aynx check fails, the canvas is
            // resized to its DPI times that transform's ayou and ayox values, truncated to int.
            if (!transforms[transforms.Length - 1].aynx())
            {
                canvas.Resize((int)(canvas.GetDpiX() * transforms[transforms.Length - 1].ayou()), (int)(canvas.GetDpiY() * transforms[transforms.Length - 1].ayox()));
            }
            // Only now is the last transform appended, so the placement uses the whole chain.
            combined.ayoh(transforms[transforms.Length - 1], MatrixOrder.Append);
            FloatRect placement = combined.ayoe(a.BuildPlacement());
            ZenviNor.Rectangle rectangle = canvas.__n18bb25ccec122b23cebc0db1();
            // The target must hold the canvas at the placement offset. A 50 by 40 canvas placed at
            // (10, 5) needs a target of 60 by 45.
            int requiredWidth = rectangle.Width + (int)placement.GetX();
            rectangle = canvas.__n18bb25ccec122b23cebc0db1();
            int requiredHeight = rectangle.Height + (int)placement.GetY();
            rectangle = target.__n18bb25ccec122b23cebc0db1();
            if (rectangle.Width < requiredWidth || target.__n18bb25ccec122b23cebc0db1().Height < requiredHeight)
            {
                target.Resize(Math.Max(target.GetDpiX(), requiredWidth), Math.Max(target.__n18bb25ccec122b23cebc0db1().Height, requiredHeight));
            }
            ZenviNor.Rectangle destination = canvas.__n18bb25ccec122b23cebc0db1();
            // Shifts the canvas rectangle to the top-left of the transformed placement before its
            // pixels are written into the target.
            ZenviNor.Rectangle offset = GetPlacementBounds(a, combined);
            destination.Offset(offset.X, offset.Y);
            target.Layout(destination, canvas.ReadPixels(canvas.__n18bb25ccec122b23cebc0db1()));
        }
    }

    /// <summary>
    /// Transforms three corners of the texture placement (top-left, top-right and bottom-left) and
    /// returns their bounding box, truncated to int. For placement (0, 0, 10, 5) under a transform
    /// that leaves points unchanged, the corners are (0, 0), (10, 0) and (0, 5), which gives (0, 0,
    /// 10, 5).
    /// </summary>
    private ZenviNor.Rectangle GetPlacementBounds(BitmapTexture a, Transform2 b)
    {
        Vector3D2[] corners = new Vector3D2[3];
        corners[0] = (Vector3D2)a.BuildPlacement().GetLocation();
        corners[1] = new Vector3D2(a.BuildPlacement().GetX() + a.BuildPlacement().GetWidth(), a.BuildPlacement().GetY());
        corners[2] = new Vector3D2(a.BuildPlacement().GetX(), a.BuildPlacement().GetY() + a.BuildPlacement().GetHeight());
        b.ayoc(corners);
        // Minimums start at int.MaxValue and maximums at int.MinValue, so the first corner sets
        // all four.
        int minX = int.MaxValue;
        int minY = int.MaxValue;
        int maxX = int.MinValue;
        int maxY = int.MinValue;
        for (int i = 0; i < corners.Length; i++)
        {
            minX = Math.Min(minX, (int)corners[i].GetX());
            minY = Math.Min(minY, (int)corners[i].GetY());
            maxX = Math.Max(maxX, (int)corners[i].GetX());
            maxY = Math.Max(maxY, (int)corners[i].GetY());
        }
        return new ZenviNor.Rectangle(minX, minY, maxX - minX, maxY - minY);
    }
}
