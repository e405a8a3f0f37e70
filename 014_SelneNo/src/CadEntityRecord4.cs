/*
 * Holds the cad attributes of one entity record, each created in the constructor through
 * CadAttributeFactory.AddTag with this record as owner and the name "CadLeader", and exposes them
 * through get and set methods. Color, flags, line type name and name pass through to the value
 * stored inside their entry objects. The linked handle, line weight, closed flag and the plot
 * style, material and shadow handles are exchanged as whole entry objects.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents a cad entity record with color, line and handle attributes.
/// </summary>
[Label]
internal sealed partial class CadEntityRecord4 : CadEntityWithHandles
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CadEntityRecord4"/> class.
	/// </summary>
	public CadEntityRecord4()
	{
		// Each AddTag result is cast to the entry type its field holds; the Cad005 tag is added
		// but its result is not kept in a field.
		nameHandle = (CadStringEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad002, this, "CadLeader");
		CadAttributeFactory.AddTag(CadEntityAttribute.Cad005, this, "CadLeader");
		flags = (CadShortEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad070, this, "CadLeader");
		colorIndex = (CadShortEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad062, this, "CadLeader");
		linkedHandle = (CadInt32EntityProperty)CadAttributeFactory.AddTag(CadEntityAttribute.Cad420, this, "CadLeader");
		lineTypeHandle = (CadStringEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad006, this, "CadLeader");
		closedFlag = (CadBoolEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad290, this, "CadLeader");
		lineWeight = (CadShortEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad370, this, "CadLeader");
		plotStyleHandle = (CadStringEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad390, this, "CadLeader");
		materialHandle = (CadStringEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad347, this, "CadLeader");
		shadowHandle = (CadStringEntry)CadAttributeFactory.AddTag(CadEntityAttribute.Cad348, this, "CadLeader");
	}

	public CadInt32EntityProperty GetLinkedHandle()
	{
		return linkedHandle;
	}

	public void SetLinkedHandle(CadInt32EntityProperty value)
	{
		linkedHandle = value;
	}

	public short GetColor()
	{
		// Reads the short held by the color entry; SetColor writes into that same entry instead of
		// replacing it.
		return colorIndex.GetValue52();
	}

	public void SetColor(short value)
	{
		colorIndex.SetValue(value);
	}

	public short GetFlags()
	{
		return flags.GetValue52();
	}

	public void SetFlags(short value)
	{
		flags.SetValue(value);
	}

	/// <summary>
	/// The line type field is a string entry, so the name is read and written through its stored
	/// value.
	/// </summary>
	public string GetLineTypeName()
	{
		return lineTypeHandle.GetValue52();
	}

	public void SetLineTypeName(string value)
	{
		lineTypeHandle.SetValue(value);
	}

	public CadShortEntry GetLineWeight()
	{
		return lineWeight;
	}

	/// <summary>
	/// Swaps the whole entry object, unlike SetColor and SetFlags, which write into the existing
	/// entry.
	/// </summary>
	public void SetLineWeight(CadShortEntry value)
	{
		lineWeight = value;
	}

	public CadStringEntry GetShadowHandle()
	{
		return shadowHandle;
	}

	public void SetShadowHandle(CadStringEntry value)
	{
		shadowHandle = value;
	}

	public CadStringEntry GetMaterialHandle()
	{
		return materialHandle;
	}

	public void SetMaterialHandle(CadStringEntry value)
	{
		materialHandle = value;
	}

	public string GetName()
	{
		return nameHandle.GetValue52();
	}

	/// <summary>
	/// Writes into the entry created for Cad002 in the constructor.
	/// </summary>
	public void SetName(string value)
	{
		nameHandle.SetValue(value);
	}

	public CadBoolEntry GetClosedFlag()
	{
		return closedFlag;
	}

	public void SetClosedFlag(CadBoolEntry value)
	{
		closedFlag = value;
	}

	public CadStringEntry GetPlotStyleHandle()
	{
		return plotStyleHandle;
	}

	public void SetPlotStyleHandle(CadStringEntry value)
	{
		plotStyleHandle = value;
	}
}
