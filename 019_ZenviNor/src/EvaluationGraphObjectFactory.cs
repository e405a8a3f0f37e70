/*
 * Returns a new CadAcadEvaluationGraph whenever a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class EvaluationGraphObjectFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadAcadEvaluationGraph();
	}
}
