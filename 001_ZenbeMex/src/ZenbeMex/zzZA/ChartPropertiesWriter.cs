/*
 * Serializes a chart's stored properties through the context's writer. Write works out an element
 * name from the chart type and passes it to one writer call. It then emits the properties and
 * passes the same name to a second writer call, so the properties fall between the two. Each
 * property is looked up in the chart's value store and written only when present, in a fixed
 * order. Simple values go straight to writer.p, and compound ones are handed to XUN, jUN or kUN
 * helpers. The extended flag is passed into every name lookup.
 */
using System;
using ZenbeMex.Drawing.Charts;

namespace ZenbeMex.zzZA
{
	internal static class ChartPropertiesWriter
	{
		/// <summary>
		/// Both writer calls get the same name string, so they stay paired. An unsupported chart
		/// type throws before anything is written.
		/// </summary>
		internal static void Write(I1 chart, tUR context, bool extended)
		{
			string name = GetChartElementName(chart.I1iFk(), extended);
			context.a3().jpiFv(name);
			WriteProperties(chart, context, extended);
			context.a3().jpiFc(name);
		}

		/// <summary>
		/// Maps each of sixteen C1 chart kinds to a base name. That name then goes through GetName,
		/// so the extended flag decides the final form.
		/// </summary>
		private static string GetChartElementName(C1 chartType, bool extended)
		{
			switch (chartType)
			{
			case C1.AreaChart:
				return GetName(YFP.O(-746347051), extended);
			case C1.Area3DChart:
				return GetName(YFP.O(-746347083), extended);
			case C1.LineChart:
				return GetName(YFP.O(-746347067), extended);
			case C1.Line3DChart:
				return GetName(YFP.O(-746347097), extended);
			case C1.StockChart:
				return GetName(YFP.O(-746347133), extended);
			case C1.RadarChart:
				return GetName(YFP.O(-746347140), extended);
			case C1.ScatterChart:
				return GetName(YFP.O(-746347208), extended);
			case C1.PieChart:
				return GetName(YFP.O(-746347258), extended);
			case C1.Pie3DChart:
				return GetName(YFP.O(-746347155), extended);
			case C1.DoughnutChart:
				return GetName(YFP.O(-746345756), extended);
			case C1.BarChart:
				return GetName(YFP.O(-746345739), extended);
			case C1.Bar3DChart:
				return GetName(YFP.O(-746347170), extended);
			case C1.OfPieChart:
				return GetName(YFP.O(-746347185), extended);
			case C1.SurfaceChart:
				return GetName(YFP.O(-746347221), extended);
			case C1.Surface3DChart:
				return GetName(YFP.O(-746345776), extended);
			case C1.BubbleChart:
				return GetName(YFP.O(-746347119), extended);
			// Any C1 value not listed above raises ArgumentException instead of producing a name.
			default:
				throw new ArgumentException(YFP.O(-746337300));
			}
		}

