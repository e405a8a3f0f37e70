/*
 * Supplies a new CadSectionManager instance on every base object request.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Section;

internal sealed class SectionManagerFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadSectionManager();
	}
}
