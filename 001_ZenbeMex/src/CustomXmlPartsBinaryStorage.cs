/*
 * Converts a collection of custom XML parts to and from a binary layout: a fixed header, then a
 * serialized ZG storage, then a trailing 8-byte value. ToBytes has BuildPartsNode turn each part
 * into a node of two streams and writes the header around the storage. FromBytes checks the
 * header, loads the storage and hands it to ReadParts, which rebuilds each part from the same two
 * stream keys.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Markup;

internal static class CustomXmlPartsBinaryStorage
{
	internal static void ReadParts(ZG storage, CustomXmlPartCollection parts, IWarningCallback warningCallback)
	{
		vN partsNode = storage.s().u(YFP.O(-746330841));
		if (partsNode == null)
		{
			return;
		}
		// Entries are added to the collection in the order this node enumerates them.
		foreach (object partEntry in partsNode)
		{
			System.Collections.Generic.KeyValuePair<string, object> item = (System.Collections.Generic.KeyValuePair<string, object>)partEntry;
			CustomXmlPart customXmlPart = new CustomXmlPart();
			foreach (object valueEntry in ((vN)item.Value))
			{
				System.Collections.Generic.KeyValuePair<string, object> keyValuePair = (System.Collections.Generic.KeyValuePair<string, object>)valueEntry;
				string key = keyValuePair.Key;
				// Only two keys are used: one gives the raw Data, the other goes to CCW.d. Any
				// other key is ignored.
				if (!(key == YFP.O(-745893209)))
				{
					if (key != YFP.O(-745680583))
					{
						continue;
					}
				}
				else
				{
					customXmlPart.Data = yY.m((Stream)keyValuePair.Value);
					continue;
				}
				CCW.d((Stream)keyValuePair.Value, customXmlPart, warningCallback);
			}
			parts.Add(customXmlPart);
		}
	}

	internal static vN BuildPartsNode(CustomXmlPartCollection parts)
	{
		// An empty collection gives null, and ToBytes stores that null under the parts key.
		if (parts.Count == 0)
		{
			return null;
		}
		vN partsNode = new vN();
		for (int i = 0; i < parts.Count; i++)
		{
			CustomXmlPart customXmlPart = parts[i];
			vN partNode = new vN();
			partNode.c(YFP.O(-745893209), new MemoryStream(customXmlPart.Data));
			Stream stream = new MemoryStream();
			pp writer = new pp(stream, new UTF8Encoding(false), false);
			ICk.d(customXmlPart, writer, false);
			partNode.Add(YFP.O(-745680583), stream);
			// Each part node is keyed by its index, so the key format must keep parts distinct.
			partsNode.t(string.Format(YFP.O(-746330862), i), partNode);
		}
		return partsNode;
	}

	internal static byte[] ToBytes(CustomXmlPartCollection parts)
	{
		ZG storage = new ZG(new Guid(YFP.O(-746330880)));
		vN partsNode = CustomXmlPartsBinaryStorage.BuildPartsNode(parts);
		storage.s().t(YFP.O(-746330841), partsNode);
		MemoryStream storageStream = new MemoryStream();
		storage.g(storageStream);
		byte[] storageBytes = storageStream.ToArray();
		MemoryStream resultStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(resultStream);
		// 8589935873 is 2 × 2^32 + 1281, so the low Int32 is 1281 and the high Int32 is 2, which
		// is the version FromBytes checks.
		binaryWriter.Write(8589935873L);
		// FromBytes reads this as the name length, so the ASCII name plus its zero byte must be
		// exactly 24 bytes.
		binaryWriter.Write(24);
		binaryWriter.Write(Encoding.ASCII.GetBytes(YFP.O(-746329365)));
		binaryWriter.Write((byte)0);
		binaryWriter.Write(0L);
		binaryWriter.Write(storageBytes.Length);
		binaryWriter.Write(storageBytes);
		binaryWriter.Write(1281L);
		return resultStream.ToArray();
	}

	internal static void FromBytes(byte[] data, CustomXmlPartCollection parts, IWarningCallback warningCallback)
	{
		parts.B(data);
		BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
		binaryReader.ReadInt32();
		// If the version is not 2, a warning is raised and no parts are read.
		if (binaryReader.ReadInt32() != 2)
		{
			FCB.c(warningCallback, WarningSource.Unknown, YFP.O(-746329399), new object[0]);
			return;
		}
		int nameLength = binaryReader.ReadInt32();
		binaryReader.ReadBytes(nameLength);
		binaryReader.ReadInt64();
		int storageLength = binaryReader.ReadInt32();
		ZG storage = new ZG(new MemoryStream(binaryReader.ReadBytes(storageLength)));
		if (yY.e(binaryReader, 8))
		{
			// These two Int32 reads consume the 8-byte value that ToBytes writes after the
			// storage.
			binaryReader.ReadInt32();
			binaryReader.ReadInt32();
		}
		CustomXmlPartsBinaryStorage.ReadParts(storage, parts, warningCallback);
	}
}
