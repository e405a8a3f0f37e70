/*
 * Declares a single parameterless Refresh operation with no result.
 */
using ZenviNor.FileFormats.Ifc;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

internal interface IRefreshable
{
	void Refresh();
}
