/*
 * Defines a fixed catalogue of 36 numbering presets and registers them by id. Each preset holds an
 * id, a display name from StringTable.cgza and a settings object of one of three kinds.
 * SettingsCount and SettingsMap forward to those settings. The static constructor fills a
 * dictionary from an explicit array, so a new preset must be added both as a field and to that
 * array.
 */
using ZenbeMex.Lists;
using System.Collections.Generic;
internal sealed class NumberingPreset
{
	/// <summary>
	/// First group: BoolPresetSettings with the flag true. Its ids run consecutively from 65793 to
	/// 65798. The six argument tuples used here repeat in every group.
	/// </summary>
	public static readonly NumberingPreset Preset16Primary = new NumberingPreset(65793, StringTable.cgza(1246111487), new BoolPresetSettings(true, 16, 16u, 22u, 6, 33, 66u));

	public static readonly NumberingPreset Preset16Secondary = new NumberingPreset(65794, StringTable.cgza(1246111456), new BoolPresetSettings(true, 16, 16u, 7u, 12, 14, 63u));

	public static readonly NumberingPreset Preset24Primary = new NumberingPreset(65795, StringTable.cgza(1246111433), new BoolPresetSettings(true, 24, 16u, 22u, 8, 33, 66u));

	public static readonly NumberingPreset Preset24Secondary = new NumberingPreset(65796, StringTable.cgza(1246111410), new BoolPresetSettings(true, 24, 16u, 7u, 14, 17, 63u));

	public static readonly NumberingPreset Preset32Primary = new NumberingPreset(65797, StringTable.cgza(1246111387), new BoolPresetSettings(true, 32, 16u, 17u, 9, 35, 68u));

	public static readonly NumberingPreset Preset32Secondary = new NumberingPreset(65798, StringTable.cgza(1246111372), new BoolPresetSettings(true, 32, 16u, 8u, 14, 22, 64u));

	/// <summary>
	/// Same six tuples as the first group with the flag false, ids 66049 to 66054.
	/// </summary>
	public static readonly NumberingPreset Preset16PrimaryAlt = new NumberingPreset(66049, StringTable.cgza(1246111349), new BoolPresetSettings(false, 16, 16u, 22u, 6, 33, 66u));

	public static readonly NumberingPreset Preset16SecondaryAlt = new NumberingPreset(66050, StringTable.cgza(1246111326), new BoolPresetSettings(false, 16, 16u, 7u, 12, 14, 63u));

	public static readonly NumberingPreset Preset24PrimaryAlt = new NumberingPreset(66051, StringTable.cgza(1246111303), new BoolPresetSettings(false, 24, 16u, 22u, 8, 33, 66u));

	public static readonly NumberingPreset Preset24SecondaryAlt = new NumberingPreset(66052, StringTable.cgza(1246111272), new BoolPresetSettings(false, 24, 16u, 7u, 14, 17, 63u));

	public static readonly NumberingPreset Preset32PrimaryAlt = new NumberingPreset(66053, StringTable.cgza(1246111249), new BoolPresetSettings(false, 32, 16u, 17u, 9, 35, 68u));

	public static readonly NumberingPreset Preset32SecondaryAlt = new NumberingPreset(66054, StringTable.cgza(1246111226), new BoolPresetSettings(false, 32, 16u, 8u, 14, 22, 64u));

	/// <summary>
	/// ListLevelSpec settings, ids 131329 to 131334; the flag is true.
	/// </summary>
	public static readonly NumberingPreset Preset16MappedPrimary = new NumberingPreset(131329, StringTable.cgza(1246111203), new ListLevelSpec(true, 16, 16u, 22u, 6, 33, 66u));

	public static readonly NumberingPreset Preset16MappedSecondary = new NumberingPreset(131330, StringTable.cgza(1246111179), new ListLevelSpec(true, 16, 16u, 7u, 12, 14, 63u));

	public static readonly NumberingPreset Preset24MappedPrimary = new NumberingPreset(131331, StringTable.cgza(1246111155), new ListLevelSpec(true, 24, 16u, 22u, 8, 33, 66u));

