/*
 * Applies a stored clip-region element to the current item of a record buffer. Applying it turns
 * on that item's handler and sets include or exclude clipping from the element's integer value.
 * The element arrives through WriteValue, which keeps only clip-region payloads. WriteMarker
 * writes the element back, followed by the code 103, which GetName renders as hex.
 */
using System.Runtime.CompilerServices;
using ZenviNor.CadConvert.Converteres.Common;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Entities;

internal sealed class ClipRegionRecord : RecordBase4
{
	private ElementHolder2 clipRegion;

	public override void Accept(IDocumentState cadObject)
	{
		IRecordBuffer buffer = (IRecordBuffer)cadObject;
		// A MapEditor buffer holds an EntityCollection4 as its current item; any other buffer is
		// taken to hold an ObjectGroupState, and both branches then run the same steps.
		if (buffer is MapEditor)
		{
			EntityCollection4 collection = (EntityCollection4)buffer.GetCurrent();
			if (clipRegion != null)
			{
				if (collection.GetHandler() == null)
				{
					collection.OnAttached();
				}
				// A dirty item with no entries drops its handler and skips clipping entirely.
				if (collection.GetIsDirty() && collection.GetItems().Count == 0)
				{
					collection.SetHandler(null);
					return;
				}
				collection.OnRender();
				if (collection.GetItems().Count > 0)
				{
					collection.OnInvalidate();
				}
				int num = RecordBase4.GetInt(clipRegion);
				collection.GetHandler().SetEnabled(true);
				// Only the value 1 selects Include; any other value, 0 included, selects Exclude.
				if (num == 1)
				{
					collection.GetHandler().SetClipFlag(ClipFlag.Include);
				}
				else
				{
					collection.GetHandler().SetClipFlag(ClipFlag.Exclude);
				}
			}
			return;
		}
		ObjectGroupState groupState = (ObjectGroupState)buffer.GetCurrent();
		if (clipRegion == null)
		{
			return;
		}
		if (groupState.GetHandler() == null)
		{
			groupState.OnAttached();
		}
		if (groupState.GetIsDirty() && groupState.GetItems().Count == 0)
		{
			groupState.SetHandler(null);
			return;
		}
		groupState.OnRender();
		if (groupState.GetItems().Count > 0)
		{
			groupState.OnInvalidate();
		}
		int num2 = RecordBase4.GetInt(clipRegion);
		groupState.GetHandler().SetEnabled(true);
		if (num2 == 1)
		{
			groupState.GetHandler().SetClipFlag(ClipFlag.Include);
		}
		else
		{
			groupState.GetHandler().SetClipFlag(ClipFlag.Exclude);
		}
	}

	[SpecialName]
	public override string GetName()
	{
		return RecordBase4.ToHexString(103);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(clipRegion, writer);
		writer.WriteByte(103);
	}

	protected internal override void WriteValue(ElementHolder2 value)
	{
		if (value.GetPayload() == PrintCommand.ClipRegion)
		{
			clipRegion = value;
		}
	}

	public ElementHolder2 GetClipRegion()
	{
		return clipRegion;
	}

	public void SetClipRegion(ElementHolder2 value)
	{
		clipRegion = value;
	}
}
