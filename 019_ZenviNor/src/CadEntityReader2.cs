/// <summary>
/// Builds a Pen4 from a StrokeStyle3. The mapped source and the scale seed the pen, each style
/// value is cast onto a pen setter, and the dash lengths are copied. Start and end arrows are added
/// only when the stroke supplies join or miter data.
/// </summary>
internal static class CadEntityReader2
{
	public static Pen4 ReadEntity(StrokeStyle3 stroke)
	{
		Pen4 pen = new Pen4(EntityMapper.MapEntity(stroke.GetSource()), stroke.GetScale());
		pen.SetBrush((LineJoin3)stroke.GetAlignment());
		pen.SetDashCap((ArcStyle)stroke.GetPattern());
		pen.SetDashOffset(stroke.GetOffset());
		pen.SetDashStyle((LineDashStyle)stroke.GetTransform());
		pen.SetLineJoin((LineJoinStyle)stroke.GetCap());
		pen.SetMiterLimit(stroke.GetMiterLimit());
		pen.SetStartCap((LineCap3)stroke.GetFillBrush());
		pen.SetEndCap((LineCap3)stroke.GetStrokeBrush());

		float[] array = stroke.GetLengths();
		if (array != null && array.Length > 0) {
			int i =  array.Length;
			float[] copy = new float[i];
			for (int j = 0; j < i; j++) {
				// Any length of zero or less becomes 0.00001f, so [2, 0, -1] yields [2, 0.00001,
				// 0.00001]. A null or empty array leaves the pen's dash pattern unset.
				if (array[j] > 0) copy[j] = array[j]; else copy[j] =  0.00001f;
			}
			pen.SetDashPattern(copy);
		}
		if (stroke.GetJoin() != null) {
			GraphicsContext dim1 = new GraphicsContext(CadGraphicsConverter.Convert(stroke.GetJoin().eoxe()), CadGraphicsConverter.Convert(stroke.GetJoin().eoxg()), (LineCap3)stroke.GetJoin().eoxk(), stroke.GetJoin().eoxm());
			pen.SetStartArrow(dim1);
		}
		if (stroke.GetMiter() != null) {
			GraphicsContext dim2 = new GraphicsContext(CadGraphicsConverter.Convert(stroke.GetMiter().eoxe()), CadGraphicsConverter.Convert(stroke.GetMiter().eoxg()), (LineCap3)stroke.GetMiter().eoxk(), stroke.GetMiter().eoxm());
			pen.SetEndArrow(dim2);
		}

		return pen;
	}
}
