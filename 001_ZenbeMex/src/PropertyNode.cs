using System.Collections.Generic;
using ZenbeMex.XAttr;

internal sealed class PropertyNode : AnchorData
{
	/// <summary>
	/// Creates an instance of this class.
	/// </summary>
	internal PropertyNode(string glyphs)
		: base(glyphs)
	{
	}

	/// <summary>
	/// Creates an instance of this class.
	/// </summary>
	internal PropertyNode(List<TextItem> codes) : base(codes)
	{
	}

	/// <summary>
	/// Creates a copy instance of this class.
	/// </summary>
	/// <param name="glyphInfo">Source instance.</param>
	internal PropertyNode(PropertyNode glyphInfo) : base(glyphInfo)
	{
	}

	/// <summary>
	/// Creates new instance of the same class with the same property values.
	/// </summary>
	internal override AnchorData Copy()
	{
		// The copy constructor duplicates the base state, so the clone carries the same property
		// values as this instance.
		PropertyNode clone = new PropertyNode(this);
		return clone;
	}
	#region protected methods

	/// <summary>
	/// Gets the title.
	/// </summary>
	protected override string Title
	{
		// The title text comes from the shared string table, so it is looked up on every read and
		// never stored on the instance.
		[DisplayName]
		get { return StringTable2.Lookup(-2076739521); }
	}

	#endregion
}
