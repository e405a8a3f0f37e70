/*
 * Moves three settings values between a binary record and a SettingsHolder3 owner. WriteChunk
 * reads a 16-bit value, an integer point and a 24-bit value into the owner's settings. WriteHeader
 * writes a word, a point and a color taken from them. Both methods handle the three values in that
 * fixed order. Any other owner type throws ArgumentException naming this class and the owner's
 * type.
 */
using System;
using ZenviNor.FileFormats.Cad;

internal sealed class PropertyMapper : ShapeStyleLoader
{
	public override void WriteChunk(Element5 thisOwner, BinaryStreamReader2 from, PositionedRecord currAciSection)
	{
		SettingsHolder3 holder;
		if ((holder = (thisOwner as SettingsHolder3)) == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + thisOwner.GetType().Name);
		}
		holder.GetSettings().__nc3d3e3123f72bb0688e8cf6f((ElementNode2)from.ReadUInt16());
		holder.GetSettings().beyk(from.ReadPointInt());
		holder.GetSettings().__n9cd164cfa747cb7cd7dfec4c(from.ReadInt24());
	}

	public override void WriteHeader(Element5 thisOwner, BinaryRecordWriter7 to)
	{
		SettingsHolder3 holder = thisOwner as SettingsHolder3;
		if (holder != null)
		{
			to.WriteWord((int)holder.GetSettings().__n4d25ed97877e5b48957f5d24());
			to.WritePoint(holder.GetSettings().beyj());
			to.WriteColor(holder.GetSettings().__n502d64aa762eed7f56e43859());
			return;
		}
		throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + thisOwner.GetType().Name);
	}
}
