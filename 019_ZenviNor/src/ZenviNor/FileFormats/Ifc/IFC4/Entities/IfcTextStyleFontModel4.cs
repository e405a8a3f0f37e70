namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq;
using FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Entity type IfcTextStyleFontModel defined in schema ifc4
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcTextStyleFontModel4 : IfcPreDefinedTextFont4, IIfcStringEntity, IEntityModel, INamedEntity, IDefinedEntity, IIfcEntity, IDrawingEntity
{
	#region Qualifier Methods

	IfcCollection<string> IIfcStringEntity.GetStringValues()
	{
		return this.FontFamily == null ? null : this.FontFamily.Select(fontName => fontName.Value);
	}

	string IIfcStringEntity.GetStringValue()
	{
		return this.FontStyle == null ? null : this.FontStyle.Value;
	}

	bool IIfcStringEntity.TryGetNumber(out double number)
	{
		number = 0;
		if (this.FontSize != null && this.FontSize.Value is IfcPositiveLengthMeasure4)
		{
			number = ((IfcPositiveLengthMeasure4)this.FontSize.Value).Value.Value;
			return true;
		}
		return false;
	}
	#endregion

	#region Attributes

	/// <summary>
	/// Attribute FontFamily
	/// </summary>
	[EntityAttribute]
	[TypeReference(TargetType = typeof(IfcTextFontName4))]
	public IfcCollection<IfcTextFontName4> FontFamily { get; set; }
	
	/// <summary>
	/// Attribute FontStyle
	/// </summary>
	[EntityAttribute]
	public IfcFontStyle4 FontStyle { get; set; }
	
	/// <summary>
	/// Attribute FontVariant
	/// </summary>
	[EntityAttribute]
	public IfcFontVariant4 FontVariant { get; set; }
	
	/// <summary>
	/// Attribute FontWeight
	/// </summary>
	[EntityAttribute]
	public IfcFontWeight4 FontWeight { get; set; }
	
	/// <summary>
	/// Attribute FontSize
	/// </summary>
	[EntityAttribute]
	public IfcSizeSelect4 FontSize { get; set; }
	#endregion
}
