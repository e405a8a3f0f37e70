/*
 * Contract that gives a count and an enumeration of IEmbeddedResource items.
 */
using System.Collections.Generic;

internal interface IResourceProvider
{
  int GetCount();

  IEnumerable<IEmbeddedResource> GetResources();
}
