/*
 * Contract that exports properties and converts a CompositeNode's nodes with an IRenderStep.
 */
using ZenbeMex;

internal interface IRenderContext
{
  void ExportProperties();

  void ConvertNodes(CompositeNode node, IRenderStep step);
}
