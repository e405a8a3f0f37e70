/*
 * Writes a CAD history-class object by first writing the base writer's subclass data, then each
 * entry of its parameter list in list order, keyed by that parameter's own type.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Cad;

internal sealed class CadAcshHistoryClassWriter : CadObjectWriter2
{
	protected override string GetObjectName()
	{
		return ResourceStrings2.GetString(-923315882);
	}

	protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject baseObj, CadFileWriter output)
	{
		base.WriteSubclassData(baseObj, output);
		// The cast throws InvalidCastException if baseObj is not a CadAcshHistoryClass.
		foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter param in ((ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass)baseObj).AcshHistoryClassParameterList)
		{
			output.WriteAttribute(param.Type, param, false);
		}
	}
}
