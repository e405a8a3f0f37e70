/*
 * Table of key sizes, plus helpers that read certificates from an extension and check the required
 * entry of a signature. The static constructor fills the table once, and GetKeySize only reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class KeyUtils
{
	private static readonly Dictionary<ItemKey2, int> keySizes;

	static KeyUtils()
	{
		keySizes = new Dictionary<ItemKey2, int>();
		keySizes.Add(StyleKeys.StyleKey037, 16);
		keySizes.Add(AliasTags.dfns, 20);
		keySizes.Add(ColorModes.zyn, 28);
		keySizes.Add(ColorModes.zyk, 32);
		keySizes.Add(ColorModes.zyl, 48);
		keySizes.Add(ColorModes.zym, 64);
		keySizes.Add(ColorModes.zyq, 28);
		keySizes.Add(ColorModes.zyr, 32);
		keySizes.Add(ColorModes.zys, 48);
		keySizes.Add(ColorModes.zyt, 64);
		keySizes.Add(ObjectIdentifiers.SubBChildB, 16);
		keySizes.Add(ObjectIdentifiers.SubBChildA, 20);
		keySizes.Add(ObjectIdentifiers.SubBChildC, 32);
		keySizes.Add(PropertyIdentifiers.SettingKey01, 32);
		keySizes.Add(ObjectIdentifiers3.BaseLeafOne, 32);
		keySizes.Add(ObjectIdentifiers3.BaseLeafTwo, 64);
		keySizes.Add(FieldKinds.ddou, 32);
	}

	/// <summary>
	/// Returns an empty list when the extension has no values. Otherwise every handle under
	/// StyleKey116 must parse and pass the check, or the whole call fails.
	/// </summary>
	public static IList<hwp> ReadCertificates(Extension extension)
	{
		List<hwp> list = new List<hwp>();
		KeyedValueCollection values = extension.cmlt();
		if (values != null)
		{
			foreach (KeyedValue item in values.GetValues(StyleKeys.StyleKey116))
			{
				foreach (DocumentHandleBase item2 in item.braa())
				{
					try
					{
						hwp certificate = new hwp(ContentSource2.bwaz((object)item2.GetDataHandle()));
						elk info = certificate.bvvn();
						// The result of ByteUtils.arub on azih and the extension's cmlu is
						// compared with azij through ByteUtil.bxfw.
						if (!ByteUtil.bxfw(ByteUtils.arub(info.azih(), extension.cmlu()), info.azij()))
						{
							throw new pba(StringTable.cgza(1246207846));
						}
						list.Add(certificate);
					}
					catch (CipherException2)
					{
						throw new pba(StringTable.cgza(1246207804));
					}
					catch (Exception)
					{
						throw new pba(StringTable.cgza(1246207744));
					}
				}
			}
		}
		return list;
	}

	public static void ValidateSignature(DigitalSignature2 signature)
	{
		// Only version 3 is accepted. This case throws ArgumentException, while the later checks
		// throw pba.
		if (signature.GetVersion() != 3)
		{
			throw new ArgumentException(StringTable.cgza(1246207716));
		}
		Asn1Factory entry = signature.FindEntry(Annotation2.dtwk);
		if (entry == null)
		{
			throw new pba(StringTable.cgza(1246207716));
		}
		if (!signature.GetUsedNames().Contains(Annotation2.dtwk.DottedValue()))
		{
			throw new pba(StringTable.cgza(1246207649));
		}
		try
		{
			NodeCollection3 nodes = NodeCollection3.FromObject(entry.egcf());
			// The decoded entry must hold exactly one node, and that node must be alay.
			if (!nodes.Contains(NodeElement.alay) || nodes.Count() != 1)
			{
				throw new pba(StringTable.cgza(1246207571));
			}
		}
		catch (IOException)
		{
			throw new pba(StringTable.cgza(1246207522));
		}
	}

	internal static int GetKeySize(ItemKey2 key)
	{
		if (!keySizes.TryGetValue(key, out var value))
		{
			// Keys missing from the table throw rather than returning a default size.
			throw new wes(StringTable.cgza(1246207474));
		}
		return value;
	}

	internal static IList<ItemKey2> ToKeyList(Annotation2 annotation)
	{
		if (annotation != null)
		{
			// A new list is returned on each call, so callers can change it without touching the
			// annotation. A null annotation gives an empty list.
			return new List<ItemKey2>((IEnumerable<ItemKey2>)annotation.dtxf());
		}
		return new List<ItemKey2>();
	}
}
