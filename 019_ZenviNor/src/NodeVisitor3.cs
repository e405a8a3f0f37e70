/*
 * Removes one item from a non-null reader through PopItem and does nothing else with it; a null
 * reader returns at once.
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

internal sealed class NodeVisitor3 : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		TypedValue value = reader.PopItem();
	}
}
