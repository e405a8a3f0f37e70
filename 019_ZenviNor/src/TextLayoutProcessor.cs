/*
 * Lays out a multi-line text entity as drawable geometry, one text block per non-empty line.
 * Evaluate picks color, font and height from the entity and build context, projects the entity's
 * vertices through the observer point to get a box width and height, then for each row measures
 * the text, shifts the insertion point according to the attachment style and builds the row's
 * geometry. A single row is returned as its own geometry; several rows are collected under one
 * group. MapInsertPoint and MeasureText serve only Evaluate and rely on the row size it measures.
 */
#region Usings

using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats;

#endregion Usings

internal sealed class TextLayoutProcessor : ObserverEvaluator
{
    internal override NodeBase5 Evaluate(IRelatedItems a, BuildContext b, ObserverPoint c)
    {
        var mtext = (PolygonEntity)a;
        // Split to one row
        string[] mtextRows = mtext.GetLabel().Split(new string[] { (Environment.NewLine) }, StringSplitOptions.RemoveEmptyEntries);
        int rowNumbers = mtextRows.Length;

        // 设置字体、颜色和标注大小
        ArgbColor3 dxb = b.GetDrawColor() ?? mtext.GetColor();
        double mtextHeight = mtext.GetScale();
        string styleName = string.IsNullOrEmpty(mtext.GetLayerName()) ? ResourceStrings2.GetString(-923316577) : mtext.GetLayerName();
        bool isBold = mtext.GetHidden();
        bool isItalic = mtext.GetLocked();
        bool isUnderline = mtext.GetClosed();
        var font = TextLayoutHelper.LoadFont(styleName, ResourceStrings2.GetString(-923316577), mtext.GetLabel(), isBold, isItalic, isUnderline);
        // 计算包围框的x，y差值
        double width = 0;
        double height = 0;
        // Without vertices width and height stay 0, so alignment offsets then come from the
        // measured row size alone.
        if (mtext.GetVertices() != null)
        {
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            // 遍历CadPoint3D数组，获取每个CadPoint3D的X和Y值，以及boundingbox的最小和最大X、Y值
            var boundingBox = mtext.GetVertices();
            foreach (Vector34 point in boundingBox)
            {
                // Each vertex is projected through the observer point, so width and height are
                // spans in that projected space, not in raw coordinates.
                double nposX = point.ComputeNear(c);
                double nposY = point.ComputeFar(c);
                minX = Math.Min(minX, nposX);
                maxX = Math.Max(maxX, nposX);
                minY = Math.Min(minY, nposY);
                maxY = Math.Max(maxY, nposY);
            }

            // 获取span（x，y）
            width = Math.Abs(maxX - minX);
            height = Math.Abs(maxY - minY);
        }

        // 检查文本高度是否值得绘製
        var lpt = new ShapeGroup();
        // Heights whose absolute value is below 0.001 return the empty group without measuring or
        // building any row.
        if (Math.Abs(mtextHeight) < 0.001)
        {
            return lpt;
        }
        // 分离每行进行绘製
        for (int i = 0; i < rowNumbers; i++)
        {
            var mTextSize = MeasureText(b, font, mtextRows[i], mtextHeight);
            // The total row count goes in as rowIdx and the current row as lineIdx, which
            // MapInsertPoint uses to stack rows downward.
            Vector34 insertPoint = MapInsertPoint(mtext.GetClosingVertex(), width, height, rowNumbers, i, mTextSize, mtext.GetStyleName());
            Matrix4 textTransform = Matrix4.Translation(1d, -1d, 1d) * Matrix4.Scaling(insertPoint.ComputeNear(c), insertPoint.ComputeFar(c), 0d);
            var box = TextGeometryHelper.BuildText((CadPageRenderer)b, new TransformEntry(dxb, 0f), font, mtextRows[i], mtextHeight, textTransform, false, true, null);

            // With one row the group is replaced by that row's geometry rather than wrapping it.
            if (rowNumbers == 1)
            {
                lpt = box;
            }
            else
            {
                //have multiple multi lines
                lpt.AddChild(box);
            }

        }

        return lpt;
    }

