/*
 * Exposes a document's images, fields and child nodes, each as a list.
 */
using System.Collections.Generic;
using GalnoRas.Search.Common;

internal interface DocumentBase2
{
	List<DocumentImage> Images();

	List<DocumentField> Fields();

	List<DocumentNode3> Children();
}
