/*
 * Maps viewport table fields between the stream and the viewport object. ReadGridSpacing and
 * ReadStatusFields read view geometry and status fields into the viewport, while ReadSnapAngle and
 * ReadViewHeightValue write the same fields in the same order through reader. ReadExtraData then
 * resolves the reference handles into a clipping object, frozen layers and a visual style. It
 * relies on the frozen layer count, which ReadStatusFields must already have read.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class ViewportSettingsRecord : ViewportReader
{
	private int frozenLayerCount;

	protected override void ReadGridSpacing()
	{
		Read3DPointInto(GetViewport().ViewTargetVector);
		Read3DPointInto(GetViewport().ViewDirectionVector);
		// Angles are kept in degrees on the viewport and stored as radians; the writer converts
		// back.
		GetViewport().TwistAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		GetViewport().ViewHeight = ReadDoubleField();
		GetViewport().PerspectiveLensLength = ReadDoubleField();
		GetViewport().FrontClipZValue = ReadDoubleField();
		GetViewport().BackClipZValue = ReadDoubleField();
		GetViewport().SnapAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		ReadPoint2DInto(GetViewport().ViewCenterPoint);
		ReadPoint2DInto(GetViewport().SnapBasePoint);
		ReadPoint2DInto(GetViewport().SnapSpacing);
		ReadPoint2DInto(GetViewport().GridSpacing);
		GetViewport().CircleZoomPresent = ReadShort();
	}

	protected override void ReadSnapAngle()
	{
		reader.WritePoint3D(GetViewport().ViewTargetVector);
		reader.WritePoint3D(GetViewport().ViewDirectionVector);
		reader.WriteDouble(AngleConverter.DegreesToRadians(GetViewport().TwistAngle));
		reader.WriteDouble(GetViewport().ViewHeight);
		reader.WriteDouble(GetViewport().PerspectiveLensLength);
		reader.WriteDouble(GetViewport().FrontClipZValue);
		reader.WriteDouble(GetViewport().BackClipZValue);
		reader.WriteDouble(AngleConverter.DegreesToRadians(GetViewport().SnapAngle));
		reader.WritePoint2D(GetViewport().ViewCenterPoint);
		reader.WritePoint2D(GetViewport().SnapBasePoint);
		reader.WritePoint2D(GetViewport().SnapSpacing);
		reader.WritePoint2D(GetViewport().GridSpacing);
		reader.WriteSmallInt(GetViewport().CircleZoomPresent);
	}

	protected override void ReadStatusFields()
	{
		// Kept only so ReadExtraData knows how many layer references to collect.
		frozenLayerCount = ReadInt();
		GetViewport().ViewPortStatus = ReadInt();
		GetViewport().HasNewStatus = true;
		GetViewport().PlotStyleSheetName = ReadText();
		GetViewport().RenderMode = ReadByteValue();
		// Each bit becomes 1 or 0; the writer turns any non-zero value back into true.
		GetViewport().DisplayUcs = (short)(ReadBit() ? 1 : 0);
		GetViewport().UcsPerViewPort = (short)(ReadBit() ? 1 : 0);
		Read3DPointInto(GetViewport().OriginUcs);
		Read3DPointInto(GetViewport().AxisXOfUcs);
		Read3DPointInto(GetViewport().AxisYOfUcs);
		GetViewport().Elevation = ReadDoubleField();
		GetViewport().Orthographic = ReadShort();
	}

	protected override void ReadViewHeightValue()
	{
		// A frozen layer count of 0 is always written here, whatever FrozenLayerObjectIdList
		// holds.
		reader.WriteInteger(0);
		reader.WriteInteger(GetViewport().ViewPortStatus);
		GetViewport().HasNewStatus = true;
		WriteText(GetViewport().PlotStyleSheetName);
		reader.WriteByte((byte)GetViewport().RenderMode);
		reader.WriteFlag(GetViewport().DisplayUcs != 0);
		reader.WriteFlag(GetViewport().UcsPerViewPort != 0);
		reader.WritePoint3D(GetViewport().OriginUcs);
		reader.WritePoint3D(GetViewport().AxisXOfUcs);
		reader.WritePoint3D(GetViewport().AxisYOfUcs);
		reader.WriteDouble(GetViewport().Elevation);
		reader.WriteSmallInt(GetViewport().Orthographic);
	}

	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		// Fewer than three references skip all handle resolution.
		if (GetReferences().Count < 3)
		{
			return;
		}
		int remaining = frozenLayerCount;
		bool firstLayerSeen = false;
		foreach (HandleEntry item in GetReferences())
		{
			DwgObjectReader entry = entities.FindByHandle(item.GetHandle());
			CadEntityHandler2 handler = entry as CadEntityHandler2;
			if (handler != null)
			{
				CadEntityBase cadEntityBase = handler.GetEntity();
				if (cadEntityBase is CadCircle || cadEntityBase is CadEllipse || cadEntityBase is CadLwPolyline || cadEntityBase is CadRegion)
				{
					// A later matching entity overwrites an earlier one, so the last clipping
					// shape wins.
					GetViewport().ViewportClippingObjectId = cadEntityBase.ObjectHandle;
				}
			}
			LayerRecord3 layer = entry as LayerRecord3;
			if (layer != null)
			{
				// The first layer reference is skipped; with a count of 2 and layers L1 to L4, L2
				// and L3 are added.
				if (firstLayerSeen)
				{
					if (remaining > 0)
					{
						GetViewport().FrozenLayerObjectIdList.Add(layer.GetLayerTable().ObjectHandle);
						remaining--;
					}
				}
				else
				{
					firstLayerSeen = true;
				}
			}
			if (entry is VisualStyleObject2)
			{
				// The handle is formatted with a format string from the resource table.
				GetViewport().VisualStyleHandle = entry.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
			}
		}
	}
}
