using System;
using ZenviNor;

/// <summary>
/// Pops rectangle operands, either as one array holding groups of four numbers or as four separate
/// numbers. It builds one closed four-sided subpath per rectangle in a new path. The path is
/// applied with winding fill inside a pushed context, which is popped afterwards.
/// </summary>
internal sealed class RectangleListOperator : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        // Without a current context, the operator silently does nothing.
        if (reader == null || reader.GetCurrentContext() == null)
        {
            return;
        }
        if (reader.GetItemCount() < 1)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923437812));
        }
        RectangleF[] rectangles = null;
        // The top item decides the form: an array, or the height of a single rectangle.
        TypedValue param = reader.PopItem();
        TypedValue[] integers;
        if (TypedValue.TryGetArray(param, out integers))
        {
            // Each group of four becomes x, y, width and height. For example, 8 numbers give two
            // rectangles. An empty array gives zero rectangles and an empty path, not an error.
            if (integers.Length % 4 == 0)
            {
                rectangles = new RectangleF[integers.Length / 4];
                for (int i = 0; i < integers.Length; i = i + 4)
                {
                    float x;
                    if (!TypedValue.TryGetFloat(integers[i], out x))
                    {
                        throw new System.Exception(ResourceStrings2.GetString(-923437812));
                    }
                    float y;
                    if (!TypedValue.TryGetFloat(integers[i + 1], out y))
                    {
                        throw new System.Exception(ResourceStrings2.GetString(-923437812));
                    }
                    float width;
                    if (!TypedValue.TryGetFloat(integers[i + 2], out width))
                    {
                        throw new System.Exception(ResourceStrings2.GetString(-923437812));
                    }
                    float height;
                    if (!TypedValue.TryGetFloat(integers[i + 3], out height))
                    {
                        throw new System.Exception(ResourceStrings2.GetString(-923437812));
                    }
                    rectangles[i / 4] = new RectangleF(x, y, width, height);
                }
            }
        }
        // An array whose length is not a multiple of four, such as 6 numbers, ends here with
        // NotImplementedException.
        if (integers != null && rectangles == null)
        {
            throw new System.NotImplementedException(ResourceStrings2.GetString(-923437317));
        }
        // In scalar form the operands were pushed as x y width height, so they pop in the order
        // height, width, y, x.
        if (rectangles == null)
        {
            float height;
            rectangles = new RectangleF[1];
            if (!TypedValue.TryGetFloat(param, out height))
            {
                throw new System.Exception(ResourceStrings2.GetString(-923437812));
            }
            // Three more items must be present before any further pop.
            if (reader.GetItemCount() < 3)
            {
                throw new System.Exception(ResourceStrings2.GetString(-923437812));
            }
            float width;
            if (!TypedValue.TryGetFloat(reader.PopItem(), out width))
            {
                throw new System.Exception(ResourceStrings2.GetString(-923437812));
            }
            float y;
            if (!TypedValue.TryGetFloat(reader.PopItem(), out y))
            {
                throw new System.Exception(ResourceStrings2.GetString(-923437812));
            }
            float x;
            if (!TypedValue.TryGetFloat(reader.PopItem(), out x))
            {
                throw new System.Exception(ResourceStrings2.GetString(-923437812));
            }
            rectangles[0] = new RectangleF(x, y, width, height);
        }
        reader.PushContext();
        reader.GetCurrentContext().NewPath();
        foreach (var rectangle in rectangles)
        {
            // Example: the rectangle (10, 20, 5, 3) traces (10,20) to (15,20) to (15,23) to
            // (10,23), and then closes.
            reader.GetCurrentContext().MoveTo(new Vector3D2(rectangle.X, rectangle.Y));
            reader.GetCurrentContext().LineToRelative(new Vector3D2(rectangle.Width, 0));
            reader.GetCurrentContext().LineToRelative(new Vector3D2(0, rectangle.Height));
            reader.GetCurrentContext().LineToRelative(new Vector3D2(rectangle.Width * -1, 0));
            reader.GetCurrentContext().ClosePath();
        }
        // Winding fill mode is passed to ApplyToContext.
        reader.ApplyToContext(PolygonFillMode.Winding);
        // Popping restores the context that was pushed before the path was built.
        reader.PopContext();
    }
}
