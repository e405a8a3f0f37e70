/// <summary>
/// Handle ignores both arguments and only calls AppInitializer.d().
/// </summary>
internal sealed class SignalSink
{
  internal void Handle(StreamList2 streams, NullableSettings settings)
  {
    AppInitializer.d();
  }
}
