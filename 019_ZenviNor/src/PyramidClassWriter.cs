/*
 * Writes a pyramid object after the base data in three marked subclasses: the history-node
 * parameters, an empty profile section, then the pyramid parameters. Each parameter is written
 * under its own Type as the group code, in list order.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class PyramidClassWriter : DbEvalExprSerializer
{
	protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
	{
		base.WriteSubclassData(cadObject, writer);
		CadAcshPyramidClass obj = (CadAcshPyramidClass)cadObject;
		writer.WriteAttribute(100, "AcDbShHistoryNode");
		foreach (CadParameter shHistoryNodeParameter in obj.ShHistoryNodeParameterList)
		{
			writer.WriteAttribute(shHistoryNodeParameter.Type, shHistoryNodeParameter, false);
		}
		writer.WriteAttribute(100, "AcDbShProfile");
		writer.WriteAttribute(100, "AcDbShPyramid");
		foreach (CadParameter shPyramidParameter in obj.ShPyramidParameterList)
		{
			writer.WriteAttribute(shPyramidParameter.Type, shPyramidParameter, false);
		}
	}
}
