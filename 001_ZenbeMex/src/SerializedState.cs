/*
 * Holds ninety-two FramesetRange record sets plus two integers and moves them to and from a binary
 * stream in one fixed order. Load and Save walk the same sequence: record sets 01 to 87, then the
 * two integers, then 88 to 92, so the two methods must change together or saved data will no
 * longer read back. LoadCore and LoadExtended fill only 01 to 38 and part of 39 to 73 from a
 * shorter sequence. The Has methods report whether chosen record sets hold any entries, and
 * SetLevels pushes one level onto four sets.
 */
using System.IO;

internal sealed class SerializedState
{
	/// <summary>
	/// LoadCore reads this many leading sets, so it fills RecordSet01 through RecordSet38 and
	/// stops; the value must stay at or below the 87 entries GetLeadingRecordSets returns.
	/// </summary>
	private const int CoreRecordSetCount = 38;

	/// <summary>
	/// Read between the leading and trailing record sets and written back unchanged by Save;
	/// nothing else in this class reads or sets these two values.
	/// </summary>
	private int reservedValue1;
	private int reservedValue2;
	/// <summary>
	/// Each set is filled in place by its own Load, because the arrays built for Load and Save hold
	/// these same references; the arrays are rebuilt on each call, so reassigning one of these
	/// internal fields takes effect on the next Load or Save.
	/// </summary>
	internal FramesetRange RecordSet01 = new FramesetRange();
	internal FramesetRange RecordSet02 = new FramesetRange();
	internal FramesetRange RecordSet03 = new FramesetRange();
	internal FramesetRange RecordSet04 = new FramesetRange();
	internal FramesetRange RecordSet05 = new FramesetRange();
	internal FramesetRange RecordSet06 = new FramesetRange();
	internal FramesetRange RecordSet07 = new FramesetRange();
	internal FramesetRange RecordSet08 = new FramesetRange();
	internal FramesetRange RecordSet09 = new FramesetRange();
	internal FramesetRange RecordSet10 = new FramesetRange();
	internal FramesetRange RecordSet11 = new FramesetRange();
	internal FramesetRange RecordSet12 = new FramesetRange();
	internal FramesetRange RecordSet13 = new FramesetRange();
	internal FramesetRange RecordSet14 = new FramesetRange();
	internal FramesetRange RecordSet15 = new FramesetRange();
	internal FramesetRange RecordSet16 = new FramesetRange();
	internal FramesetRange RecordSet17 = new FramesetRange();
	internal FramesetRange RecordSet18 = new FramesetRange();
	internal FramesetRange RecordSet19 = new FramesetRange();
	internal FramesetRange RecordSet20 = new FramesetRange();
	internal FramesetRange RecordSet21 = new FramesetRange();
	internal FramesetRange RecordSet22 = new FramesetRange();
	internal FramesetRange RecordSet23 = new FramesetRange();
	internal FramesetRange RecordSet24 = new FramesetRange();
	internal FramesetRange RecordSet25 = new FramesetRange();
	/// <summary>
	/// Outside code cannot read or replace this set, yet Load, Save and LoadCore still include it
	/// at position 26 of the leading sequence.
	/// </summary>
	private readonly FramesetRange recordSet26 = new FramesetRange();
	internal FramesetRange RecordSet27 = new FramesetRange();
	internal FramesetRange RecordSet28 = new FramesetRange();
	internal FramesetRange RecordSet29 = new FramesetRange();
	internal FramesetRange RecordSet30 = new FramesetRange();
	internal FramesetRange RecordSet31 = new FramesetRange();
	internal FramesetRange RecordSet32 = new FramesetRange();
	internal FramesetRange RecordSet33 = new FramesetRange();
	internal FramesetRange RecordSet34 = new FramesetRange();
	internal FramesetRange RecordSet35 = new FramesetRange();
	internal FramesetRange RecordSet36 = new FramesetRange();
	internal FramesetRange RecordSet37 = new FramesetRange();
	internal FramesetRange RecordSet38 = new FramesetRange();
	internal FramesetRange RecordSet39 = new FramesetRange();
	internal FramesetRange RecordSet40 = new FramesetRange();
	internal FramesetRange RecordSet41 = new FramesetRange();
	internal FramesetRange RecordSet42 = new FramesetRange();
	internal FramesetRange RecordSet43 = new FramesetRange();
	internal FramesetRange RecordSet44 = new FramesetRange();
	internal FramesetRange RecordSet45 = new FramesetRange();
	internal FramesetRange RecordSet46 = new FramesetRange();
	internal FramesetRange RecordSet47 = new FramesetRange();
	internal FramesetRange RecordSet48 = new FramesetRange();
	internal FramesetRange RecordSet49 = new FramesetRange();
	internal FramesetRange RecordSet50 = new FramesetRange();
	internal FramesetRange RecordSet51 = new FramesetRange();
	internal FramesetRange RecordSet52 = new FramesetRange();
	internal FramesetRange RecordSet53 = new FramesetRange();
	internal FramesetRange RecordSet54 = new FramesetRange();
	internal FramesetRange RecordSet55 = new FramesetRange();
	internal FramesetRange RecordSet56 = new FramesetRange();
	internal FramesetRange RecordSet57 = new FramesetRange();
	internal FramesetRange RecordSet58 = new FramesetRange();
	internal FramesetRange RecordSet59 = new FramesetRange();
	internal FramesetRange RecordSet60 = new FramesetRange();
	internal FramesetRange RecordSet61 = new FramesetRange();
	internal FramesetRange RecordSet62 = new FramesetRange();
	internal FramesetRange RecordSet63 = new FramesetRange();
	internal FramesetRange RecordSet64 = new FramesetRange();
	internal FramesetRange RecordSet65 = new FramesetRange();
	internal FramesetRange RecordSet66 = new FramesetRange();
	internal FramesetRange RecordSet67 = new FramesetRange();
	internal FramesetRange RecordSet68 = new FramesetRange();
	internal FramesetRange RecordSet69 = new FramesetRange();
	internal FramesetRange RecordSet70 = new FramesetRange();
	internal FramesetRange RecordSet71 = new FramesetRange();
	internal FramesetRange RecordSet72 = new FramesetRange();
	internal FramesetRange RecordSet73 = new FramesetRange();
	internal FramesetRange RecordSet74 = new FramesetRange();
	internal FramesetRange RecordSet75 = new FramesetRange();
	internal FramesetRange RecordSet76 = new FramesetRange();
	internal FramesetRange RecordSet77 = new FramesetRange();
	internal FramesetRange RecordSet78 = new FramesetRange();
	internal FramesetRange RecordSet79 = new FramesetRange();
	internal FramesetRange RecordSet80 = new FramesetRange();
	internal FramesetRange RecordSet81 = new FramesetRange();
	internal FramesetRange RecordSet82 = new FramesetRange();
	internal FramesetRange RecordSet83 = new FramesetRange();
	internal FramesetRange RecordSet84 = new FramesetRange();
	internal FramesetRange RecordSet85 = new FramesetRange();
	internal FramesetRange RecordSet86 = new FramesetRange();
	internal FramesetRange RecordSet87 = new FramesetRange();
	internal FramesetRange RecordSet88 = new FramesetRange();
	internal FramesetRange RecordSet89 = new FramesetRange();
	internal FramesetRange RecordSet90 = new FramesetRange();
	internal FramesetRange RecordSet91 = new FramesetRange();
	internal FramesetRange RecordSet92 = new FramesetRange();

