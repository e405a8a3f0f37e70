/*
 * Readiness-checkable factory that builds value factories from sized bytes and counter sets.
 */
#nullable disable
internal interface IAsyncResolver : IReadinessCheck
{
  IValueFactory2 CreateValueFactory(int width, int height, byte[] data);

  IExtendedCounterSet CreateCounterSet(object source);
}
