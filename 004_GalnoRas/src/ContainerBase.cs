/*
 * Abstract composite node, by way of ResourceBase2, that adds paired getters and setters for a
 * list of SeriesItem sections and a BoxStyleBase layout.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Newtonsoft.Json;

internal abstract class ContainerBase : ResourceBase2
{
	internal abstract List<SeriesItem> Sections();

	internal abstract void SetSections(List<SeriesItem> sections);

	internal abstract BoxStyleBase Layout();

	internal abstract void SetLayout(BoxStyleBase layout);
}
