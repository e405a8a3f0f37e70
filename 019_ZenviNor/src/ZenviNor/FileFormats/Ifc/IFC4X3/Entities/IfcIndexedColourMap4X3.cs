using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public class IfcIndexedColourMap4X3 : IfcPresentationItem4X3
{
	private IfcTessellatedFaceSet4X3 mappedTo;

	private IfcNormalisedRatioMeasure4X3 opacity;

	private IfcColourRgbList4X3 colours;

	private IfcCollection<IfcPositiveInteger4X3> colourIndex;

	[EntityAttribute]
	public IfcTessellatedFaceSet4X3 MappedTo
	{
		get
		{
			return mappedTo;
		}
		set
		{
			mappedTo = value;
		}
	}

	[EntityAttribute]
	public IfcNormalisedRatioMeasure4X3 Opacity
	{
		get
		{
			return opacity;
		}
		set
		{
			opacity = value;
		}
	}

	[EntityAttribute]
	public IfcColourRgbList4X3 Colours
	{
		get
		{
			return colours;
		}
		set
		{
			colours = value;
		}
	}

	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcPositiveInteger4X3))]
	public IfcCollection<IfcPositiveInteger4X3> ColourIndex
	{
		get
		{
			return colourIndex;
		}
		set
		{
			colourIndex = value;
		}
	}
}
