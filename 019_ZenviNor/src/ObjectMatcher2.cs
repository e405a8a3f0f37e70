/*
 * Decides whether this handler applies to some render options by testing that their mode equals
 * this handler's private mode field.
 */
using ZenviNor.System;
using ZenviNor.System.Collections.Generic;
using ZenviNor.System.IO;
using ZenviNor.System.Reflection;
using ZenviNor.System.Drawing;
using ZenviNor.Extensions;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ObjectMatcher2 : FormatHandler
{
	private RenderMode4 mode;

	public override bool Matches(RenderOptions4 options)
	{
		return mode == options.GetMode();
	}
}
