/// <summary>
/// Applies a clip rectangle to the drawing state and serialises the two elements that describe it.
/// WriteValue sorts incoming elements by payload into the clip-region and bounding-box fields.
/// WriteMarker writes them in that order, then the byte 104, the same number GetName formats.
/// Accept does nothing until a bounding box is set. It then outlines the fitted box as a path,
/// renders through the current collection or group, and sets the clip flag from the clip-region
/// integer.
/// </summary>
internal sealed class ClipRegionRecord2 : RecordBase4
{
	private ElementHolder2 clipRegion;

	private ElementHolder2 boundingBox;

	public override void Accept(IDocumentState state)
	{
		IRecordBuffer buffer = (IRecordBuffer)state;
		if (boundingBox != null)
		{
			// The two branches differ only in the type cast from GetCurrent: a MapEditor buffer
			// must hold an EntityCollection4 and any other buffer an ObjectGroupState, or the cast
			// throws.
			if (buffer is MapEditor)
			{
				EntityCollection4 collection = (EntityCollection4)buffer.GetCurrent();
				// OnAttached runs only when no handler exists yet, so repeated Accept calls keep
				// the existing handler.
				if (collection.GetHandler() == null)
				{
					collection.OnAttached();
				}
				FloatRect rect = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), state.GetBody());
				buffer.GetBody().__n709ebab9108493d3d4753fd6();
				((IPathBuilder)(object)state.GetBody()).AddPathOutline(rect, true);
				buffer.GetBody().__nbc1c79c8abfacfc0fab35a9b();
				collection.OnRender();
				buffer.SetVisible(true);
				if (clipRegion != null)
				{
					int indicator = RecordBase4.GetInt(clipRegion);
					collection.GetHandler().__n7ca110b6286318fc92687db2(true);
					// Only an indicator of exactly 1 selects ClipFlag.Clip; 0, 2 or any other
					// value selects NoClip.
					if (indicator == 1)
					{
						collection.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.Clip);
					}
					else
					{
						collection.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.NoClip);
					}
				}
			}
			else
			{
				ObjectGroupState group = (ObjectGroupState)buffer.GetCurrent();
				if (group.GetHandler() == null)
				{
					group.OnAttached();
				}
				FloatRect rect2 = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), state.GetBody());
				buffer.GetBody().__n709ebab9108493d3d4753fd6();
				((IPathBuilder)(object)state.GetBody()).AddPathOutline(rect2, true);
				buffer.GetBody().__nbc1c79c8abfacfc0fab35a9b();
				group.OnRender();
				buffer.SetVisible(true);
				if (clipRegion != null)
				{
					int indicator2 = RecordBase4.GetInt(clipRegion);
					group.GetHandler().__n7ca110b6286318fc92687db2(true);
					if (indicator2 == 1)
					{
						group.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.Clip);
					}
					else
					{
						group.GetHandler().__n14b554f3a176304893c33fd9(ClipFlag.NoClip);
					}
				}
			}
		}
	}

	public override string GetName()
	{
		return RecordBase4.ToHexString(104);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(clipRegion, writer);
		RecordBase4.WriteObject(boundingBox, writer);
		writer.WriteByte(104);
	}

	protected internal override void WriteValue(ElementHolder2 element)
	{
		// Both checks run on every element, so an element with any other payload is ignored and a
		// later element with the same payload replaces the earlier one.
		if (element.GetPayload() == PrintCommand.ClipRegion)
		{
			clipRegion = element;
		}
		if (element.GetPayload() == PrintCommand.BoundingBox)
		{
			boundingBox = element;
		}
	}

	public ElementHolder2 GetClipRegion()
	{
		return clipRegion;
	}

	public void SetClipRegion(ElementHolder2 element)
	{
		clipRegion = element;
	}

	public ElementHolder2 GetBoundingBox()
	{
		return boundingBox;
	}

	public void SetBoundingBox(ElementHolder2 element)
	{
		boundingBox = element;
	}
}
