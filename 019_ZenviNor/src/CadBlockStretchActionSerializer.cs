/*
 * Writes the stretch-action subclass of a CAD block action after the base action's data. It emits
 * the subclass marker, then the action's attributes in a fixed sequence. Raw xdata entries are
 * placed between attributes 72 and 73, and each element's parameters are placed after 73.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class CadBlockStretchActionSerializer : BlockActionWriter
{
	protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
	{
		// The base writer's groups must come first, because the file order follows the class
		// hierarchy from base to subclass.
		base.WriteSubclassData(cadObject, writer);
		CadBlockStretchAction cadBlockStretchAction = (CadBlockStretchAction)cadObject;
		// The subclass marker must come before any of this subclass's attributes.
		writer.WriteAttribute(CadEntityAttribute.Cad100, "AcDbBlockStretchAction");
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad092, cadBlockStretchAction.Attribute92);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad301, cadBlockStretchAction.Attribute301);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad093, cadBlockStretchAction.Attribute93);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad302, cadBlockStretchAction.Attribute302);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad072, cadBlockStretchAction.Attribute72);
		// Entries of the xdata at position 2 are copied as code and value pairs exactly as stored,
		// in the middle of the attribute sequence.
		foreach (CadCodeValue data in cadBlockStretchAction.XdataContainer.Xdatas[2].DataList)
		{
			writer.WriteCodeValue(data);
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad073, cadBlockStretchAction.Attribute73);
		// Parameters are written element by element in list order, and each uses its own Type as
		// the group code.
		foreach (CadBlockStretchActionElement blockStretchActionElement in cadBlockStretchAction.BlockStretchActionElements)
		{
			foreach (CadParameter parameters in blockStretchActionElement.ParametersList)
			{
				writer.WriteAttribute(parameters.Type, parameters, false);
			}
		}
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad140, cadBlockStretchAction.Attribute140);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad141, cadBlockStretchAction.Attribute141);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad280, cadBlockStretchAction.Attribute280);
	}
}
