/*
 * Exposes one parameterless ReleaseFonts operation for implementers to call.
 */
#nullable disable
internal interface IUpdatable
{
  void ReleaseFonts();
}
