/*
 * Exposes a read-only pair of SearchCriteria, one on the left and one on the right.
 */
using GalnoRas.Watermark.Search.SearchCriteria;

internal interface BinarySearchCriteria
{
	SearchCriteria Right { get; }

	SearchCriteria Left { get; }
}
