/*
 * Keeps one static table of four bit shifts: 16, 8, 0, 24.
 */
namespace Aspose.PSD
{
  internal class ArgbChannelShifts : ArgbBase
  {
    internal static int[] BitShifts = new int[4]{ 16, 8, 0, 24 };
  }
}
