/*
 * Holds 28 FramesetRange entries that move to and from a binary stream in one fixed order,
 * Section1 through Section28, each through its own djsm call. ReadSections loads them as stored.
 * WriteSections writes the first nine unchanged, then zeroes both fields of Section10 and sets
 * djsk to e on Section11 through Section28 before writing the rest. Those changes stay on this
 * object after the write. HasData looks only at Section28.
 */
using System.IO;

internal sealed class SectionTable
{
	public SectionTable()
	{
	}

	internal bool HasData()
	{
		// A zero or negative djsl on Section28 counts as no data.
		return this.Section28.djsl > 0;
	}

	internal void ReadSections(BinaryReader d)
	{
		// Each djsm call consumes from the reader in turn, so this order must match WriteSections
		// exactly.
		this.Section1.djsm(d);
		this.Section2.djsm(d);
		this.Section3.djsm(d);
		this.Section4.djsm(d);
		this.Section5.djsm(d);
		this.Section6.djsm(d);
		this.Section7.djsm(d);
		this.Section8.djsm(d);
		this.Section9.djsm(d);
		this.Section10.djsm(d);
		this.Section11.djsm(d);
		this.Section12.djsm(d);
		this.Section13.djsm(d);
		this.Section14.djsm(d);
		this.Section15.djsm(d);
		this.Section16.djsm(d);
		this.Section17.djsm(d);
		this.Section18.djsm(d);
		this.Section19.djsm(d);
		this.Section20.djsm(d);
		this.Section21.djsm(d);
		this.Section22.djsm(d);
		this.Section23.djsm(d);
		this.Section24.djsm(d);
		this.Section25.djsm(d);
		this.Section26.djsm(d);
		this.Section27.djsm(d);
		this.Section28.djsm(d);
	}

	internal void WriteSections(BinaryWriter d, int e)
	{
		this.Section1.djsm(d);
		this.Section2.djsm(d);
		this.Section3.djsm(d);
		this.Section4.djsm(d);
		this.Section5.djsm(d);
		this.Section6.djsm(d);
		this.Section7.djsm(d);
		this.Section8.djsm(d);
		this.Section9.djsm(d);
		// These assignments change the table itself, not only the bytes written.
		this.Section10.djsk = 0;
		this.Section10.djsl = 0;
		// All eighteen entries from Section11 to Section28 get djsk = e. For example, e = 4096
		// leaves each carrying 4096, both in the output and afterwards.
		this.Section11.djsk = e;
		this.Section12.djsk = e;
		this.Section13.djsk = e;
		this.Section14.djsk = e;
		this.Section15.djsk = e;
		this.Section16.djsk = e;
		this.Section17.djsk = e;
		this.Section18.djsk = e;
		this.Section19.djsk = e;
		this.Section20.djsk = e;
		this.Section21.djsk = e;
		this.Section22.djsk = e;
		this.Section23.djsk = e;
		this.Section24.djsk = e;
		this.Section25.djsk = e;
		this.Section26.djsk = e;
		this.Section27.djsk = e;
		this.Section28.djsk = e;
		// Writing resumes only after every field is set, keeping the Section1-to-Section28 order
		// that ReadSections expects.
		this.Section10.djsm(d);
		this.Section11.djsm(d);
		this.Section12.djsm(d);
		this.Section13.djsm(d);
		this.Section14.djsm(d);
		this.Section15.djsm(d);
		this.Section16.djsm(d);
		this.Section17.djsm(d);
		this.Section18.djsm(d);
		this.Section19.djsm(d);
		this.Section20.djsm(d);
		this.Section21.djsm(d);
		this.Section22.djsm(d);
		this.Section23.djsm(d);
		this.Section24.djsm(d);
		this.Section25.djsm(d);
		this.Section26.djsm(d);
		this.Section27.djsm(d);
		this.Section28.djsm(d);
	}

	/// <summary>
	/// Section1 to Section4 can be replaced, while the other references are fixed and only their
	/// contents change.
	/// </summary>
	internal FramesetRange Section1 = new FramesetRange();

	internal FramesetRange Section2 = new FramesetRange();

	internal FramesetRange Section3 = new FramesetRange();

	internal FramesetRange Section4 = new FramesetRange();

	internal readonly FramesetRange Section5 = new FramesetRange();

	internal readonly FramesetRange Section6 = new FramesetRange();

	internal readonly FramesetRange Section7 = new FramesetRange();

	internal readonly FramesetRange Section8 = new FramesetRange();

	internal readonly FramesetRange Section9 = new FramesetRange();

	internal readonly FramesetRange Section10 = new FramesetRange();

	internal readonly FramesetRange Section11 = new FramesetRange();

	internal readonly FramesetRange Section12 = new FramesetRange();

	internal readonly FramesetRange Section13 = new FramesetRange();

	internal readonly FramesetRange Section14 = new FramesetRange();

	internal readonly FramesetRange Section15 = new FramesetRange();

	internal readonly FramesetRange Section16 = new FramesetRange();

	internal readonly FramesetRange Section17 = new FramesetRange();

	internal readonly FramesetRange Section18 = new FramesetRange();

	internal readonly FramesetRange Section19 = new FramesetRange();

	internal readonly FramesetRange Section20 = new FramesetRange();

	internal readonly FramesetRange Section21 = new FramesetRange();

	internal readonly FramesetRange Section22 = new FramesetRange();

	internal readonly FramesetRange Section23 = new FramesetRange();

	internal readonly FramesetRange Section24 = new FramesetRange();

	internal readonly FramesetRange Section25 = new FramesetRange();

	internal readonly FramesetRange Section26 = new FramesetRange();

	internal readonly FramesetRange Section27 = new FramesetRange();

	internal readonly FramesetRange Section28 = new FramesetRange();
}
