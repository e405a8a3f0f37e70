/*
 * Fills a worksheet's page setup from a tag-based binary record. Each tag gives a field number and
 * wire type: known fields are decoded and applied, and the rest are skipped by wire type. Field 10
 * is a nested record that ReadMargins reads the same way, fields 2 and 17 are kept as Header2
 * values, and field 6 sets Enabled.
 */
using System.Collections.Generic;

internal sealed class ContentParser
{
	internal ContentParser(Worksheet3 worksheet, CellRef2 options)
	{
		this.Target = worksheet;
		this.pageSetup = worksheet.oqm();
		this.Entries = new List<Header2>();
		this.Options = options;
	}

	internal void ReadRecord(ByteReader2 reader)
	{
		// Fields 11 and 12 may come in either order, so the number waits here. It goes to the page
		// setup only when field 0 ends the record with the flag set; without field 12 it stays -1.
		bool hasNumber = false;
		int number = -1;
		for (;;)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				if (hasNumber)
				{
					this.pageSetup.bmnq(number);
				}
				return;
			case 1:
			{
				string text = this.Target.opc(reader.ReadString(), false);
				this.Target.opp(text);
				break;
			}
			case 2:
				this.Entries.Add(Header2.Read(reader));
				break;
			case 3:
				this.pageSetup.bmnq((ElementKind2)(reader.ReadBool() ? 1 : 0));
				break;
			case 6:
				this.Enabled = reader.ReadBool();
				break;
			case 8:
				// Enum 0 maps to 0 and any other value to 1, so only two BorderStyle5 values can
				// result.
				this.pageSetup.bmnq((BorderStyle5)((reader.ReadEnum() == 0) ? 0 : 1));
				break;
			case 10:
				this.ReadMargins(reader);
				break;
			case 11:
				hasNumber = reader.ReadBool();
				break;
			case 12:
				number = reader.ReadVarInt32();
				break;
			case 13:
				this.pageSetup.bmnx(UnitConverter3.mtg(reader.ReadFloat()));
				break;
			case 14:
				this.pageSetup.bmnr(UnitConverter3.mtg(reader.ReadFloat()));
				break;
			case 17:
				// Field 17 may repeat; the last one read wins, while repeated field 2 entries all
				// accumulate in Entries.
				this.Current = Header2.Read(reader);
				break;
			// Fields 15 and 16 are ignored and, like unknown fields, skipped by wire type.
			default:
				reader.SkipField(token.wireType);
				break;
			}
		}
	}

	private void ReadMargins(ByteReader2 reader)
	{
		// The length prefix is read but not used as a bound; the loop ends on a tag with field
		// number 0.
		reader.ReadLengthPrefix();
		for (;;)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.fieldNumber)
			{
			case 0:
				return;
			case 1:
				this.pageSetup.bmoo(UnitConverter3.mtg(reader.ReadFloat()));
				break;
			case 2:
				this.pageSetup.bmnz(UnitConverter3.mtg(reader.ReadFloat()));
				break;
			case 3:
				this.pageSetup.bmos(UnitConverter3.mtg(reader.ReadFloat()));
				break;
			case 4:
				this.pageSetup.bmok(UnitConverter3.mtg(reader.ReadFloat()));
				break;
			default:
				reader.SkipField(token.wireType);
				break;
			}
		}
	}

	[Tracked]
	internal Worksheet3 Target;

	[Tracked]
	private PageSetup pageSetup;

	internal List<Header2> Entries;

	internal bool Enabled;

	internal Header2 Current;

	[Tracked]
	internal CellRef2 Options;
}
