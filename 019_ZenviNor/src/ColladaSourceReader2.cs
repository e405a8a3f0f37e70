/*
 * Implements both PathSegmentWriter hooks as no-ops: ReadNode does nothing, and TryReadInputs
 * returns false with both out vectors set to null.
 */
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class ColladaSourceReader2 : PathSegmentWriter
{
	internal override void ReadNode(ElementHolder element, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
	{
	}

	internal override bool TryReadInputs(ElementHolder element, Collada collada, out Vector3D2 minimum, out Vector3D2 maximum)
	{
		minimum = null;
		maximum = null;
		return false;
	}
}
