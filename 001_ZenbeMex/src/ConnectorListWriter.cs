/*
 * Writes a chosen context shape list as nested blocks, one numbered entry per shape naming it and
 * the two shapes its connection data points to in context.M.
 */
using System.Collections.Generic;
using ZenbeMex.Drawing;

internal static class ConnectorListWriter
	{
		internal static void Write(kUR writer, CCF context, bool useFirstList)
		{
			IList<ShapeBase> list = (useFirstList ? context.X : context.U);
			string text = (useFirstList ? YFP.O(-746582988) : YFP.O(-746582946));
			// An empty list writes nothing, not even the wrapper.
			if (list.Count == 0)
			{
				return;
			}
			writer.jpiFv(text);
			writer.jpiFv(YFP.O(-746582995));
			writer.jpiFv(YFP.O(-746583015));
			// Numbering starts at 1 and rises once per shape.
			int num = 1;
			foreach (ShapeBase item in list)
			{
				// Its d and v pick the two target shapes from context.M; c and t give their paired
				// values.
				CU3 connection = (CU3)item.Om()[4156];
				writer.jpiFv(YFP.O(-746583025));
				writer.O(YFP.O(-745882630), string.Format(YFP.O(-746582543), num));
				writer.O(YFP.O(-745881819), YFP.O(-746582559));
				writer.O(YFP.O(-746434235), ConnectorListWriter.FormatShapeReference(item));
				writer.jpiFv(YFP.O(-746582575));
				writer.jpiFY(YFP.O(-745722113), string.Empty);
				writer.O(YFP.O(-746434235), ConnectorListWriter.FormatShapeReference(context.M[connection.d]));
				writer.Y(YFP.O(-746526724), connection.c);
				writer.jpiFc(YFP.O(-746582575));
				writer.jpiFv(YFP.O(-746582575));
				writer.jpiFY(YFP.O(-745916701), string.Empty);
				writer.O(YFP.O(-746434235), ConnectorListWriter.FormatShapeReference(context.M[connection.v]));
				writer.Y(YFP.O(-746526724), connection.t);
				writer.jpiFc(YFP.O(-746582575));
				writer.jpiFc(YFP.O(-746583025));
				num++;
			}
			writer.jpiFc(YFP.O(-746583015));
			writer.jpiFc(YFP.O(-746582995));
			writer.jpiFc(text);
		}

		private static string FormatShapeReference(ShapeBase shape)
		{
			string text = (string)shape.Om()[896];
			// Uses property 896 when MN.t accepts it, otherwise falls back to IUb.r.
			return string.Format(YFP.O(-745948596), (MN.t(text) ? text : IUb.r(shape)));
		}
	}
