/*
 * Read-only sequence of BaseNode items that can be enumerated, indexed by position and counted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal interface IFrameCollection : IEnumerable<BaseNode>, IEnumerable
{
	/// <summary>
	/// IndexerName makes the compiled indexer property appear as Node instead of Item to other .NET
	/// languages.
	/// </summary>
	[IndexerName("Node")]
	BaseNode this[int index]
	{
		get;
	}

	int Count();
}
