/*
 * Defines a fixed set of named presets, each pairing a name with an IRecordSource that supplies a
 * record count and a CryptoContext. Each group of six arguments appears twice: the plain name uses
 * ResultLayoutOptions, and the name ending in Mono uses BorderSpec2. presetsByName indexes all
 * twelve presets by name, and the stride helpers derive their values from the record count.
 */
using System;
using System.Collections.Generic;

internal sealed class ImagePreset
{
	public static readonly ImagePreset Size16First = new ImagePreset("LowFreqSquare72", new ResultLayoutOptions(16, 16u, 7u, 12, 14, 63u));

	public static readonly ImagePreset Size16FirstAlt = new ImagePreset("LowFreqSquare72Mono", new BorderSpec2(16, 16u, 7u, 12, 14, 63u));

	public static readonly ImagePreset Size16Second = new ImagePreset("MedFreqSquare72", new ResultLayoutOptions(16, 16u, 22u, 6, 33, 66u));

	public static readonly ImagePreset Size16SecondAlt = new ImagePreset("MedFreqSquare72Mono", new BorderSpec2(16, 16u, 22u, 6, 33, 66u));

	public static readonly ImagePreset Size24First = new ImagePreset("LowFreqSquare49", new ResultLayoutOptions(24, 16u, 7u, 14, 17, 63u));

	public static readonly ImagePreset Size24FirstAlt = new ImagePreset("LowFreqSquare49Mono", new BorderSpec2(24, 16u, 7u, 14, 17, 63u));

	public static readonly ImagePreset Size24Second = new ImagePreset("MedFreqSquare49", new ResultLayoutOptions(24, 16u, 22u, 8, 33, 66u));

	public static readonly ImagePreset Size24SecondAlt = new ImagePreset("MedFreqSquare49Mono", new BorderSpec2(24, 16u, 22u, 8, 33, 66u));

	public static readonly ImagePreset Size32First = new ImagePreset("LowFreqSquare36", new ResultLayoutOptions(32, 16u, 8u, 14, 22, 64u));

	public static readonly ImagePreset Size32FirstAlt = new ImagePreset("LowFreqSquare36Mono", new BorderSpec2(32, 16u, 8u, 14, 22, 64u));

	public static readonly ImagePreset Size32Second = new ImagePreset("MedFreqSquare36", new ResultLayoutOptions(32, 16u, 17u, 9, 35, 68u));

	public static readonly ImagePreset Size32SecondAlt = new ImagePreset("MedFreqSquare36Mono", new BorderSpec2(32, 16u, 17u, 9, 35, 68u));

	/// <summary>
	/// This field is declared after the preset fields, and static fields are initialized in textual
	/// order, so the presets already exist here. A repeated name would make Add throw
	/// ArgumentException while the type initializes.
	/// </summary>
	private static readonly Dictionary<string, ImagePreset> presetsByName = new Dictionary<string, ImagePreset>
	{
		{
			Size16Second.GetName(),
			Size16Second
		},
		{
			Size16First.GetName(),
			Size16First
		},
		{
			Size24Second.GetName(),
			Size24Second
		},
		{
			Size24First.GetName(),
			Size24First
		},
		{
			Size32Second.GetName(),
			Size32Second
		},
		{
			Size32First.GetName(),
			Size32First
		},
		{
			Size16SecondAlt.GetName(),
			Size16SecondAlt
		},
		{
			Size16FirstAlt.GetName(),
			Size16FirstAlt
		},
		{
			Size24SecondAlt.GetName(),
			Size24SecondAlt
		},
		{
			Size24FirstAlt.GetName(),
			Size24FirstAlt
		},
		{
			Size32SecondAlt.GetName(),
			Size32SecondAlt
		},
		{
			Size32FirstAlt.GetName(),
			Size32FirstAlt
		}
	};

	private readonly string name;

	private readonly IRecordSource records;

	private ImagePreset(string name, IRecordSource records)
	{
		// A null name fails at construction time.
		this.name = name ?? throw new ArgumentNullException("name");
		this.records = records;
	}

	public string GetName()
	{
		return name;
	}

	internal int GetStride()
	{
		// Returns four times the record count, so 16 records give 64.
		return 4 * GetBlockSize();
	}

	internal int GetHalfStride()
	{
		// Returns twice the record count, which is always half of GetStride; 16 records give 32.
		return 2 * GetBlockSize();
	}

	public override string ToString()
	{
		return this.GetName();
	}

	internal int GetBlockSize()
	{
		return records.GetRecordCount();
	}

	internal CryptoContext GetFactory()
	{
		return records.GetRecord();
	}
}
