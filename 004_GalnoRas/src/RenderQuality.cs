/// <summary>
/// Seven quality levels, Quality0 through Quality6, with implicit values 0 to 6.
/// </summary>
internal enum RenderQuality
{
    Quality0,
    Quality1,
    Quality2,
    Quality3,
    Quality4,
    Quality5,
    Quality6
}
