/*
 * Reports the Deflate node kind as its element and returns that same enum value on every call.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ptmatrix.IO;
using ZenviNor.FileFormats.Ptmatrix.IO.Compression;
using ZenviNor.System.IO;
using ZenviNor.FileFormats.Ptmatrix.IO.Cms;

internal sealed class KindSevenProvider : ElementSource2
{
	internal override NodeKind6 GetElement()
	{
		return NodeKind6.Deflate;
	}
}