    /// <summary>
    /// Chooses one of nine placements by comparing the attachment style with fixed strings;
    /// anything else throws. X is left as is, centred by (cwidth - width) / 2, or right-aligned by
    /// cwidth - width. Y follows one of three formulas; with cheight 30, row height 12 and two
    /// rows, the first gives 18 and 6 for rows 0 and 1, the second (30 + 24) / 2 - 12 gives 15 and
    /// 3, and the third 24 - 12 gives 12 and 0. Z is kept.
    /// </summary>
    private Vector34 MapInsertPoint(Vector34 insertPoint, double cwidth, double cheight, int rowIdx, int lineIdx, SizeF mTextSize, string attrachType)
    {
        Vector34 mappedInsertPoint =
        (attrachType == ResourceStrings2.GetString(-923304093)) ? new Vector34(insertPoint.GetX(), insertPoint.GetY() + cheight - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304076)) ? new Vector34(insertPoint.GetX() + (cwidth - mTextSize.Width) / 2, insertPoint.GetY() + cheight - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304125)) ? new Vector34(insertPoint.GetX() + (cwidth - mTextSize.Width), insertPoint.GetY() + cheight - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304109)) ? new Vector34(insertPoint.GetX(), insertPoint.GetY() + (cheight + mTextSize.Height * rowIdx) / 2 - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304159)) ? new Vector34(insertPoint.GetX() + (cwidth - mTextSize.Width) / 2, insertPoint.GetY() + (cheight + mTextSize.Height * rowIdx) / 2 - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304140)) ? new Vector34(insertPoint.GetX() + (cwidth - mTextSize.Width), insertPoint.GetY() + (cheight + mTextSize.Height * rowIdx) / 2 - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304191)) ? new Vector34(insertPoint.GetX(), insertPoint.GetY() + mTextSize.Height * rowIdx - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923304161)) ? new Vector34(insertPoint.GetX() + (cwidth - mTextSize.Width) / 2, insertPoint.GetY() + mTextSize.Height * rowIdx - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        (attrachType == ResourceStrings2.GetString(-923307797)) ? new Vector34(insertPoint.GetX() + (cwidth - mTextSize.Width), insertPoint.GetY() + mTextSize.Height * rowIdx - mTextSize.Height * (lineIdx + 1), insertPoint.GetZ()) :
        throw new Exception(ResourceStrings2.GetString(-923307784));
        return mappedInsertPoint;
    }

    /// <summary>
    /// Takes the text's outline points at the origin, with a default matrix, and returns the span
    /// of their bounding box.
    /// </summary>
    private SizeF MeasureText(CadPageRenderer dxbFontStyle, TextLayout5 cadFont, string strSpan, double textHeight)
    {
        Vector3D2 pointMin = new Vector3D2(double.MaxValue, double.MaxValue);
        Vector3D2 pointMax = new Vector3D2(double.MinValue, double.MinValue);
        List<Vector3D2> strBoundingPts = TextGeometryHelper.GetTextBoundary(dxbFontStyle, cadFont, strSpan, textHeight, new Matrix4(), false, true, null);
        foreach (Vector3D2 point in strBoundingPts)
        {
            pointMin.SetX(Math.Min(pointMin.GetX(), point.GetX()));
            pointMin.SetY(Math.Min(pointMin.GetY(), point.GetY()));
            pointMax.SetX(Math.Max(pointMax.GetX(), point.GetX()));
            pointMax.SetY(Math.Max(pointMax.GetY(), point.GetY()));
        }


        // The height is scaled by 1.2 to leave room between rows, so a measured glyph height of 10
        // gives a row step of 12.
        return new SizeF((float)(pointMax.GetX() - pointMin.GetX()), (float)(pointMax.GetY() - pointMin.GetY()) * 1.2f);
    }
}
