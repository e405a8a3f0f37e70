/*
 * Draws a shape from static path data plus three adjust values. RenderBorders reads the shape's
 * bounds, saves the graphics state and switches on antialiasing. It then turns the shape's
 * adjustment list into the three values, builds a ShapeGeometry3 and draws it through
 * ShapeDrawing. Finally it runs the base content rendering and restores the saved state.
 * ApplyAdjustment routes one adjustment into a slot by its identifier.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PieShape : ShapeBase2
{
    /// <summary>
    /// The path data and guides are static, so every instance shares them and hands them unchanged
    /// to each geometry; only adjustValues belongs to one instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] connectionPoints;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Guide[] guides;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] segmentTypes;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] segmentInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] vertices;

    internal override void RenderBorders()
    {
            // 获取绘图区域
            int left = (int)Shape.rlq();
            int top = (int)Shape.rlr();
            int width = (int)Shape.rlo();
            int height = (int)Shape.rlp();
            RectangleF bounds = new RectangleF(left, top, width, height);

            // 保存图形
            GraphicsState gs = bird.lpx();

            // 设置绘图品质
            bird.lpn(SmoothingMode.AntiAlias, true);

            // Identifier 327 selects slot 1, 328 selects slot 2, and any other value selects slot
            // 3; unsupplied slots default to 5400, 5400 and 18900.
            int adjust1 = 0;
            int adjust2 = 0;
            int adjust3 = 0;

            if (Shape.rkv.amgj.Count > 0)
            {
                // 直接提取adjustHandle参数
                switch (Shape.rkv.amgj.Count)
                {
                    // A single entry fills its own slot and the other two keep their defaults. For
                    // example, one entry with identifier 328 and value 2000 gives 5400, 2000,
                    // 18900.
                    case 1:
                        // 只有一个参数时
                        if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327)
                        {
                            adjust1 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                            adjust2 = 5400;
                            adjust3 = 18900;
                        }
                        else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328)
                        {
                            adjust1 = 5400;
                            adjust2 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                            adjust3 = 18900;
                        }
                        else
                        {
                            adjust1 = 5400;
                            adjust2 = 5400;
                            adjust3 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                        }
                        break;

                    // The three explicit branches cover pairs in ascending identifier order and
                    // give the same result ApplyAdjustment would give for them.
                    case 2:
                        // 当有两个参数时，对参数进行组合排列
                        if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 328)
                        {
                            adjust1 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                            adjust2 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
                            adjust3 = 18900;
                        }
                        else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
                        {
                            adjust1 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                            adjust2 = 5400;
                            adjust3 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
                        }
                        else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
                        {
                            adjust1 = 5400;
                            adjust2 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
                            adjust3 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
                        }
                        // A pair in any other order or combination is placed by identifier, and
                        // any slot not supplied gets its default.
                        else
                        {
                            // Defaults are set before the entries are applied. A pair of 329 with
                            // value 100 and 327 with value 200 yields 200, 5400, 100, and when an
                            // identifier repeats, the second entry wins.
                            adjust1 = 5400;
                            adjust2 = 5400;
                            adjust3 = 18900;
                            ApplyAdjustment((ShapeAdjustment)Shape.rkv.amgj[0], ref adjust1, ref adjust2, ref adjust3);
                            ApplyAdjustment((ShapeAdjustment)Shape.rkv.amgj[1], ref adjust1, ref adjust2, ref adjust3);
                        }
                        break;

                    case 3:
                        // 当有三个参数时，按标识符填入
                        adjust1 = 5400;
                        adjust2 = 5400;
                        adjust3 = 18900;
                        // The entries are applied in list order, so a repeated identifier keeps
                        // its last value and an unlisted slot keeps its default.
                        ApplyAdjustment((ShapeAdjustment)Shape.rkv.amgj[0], ref adjust1, ref adjust2, ref adjust3);
                        ApplyAdjustment((ShapeAdjustment)Shape.rkv.amgj[1], ref adjust1, ref adjust2, ref adjust3);
                        ApplyAdjustment((ShapeAdjustment)Shape.rkv.amgj[2], ref adjust1, ref adjust2, ref adjust3);
                        break;

                    // With more than three entries, every entry is ignored and all three defaults
                    // are used.
                    default:
                        adjust1 = 5400;
                        adjust2 = 5400;
                        adjust3 = 18900;
                        break;
                }

                // adjustValues is replaced only when the list is non-empty. With no entries the
                // field keeps what it held, which is null unless an earlier call set it.
                this.adjustValues = new int[] { adjust1, adjust2, adjust3 };
            }

            // 建立图形实体
            ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, this.adjustValues, guides, 21600, 21600, 10800, 10800, connectionPoints);

            // 设置背景颜色
            if (Shape.rlv().arxc())
            {
                // When arxc() is true, arwz sets Color.White on the same object before
                // ShapeDrawing receives its arxa() value.
                Shape.rlv().arwz(Color.White);
            }

            // 开始绘图
            ShapeDrawing sr = new ShapeDrawing(ShapeKind5.EllipseRibbon, left, top, width, height, Shape.rlw().nzp(), Shape.rlw().nzt(), Shape.rlv().arxa(), geometry);
            // The first uet call takes rls() as a float; the second then draws onto bird within
            // bounds.
            sr.uet((float)Shape.rls());
            sr.uet(bird, Shape, bounds);

            // 恢复图形
            base.RenderContent();
            // gs is restored only after base.RenderContent, so the base content is also drawn with
            // antialiasing and the caller's state returns at the very end.
            bird.lpn(gs);
    }

    private static void ApplyAdjustment(ShapeAdjustment adjustment, ref int adjust1, ref int adjust2, ref int adjust3)
    {
        // Convert.ToInt32 throws if aygm() cannot be converted, and every identifier other than
        // 327 and 328 lands in adjust3.
        int value = Convert.ToInt32(adjustment.aygm());
        if (adjustment.aygn() == 327)
            adjust1 = value;
        else if (adjustment.aygn() == 328)
            adjust2 = value;
        else
            adjust3 = value;
    }
}