		/// <summary>
		/// Each property is read with B, and null means the property is absent, so nothing is
		/// written for it. Most present values become one writer.p call with the same second
		/// argument, YFP.O(-746004502). Some values go through a fUG conversion first. Each cast
		/// assumes the stored type, so a value of another type throws InvalidCastException.
		/// </summary>
		private static void WriteProperties(I1 chart, tUR context, bool extended)
		{
			VCk writer = context.a3();
			R1 chartValues = chart.V3();
			object valueX = chartValues.B(A1.x);
			if (valueX != null)
			{
				writer.p(GetName(YFP.O(-746345547), extended), YFP.O(-746004502), fUG.P((uU3)valueX));
			}
			object valueC7 = chartValues.B(A1.c7);
			if (valueC7 != null)
			{
				writer.p(GetName(YFP.O(-746345859), extended), YFP.O(-746004502), fUG.U3((yU3)valueC7));
			}
			object valueB2 = chartValues.B(A1.b2);
			if (valueB2 != null)
			{
				writer.p(GetName(YFP.O(-746345967), extended), YFP.O(-746004502), fUG.r3((fU3)valueB2));
			}
			object valueX8 = chartValues.B(A1.x8);
			if (valueX8 != null)
			{
				writer.p(GetName(YFP.O(-746345676), extended), YFP.O(-746004502), fUG.i3((aU3)valueX8));
			}
			object valueV6 = chartValues.B(A1.v6);
			if (valueV6 != null)
			{
				writer.p(GetName(YFP.O(-746345891), extended), YFP.O(-746004502), valueV6);
			}
			object valueX4 = chartValues.B(A1.x4);
			if (valueX4 != null)
			{
				writer.p(GetName(YFP.O(-746345982), extended), YFP.O(-746004502), fUG.q((UU3)valueX4));
			}
			object valueV4 = chartValues.B(A1.v4);
			if (valueV4 != null)
			{
				writer.p(GetName(YFP.O(-746345929), extended), YFP.O(-746004502), valueV4);
			}
			// Only the presence of t5 is tested. jUN.d receives the whole chart and context rather
			// than the stored value.
			if (chartValues.B(A1.t5) != null)
			{
				jUN.d(chart, context);
			}
			object dataLabels = chartValues.B(A1.j6);
			if (dataLabels != null)
			{
				XUN.K((ChartDataLabelCollection)dataLabels, context, extended);
			}
			object valueY6 = chartValues.B(A1.y6);
			// The flag d8 is read with n rather than B and unboxed to bool before the y6 check.
			// This runs whether or not y6 is set.
			bool rotateLabels = (bool)chartValues.n(A1.d8);
			if (valueY6 != null)
			{
				XUN.V(GetName(YFP.O(-746345843), extended), (mH)valueY6, context, rotateLabels, extended);
			}
			object valueW7 = chartValues.B(A1.w7);
			bool rotateSecondLabels = (bool)chartValues.n(A1.v7);
			if (valueW7 != null)
			{
				XUN.V(GetName(YFP.O(-746345952), extended), (mH)valueW7, context, rotateSecondLabels, extended);
			}
			object valueM2 = chartValues.B(A1.m2);
			if (valueM2 != null)
			{
				writer.p(GetName(YFP.O(-746349471), extended), YFP.O(-746004502), valueM2);
			}
			object valueO2 = chartValues.B(A1.o2);
			if (valueO2 != null)
			{
				writer.p(GetName(YFP.O(-746345487), extended), YFP.O(-746004502), valueO2);
			}
			object valueX1 = chartValues.B(A1.x1);
			if (valueX1 != null)
			{
				writer.p(GetName(YFP.O(-746026861), extended), YFP.O(-746004502), fUG.Q3((gU3)valueX1));
			}
			object valueZ4 = chartValues.B(A1.z4);
			if (valueZ4 != null)
			{
				writer.p(GetName(YFP.O(-746345542), extended), YFP.O(-746004502), valueZ4);
			}
			object valueU3 = chartValues.B(A1.u3);
			if (valueU3 != null)
			{
				writer.p(GetName(YFP.O(-746345875), extended), YFP.O(-746004502), fUG.z3((lU3)valueU3));
			}
			object valueT3 = chartValues.B(A1.t3);
			if (valueT3 != null)
			{
				writer.p(GetName(YFP.O(-746345530), extended), YFP.O(-746004502), valueT3);
			}
			object valueQ3 = chartValues.B(A1.q3);
			if (valueQ3 != null)
			{
				// The q3 value is an int array that XUN.i writes straight to the writer, with no
				// name from GetName at this call site.
				XUN.i((int[])valueQ3, writer, extended);
			}
			object valueS3 = chartValues.B(A1.s3);
			if (valueS3 != null)
			{
				writer.p(GetName(YFP.O(-746345640), extended), YFP.O(-746004502), valueS3);
			}
			object valueT7 = chartValues.B(A1.t7);
			if (valueT7 != null)
			{
				// Follows the same pattern as y6 and w7, but the rotation flag z7 is read inline,
				// only when t7 is present.
				XUN.V(GetName(YFP.O(-746345504), extended), (mH)valueT7, context, (bool)chartValues.n(A1.z7), extended);
			}
			object valueC4 = chartValues.B(A1.c4);
			if (valueC4 != null)
			{
				writer.p(GetName(YFP.O(-746345560), extended), YFP.O(-746004502), valueC4);
			}
			object valueB4 = chartValues.B(A1.b4);
			if (valueB4 != null)
			{
				writer.p(GetName(YFP.O(-746345574), extended), YFP.O(-746004502), valueB4);
			}
			object valueE4 = chartValues.B(A1.e4);
			if (valueE4 != null)
			{
				writer.p(GetName(YFP.O(-746345609), extended), YFP.O(-746004502), fUG.H3((zU3)valueE4));
			}
			object valueA4 = chartValues.B(A1.a4);
			if (valueA4 != null)
			{
				writer.p(GetName(YFP.O(-746345620), extended), YFP.O(-746004502), valueA4);
			}
			object valueU4 = chartValues.B(A1.u4);
			if (valueU4 != null)
			{
				writer.p(GetName(YFP.O(-746345513), extended), YFP.O(-746004502), valueU4);
			}
			object valueG3 = chartValues.B(A1.g3);
			if (valueG3 != null)
			{
				XUN.f((yH)valueG3, context, extended);
			}
			object valueE3 = chartValues.B(A1.e3);
			if (valueE3 != null)
			{
				writer.p(GetName(YFP.O(-746351577), extended), YFP.O(-746004502), valueE3);
			}
			object valueF3 = chartValues.B(A1.f3);
			if (valueF3 != null)
			{
				writer.p(GetName(YFP.O(-746351611), extended), YFP.O(-746004502), valueF3);
			}
			object valueV3 = chartValues.B(A1.v3);
			if (valueV3 != null)
			{
				XUN.L((N6)valueV3, context, extended);
			}
			object valueD3 = chartValues.B(A1.d3);
			if (valueD3 != null)
			{
				// d3, m4 and t4 are all written under the name from YFP.O(-746349803). A chart
				// with all three set produces three p calls with that one name, in this order.
				writer.p(GetName(YFP.O(-746349803), extended), YFP.O(-746004502), valueD3);
			}
			object valueM4 = chartValues.B(A1.m4);
			if (valueM4 != null)
			{
				writer.p(GetName(YFP.O(-746349803), extended), YFP.O(-746004502), valueM4);
			}
			object valueT4 = chartValues.B(A1.t4);
			if (valueT4 != null)
			{
				writer.p(GetName(YFP.O(-746349803), extended), YFP.O(-746004502), valueT4);
			}
			object valueD7 = chartValues.B(A1.d7);
			if (valueD7 != null)
			{
				// The d7 collection is written last, through kUN.v, under the name from
				// GetCollectionName.
				kUN.v(GetCollectionName(extended), (og<QU4>)valueD7, context);
			}
		}

		/// <summary>
		/// Every element name in this class passes through here, so XUN.e3 alone decides how the
		/// extended flag changes a name.
		/// </summary>
		private static string GetName(string name, bool extended)
		{
			return XUN.e3(name, extended);
		}

		private static string GetCollectionName(bool extended)
		{
			return XUN.Y3(extended);
		}
	}
}
