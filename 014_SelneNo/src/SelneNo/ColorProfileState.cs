/*
 * Record holding a source and a target IndexTable3, a ColorMapping, a PaletteRecord and an integer
 * index, each exposed through a getter. None of the class's own members assigns these fields, so
 * unless something else sets them they read as null and 0.
 */
using SelneNo.FileFormats.Dxf.Codecs;
using SelneNo.FileFormats.Dxf.Code;
using SelneNo.FileFormats.Dxf.Entities;
using SelneNo.FileFormats.Dxf.Objects;
using SelneNo.FileFormats.Dxf.Sections;
using SelneNo.FileFormats.Dxf.Sections.Blocks;
using SelneNo.FileFormats.Dxf.Sections.Classes;
using SelneNo.FileFormats.Dxf.Sections.Tables;
using SelneNo.FileFormats.Dxf.Sections.Utility;
using SelneNo.FileFormats.Dxf.Tags;
using SelneNo.FileFormats.Dxf.Twf;
#pragma warning disable 673

#pragma warning disable 673

namespace SelneNo;

internal sealed class ColorProfileState : NamedRecord
{
	private IndexTable3 sourceProfile;

	private IndexTable3 targetProfile;

	private ColorMapping mapping;

	private PaletteRecord options;

	private int index;

	public IndexTable3 GetSourceProfile()
	{
		return sourceProfile;
	}

	public IndexTable3 GetTargetProfile()
	{
		return targetProfile;
	}

	public ColorMapping GetMapping()
	{
		return mapping;
	}

	public PaletteRecord GetOptions()
	{
		return options;
	}

	/// <summary>
	/// Returns one fixed decoded string as the record name, the same for every instance.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override string GetRecordName()
	{
		return StringDecoder.DecodeString(312505160);
	}

	public int GetIndex()
	{
		return index;
	}
}
