/// <summary>
/// Holds three unsigned values, named version, width and height, with no behavior.
/// </summary>
internal sealed class ChannelIds
{
  private uint m_version;
  private uint m_width;
  private uint m_height;
}
