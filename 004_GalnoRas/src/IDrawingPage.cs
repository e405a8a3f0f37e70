/*
 * Resource handle for a drawn page that reports its image format, its page and its frame size.
 */
using System;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Drawing;

internal interface IDrawingPage : IResourceHandle, IAuxDisposable, IDisposable, IEquatable<IResourceHandle>, FillContent
{
	Image2DFormat ImageFormat();

	Fraction Page();

	FrameSize Options();
}
