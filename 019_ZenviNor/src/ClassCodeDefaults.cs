/*
 * Gives class code GraphicalPrimitiveElements a count of 8, in a new dictionary on each call.
 */
using ZenviNor.FileFormats.Cgm.Enums;
using System.Collections.Generic;

internal sealed class ClassCodeDefaults : CgmCommandBase
{
	public override Dictionary<ClassCode, int> ClassCodeCounts()
	{
		return new Dictionary<ClassCode, int> { { ClassCode.GraphicalPrimitiveElements, 8 } };
	}
}
