/// <summary>
/// Parses a font name table from the chunk's payload into name records and a set of resolved name
/// strings. Reset hands the table to one shared NameTableParser, which first decodes every record
/// that fits in the payload and then scans them to fill the named properties, keeping the first
/// acceptable value for each. A final pass copies legacy and typographic family and subfamily names
/// into each other and builds a full name when none was found.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class FontNameTable2 : ResourceChunk {
    private string postScriptName;
    private string postScriptCidName;
    private string variationsPostScriptPrefix;
    private string familyName;
    private string subfamilyName;
    private string fullName;
    private string wwsFamilyName;
    private string wwsSubfamilyName;
    private string typographicFamilyName;
    private string typographicSubfamilyName;
    private ProfileHeader[] nameRecords;

    [DefaultConstructor]
    internal FontNameTable2() : base()
    {
        /* Empty stub */
    }

    internal FontNameTable2(byte[] data, uint offset, uint length) : base(data, offset, length)
    {
        /* Empty stub */
    }

    /// <summary>
    /// Setters are private, so only this class and its nested parser can assign names.
    /// </summary>
    [Serialized]
    internal string PostScriptName
    {
        get
        {
            return this.postScriptName;
        }
        private set
        {
            this.postScriptName = value;
        }
    }

    [Serialized]
    internal string PostScriptCidName
    {
        get
        {
            return this.postScriptCidName;
        }
        private set
        {
            this.postScriptCidName = value;
        }
    }

    [Serialized]
    internal string VariationsPostScriptPrefix
    {
        get
        {
            return this.variationsPostScriptPrefix;
        }
        private set
        {
            this.variationsPostScriptPrefix = value;
        }
    }

    [Serialized]
    internal string FamilyName
    {
        get
        {
            return this.familyName;
        }
        private set
        {
            this.familyName = value;
        }
    }

    [Serialized]
    internal string SubfamilyName
    {
        get
        {
            return this.subfamilyName;
        }
        private set
        {
            this.subfamilyName = value;
        }
    }

    [Serialized]
    internal string FullName
    {
        get
        {
            return this.fullName;
        }
        private set
        {
            this.fullName = value;
        }
    }

    [Serialized]
    internal string WwsFamilyName
    {
        get
        {
            return this.wwsFamilyName;
        }
        private set
        {
            this.wwsFamilyName = value;
        }
    }

    [Serialized]
    internal string WwsSubfamilyName
    {
        get
        {
            return this.wwsSubfamilyName;
        }
        private set
        {
            this.wwsSubfamilyName = value;
        }
    }

    [Serialized]
    internal string TypographicFamilyName
    {
        get
        {
            return this.typographicFamilyName;
        }
        private set
        {
            this.typographicFamilyName = value;
        }
    }

    [Serialized]
    internal string TypographicSubfamilyName
    {
        get
        {
            return this.typographicSubfamilyName;
        }
        private set
        {
            this.typographicSubfamilyName = value;
        }
    }

    /// <summary>
    /// Records appear in payload order; a payload under 6 bytes leaves an empty array here, not
    /// null.
    /// </summary>
    [Serialized]
    internal ProfileHeader[] NameRecords
    {
        get
        {
            return this.nameRecords;
        }
        private set
        {
            this.nameRecords = value;
        }
    }

    /// <summary>
    /// One parser serves every table; it holds no per-table fields, only the static regex, so
    /// sharing it carries no state between calls.
    /// </summary>
    private static readonly FontNameTable2.NameTableParser parser = new FontNameTable2.NameTableParser();

    /// <summary>
    /// Each Reset reparses the payload and replaces NameRecords.
    /// </summary>
    internal override void Reset()
    {
        parser.Parse(this);
    }

    private sealed class NameTableParser
    {
        /// <summary>
        /// Compiled once for all parses; a candidate string must match this pattern before it is
        /// stored in any name property.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex namePattern = new System.Text.RegularExpressions.Regex(StringTable.GetString(1522776984), System.Text.RegularExpressions.RegexOptions.Compiled);

        internal void Parse(FontNameTable2 table)
        {
            // ReadRecords must run first: AssignNames iterates NameRecords, and a null array would
            // make its foreach throw.
            this.ReadRecords(table);
            this.AssignNames(table);
        }

        private void ReadRecords(FontNameTable2 table)
        {
            byte[] data = table.Payload;

            // The header fields read below sit at offsets 2 and 4, so six bytes are needed before
            // any record can be read; anything shorter yields no records.
            if (data.Length < 6)
            {
                table.NameRecords = new ProfileHeader[0];
                return;
            }

            uint count = BigEndianConverter.ReadBigEndianUInt16(data, 2);
            // Each record takes 12 bytes after the 6-byte header, so the declared count is clamped
            // to what the payload holds: a 40-byte payload allows (40-6)/12 = 2 records even if
            // the header claims more.
            uint maxCount = (uint)((data.Length - 6) / 12);
            if (count > maxCount)
            {
                count = maxCount;
            }

            // Sized by the clamped count, so every field read in the loop lies inside the payload.
            ProfileHeader[] records = new ProfileHeader[count];

            uint platformId;
            uint length;
            ushort offset;
            System.Text.Encoding encoding;
            string text;

            // String data is addressed from this storage offset plus each record's own offset.
            uint storageOffset = BigEndianConverter.ReadBigEndianUInt16(data, 4);

            for (int i = 0; i < count; i++)
            {
                // Record i starts at byte 6 + 12i; for i = 1 its six big-endian 16-bit fields sit
                // at bytes 18, 20, 22, 24, 26 and 28.
                platformId = BigEndianConverter.ReadBigEndianUInt16(data, 6 + i * 12);
                uint encodingId = BigEndianConverter.ReadBigEndianUInt16(data, 8 + i * 12);
                uint languageId = BigEndianConverter.ReadBigEndianUInt16(data, 10 + i * 12);
                uint nameId = BigEndianConverter.ReadBigEndianUInt16(data, 12 + i * 12);
                length = BigEndianConverter.ReadBigEndianUInt16(data, 14 + i * 12);
                offset = BigEndianConverter.ReadBigEndianUInt16(data, 16 + i * 12);

                // Platforms 0 and 3 are decoded as UTF-16 big-endian, every other platform as
                // ASCII.
                if (platformId == 0 || platformId == 3)
                {
                    encoding = System.Text.Encoding.BigEndianUnicode;
                }
                else
                {
                    encoding = System.Text.Encoding.ASCII;
                }

                // Text is read only when the record is non-empty and its slice ends inside the
                // payload, so storage 100, offset 20 and length 10 need at least 130 bytes;
                // otherwise the record gets an empty string instead of an exception.
                if (length > 0 && (long)storageOffset + offset + length <= data.Length)
                {
                    text = encoding.GetString(data, (int)storageOffset + offset, (int)length);
                }
                else
                {
                    text = string.Empty;
                }

                // The record keeps the raw length and offset alongside the decoded text.
                records[i] = new ProfileHeader(platformId, encodingId, languageId, nameId, length, offset, text);
            }

            table.NameRecords = records;
        }

        private void AssignNames(FontNameTable2 table)
        {
            // Each property takes the first record, in payload order, whose string passes
            // namePattern; later matches for a property already set are ignored.
            foreach (ProfileHeader record in table.NameRecords)
            {
                string name = record.Description;

                // Records whose DeviceClass has no assigning case, including those whose case only
                // breaks, contribute nothing.
                switch (record.DeviceClass)
                {
                    case 1:
                        // Family name.
                        if (string.IsNullOrEmpty(table.FamilyName) && namePattern.IsMatch(name))
                        {
                            table.FamilyName = name;
                        }

                        continue;
                    case 2:
                        // Subfamily name.
                        if (string.IsNullOrEmpty(table.SubfamilyName) && namePattern.IsMatch(name))
                        {
                            table.SubfamilyName = name;
                        }

                        continue;
                    case 3:
                        // Identifier. Unique subfamily identification.
                        break;
                    case 4:
                        // Full name.
                        if (string.IsNullOrEmpty(table.FullName) && namePattern.IsMatch(name))
                        {
                            table.FullName = name;
                        }

                        continue;
                    case 5:
                        // Version String.
                        break;
                    case 6:
                        // Postscript name.
                        if (string.IsNullOrEmpty(table.PostScriptName) && namePattern.IsMatch(name))
                        {
                            table.PostScriptName = name;
                        }

                        continue;
                    case 16:
                        // Preferred family.
                        if (string.IsNullOrEmpty(table.TypographicFamilyName) && namePattern.IsMatch(name))
                        {
                            table.TypographicFamilyName = name;
                        }

                        continue;
                    case 17:
                        // Preferred subfamily
                        if (string.IsNullOrEmpty(table.TypographicSubfamilyName) && namePattern.IsMatch(name))
                        {
                            table.TypographicSubfamilyName = name;
                        }

                        continue;
                    case 18:
                        // 18. Compatible Full Name
                        break;
                    case 19:
                        // Sample text.
                        break;
                    case 20:
                        // Postscript CID findfont name.
                        if (string.IsNullOrEmpty(table.PostScriptCidName) && namePattern.IsMatch(name))
                        {
                            table.PostScriptCidName = name;
                        }

                        continue;
                    case 21:
                        // WWS family name.
                        if (string.IsNullOrEmpty(table.WwsFamilyName) && namePattern.IsMatch(name))
                        {
                            table.WwsFamilyName = name;
                        }

                        continue;
                    case 22:
                        // WWS subfamily name.
                        if (string.IsNullOrEmpty(table.WwsSubfamilyName) && namePattern.IsMatch(name))
                        {
                            table.WwsSubfamilyName = name;
                        }

                        continue;
                    case 23:
                        // 23. Light Background Palette
                        break;
                    case 24:
                        // 24. Dark Background Palette
                        break;
                    case 25:
                        // Variations Postscript Name Prefix
                        if (string.IsNullOrEmpty(table.VariationsPostScriptPrefix) && namePattern.IsMatch(name))
                        {
                            table.VariationsPostScriptPrefix = name;
                        }

                        continue;
                }
            }

            // When only one of FamilyName and TypographicFamilyName was found it is copied into
            // the other, and the subfamily pair below is treated the same way; when both or
            // neither are set nothing changes.
            if (string.IsNullOrEmpty(table.TypographicFamilyName) && !string.IsNullOrEmpty(table.FamilyName))
            {
                table.TypographicFamilyName = table.FamilyName;
            }
            else if (!string.IsNullOrEmpty(table.TypographicFamilyName) && string.IsNullOrEmpty(table.FamilyName))
            {
                table.FamilyName = table.TypographicFamilyName;
            }

            if (string.IsNullOrEmpty(table.TypographicSubfamilyName) && !string.IsNullOrEmpty(table.SubfamilyName))
            {
                table.TypographicSubfamilyName = table.SubfamilyName;
            }
            else if (!string.IsNullOrEmpty(table.TypographicSubfamilyName) && string.IsNullOrEmpty(table.SubfamilyName))
            {
                table.SubfamilyName = table.TypographicSubfamilyName;
            }

            // Runs after the fallbacks, so TypographicFamilyName may already hold the legacy
            // family name. Example: family and subfamily found but no full name gives FullName =
            // family + separator + subfamily.
            if (string.IsNullOrEmpty(table.FullName) && !string.IsNullOrEmpty(table.TypographicFamilyName))
            {
                table.FullName = table.TypographicFamilyName;

                if (!string.IsNullOrEmpty(table.TypographicSubfamilyName))
                {
                    table.FullName += StringTable.GetString(1522931482) + table.TypographicSubfamilyName;
                }
            }
        }
    }
}
