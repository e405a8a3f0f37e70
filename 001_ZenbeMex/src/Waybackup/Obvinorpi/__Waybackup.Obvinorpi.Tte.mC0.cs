/*
 * Turns a pattern element's child content into either a PNG-backed image or a grid of tiled shape
 * copies. Both public paths first feed every child through dC0.c between a context.A(false) call
 * and a context.r() call, and then use the shape returned by that A call. Placement comes from the
 * element's offset, size and mode attributes, read through TC0. GetTileWidth, GetTileHeight and
 * the two wrapping helpers serve only TileShape.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Saving;

namespace Waybackup.Obvinorpi
{
    internal static class PatternShapeRenderer
    {
      /// <summary>
      /// Draws the captured shape into a PNG byte array, sized by the layout bounds that ua
      /// computes. The crop mapping from those bounds to the element's own rectangle is applied
      /// only when both the width and height attributes are positive, so a missing or zero size
      /// leaves the image unmapped.
      /// </summary>
      internal static Be RenderToImage(uC0 context, WCi element)
      {
        Y0 shape = context.A(false);
        foreach (WCi e in element.D())
          dC0.c(context, e);
        context.r();
        ua pageLayout = new ua();
        System.Drawing.RectangleF layoutBounds = pageLayout.e(shape);
        byte[] bytes;
        using (var memoryStream = new MemoryStream())
        {
                            bCf.B(shape, layoutBounds.Size, memoryStream, new ImageSaveOptions(SaveFormat.Png), context.E());
                            bytes = memoryStream.ToArray();
        }
        System.Drawing.RectangleF sourceCrop = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, layoutBounds.Size);
        float left = TC0.m(context, element, YFP.O(-745846577), 0.0f);
        float top = TC0.m(context, element, YFP.O(-745835818), 0.0f);
        float width = (float) TC0.n(context, element, YFP.O(-745882745), 0.0d);
        float height = (float) TC0.n(context, element, YFP.O(-745882753), 0.0d);
              System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(left, top, (float) Ru.n(width), (float) Ru.n(height));
        Pe image = new Pe(bytes, default(UFs));
        if (width > 0.0f && height > 0.0f)
          image.t(ae.K(sourceCrop, rectangleF));
              return image;
      }

    /// <summary>
    /// The second context.A call (true) is balanced by the r() at the end of the method, and every
    /// tile is added through context.V between the two.
    /// </summary>
    internal static void TileShape(uC0 context, WCi element, System.Drawing.RectangleF bounds, s0 style)
    {
      Y0 y0 = context.A(false);
        foreach (WCi e in element.D())
          dC0.c(context, e);
      context.r();
      context.A(true);
        double left = TC0.m(context, element, YFP.O(-745846577), 0.0f);
        double top = TC0.m(context, element, YFP.O(-745835818), 0.0f);
      string str1 = TC0.B(element, YFP.O(-745954739), YFP.O(-746139484));
      string str2 = TC0.B(element, YFP.O(-745954795), YFP.O(-745954760));
      KC0 transform = element.U3();
      TC0.t(context, element, YFP.O(-745954801), new ae());
      double width = GetTileWidth(str1, element, context, bounds);
      double height = GetTileHeight(str1, element, context, bounds);

      // A positive offset moves the area's origin up and left and enlarges it by the same amount,
      // so the far edges stay put: (20,30,100,50) with left 10 and top 5 becomes (10,25,110,55).
      if (left > 0.0 || top > 0.0)
        bounds = new System.Drawing.RectangleF(bounds.X - (float) left, bounds.Y - (float) top, bounds.Width + (float) left, bounds.Height + (float) top);

      // A transform on the element takes priority over the second mode attribute. The crop is
      // applied only when the mode matches the first key.
      if (transform != null)
      {
          System.Drawing.RectangleF sourceCrop = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, new System.Drawing.SizeF((float) width, (float) height));
          System.Drawing.RectangleF logicalBounds = transform.n();
        y0 = ApplyCropTransform(y0, logicalBounds, sourceCrop, sourceCrop);
      }
      else if (str2 == YFP.O(-746139484))
      {
          System.Drawing.RectangleF sourceBounds = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, new System.Drawing.SizeF((float) width, (float) height));
          System.Drawing.RectangleF sourceCrop = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, bounds.Size);
        y0 = ApplyCropTransform(y0, sourceBounds, sourceCrop, sourceBounds);
      }

      if (width > 0.0 && height > 0.0)
      {
          // Counts round up so partial tiles still cover the edge: width 250 over tiles of 100
          // gives 3 columns. Each axis is capped at 500 copies.
          int num1 = Math.Min((int) Math.Ceiling((double) bounds.Width / width), 500);
          int num2 = Math.Min((int) Math.Ceiling((double) bounds.Height / height), 500);
        for (int index1 = 0; index1 < num1; ++index1)
        {
            // For example, with Left 10 and a tile width of 100, column 2 starts at x=210.
            double num3 = (double) bounds.Left + (double) index1 * width;
          for (int index2 = 0; index2 < num2; ++index2)
          {
              double num4 = (double) bounds.Top + (double) index2 * height;
              // Each tile is a fresh copy via t(). Its transform is reset and then given only this
              // tile's translation.
              Y0 y01 = WrapIfTransformed((Y0) y0.t());
            y01.e0iFv(new ae());
            y01.e0iFd().g((float) num3, (float) num4, IFs.Append);
            context.V(y01);
          }
        }
      }
        context.k().N0iFv(style.g());
      context.r();
    }

          private static double GetTileWidth(string mode, WCi element, uC0 context, System.Drawing.RectangleF bounds)
          {
      // Unless the mode equals the second key, the attribute is a fraction of the area: 0.5 of
      // width 200 gives 100. With the second key, a found value scales context.S().m3(); otherwise
      // TC0.m supplies the width directly.
      if (mode == YFP.O(-746139484) || !(mode == YFP.O(-745954760)))
      {
        bool found;
          float num = TC0.O(element.ZCriFB(YFP.O(-745882745)), context, 0.0f, out found);
          return (double) bounds.Width * (double) num;
      }
      bool flag;
        float num2 = TC0.O(element.ZCriFB(YFP.O(-745882745)), context, 0.0f, out flag);
      if (!flag)
        return (double) TC0.m(context, element, YFP.O(-745882745), 0.0f);
      return (double) context.S().m3() * (double) num2;
    }

          /// <summary>
          /// Mirrors GetTileWidth for the vertical axis, using bounds.Height and u3().
          /// </summary>
          private static double GetTileHeight(string mode, WCi element, uC0 context, System.Drawing.RectangleF bounds)
          {
      if (mode == YFP.O(-746139484) || !(mode == YFP.O(-745954760)))
      {
        bool found;
          float num = TC0.O(element.ZCriFB(YFP.O(-745882753)), context, 0.0f, out found);
          return (double) bounds.Height * (double) num;
      }
      bool flag;
        float num1 = TC0.O(element.ZCriFB(YFP.O(-745882753)), context, 0.0f, out flag);
      if (!flag)
        return (double) TC0.m(context, element, YFP.O(-745882753), 0.0f);
      return (double) context.S().u3() * (double) num1;
    }

          private static Y0 ApplyCropTransform(Y0 shape, System.Drawing.RectangleF sourceBounds, System.Drawing.RectangleF targetBounds, System.Drawing.RectangleF clipBounds)
          {
              // When the f() check holds for the mapping, the shape is returned as is. Otherwise
              // the shape takes the mapping and is nested in a new Y0 that is clipped to
              // clipBounds.
              ae aeVar = ae.K(sourceBounds, targetBounds);
        if (aeVar.f())
          return shape;
        shape.e0iFv(aeVar);
        Y0 y0 = new Y0(null);
        y0.n(shape);
        Zy zy = new Zy(clipBounds);
        y0.N0iFv(zy.N());
        return y0;
      }

          /// <summary>
          /// A copy is wrapped in a new Y0 only when it already has a transform that fails the f()
          /// check. This keeps that transform separate from the translation set on the tile
          /// afterwards.
          /// </summary>
          private static Y0 WrapIfTransformed(Y0 shape)
          {
        if (shape.e0iFd() == null)
          return shape;
              if(shape.e0iFd().f())
                  return shape;
        Y0 y0 = new Y0(null);
        y0.n(shape);
        return y0;
      }
      }
}
