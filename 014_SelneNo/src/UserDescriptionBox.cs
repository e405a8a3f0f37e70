/*
 * Parses a udes box by reading strings one after another until the reader's bit position reaches
 * start plus size times 8; DescribeFields joins them with "-;-".
 */
using System;
using System.Collections.Generic;

internal sealed class UserDescriptionBox : FlaggedBlock
{
    public System.Collections.Generic.List<string> Fields;

    public UserDescriptionBox(BitReader4 reader, ulong size, ulong start) : 			
		base(reader, BlockKind.udes, size)
    {
        this.Fields = new System.Collections.Generic.List<string>();
        while (reader.GetBitPosition() < start + size * (long)8)
        {
            this.Fields.Add(reader.ReadString());
        }
    }

    public string DescribeFields()
    {
        return System.String.Format(
			"Property: {0} (udes), Name: {1}", 
			this.type, 
			System.String.Join("-;-", this.Fields.ToArray()));
    }
}
