/*
 * Holds nineteen FramesetRange sections and reads or writes them as one binary record, each
 * section handling its own bytes in turn.
 */
using System.IO;

internal sealed class PackageSet
{
	internal readonly FramesetRange Section01 = new FramesetRange();

	internal readonly FramesetRange Section02 = new FramesetRange();

	internal readonly FramesetRange Section03 = new FramesetRange();

	internal readonly FramesetRange Section04 = new FramesetRange();

	internal readonly FramesetRange Section05 = new FramesetRange();

	internal readonly FramesetRange Section06 = new FramesetRange();

	internal readonly FramesetRange Section07 = new FramesetRange();

	internal readonly FramesetRange Section08 = new FramesetRange();

	internal readonly FramesetRange Section09 = new FramesetRange();

	internal readonly FramesetRange Section10 = new FramesetRange();

	internal readonly FramesetRange Section11 = new FramesetRange();

	internal readonly FramesetRange Section12 = new FramesetRange();

	internal readonly FramesetRange Section13 = new FramesetRange();

	internal readonly FramesetRange Section14 = new FramesetRange();

	internal readonly FramesetRange Section15 = new FramesetRange();

	internal readonly FramesetRange Section16 = new FramesetRange();

	internal readonly FramesetRange Section17 = new FramesetRange();

	/// <summary>
	/// Unlike the first seventeen, Sections 18 and 19 can be replaced after construction. Load and
	/// Save use whichever instance is current at call time.
	/// </summary>
	internal FramesetRange Section18 = new FramesetRange();

	internal FramesetRange Section19 = new FramesetRange();

	/// <summary>
	/// Reads sections strictly in order 01 to 19 from the same reader, so each section starts where
	/// the previous one stopped. The order must mirror Save. An exception part-way leaves earlier
	/// sections loaded and later ones untouched.
	/// </summary>
	internal void Load(BinaryReader reader)
	{
		Section01.Load(reader);
		Section02.Load(reader);
		Section03.Load(reader);
		Section04.Load(reader);
		Section05.Load(reader);
		Section06.Load(reader);
		Section07.Load(reader);
		Section08.Load(reader);
		Section09.Load(reader);
		Section10.Load(reader);
		Section11.Load(reader);
		Section12.Load(reader);
		Section13.Load(reader);
		Section14.Load(reader);
		Section15.Load(reader);
		Section16.Load(reader);
		Section17.Load(reader);
		Section18.Load(reader);
		Section19.Load(reader);
	}

	/// <summary>
	/// Writes sections in the same 01 to 19 order that Load reads them. Changing one list without
	/// the other shifts every later section in the stream.
	/// </summary>
	internal void Save(BinaryWriter writer)
	{
		Section01.Save(writer);
		Section02.Save(writer);
		Section03.Save(writer);
		Section04.Save(writer);
		Section05.Save(writer);
		Section06.Save(writer);
		Section07.Save(writer);
		Section08.Save(writer);
		Section09.Save(writer);
		Section10.Save(writer);
		Section11.Save(writer);
		Section12.Save(writer);
		Section13.Save(writer);
		Section14.Save(writer);
		Section15.Save(writer);
		Section16.Save(writer);
		Section17.Save(writer);
		Section18.Save(writer);
		Section19.Save(writer);
	}
}
