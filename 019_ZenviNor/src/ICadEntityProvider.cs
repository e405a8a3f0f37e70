/*
 * Returns a CadEntityBase from the CAD objects namespace for the implementing object.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal interface ICadEntityProvider
{
	CadEntityBase GetCadEntity();
}
