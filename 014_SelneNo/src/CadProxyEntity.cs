/*
 * Holds the attribute values of a proxy entity and writes them out through CadDxfWriter. The
 * constructor creates every property, binary entry and handle list. The Get/Set pairs either read
 * and write the wrapped value or swap the whole property object. WriteEntityData first overwrites
 * the handle and proxy data count through PrepareForWrite. It then writes the base entity data,
 * the scalar attributes, the three byte blocks with their sizes, the four handle lists and the
 * extended data. DecodeProxyEntities turns the proxy data bytes into readers through
 * ObjectStreamReader.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadTables;

[Label]
internal sealed partial class CadProxyEntity : CadEntity5
{
	private string text;

	public CadProxyEntity()
	{
		ciki = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522676613));
		cikj = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, StringTable.GetString(1522676613));
		cikk = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092);
		cikl = (CadInt64EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad160);
		// The three binary entries start as empty arrays, so the Length checks in WriteEntityData
		// find zero and skip their blocks until data is set. A null entry passed to SetProxyData,
		// SetGraphicsData or SetObjectData would make those checks throw.
		cikp = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.ciwy);
		cikp.SetBinaryValue(new byte[0]);
		cikq = (CadInt64EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad162);
		cikr = new CadBinaryEntry(CadEntityAttribute.Cad311, AttributeDataKind.ciwy);
		cikr.SetBinaryValue(new byte[0]);
		cikm = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093);
		cikn = (CadInt64EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad161);
		ciko = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.ciwy);
		ciko.SetBinaryValue(new byte[0]);
		// The four handle lists start empty; WriteEntityData iterates each one, so a list passed
		// to its setter must not be null.
		ciks = new List<CadStringEntry>();
		cikt = new List<CadStringEntry>();
		ciku = new List<CadStringEntry>();
		cikv = new List<CadStringEntry>();
		cikw = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad094, this, StringTable.GetString(1522676613));
		cikx = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad095, this, StringTable.GetString(1522676613));
		ciky = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676613));
		SetEntityType(CadConsts.CadEntityTypeName.ACAD_PROXY_ENTITY);
	}

	public int GetHandle()
	{
		// After any WriteEntityData call this returns 498, because PrepareForWrite stores that
		// value in ciki.
		return ciki.GetValue52();
	}

	public void SetHandle(int value)
	{
		ciki.SetValue(value);
	}

	public int GetOwnerHandle()
	{
		return cikj.GetValue52();
	}

	public void SetOwnerHandle(int value)
	{
		cikj.SetValue(value);
	}

	/// <summary>
	/// The size and data getters return the stored property objects themselves, so callers can
	/// change their values in place; WriteEntityData does this for the proxy data size.
	/// </summary>
	public CadInt32EntityProperty GetProxyDataSize()
	{
		return cikk;
	}

	public void SetProxyDataSize(CadInt32EntityProperty value)
	{
		cikk = value;
	}

	public CadInt64EntityProperty GetProxyDataSizeLong()
	{
		return cikl;
	}

	public void SetProxyDataSizeLong(CadInt64EntityProperty value)
	{
		cikl = value;
	}

	public CadInt32EntityProperty GetGraphicsDataSize()
	{
		return cikm;
	}

	public void SetGraphicsDataSize(CadInt32EntityProperty value)
	{
		cikm = value;
	}

	public CadInt64EntityProperty GetGraphicsDataSizeLong()
	{
		return cikn;
	}

	public void SetGraphicsDataSizeLong(CadInt64EntityProperty value)
	{
		cikn = value;
	}

	public CadInt64EntityProperty GetProxyDataTrailerSize()
	{
		return cikq;
	}

	public void SetProxyDataTrailerSize(CadInt64EntityProperty value)
	{
		cikq = value;
	}

	public CadBinaryEntry GetObjectData()
	{
		return ciko;
	}

	public void SetObjectData(CadBinaryEntry value)
	{
		ciko = value;
	}

	public CadBinaryEntry GetProxyData()
	{
		return cikp;
	}

	public void SetProxyData(CadBinaryEntry value)
	{
		cikp = value;
	}

	public CadBinaryEntry GetGraphicsData()
	{
		return cikr;
	}

	public void SetGraphicsData(CadBinaryEntry value)
	{
		cikr = value;
	}

	public List<CadStringEntry> GetReactorHandles()
	{
		return ciks;
	}

	public void SetReactorHandles(List<CadStringEntry> value)
	{
		ciks = value;
	}

	public List<CadStringEntry> GetDictionaryHandles()
	{
		return cikt;
	}

	public void SetDictionaryHandles(List<CadStringEntry> value)
	{
		cikt = value;
	}

	public List<CadStringEntry> GetSoftOwnerHandles()
	{
		return ciku;
	}

	public void SetSoftOwnerHandles(List<CadStringEntry> value)
	{
		ciku = value;
	}

	public List<CadStringEntry> GetHardOwnerHandles()
	{
		return cikv;
	}

	public void SetHardOwnerHandles(List<CadStringEntry> value)
	{
		cikv = value;
	}

	public int GetProxyDataCount()
	{
		return cikw.GetValue52();
	}

	public void SetProxyDataCount(int value)
	{
		cikw.SetValue(value);
	}

	public int GetGraphicsDataCount()
	{
		return cikx.GetValue52();
	}

	public void SetGraphicsDataCount(int value)
	{
		cikx.SetValue(value);
	}

	public short GetContentFormat()
	{
		return ciky.GetValue52();
	}

	public void SetContentFormat(short value)
	{
		ciky.SetValue(value);
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	internal List<BinaryBufferReader> DecodeProxyEntities(ChannelSettings settings)
	{
		// The whole proxy data byte array goes to ObjectStreamReader with the caller's settings,
		// and its ReadObjects result is returned unchanged.
		ObjectStreamReader reader = new ObjectStreamReader(cikp.GetBinaryValue(), settings);
		return reader.ReadObjects();
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity11(this);
	}

	private void PrepareForWrite()
	{
		// Runs at the start of every write, so any handle or proxy data count set earlier is
		// replaced by 498 and 0 in the output.
		SetHandle(498);
		SetProxyDataCount(0);
	}

	internal override void WriteEntityData(CadDxfWriter writer, StreamContainer container)
	{
		PrepareForWrite();
		WriteEntity(writer, container, null, true);
		// After the base entity data, the text is written through cmfj. A null or empty text is
		// replaced by the same table string that is passed with the Cad090 and following
		// attributes.
		writer.cmfj(container, StringTable.GetString(1522881431), string.IsNullOrEmpty(GetText()) ? StringTable.GetString(1522676613) : GetText(), CadConsts.CadAcadVersion.NONE, 3, 1);
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad090, GetHandle(), StringTable.GetString(1522676613));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad091, GetOwnerHandle(), StringTable.GetString(1522676613));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad095, GetGraphicsDataCount(), StringTable.GetString(1522676613));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad070, GetContentFormat(), StringTable.GetString(1522676613));
		if (GetProxyData().GetBinaryValue().Length != 0)
		{
			// The size field depends on the document version: before ACAD2004 the Int32 property
			// is set and written, otherwise the Int64 one. For example, 1000 proxy bytes store
			// 1000 in whichever field is chosen, refreshed from the byte length on every write.
			if (writer.GetDocument().cxpt().bbcl() < CadHeaderVariableMetaInfo.AcadVer.ACAD2004)
			{
				GetProxyDataSize().SetValue(GetProxyData().GetBinaryValue().Length);
				writer.WriteValue(container, GetProxyDataSize());
			}
			else
			{
				GetProxyDataSizeLong().SetValue(GetProxyData().GetBinaryValue().Length);
				writer.WriteValue(container, GetProxyDataSizeLong());
			}
			// The bytes go to WriteByteChunks under Cad310 with 254; both the size and the bytes
			// are skipped when the proxy data is empty.
			writer.WriteByteChunks(GetProxyData().GetBinaryValue(), container, CadEntityAttribute.Cad310, 254);
		}
		// The trailer size is written on every call, whether or not any proxy data exists.
		writer.WriteValue(container, GetProxyDataTrailerSize());
		// The graphics bytes are written only when the graphics data is non-empty.
		if (GetGraphicsData().GetBinaryValue().Length != 0)
		{
			writer.WriteByteChunks(GetGraphicsData().GetBinaryValue(), container, CadEntityAttribute.Cad311, 254);
		}
		// Unlike the proxy data size, both graphics size properties are written as stored, without
		// being refreshed from the graphics byte length.
		writer.WriteValue(container, GetGraphicsDataSize());
		writer.WriteValue(container, GetGraphicsDataSizeLong());
		if (GetObjectData().GetBinaryValue().Length != 0)
		{
			// Object data shares group Cad310 with the proxy data and is written after the
			// graphics sizes.
			writer.WriteByteChunks(GetObjectData().GetBinaryValue(), container, CadEntityAttribute.Cad310, 254);
		}
		// Handle lists are written in this order, with one cmfj call per entry: hard owner (360),
		// reactor (330), dictionary (340), soft owner (350).
		foreach (CadStringEntry item in GetHardOwnerHandles())
		{
			writer.cmfj(container, 360.ToString(), item.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
		}
		foreach (CadStringEntry item2 in GetReactorHandles())
		{
			writer.cmfj(container, 330.ToString(), item2.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
		}
		foreach (CadStringEntry item3 in GetDictionaryHandles())
		{
			writer.cmfj(container, 340.ToString(), item3.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
		}
		foreach (CadStringEntry item4 in GetSoftOwnerHandles())
		{
			writer.cmfj(container, 350.ToString(), item4.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
		}
		// The proxy data count comes last among the attributes, and PrepareForWrite has just set
		// it to 0.
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad094, GetProxyDataCount(), StringTable.GetString(1522676613));
		writer.WriteExtendedData(container, GetHeader());
	}
}
