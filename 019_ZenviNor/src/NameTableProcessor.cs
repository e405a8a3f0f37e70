/// <summary>
/// Parses a font naming table from the payload and exposes the decoded records and ten resolved
/// name strings. OnReset hands this object to one shared parser. The parser first decodes every
/// record into a FileHeader4, then walks the records by name ID and keeps, for each ID, the first
/// text that matches NamePattern. The setters are private, so only the nested parser fills the
/// fields. Afterwards, family and subfamily names are copied between their plain and preferred
/// forms, and an empty full name is built from them.
/// </summary>
internal sealed class NameTableProcessor : DataBlock7
{
	private string postScriptName;

	private string cidFontName;

	private string variationsPostScriptPrefix;

	private string fontFamilyName;

	private string fontSubfamilyName;

	private string fullName;

	private string wwsFamilyName;

	private string wwsSubfamilyName;

	private string preferredFamilyName;

	private string preferredSubfamilyName;

	private FileHeader4[] nameRecords;

	internal string GetPostScriptName()
	{
		return postScriptName;
	}

	private void SetPostScriptName(string value)
	{
		postScriptName = value;
	}

	internal string GetCidFontName()
	{
		return cidFontName;
	}

	private void SetCidFontName(string value)
	{
		cidFontName = value;
	}

	internal string GetVariationsPostScriptPrefix()
	{
		return variationsPostScriptPrefix;
	}

	private void SetVariationsPostScriptPrefix(string value)
	{
		variationsPostScriptPrefix = value;
	}

	internal string GetFontFamilyName()
	{
		return fontFamilyName;
	}

	private void SetFontFamilyName(string value)
	{
		fontFamilyName = value;
	}

	internal string GetFontSubfamilyName()
	{
		return fontSubfamilyName;
	}

	private void SetFontSubfamilyName(string value)
	{
		fontSubfamilyName = value;
	}

	internal string GetFullName()
	{
		return fullName;
	}

	private void SetFullName(string value)
	{
		fullName = value;
	}

	internal string GetWwsFamilyName()
	{
		return wwsFamilyName;
	}

	private void SetWwsFamilyName(string value)
	{
		wwsFamilyName = value;
	}

	internal string GetWwsSubfamilyName()
	{
		return wwsSubfamilyName;
	}

	private void SetWwsSubfamilyName(string value)
	{
		wwsSubfamilyName = value;
	}

	internal string GetPreferredFamilyName()
	{
		return preferredFamilyName;
	}

	private void SetPreferredFamilyName(string value)
	{
		preferredFamilyName = value;
	}

	internal string GetPreferredSubfamilyName()
	{
		return preferredSubfamilyName;
	}

	private void SetPreferredSubfamilyName(string value)
	{
		preferredSubfamilyName = value;
	}

	internal FileHeader4[] GetNameRecords()
	{
		return nameRecords;
	}

	private void SetNameRecords(FileHeader4[] value)
	{
		nameRecords = value;
	}

	/// <summary>
	/// Each reset replaces the records, but a name set by an earlier parse stays, because
	/// resolution only fills empty fields.
	/// </summary>
	internal override void OnReset()
	{
		Parser.Parse(this);
	}

	/// <summary>
	/// The parser keeps no per-table state apart from its static regex, so one instance serves
	/// every table.
	/// </summary>
	private static readonly NameRecordParser Parser = new NameRecordParser();

