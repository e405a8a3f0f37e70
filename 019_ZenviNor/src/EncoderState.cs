/*
 * Holds mutable encoder state: a count, an integer stack and a bucket array. The array starts
 * empty rather than null, so its Length can be read at once.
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

internal sealed class EncoderState
{
	internal int Count;
	internal IntStack Table;
	internal int[] Buckets;

	public EncoderState()
	{
		Table = new IntStack();
		Buckets = new int[0];
	}
}
