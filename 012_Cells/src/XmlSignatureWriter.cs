/*
 * Writes one XML part holding a name, an optional description, and one element per ResourceRecord
 * in the entries list. A record that has encryption information gets a nested element carrying its
 * data source and checksum, plus three sub-elements (key data, derivation settings, variant and
 * version). Byte arrays are written as Base64 text and integers through ColorCodec.FormatInt.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class XmlSignatureWriter : WriterBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly string namespaceUri = StringPool.Lookup(-187814654);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string description;

	/// <summary>
	/// WriteXml casts each element to ResourceRecord, so any other item type throws
	/// InvalidCastException. SetEntries with null makes WriteXml throw on Count.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList entries;

	internal ArrayList GetEntries()
	{
		return entries;
	}

	internal void SetEntries(ArrayList value)
	{
		entries = value;
	}

	/// <summary>
	/// The part name is fixed and the entries list starts empty.
	/// </summary>
	internal XmlSignatureWriter(string nameValue, string descriptionValue)
	{
		base.PartName = StringPool.Lookup(-187815952);
		name = nameValue;
		description = descriptionValue;
		entries = new ArrayList();
	}

	internal override void WriteXml(MarkupWriter writer)
	{
		writer.BeginDocument();
		writer.BeginRoot(StringPool.Lookup(-187937899));
		writer.WriteValue(StringPool.Lookup(-187696177), namespaceUri, null, name);
		// A null description is omitted entirely rather than written empty.
		if (description != null)
		{
			writer.WriteValue(namespaceUri, StringPool.Lookup(-187814922), null, description);
		}
		for (int i = 0; i < entries.Count; i++)
		{
			ResourceRecord record = (ResourceRecord)entries[i];
			writer.BeginElement(namespaceUri, StringPool.Lookup(-187812770), null);
			writer.WriteValue(namespaceUri, StringPool.Lookup(-187815175), null, record.Key());
			// The tag value is written only when it is non-null.
			if (record.Tag() != null)
			{
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187814922), null, record.Tag());
			}
			writer.WriteValue(namespaceUri, StringPool.Lookup(-187815191), null, record.Label());
			// A negative length is treated as absent: -1 is skipped, while 0 is written.
			if (record.Length() >= 0)
			{
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187747342), null, ColorCodec.FormatInt(record.Length()));
			}
			// Each of the three inner elements is closed before the encryption element ends, and
			// the record element is closed after it, so BeginElement and EndElement calls stay
			// balanced.
			if (record.Parent() != null)
			{
				EncryptionInfo info = record.Parent();
				writer.BeginElement(namespaceUri, StringPool.Lookup(-187812802), null);
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187938665), null, info.GetDataSource());
				// Convert.ToBase64String throws ArgumentNullException if the checksum, key or salt
				// is null.
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937949), null, Convert.ToBase64String(info.GetChecksum()));
				writer.BeginElement(namespaceUri, StringPool.Lookup(-187937936), null);
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937984), null, info.GetAlgorithm());
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937953), null, Convert.ToBase64String(info.GetKey()));
				writer.EndElement();
				writer.BeginElement(namespaceUri, StringPool.Lookup(-187937997), null);
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187938034), null, info.GetFormat());
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937824), null, ColorCodec.FormatInt(info.GetIterations()));
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937807), null, ColorCodec.FormatInt(info.GetKeySize()));
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937841), null, Convert.ToBase64String(info.GetSalt()));
				writer.EndElement();
				writer.BeginElement(namespaceUri, StringPool.Lookup(-187937840), null);
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937867), null, info.GetVariant());
				writer.WriteValue(namespaceUri, StringPool.Lookup(-187937824), null, ColorCodec.FormatInt(info.GetVersion()));
				writer.EndElement();
				writer.EndElement();
			}
			writer.EndElement();
		}
		writer.EndElement();
		writer.EndRoot();
		// Closes the writer with the Complete state only after the last record and the root have
		// been ended.
		writer.Close(SavedState.Complete);
	}
}
