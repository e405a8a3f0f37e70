/*
 * A settings object whose geometry is a BoundedCollection stored under one property key. The
 * dictionary constructor reads the geometry from that key. The rectangle constructor stores the
 * new geometry's properties under it. Both constructors then subscribe OnChanged2 to geometry
 * changes.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class RectangleSettings : SettingsBase2
{
	private BoundedCollection geometry;

	public RectangleSettings(Dictionary<string, object> properties)
		: base(properties)
	{
		// A missing key throws KeyNotFoundException, and a value that is not a dictionary throws
		// InvalidCastException.
		SetGeometry(new BoundedCollection((Dictionary<string, object>)properties[ResourceStrings2.GetString(-923777807)]));
		SubscribeToGeometry();
	}

	public RectangleSettings(ZenviNor.Rectangle rectangle = default(ZenviNor.Rectangle))
	{
		SetGeometry(new BoundedCollection(rectangle));
		SetValue(ResourceStrings2.GetString(-923777807), GetGeometry().GetProperties());
		SubscribeToGeometry();
	}

	public BoundedCollection GetGeometry()
	{
		return geometry;
	}

	private void SetGeometry(BoundedCollection value)
	{
		geometry = value;
	}

	private void SubscribeToGeometry()
	{
		BoundedCollection collection = GetGeometry();
		collection.AddHandler(new EventHandler(OnChanged2));
	}
}
