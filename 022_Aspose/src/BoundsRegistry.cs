/*
 * Keeps one static dictionary from objects with bounds to their BoundsInfo, plus a public shared
 * object called SyncRoot.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal static class BoundsRegistry
{
	private static readonly Dictionary<IObjectWithBounds, BoundsInfo> boundsByObject = new Dictionary<IObjectWithBounds, BoundsInfo>();

	public static object SyncRoot = new object();
}