	public SerializedState()
	{
	}

	/// <summary>
	/// True when either set has at least one entry; the other Has methods apply the same
	/// count-above-zero test to their own sets.
	/// </summary>
	internal bool HasPrimaryItems()
	{
		return RecordSet53.Count > 0 || RecordSet54.Count > 0;
	}

	internal bool HasSecondaryItems()
	{
		// RecordSet92 is a trailing set, so Load fills it but LoadCore and LoadExtended do not.
		return RecordSet78.Count > 0 || RecordSet79.Count > 0 || RecordSet80.Count > 0 || RecordSet81.Count > 0
			|| RecordSet82.Count > 0 || RecordSet83.Count > 0 || RecordSet92.Count > 0;
	}

	internal bool HasTertiaryItems()
	{
		return RecordSet28.Count > 0 || RecordSet29.Count > 0 || RecordSet30.Count > 0;
	}

	internal bool HasExtraItems()
	{
		return RecordSet63.Count > 0 || RecordSet85.Count > 0 || RecordSet90.Count > 0;
	}

	internal bool HasCounters()
	{
		return RecordSet31.Count > 0;
	}

	internal bool HasMarkers()
	{
		return RecordSet56.Count > 0;
	}

	internal bool HasLabels()
	{
		return RecordSet71.Count > 0;
	}

	internal bool HasFlags()
	{
		return RecordSet89.Count > 0;
	}

	internal bool HasTags()
	{
		return RecordSet86.Count > 0;
	}

	internal bool HasNotes()
	{
		return RecordSet72.Count > 0;
	}

	/// <summary>
	/// The 87 leading sets, the two integers, then the 5 trailing sets are read in the order Save
	/// writes them; each FramesetRange consumes its own bytes, so if a read fails midway the
	/// earlier sets are already loaded.
	/// </summary>
	internal void Load(BinaryReader reader)
	{
		foreach (FramesetRange recordSet in GetLeadingRecordSets())
			recordSet.Load(reader);
		// These integers sit between RecordSet87 and RecordSet88 in the stream, so moving these
		// reads shifts where every trailing set starts.
		reservedValue1 = reader.ReadInt32();
		reservedValue2 = reader.ReadInt32();
		foreach (FramesetRange recordSet in GetTrailingRecordSets())
			recordSet.Load(reader);
	}

