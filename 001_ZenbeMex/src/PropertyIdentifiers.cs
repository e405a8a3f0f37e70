/// <summary>
/// Holds static ItemKey2 keys, each built by Branch from RootKey with a table string. The class is
/// abstract with a protected constructor, so it serves only to hold these keys. SettingKey06 is the
/// same instance as SettingKey05, not a new branch. SettingKey29 and SettingKey30 use the same
/// table ids as SettingKey27 and SettingKey28 but come from separate Branch calls.
/// </summary>
internal abstract class PropertyIdentifiers
{
	protected PropertyIdentifiers() { }
	/// <summary>
	/// Every other key here derives from this root, so it must be initialised first, which holds
	/// because static fields initialise in textual order.
	/// </summary>
	public static readonly ItemKey2 RootKey = new ItemKey2(StringTable.cgza(1245998264));
	public static readonly ItemKey2 SettingKey01 = RootKey.Branch(StringTable.cgza(1246925867));
	public static readonly ItemKey2 SettingKey02 = RootKey.Branch(StringTable.cgza(1246925981));
	public static readonly ItemKey2 SettingKey03 = RootKey.Branch(StringTable.cgza(1245998254));
	public static readonly ItemKey2 SettingKey04 = RootKey.Branch(StringTable.cgza(1245998235));
	public static readonly ItemKey2 SettingKey05 = RootKey.Branch(StringTable.cgza(1246001303));
	/// <summary>
	/// Assigned by reference, so both names point at one object and compare equal by reference.
	/// </summary>
	public static readonly ItemKey2 SettingKey06 = SettingKey05;
	public static readonly ItemKey2 SettingKey07 = RootKey.Branch(StringTable.cgza(1245998224));
	public static readonly ItemKey2 SettingKey08 = RootKey.Branch(StringTable.cgza(1245998221));
	public static readonly ItemKey2 SettingKey09 = RootKey.Branch(StringTable.cgza(1245998202));
	public static readonly ItemKey2 SettingKey10 = RootKey.Branch(StringTable.cgza(1245998199));
	public static readonly ItemKey2 SettingKey11 = RootKey.Branch(StringTable.cgza(1245998188));
	public static readonly ItemKey2 SettingKey12 = RootKey.Branch(StringTable.cgza(1246925972));
	public static readonly ItemKey2 SettingKey13 = RootKey.Branch(StringTable.cgza(1246925900));
	public static readonly ItemKey2 SettingKey14 = RootKey.Branch(StringTable.cgza(1247088225));
	public static readonly ItemKey2 SettingKey15 = RootKey.Branch(StringTable.cgza(1247088233));
	public static readonly ItemKey2 SettingKey16 = RootKey.Branch(StringTable.cgza(1245998169));
	public static readonly ItemKey2 SettingKey17 = RootKey.Branch(StringTable.cgza(1245998166));
	public static readonly ItemKey2 SettingKey18 = RootKey.Branch(StringTable.cgza(1245998147));
	public static readonly ItemKey2 SettingKey19 = RootKey.Branch(StringTable.cgza(1245998136));
	public static readonly ItemKey2 SettingKey20 = RootKey.Branch(StringTable.cgza(1245998133));
	public static readonly ItemKey2 SettingKey21 = RootKey.Branch(StringTable.cgza(1245998114));
	public static readonly ItemKey2 SettingKey22 = RootKey.Branch(StringTable.cgza(1245998111));
	public static readonly ItemKey2 SettingKey23 = RootKey.Branch(StringTable.cgza(1245998100));
	public static readonly ItemKey2 SettingKey24 = RootKey.Branch(StringTable.cgza(1245998081));
	public static readonly ItemKey2 SettingKey25 = RootKey.Branch(StringTable.cgza(1245996030));
	public static readonly ItemKey2 SettingKey26 = RootKey.Branch(StringTable.cgza(1245996011));
	public static readonly ItemKey2 SettingKey27 = RootKey.Branch(StringTable.cgza(1245996000));
	public static readonly ItemKey2 SettingKey28 = RootKey.Branch(StringTable.cgza(1245995997));
	/// <summary>
	/// Same ids as SettingKey27 and SettingKey28; whether these compare equal to them depends on
	/// ItemKey2's equality.
	/// </summary>
	public static readonly ItemKey2 SettingKey29 = RootKey.Branch(StringTable.cgza(1245996000));
	public static readonly ItemKey2 SettingKey30 = RootKey.Branch(StringTable.cgza(1245995997));
	public static readonly ItemKey2 SettingKey31 = RootKey.Branch(StringTable.cgza(1245995978));
	public static readonly ItemKey2 SettingKey32 = RootKey.Branch(StringTable.cgza(1245995969));
}
