/*
 * Reports client and window rectangles, dock setting and maximized state.
 */
using System.Drawing;

#nullable disable
internal interface IBoundsProvider2
{
  Rectangle GetClientRect();

  Rectangle GetWindowRect();

  ColorCode GetDock();

  bool IsMaximized();
}
