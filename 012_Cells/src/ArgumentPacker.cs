/*
 * Turns values into records. The constructor lays an array of boxed values end to end in one byte
 * body, with no tags or separators, so a reader must already know the types and their order.
 * CreateFor maps a single cell value to a record class chosen by its value kind.
 */
using System;

internal sealed class ArgumentPacker : RecordBase3 {
	/// <summary>
	/// Packs values into the record body in two passes. The size per type in the first pass must match the
	/// bytes written in the second, or the writes overrun or leave a gap.
	/// </summary>
	internal ArgumentPacker(object[] values) {
		{
			// Every instance of this record uses the same type code.
			typeCode = 0x21;
			int size = 0;
			object value = null;
			int i;
			// The sizing pass. For example, {5, true, "ab"} gives 4 + 1 + (2*2 + 4) = 13 bytes.
			// Null entries add nothing here and are skipped again in the write pass, so they leave
			// no trace in the body.
			for (i = 0; i < values.Length; i++) {
				{
					value = values[i];
					if (value is int) {
						{
							size += 4;
						}
					} else if (value is double) {
						{
							size += 8;
						}
					} else if (value is DateTime) {
						{
							size += 8;
						}
					} else if (value is string) {
						{
							size += ((string)value).Length * 2 + 4;
						}
					} else if (value is short) {
						{
							size += 2;
						}
					} else if (value is bool) {
						{
							size++;
						}
					} else if (value != null) {
						{
							size += 4;
						}
					}
				}
			}
			// The new array starts zeroed, and the bool branch relies on that for false.
			bodyBytes = new byte[size];
			int offset = 0;
			for (int j = 0; j < values.Length; j++) {
				{
					value = values[j];
					if (value is int) {
						{
							Array.Copy(BitConverter.GetBytes((int)value), 0, bodyBytes, offset, 4);
							offset += 4;
						}
					} else if (value is double) {
						{
							Array.Copy(BitConverter.GetBytes((double)value), 0, bodyBytes, offset, 8);
							offset += 8;
						}
					} else if (value is DateTime) {
						{
							DateTime date = (DateTime)value;
							// A DateTime fills the 8 bytes sized above: 2 for year, 2 for month,
							// and 1 each for day, hour, minute and second. Each field is the
							// leading bytes of BitConverter's int form, in machine byte order.
							Array.Copy(BitConverter.GetBytes(date.Year), 0, bodyBytes, offset, 2);
							offset += 2;
							Array.Copy(BitConverter.GetBytes(date.Month), 0, bodyBytes, offset, 2);
							offset += 2;
							Array.Copy(BitConverter.GetBytes(date.Day), 0, bodyBytes, offset, 1);
							offset++;
							Array.Copy(BitConverter.GetBytes(date.Hour), 0, bodyBytes, offset, 1);
							offset++;
							Array.Copy(BitConverter.GetBytes(date.Minute), 0, bodyBytes, offset, 1);
							offset++;
							Array.Copy(BitConverter.GetBytes(date.Second), 0, bodyBytes, offset, 1);
							offset++;
						}
					} else if (value is string) {
						// WriteString returns the next offset itself, and it must advance by
						// Length*2 + 4 to agree with the sizing pass.
						offset = BinaryCodec.WriteString(bodyBytes, offset, (string)value);
					} else if (value is short) {
						{
							Array.Copy(BitConverter.GetBytes((short)value), 0, bodyBytes, offset, 2);
							offset += 2;
						}
					} else if (value is bool) {
						{
							// Only true writes a byte. False keeps the zero already in the array,
							// yet both values advance one byte.
							if ((bool)value) {
								bodyBytes[offset] = 1;
							}
							offset++;
						}
					} else if (value != null) {
						{
							// Any other non-null type is written as a 4-byte int, matching the 4
							// bytes counted for it in the first pass.
							Array.Copy(BitConverter.GetBytes((int)value), 0, bodyBytes, offset, 4);
							offset += 4;
						}
					}
				}
			}
		}
	}

	internal static RecordBase3 CreateFor(CellValue5 value) {
		{
			// A null value still gets a record, of the same class used for the Null kind, and null
			// is passed to it.
			if (value == null) {
				return new kaw(value);
			}
			RecordBase3 record = null;
			// Kinds without a case fall to default, and the method then returns null.
			switch (value.lqw()) {
					default:
						{
							break;
						}

					case ValueKind6.Integer: {
							record = new IntegerPacket2(value);
							break;
						}

					case ValueKind6.Double: {
							record = new rr(value);
							break;
						}

					case ValueKind6.DateTime: {
							record = new fge(value);
							break;
						}

					case ValueKind6.Boolean: {
							record = new dsm(value);
							break;
						}

					case ValueKind6.String: {
							record = new fyd(value);
							break;
						}

					case ValueKind6.Error: {
							record = new cbo(value);
							break;
						}

					case ValueKind6.Null: {
							record = new kaw(value);
							break;
						}
				}
			return record;
		}
	}
}
