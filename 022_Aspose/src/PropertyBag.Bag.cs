/*
 * Wraps a given tag dictionary. When built empty, it calls xtl(0) and sets GpsAltitudeRef to an
 * empty list.
 */
using System.Collections.Generic;

internal sealed partial class PropertyBag : PropertyBagBase
{
	#region --- Fields ---

	private int count;
	#endregion

	public PropertyBag(Dictionary<string, object> tags) : base(tags)
	{
	}
	#region --- Constructors ---
	public PropertyBag()
	{
		xtl(0);
		uje("GpsAltitudeRef", new List<object>());
	}
	#endregion
}