	public static readonly NumberingPreset Preset24MappedSecondary = new NumberingPreset(131332, StringTable.cgza(1246111131), new ListLevelSpec(true, 24, 16u, 7u, 14, 17, 63u));

	public static readonly NumberingPreset Preset32MappedPrimary = new NumberingPreset(131333, StringTable.cgza(1246111107), new ListLevelSpec(true, 32, 16u, 17u, 9, 35, 68u));

	public static readonly NumberingPreset Preset32MappedSecondary = new NumberingPreset(131334, StringTable.cgza(1246111083), new ListLevelSpec(true, 32, 16u, 8u, 14, 22, 64u));

	/// <summary>
	/// ListLevelSpec with the flag false, ids 131585 to 131590.
	/// </summary>
	public static readonly NumberingPreset Preset16MappedPrimaryAlt = new NumberingPreset(131585, StringTable.cgza(1246111059), new ListLevelSpec(false, 16, 16u, 22u, 6, 33, 66u));

	public static readonly NumberingPreset Preset16MappedSecondaryAlt = new NumberingPreset(131586, StringTable.cgza(1246111035), new ListLevelSpec(false, 16, 16u, 7u, 12, 14, 63u));

	public static readonly NumberingPreset Preset24MappedPrimaryAlt = new NumberingPreset(131587, StringTable.cgza(1246111011), new ListLevelSpec(false, 24, 16u, 22u, 8, 33, 66u));

	public static readonly NumberingPreset Preset24MappedSecondaryAlt = new NumberingPreset(131588, StringTable.cgza(1246110987), new ListLevelSpec(false, 24, 16u, 7u, 14, 17, 63u));

	public static readonly NumberingPreset Preset32MappedPrimaryAlt = new NumberingPreset(131589, StringTable.cgza(1246110963), new ListLevelSpec(false, 32, 16u, 17u, 9, 35, 68u));

	public static readonly NumberingPreset Preset32MappedSecondaryAlt = new NumberingPreset(131590, StringTable.cgza(1246110939), new ListLevelSpec(false, 32, 16u, 8u, 14, 22, 64u));

	/// <summary>
	/// ExtendedPresetSettings, ids 196865 to 196870; the flag is true.
	/// </summary>
	public static readonly NumberingPreset Preset16ExtendedPrimary = new NumberingPreset(196865, StringTable.cgza(1246110915), new ExtendedPresetSettings(true, 16, 16u, 22u, 6, 33, 66u));

	public static readonly NumberingPreset Preset16ExtendedSecondary = new NumberingPreset(196866, StringTable.cgza(1246110890), new ExtendedPresetSettings(true, 16, 16u, 7u, 12, 14, 63u));

	public static readonly NumberingPreset Preset24ExtendedPrimary = new NumberingPreset(196867, StringTable.cgza(1246110865), new ExtendedPresetSettings(true, 24, 16u, 22u, 8, 33, 66u));

	public static readonly NumberingPreset Preset24ExtendedSecondary = new NumberingPreset(196868, StringTable.cgza(1246110840), new ExtendedPresetSettings(true, 24, 16u, 7u, 14, 17, 63u));

	public static readonly NumberingPreset Preset32ExtendedPrimary = new NumberingPreset(196869, StringTable.cgza(1246110823), new ExtendedPresetSettings(true, 32, 16u, 17u, 9, 35, 68u));

	public static readonly NumberingPreset Preset32ExtendedSecondary = new NumberingPreset(196870, StringTable.cgza(1246110798), new ExtendedPresetSettings(true, 32, 16u, 8u, 14, 22, 64u));

	/// <summary>
	/// ExtendedPresetSettings with the flag false, ids 197121 to 197126.
	/// </summary>
	public static readonly NumberingPreset Preset16ExtendedPrimaryAlt = new NumberingPreset(197121, StringTable.cgza(1246110773), new ExtendedPresetSettings(false, 16, 16u, 22u, 6, 33, 66u));

	public static readonly NumberingPreset Preset16ExtendedSecondaryAlt = new NumberingPreset(197122, StringTable.cgza(1246110748), new ExtendedPresetSettings(false, 16, 16u, 7u, 12, 14, 63u));

