/*
 * Defines a dictionary object that tags itself with the ACMDATADICTIONARY type name and dispatches
 * itself to a CadObjectVisitor2 when visited.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;

internal sealed class AcmDataDictionary : CadDictionaryBase
{
	public AcmDataDictionary()
	{
		fokl(CadObjectTypeName.ACMDATADICTIONARY);
	}

	internal override void Accept(ICadEntityVisitor visitor)
	{
		((CadObjectVisitor2)visitor).VisitCadAcDbVisualStyleRecord(this);
	}
}
