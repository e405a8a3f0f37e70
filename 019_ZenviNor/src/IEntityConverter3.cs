/*
 * Turns a record-holding source into a font program through one conversion method.
 */
using ZenviNor;
using ZenviNor.ExceptionExtensions;

#nullable disable
internal interface IEntityConverter3
{
  FontProgram Convert(IHasRecords source);
}
