/// <summary>
/// Copies the palette of a LayerReference2 element's source state into the current drawing state's
/// palette, starting at the element's start index; entries outside that range stay as they were.
/// Any other element type raises ArgumentException naming both types.
/// </summary>
internal sealed class DataBlockCopier : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		LayerReference2 layerReference = element as LayerReference2;
		if (layerReference == null)
		{
			throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		DrawingState6 drawingState = state.GetBrush().GetContext().GetDrawingState();
		int num = layerReference.GetStartIndex();
		for (int i = 0; i < layerReference.GetSourceState().GetPalette().Length; i++)
		{
			drawingState.GetPalette()[num + i] = layerReference.GetSourceState().GetPalette()[i];
		}
	}
}