	private sealed class NameRecordParser
	{
		/// <summary>
		/// Each accepted name text must match this pattern; records that fail to match are skipped.
		/// </summary>
		private static readonly System.Text.RegularExpressions.Regex NamePattern = new System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-923757095), System.Text.RegularExpressions.RegexOptions.Compiled);

		internal void Parse(NameTableProcessor table)
		{
			// ResolveNames reads the records array that ReadRecords stores, so the two calls must
			// run in this order.
			ReadRecords(table);
			ResolveNames(table);
		}

		private void ReadRecords(NameTableProcessor table)
		{
			byte[] data = table.GetPayload();
			// Fewer than 6 bytes cannot hold the header, which is two bytes before the count plus
			// the count and the storage offset. Such input stores an empty record array and leaves
			// the names unset.
			if (data == null || data.Length < 6)
			{
				table.SetNameRecords(new FileHeader4[0]);
				return;
			}
			ushort count = BigEndianConverter.ReadUInt16BigEndian(data, 2);
			// Caps the count at what fits after the 6-byte header at 12 bytes per record. A
			// 30-byte payload allows (30-6)/12 = 2 records, even if the header claims 5.
			int maxCount = (data.Length - 6) / 12;
			if (count > maxCount)
			{
				count = (ushort)maxCount;
			}
			FileHeader4[] records = new FileHeader4[(int)count];
			ushort storageOffset = BigEndianConverter.ReadUInt16BigEndian(data, 4);
			for (ushort index = 0; index < count; index += 1)
			{
				// Record i starts at 6 + 12*i and holds six big-endian 16-bit fields in this
				// order.
				uint platformId = BigEndianConverter.ReadUInt16BigEndian(data, 6 + (int)index * 12);
				uint encodingId = BigEndianConverter.ReadUInt16BigEndian(data, 8 + (int)index * 12);
				uint languageId = BigEndianConverter.ReadUInt16BigEndian(data, 10 + (int)index * 12);
				uint nameId = BigEndianConverter.ReadUInt16BigEndian(data, 12 + (int)index * 12);
				uint length = BigEndianConverter.ReadUInt16BigEndian(data, 14 + (int)index * 12);
				uint offset = BigEndianConverter.ReadUInt16BigEndian(data, 16 + (int)index * 12);
				System.Text.Encoding encoding;
				// Platforms 0 and 3 are decoded as big-endian UTF-16; every other platform is read
				// as ASCII.
				if (platformId == 0 || platformId == 3)
				{
					encoding = System.Text.Encoding.BigEndianUnicode;
				}
				else
				{
					encoding = System.Text.Encoding.ASCII;
				}
				string text;
				// The sum is computed in ulong so it cannot overflow. With storage offset 30,
				// offset 4 and length 10, the payload must be at least 44 bytes; otherwise the
				// text is empty.
				ulong start = (ulong)storageOffset + (ulong)offset;
				if (length > 0 && start + (ulong)length <= (ulong)data.Length)
				{
					text = encoding.GetString(data, (int)start, (int)length);
				}
				else
				{
					text = string.Empty;
				}
				records[(int)index] = new FileHeader4(platformId, encodingId, languageId, nameId, length, offset, text);
			}
			table.SetNameRecords(records);
		}

		private void ResolveNames(NameTableProcessor table)
		{
			// For each listed name ID, the first record in table order whose text matches wins.
			// Later records with that ID, and records with other IDs, are ignored.
			foreach (FileHeader4 record in table.GetNameRecords())
			{
				string text = record.GetLabel();
				uint nameId = record.GetPart4();
				switch (nameId)
				{
				case 1u:
					if (!string.IsNullOrEmpty(table.GetFontFamilyName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetFontFamilyName(text);
					continue;
				case 2u:
					if (!string.IsNullOrEmpty(table.GetFontSubfamilyName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetFontSubfamilyName(text);
					continue;
				case 4u:
					if (!string.IsNullOrEmpty(table.GetFullName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetFullName(text);
					continue;
				case 6u:
					if (!string.IsNullOrEmpty(table.GetPostScriptName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetPostScriptName(text);
					continue;
				case 16u:
					if (!string.IsNullOrEmpty(table.GetPreferredFamilyName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetPreferredFamilyName(text);
					continue;
				case 17u:
					if (!string.IsNullOrEmpty(table.GetPreferredSubfamilyName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetPreferredSubfamilyName(text);
					continue;
				case 20u:
					if (!string.IsNullOrEmpty(table.GetCidFontName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetCidFontName(text);
					continue;
				case 21u:
					if (!string.IsNullOrEmpty(table.GetWwsFamilyName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetWwsFamilyName(text);
					continue;
				case 22u:
					if (!string.IsNullOrEmpty(table.GetWwsSubfamilyName()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetWwsSubfamilyName(text);
					continue;
				case 25u:
					if (!string.IsNullOrEmpty(table.GetVariationsPostScriptPrefix()) || !NamePattern.IsMatch(text))
					{
						continue;
					}
					table.SetVariationsPostScriptPrefix(text);
					continue;
				}
			}
			// Family and preferred family fill each other when exactly one is set. If both are
			// empty or both are set, nothing changes; the subfamily pair below follows the same
			// rule.
			if (string.IsNullOrEmpty(table.GetPreferredFamilyName()) && !string.IsNullOrEmpty(table.GetFontFamilyName()))
			{
				table.SetPreferredFamilyName(table.GetFontFamilyName());
			}
			else if (!string.IsNullOrEmpty(table.GetPreferredFamilyName()) && string.IsNullOrEmpty(table.GetFontFamilyName()))
			{
				table.SetFontFamilyName(table.GetPreferredFamilyName());
			}
			if (string.IsNullOrEmpty(table.GetPreferredSubfamilyName()) && !string.IsNullOrEmpty(table.GetFontSubfamilyName()))
			{
				table.SetPreferredSubfamilyName(table.GetFontSubfamilyName());
			}
			else if (!string.IsNullOrEmpty(table.GetPreferredSubfamilyName()) && string.IsNullOrEmpty(table.GetFontSubfamilyName()))
			{
				table.SetFontSubfamilyName(table.GetPreferredSubfamilyName());
			}
			// An empty full name becomes the preferred family, followed by the separator and the
			// preferred subfamily when that exists: family X and subfamily Y give X, separator, Y.
			if (string.IsNullOrEmpty(table.GetFullName()) && !string.IsNullOrEmpty(table.GetPreferredFamilyName()))
			{
				table.SetFullName(table.GetPreferredFamilyName());
				if (!string.IsNullOrEmpty(table.GetPreferredSubfamilyName()))
				{
					table.SetFullName(table.GetFullName() + ResourceStrings2.GetString(-923334665) + table.GetPreferredSubfamilyName());
				}
			}
		}
	}
}
