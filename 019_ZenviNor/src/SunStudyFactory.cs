/*
 * Supplies a new CadSunStudy object on every GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.SunStudy;

internal sealed class SunStudyFactory : IBaseObjectProvider
{
  public CadBaseObject GetBaseObject() => new CadSunStudy();
}
