/*
 * Writes one math object through the writer held by the context. d chooses an element name from
 * the object's MathObjectType and passes it to WriteOMathPara, WriteElement or
 * WriteArgumentElement. WriteElement adds a nested block holding the object's keyed properties,
 * grouped matrix columns and control properties. WriteArgumentElement writes the control
 * properties and a nonzero argument size instead. d calls m3 first and leaves the element it opens
 * unclosed, and N's jpiFO and O3 calls mirror those two steps.
 */
using System;
using ZenbeMex.Math;

namespace ZenbeMex.Internal {
	internal static class MUR
	{
		/// <summary>
		/// Branches on kUSiFt(). Any type not listed throws InvalidOperationException, and by then
		/// m3 has already been called on the writer.
		/// </summary>
		internal static void d(kUS mathObject, HUE controlProperties, cUR context)
		{
			kUR writer = context.cURiFt();
			writer.m3();
			switch (mathObject.kUSiFt())
			{
			// OMath and MatrixRow only open their element, so their properties and
			// controlProperties are never written here.
			case MathObjectType.OMath:
				writer.jpiFv(YFP.O(-746446022));
				return;
			case MathObjectType.OMathPara:
				// OMathPara takes no control properties, so controlProperties is ignored for it.
				MUR.WriteOMathPara(mathObject, context);
				return;
			case MathObjectType.Accent:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446040));
				return;
			case MathObjectType.Bar:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446052));
				return;
			case MathObjectType.BorderBox:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446080));
				return;
			case MathObjectType.Box:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446606));
				return;
			case MathObjectType.Delimiter:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446618));
				return;
			case MathObjectType.Array:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446616));
				return;
			case MathObjectType.GroupCharacter:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446626));
				return;
			case MathObjectType.Phantom:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446641));
				return;
			case MathObjectType.Degree:
				// Degree, Argument, Denominator, Numerator, FunctionName, Limit, SubscriptPart and
				// SuperscriptPart go through WriteArgumentElement, which casts the object to RUS,
				// so objects of these types must be RUS.
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446659));
				return;
			case MathObjectType.Argument:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446687));
				return;
			case MathObjectType.Fraction:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446677));
				return;
			case MathObjectType.Denominator:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446691));
				return;
			case MathObjectType.Numerator:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446719));
				return;
			case MathObjectType.Function:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446731));
				return;
			case MathObjectType.FunctionName:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446726));
				return;
			case MathObjectType.Limit:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446744));
				return;
			case MathObjectType.LowerLimit:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446756));
				return;
			case MathObjectType.UpperLimit:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446781));
				return;
			case MathObjectType.Matrix:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446798));
				return;
			case MathObjectType.MatrixRow:
				writer.jpiFv(YFP.O(-746446812));
				return;
			case MathObjectType.NAry:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446801));
				return;
			case MathObjectType.Radical:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446820));
				return;
			case MathObjectType.SubscriptPart:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446848));
				return;
			case MathObjectType.SuperscriptPart:
				MUR.WriteArgumentElement(mathObject, controlProperties, context, YFP.O(-746446348));
				return;
			case MathObjectType.PreSubSuperscript:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446344));
				return;
			case MathObjectType.Subscript:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446355));
				return;
			case MathObjectType.SubSuperscript:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446382));
				return;
			case MathObjectType.Superscript:
				MUR.WriteElement(mathObject, controlProperties, context, YFP.O(-746446398));
				return;
			default:
				throw new InvalidOperationException(YFP.O(-745957722));
			}
		}

		/// <summary>
		/// Opens the element, then opens a nested block and writes properties only when EgiFI()
		/// reports at least one. The closing jpiFO ends only that nested block.
		/// </summary>
		private static void WriteOMathPara(kUS mathObject, cUR context)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(YFP.O(-746446409));
			if (mathObject.EgiFI() > 0)
			{
				writer.jpiFv(YFP.O(-746446431));
				MUR.WriteProperties(mathObject, context);
				writer.jpiFO();
			}
		}

		private static void WriteElement(kUS mathObject, HUE controlProperties, cUR context, string elementName)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(elementName);
			// The nested block is written when any of the three sources has content; with none,
			// the element gets just its opening call. Inside the block the order is keyed
			// properties, then matrix columns, then control properties.
			if (mathObject.EgiFI() > 0 || MUR.HasControlProperties(controlProperties) || MUR.HasMatrixColumns(mathObject))
			{
				writer.jpiFv(elementName + YFP.O(-746446435));
				MUR.WriteProperties(mathObject, context);
				if (MUR.HasMatrixColumns(mathObject))
				{
					// The GUS cast is reached only after HasMatrixColumns has confirmed that the
					// type is Matrix.
					MUR.WriteMatrixColumns(((GUS)mathObject).V(), writer);
				}
				MUR.WriteControlProperties(controlProperties, context);
				writer.jpiFO();
			}
		}

		private static bool HasMatrixColumns(kUS mathObject)
		{
			// && short-circuits, so the GUS cast runs only for Matrix objects. A Matrix with zero
			// columns counts as having none.
			return mathObject.kUSiFt() == MathObjectType.Matrix && ((GUS)mathObject).V().O() != 0;
		}

		/// <summary>
		/// Merges adjacent columns with equal c() values into one WriteMatrixColumn call carrying
		/// their count. Example with values A, A, B: at i=0 the next column matches, so count
		/// becomes 2. At i=1 the next differs, so A is written with count 2 and count resets to 1.
		/// At i=2 there is no next column, so B is written with count 1.
		/// </summary>
		private static void WriteMatrixColumns(xUS columns, kUR writer)
		{
			writer.jpiFv(YFP.O(-746446458));
			int count = 1;
			for (int i = 0; i < columns.O(); i++)
			{
				lUS column = columns[i];
				lUS nextColumn = ((i + 1 < columns.O()) ? columns[i + 1] : null);
				// A group also ends once count has passed 64, and the next column starts a fresh
				// group at 1. The last column always closes its group because nextColumn is null.
				if (nextColumn == null || column.c() != nextColumn.c() || count > 64)
				{
					MUR.WriteMatrixColumn(column, count, writer);
					count = 1;
				}
				else if (column.c() == nextColumn.c())
				{
					count++;
				}
			}
			writer.jpiFO();
		}

		/// <summary>
		/// Writes two nested openings, then the count and the column's c() mapped through JCb.i,
		/// then closes both levels with two jpiFO calls.
		/// </summary>
		private static void WriteMatrixColumn(lUS column, int count, kUR writer)
		{
			writer.jpiFv(YFP.O(-746446454));
			writer.jpiFv(YFP.O(-746446467));
			writer.e(YFP.O(-746446494), count);
			writer.B(YFP.O(-746446512), JCb.i(column.c()));
			writer.jpiFO();
			writer.jpiFO();
		}

		/// <summary>
		/// Walks the properties by index, taking each key from EgiFa and each value from EgiFf.
		/// </summary>
		private static void WriteProperties(Hw properties, cUR context)
		{
			for (int i = 0; i < properties.EgiFI(); i++)
			{
				MUR.WriteProperty(properties.EgiFa(i), properties.EgiFf(i), context);
			}
		}

		/// <summary>
		/// Maps a numeric key to one attribute write; keys that are not listed write nothing. Each
		/// value is unboxed to the type its key expects, so a boxed value of any other type throws
		/// InvalidCastException.
		/// </summary>
		private static void WriteProperty(int key, object value, cUR context)
		{
			kUR writer = context.cURiFt();
			switch (key)
			{
			case 15010:
				writer.B(YFP.O(-746446523), nUb.e3((OfficeMathJustification)value));
				return;
			case 15030:
			// Keys 15030 and 15290 share one name and one nUb.I3 conversion.
			case 15290:
				writer.B(YFP.O(-746446532), nUb.I3((gUF)value));
				return;
			case 15040:
			case 15045:
			case 15280:
				MUR.WriteCharValue(writer, YFP.O(-746446520), (char)value);
				return;
			case 15050:
				writer.kURiFV(YFP.O(-746446560), (bool)value);
				return;
			case 15070:
				writer.kURiFV(YFP.O(-746446576), (bool)value);
				return;
			case 15080:
				writer.kURiFV(YFP.O(-746446591), (bool)value);
				return;
			case 15060:
				writer.kURiFV(YFP.O(-746445069), (bool)value);
				return;
			case 15090:
				writer.kURiFV(YFP.O(-746445085), (bool)value);
				return;
			case 15100:
				writer.kURiFV(YFP.O(-746445090), (bool)value);
				return;
			case 15110:
				writer.kURiFV(YFP.O(-746445106), (bool)value);
				return;
			case 15120:
				writer.kURiFV(YFP.O(-746445127), (bool)value);
				return;
			case 15130:
				writer.kURiFV(YFP.O(-746445198), (bool)value);
				return;
			case 15140:
				writer.kURiFV(YFP.O(-746445143), (bool)value);
				return;
			case 15150:
				MUR.u((zUS)value, writer);
				return;
			case 15160:
				writer.kURiFV(YFP.O(-746445182), (bool)value);
				return;
			case 15170:
				writer.kURiFV(YFP.O(-746445155), (bool)value);
				return;
			case 15180:
				MUR.WriteCharValue(writer, YFP.O(-746445216), (char)value);
				return;
			case 15190:
				MUR.WriteCharValue(writer, YFP.O(-746445225), (char)value);
				return;
			case 15200:
				MUR.WriteCharValue(writer, YFP.O(-746445242), (char)value);
				return;
			case 15210:
				writer.kURiFV(YFP.O(-746445259), (bool)value);
				return;
			case 15220:
				writer.B(YFP.O(-746445254), nUb.U3((aUS)value));
				return;
			case 15230:
			{
				// flag is true unless cURiFn() is true and cURiFB() is zero. It is passed to
				// nUb.F3 along with the value.
				bool flag = !context.cURiFn() || (int)context.cURiFB() != 0;
				writer.B(YFP.O(-746445310), nUb.F3((iUS)value, flag));
				return;
			}
			case 15240:
				writer.kURiFV(YFP.O(-746444815), (bool)value);
				return;
			case 15250:
				writer.kURiFV(YFP.O(-746444831), (bool)value);
				return;
			case 15260:
				writer.e(YFP.O(-746445282), (int)value);
				return;
			case 15270:
				writer.e(YFP.O(-746445266), (int)value);
				return;
			case 15300:
			{
				MUF position = (MUF)value;
				// MUF.Bottom goes through jpiFB with the name alone. Any other position is written
				// as the name with the value from nUb.p3.
				if (position != MUF.Bottom)
				{
					writer.B(YFP.O(-746444847), nUb.p3(position));
					return;
				}
				writer.jpiFB(YFP.O(-746444847));
				return;
			}
			case 15310:
				writer.kURiFV(YFP.O(-746444864), (bool)value);
				return;
			case 15320:
				writer.kURiFV(YFP.O(-746444875), (bool)value);
				return;
			case 15330:
				writer.kURiFV(YFP.O(-746444892), (bool)value);
				return;
			case 15340:
				writer.kURiFV(YFP.O(-746444908), (bool)value);
				return;
			case 15450:
				writer.kURiFV(YFP.O(-746444923), (bool)value);
				return;
			case 15460:
				writer.B(YFP.O(-746444939), nUb.s3((HUS)value));
				return;
			case 15470:
				writer.kURiFV(YFP.O(-746444962), (bool)value);
				return;
			case 15480:
				writer.e(YFP.O(-746444978), (int)value);
				return;
			case 15490:
				writer.e(YFP.O(-746444934), (int)value);
				return;
			case 15500:
				writer.e(YFP.O(-746444950), (int)value);
				return;
			case 15510:
				writer.B(YFP.O(-746445006), nUb.r3((wUS)value));
				return;
			case 15520:
				writer.kURiFV(YFP.O(-746445023), (bool)value);
				return;
			case 15530:
				writer.kURiFV(YFP.O(-746445039), (bool)value);
				return;
			case 15540:
				writer.kURiFV(YFP.O(-746445055), (bool)value);
				return;
			case 15550:
				writer.kURiFV(YFP.O(-746445583), (bool)value);
				return;
			}
		}

		/// <summary>
		/// When size.v() is true, only the name goes through jpiFB. Otherwise p receives the same
		/// name plus an attribute string and size.c() as text.
		/// </summary>
		internal static void u(zUS size, kUR writer)
		{
			if (size.v())
			{
				writer.jpiFB(YFP.O(-746445600));
				return;
			}
			writer.p(YFP.O(-746445600), new object[]
			{
				YFP.O(-746445612),
				size.c().ToString()
			});
		}

		/// <summary>
		/// Unlike WriteElement, the control properties are written directly under the element
		/// without a wrapping block. The size comes from casting the object to RUS.
		/// </summary>
		private static void WriteArgumentElement(kUS mathObject, HUE controlProperties, cUR context, string elementName)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(elementName);
			MUR.WriteControlProperties(controlProperties, context);
			int argumentSize = ((RUS)mathObject).c();
			// A size of zero writes nothing further.
			if (argumentSize != 0)
			{
				writer.jpiFv(YFP.O(-746445606));
				writer.e(YFP.O(-746445624), argumentSize);
				writer.jpiFO();
			}
		}

		private static bool HasControlProperties(HUE controlProperties)
		{
			return controlProperties.HUEiFv() != 0;
		}

		/// <summary>
		/// Writes nothing when HUEiFv() is zero. Otherwise the content sits between jpiFv and jpiFc
		/// calls that use the same name.
		/// </summary>
		private static void WriteControlProperties(HUE controlProperties, cUR context)
		{
			if (!MUR.HasControlProperties(controlProperties))
			{
				return;
			}
			kUR writer = context.cURiFt();
			writer.jpiFv(YFP.O(-746445634));
			if (controlProperties.HUEiFd())
			{
				// This path relies on controlProperties also being a wUE and context a bUV, and
				// fails the cast otherwise.
				tUV.O(YFP.O(-746331822), (wUE)controlProperties, (bUV)context);
			}
			else
			{
				qCF runProperties = (qCF)(object)controlProperties;
				// Each of T() and M() that is set gets its own kURiFJ, cURiFc, kURiFb3 sequence,
				// so cURiFc can run twice. With neither set, cURiFc runs once on its own.
				if (runProperties.T() || runProperties.M())
				{
					if (runProperties.T())
					{
						writer.kURiFJ(runProperties.j(), context.cURiFv());
						context.cURiFc(runProperties);
						writer.kURiFb3();
					}
					if (runProperties.M())
					{
						writer.kURiFJ(runProperties.F(), context.cURiFv());
						context.cURiFc(runProperties);
						writer.kURiFb3();
					}
				}
				else
				{
					context.cURiFc(runProperties);
				}
			}
			writer.jpiFc(YFP.O(-746445634));
		}

		/// <summary>
		/// Calls jpiFO and then O3, the reverse of d's m3 call followed by opening the element.
		/// </summary>
		internal static void N(kUR writer)
		{
			writer.jpiFO();
			writer.O3();
		}

		private static void WriteCharValue(kUR writer, string elementName, char value)
		{
			// A '\0' char is written as an empty string rather than as a NUL character.
			string text = ((value != '\0') ? value.ToString() : string.Empty);
			writer.jpiFv(elementName);
			writer.jpiFY(YFP.O(-746445651), text);
			writer.jpiFc(elementName);
		}
	}
}