	internal void Save(BinaryWriter writer)
	{
		foreach (FramesetRange recordSet in GetLeadingRecordSets())
			recordSet.Save(writer);
		writer.Write(reservedValue1);
		writer.Write(reservedValue2);
		foreach (FramesetRange recordSet in GetTrailingRecordSets())
			recordSet.Save(writer);
	}

	/// <summary>
	/// Reads only RecordSet01 to RecordSet38, with no integers or trailing sets, and leaves every
	/// other set as it was. LoadExtended begins at RecordSet39, so calling the two in turn on one
	/// reader consumes positions 01 to 73 without a gap.
	/// </summary>
	internal void LoadCore(BinaryReader reader)
	{
		FramesetRange[] recordSets = GetLeadingRecordSets();
		for (int i = 0; i < CoreRecordSetCount; i++)
			recordSets[i].Load(reader);
	}

	internal void LoadExtended(BinaryReader reader)
	{
		// Null entries are read into a throwaway range and discarded.
		FramesetRange[] targets =
		{
			RecordSet39, RecordSet40, null, null, RecordSet43, RecordSet44, RecordSet45, RecordSet46,
			RecordSet47, RecordSet48, RecordSet49, RecordSet50, null, RecordSet52, RecordSet53, RecordSet54,
			RecordSet55, null, RecordSet57, RecordSet58, RecordSet59, RecordSet60, RecordSet61, RecordSet62,
			null, RecordSet64, RecordSet65, RecordSet66, RecordSet67, RecordSet68, RecordSet69, RecordSet70,
			RecordSet71, RecordSet72, RecordSet73
		};
		// Each array slot matches one stream position from 39 to 73. The slots for 41, 42, 51, 56
		// and 63 are null, so those fields keep their earlier contents while their bytes are still
		// consumed, which keeps the later sets aligned.
		foreach (FramesetRange target in targets)
			(target ?? new FramesetRange()).Load(reader);
	}

	/// <summary>
	/// Gives RecordSet09, RecordSet10, RecordSet11 and RecordSet15 the same Level value and touches
	/// no other set.
	/// </summary>
	internal void SetLevels(int level)
	{
		RecordSet09.Level = level;
		RecordSet15.Level = level;
		RecordSet10.Level = level;
		RecordSet11.Level = level;
	}

	/// <summary>
	/// Lists RecordSet01 to RecordSet87 in stream order in a new array on each call. This order is
	/// the byte layout for Load, Save and LoadCore, so inserting or moving an entry shifts every
	/// later set.
	/// </summary>
	private FramesetRange[] GetLeadingRecordSets()
	{
		return new[]
		{
			RecordSet01, RecordSet02, RecordSet03, RecordSet04, RecordSet05, RecordSet06, RecordSet07, RecordSet08,
			RecordSet09, RecordSet10, RecordSet11, RecordSet12, RecordSet13, RecordSet14, RecordSet15, RecordSet16,
			RecordSet17, RecordSet18, RecordSet19, RecordSet20, RecordSet21, RecordSet22, RecordSet23, RecordSet24,
			RecordSet25, recordSet26, RecordSet27, RecordSet28, RecordSet29, RecordSet30, RecordSet31, RecordSet32,
			RecordSet33, RecordSet34, RecordSet35, RecordSet36, RecordSet37, RecordSet38, RecordSet39, RecordSet40,
			RecordSet41, RecordSet42, RecordSet43, RecordSet44, RecordSet45, RecordSet46, RecordSet47, RecordSet48,
			RecordSet49, RecordSet50, RecordSet51, RecordSet52, RecordSet53, RecordSet54, RecordSet55, RecordSet56,
			RecordSet57, RecordSet58, RecordSet59, RecordSet60, RecordSet61, RecordSet62, RecordSet63, RecordSet64,
			RecordSet65, RecordSet66, RecordSet67, RecordSet68, RecordSet69, RecordSet70, RecordSet71, RecordSet72,
			RecordSet73, RecordSet74, RecordSet75, RecordSet76, RecordSet77, RecordSet78, RecordSet79, RecordSet80,
			RecordSet81, RecordSet82, RecordSet83, RecordSet84, RecordSet85, RecordSet86, RecordSet87
		};
	}

	/// <summary>
	/// These five sets follow the two integers in the stream, and only Load and Save use this list.
	/// </summary>
	private FramesetRange[] GetTrailingRecordSets()
	{
		return new[] { RecordSet88, RecordSet89, RecordSet90, RecordSet91, RecordSet92 };
	}
}
