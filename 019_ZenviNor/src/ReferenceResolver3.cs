/*
 * Resolves a style value from its short kind code. Kind 12 gives a fixed catalog value. Kind 35
 * looks the description up in the subclass table and throws the FromString exception when the
 * lookup returns null. Any other kind goes to the base resolver.
 */
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class ReferenceResolver3 : ObjectReaderBase
{
	public abstract Registry2<CodedValue> GetLookupTable();

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		short kind = accessor.GetShortValue();
		if (kind == 12)
		{
			return StyleCatalog.Primitives2.fjrq;
		}
		if (kind == 35)
		{
			CodedValue value = GetLookupTable().drok(accessor.GetDescription());
			if (value == null)
			{
				throw FromString(accessor.GetDescription());
			}
			return value;
		}
		return base.CreateExpression(accessor, resolver);
	}
}
