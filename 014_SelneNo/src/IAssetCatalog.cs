/*
 * Declares a disposable block reader that exposes a header node, a length, block metadata, and
 * fallback, default, root, parent, current, next, previous and last nodes.
 */
using System;
using System.Runtime.CompilerServices;

internal interface IAssetCatalog : IBlockReader, IDisposable
{
	[SpecialName]
	BaseNode GetHeader();

	[SpecialName]
	long GetLength();

	[SpecialName]
	AssetMetadata GetBlockData();

	BaseNode GetFallback();

	BaseNode GetDefault();

	BaseNode GetRoot();

	BaseNode GetParent();

	BaseNode GetCurrent();

	BaseNode GetNext();

	BaseNode GetPrevious();

	BaseNode GetLast();
}
