/*
 * Collects strings from a metafile by playing its records. Escape records with function 15 add
 * their ASCII payload, and ExtTextOut records add their ASCII text.
 */
using System.Data;
using System.Text;

internal sealed partial class StringCollectionReader : MetafilePlayer
{
	private System.Collections.Specialized.StringCollection strings;

	internal static System.Collections.Specialized.StringCollection ParseStrings(byte[] data)
	{
		return new StringCollectionReader(data).ReadStrings();
	}

	private System.Collections.Specialized.StringCollection ReadStrings()
	{
		strings = new System.Collections.Specialized.StringCollection();
		Load(false);
		return strings;
	}

	protected override bool DispatchRecord()
	{
		if (GetRecordParser().abis() == ContainerKind.Escape)
		{
			short escapeFunction = GetRecordReader().ReadInt16();
			int byteCount = GetRecordReader().ReadUInt16();
			if (escapeFunction == 15)
			{
				string item = Encoding.ASCII.GetString(GetRecordReader().ReadBytes(byteCount));
				// The last character of the escape payload is dropped before the string is stored.
				strings.Add(item.Substring(0, item.Length - 1));
			}
		}
		else if (GetRecordParser().abis() == ContainerKind.ExtTextOut)
		{
			GetRecordReader().bell();
			int count = GetRecordReader().ReadUInt16();
			// A non-zero value here makes the reader call belo before reading the text bytes.
			if (GetRecordReader().ReadInt16() != 0)
			{
				GetRecordReader().belo();
			}
			// Records with zero characters add nothing.
			if (count != 0)
			{
				strings.Add(Encoding.ASCII.GetString(GetRecordReader().ReadBytes(count)));
			}
		}
		return true;
	}
}
