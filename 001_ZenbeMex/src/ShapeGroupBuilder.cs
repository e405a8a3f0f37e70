/*
 * Builds a group shape from a field's drawing data and either stores it on the document's duwf
 * object or wraps it in a layout element through oup. CreateShape checks its preconditions, runs
 * the fuh builder and sizes the drawing. BuildGroupShape then turns each container of a new pav
 * into a child Shape of one GroupShape. Build failures are logged as rendering errors and give
 * null, which both public methods handle.
 */
using System;
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

using ShapeType = ZenbeMex.Drawing.ShapeType;

internal sealed class ShapeGroupBuilder : ele
{
    private readonly rvy document;

    internal ShapeGroupBuilder(rvy document)
    {
        this.document = document;
    }

    public void AttachShape(vyt field)
    {
        ShapeBase shape = CreateShape(field);
        // A null shape means a precondition or the build failed, so duwf is left unchanged.
        if (shape != null)
        {
            document.duwf().alnz(shape);
            document.duwf().alnz(true);
        }
    }

    public DrawingElement CreateLayoutOperation(vyt field)
    {
        // Both early exits return a GradientBrush built with null rather than null.
        if (document.duwf() == null)
            return new GradientBrush(null);

        // The shape already held by duwf is used first; a shape built here is never treated as
        // inline.
        ShapeBase shape = document.duwf().alob();
        bool isInlineShape = !document.duwf().aloc();

        if (shape == null)
        {
            shape = CreateShape(field);
            isInlineShape = false;
        }

        if (shape == null)
            return new GradientBrush(null);

        oup builder = new oup(document);
        return builder.dfzi(field, shape, isInlineShape);
    }

    private ShapeBase CreateShape(vyt field)
    {
        if (document.duwf() == null || document.duwe() == null || document.duwg() == null || document.duwh() == null)
            return null;

        ContextSource args = new ContextSource(field, document);

        // A cqit match stops the build with an error, while a cqis match only logs a warning and
        // the build goes on.
        if (lpd.cqit(args.ahmx()))
        {
            args.ahmh().edne().bkak(LogLevel2.Error, gpu.Rendering, StringTable.cgza(1247156900));
            return null;
        }
        else if (lpd.cqis(args.ahmx()))
        {
            args.ahmh().edne().bkak(LogLevel2.Warning, gpu.Rendering, StringTable.cgza(1247156827));
        }

        args.ahmt().copq(!document.duwi());

        vry msoDrawing;
        try
        {
            fuh builder = new fuh(args);
            msoDrawing = builder.blzo();

            args.ahmu().ccmh(args.ahmf(), msoDrawing);
            msoDrawing.epwu().brxl();

            // Width comes from the Width slot and height from the Height slot, so dcvb values 200
            // and 50 give a size of 200 by 50.
            oio msoDrawingGroup = msoDrawing.epwh(SlotKind.Width);
            oio msoDrawingChildGroup = msoDrawing.epwh(SlotKind.Height);
            SizeF groupSize = new SizeF(msoDrawingGroup.dcvb(), msoDrawingChildGroup.dcvb());

            msoDrawing.epwh();
            msoDrawing.acec(groupSize);

            pav shapeContainer = new pav();
            msoDrawing.acec(shapeContainer);

            return BuildGroupShape(shapeContainer, args);
        }
        catch (Exception ex)
        {
            // Any exception while building is logged, passed to copq and turned into null.
            args.ahmh().edne().bkak(LogLevel2.Error, gpu.Rendering, StringTable.cgza(1247156719));
            args.ahmt().copq(ex);
            return null;
        }
    }

    private static ShapeBase BuildGroupShape(pav groupContainer, ContextSource args)
    {
        GroupShape groupShape = new GroupShape(args.ahmi(), ShapeMarkupLanguage.Dml);
        groupShape.fett(new hij(Counter.GroupShape));

        // Each container from dhhc becomes one Dml Shape, added directly to the group's children
        // in enumeration order.
        foreach (azt shapeContainer in groupContainer.dhhc())
        {
            Shape shape = new Shape(args.ahmi(), ShapeMarkupLanguage.Dml);
            shape.fett(shapeContainer);

            groupShape.GetChildNodes(NodeType.Any, false).Add(shape);
        }

        return groupShape;
    }
}