	public static readonly NumberingPreset Preset24ExtendedPrimaryAlt = new NumberingPreset(197123, StringTable.cgza(1246108667), new ExtendedPresetSettings(false, 24, 16u, 22u, 8, 33, 66u));

	public static readonly NumberingPreset Preset24ExtendedSecondaryAlt = new NumberingPreset(197124, StringTable.cgza(1246108642), new ExtendedPresetSettings(false, 24, 16u, 7u, 14, 17, 63u));

	public static readonly NumberingPreset Preset32ExtendedPrimaryAlt = new NumberingPreset(197125, StringTable.cgza(1246108617), new ExtendedPresetSettings(false, 32, 16u, 17u, 9, 35, 68u));

	public static readonly NumberingPreset Preset32ExtendedSecondaryAlt = new NumberingPreset(197126, StringTable.cgza(1246108592), new ExtendedPresetSettings(false, 32, 16u, 8u, 14, 22, 64u));

	/// <summary>
	/// Assigned in the static constructor; the key is each preset's Id().
	/// </summary>
	private static readonly Dictionary<int, NumberingPreset> presetsById;

	private readonly int id;

	private readonly string displayName;

	/// <summary>
	/// Only SettingsCount and SettingsMap read this.
	/// </summary>
	private readonly PresetSettingsBase settings;

	static NumberingPreset()
	{
		// Static field initializers run in textual order before this body, so all 36 fields are
		// already set when the array is built.
		NumberingPreset[] array = new NumberingPreset[36]
		{
			Preset16Primary, Preset16Secondary, Preset24Primary, Preset24Secondary, Preset32Primary, Preset32Secondary, Preset16PrimaryAlt, Preset16SecondaryAlt, Preset24PrimaryAlt, Preset24SecondaryAlt,
			Preset32PrimaryAlt, Preset32SecondaryAlt, Preset16MappedPrimary, Preset16MappedSecondary, Preset24MappedPrimary, Preset24MappedSecondary, Preset32MappedPrimary, Preset32MappedSecondary, Preset16MappedPrimaryAlt, Preset16MappedSecondaryAlt,
			Preset24MappedPrimaryAlt, Preset24MappedSecondaryAlt, Preset32MappedPrimaryAlt, Preset32MappedSecondaryAlt, Preset16ExtendedPrimary, Preset16ExtendedSecondary, Preset24ExtendedPrimary, Preset24ExtendedSecondary, Preset32ExtendedPrimary, Preset32ExtendedSecondary,
			Preset16ExtendedPrimaryAlt, Preset16ExtendedSecondaryAlt, Preset24ExtendedPrimaryAlt, Preset24ExtendedSecondaryAlt, Preset32ExtendedPrimaryAlt, Preset32ExtendedSecondaryAlt
		};
		presetsById = new Dictionary<int, NumberingPreset>();
		NumberingPreset[] presets = array;
		foreach (NumberingPreset preset in presets)
		{
			// Dictionary.Add throws ArgumentException on a repeated key, so ids must stay unique
			// or type initialization fails.
			presetsById.Add(preset.Id(), preset);
		}
	}

	private NumberingPreset(int id, string displayName, PresetSettingsBase settings)
	{
		this.id = id;
		this.displayName = displayName;
		this.settings = settings;
	}

	public int Id()
	{
		return id;
	}

	public string DisplayName()
	{
		return displayName;
	}

	internal int SettingsCount()
	{
		// Returns GetLevel() from the settings.
		return settings.GetLevel();
	}

	internal TreeParameters SettingsMap()
	{
		// Forwards to CreateSpec() on the settings.
		return settings.CreateSpec();
	}

	public static int IdOf(NumberingPreset preset)
	{
		// Calling Id() on a null preset throws NullReferenceException.
		return preset.Id();
	}

	public byte[] ToBytes()
	{
		// The id is converted to uint and then passed to ByteConverter.bxnh.
		return ByteConverter.bxnh((uint)Id());
	}
}
