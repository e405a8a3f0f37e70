/*
 * Abstract composite node with a read-write array of box metrics.
 */
using Newtonsoft.Json;

internal abstract class ItemBase : CompositeNode4
{
	internal abstract BoxMetrics[] Metrics();

	internal abstract void SetMetrics(BoxMetrics[] metrics);
}
