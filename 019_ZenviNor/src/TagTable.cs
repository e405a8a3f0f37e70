/*
 * Defines a static table of 24 CodeMapping entries, each pairing a name from the resource strings
 * with the CLR type of its value and a flag. They are built once when the class is first used, so
 * every lookup shares the same instances.
 */
using System;

internal static class TagTable
{
	/// <summary>
	/// Text-valued entries use System.String.
	/// </summary>
	public static readonly CodeMapping TagText1 = new CodeMapping(ResourceStrings2.GetString(-923453887), typeof(String), true);

	public static readonly CodeMapping TagText2 = new CodeMapping(ResourceStrings2.GetString(-923662025), typeof(String), true);

	public static readonly CodeMapping TagInt1 = new CodeMapping(ResourceStrings2.GetString(-923662018), typeof(Int32), true);

	public static readonly CodeMapping TagText3 = new CodeMapping(ResourceStrings2.GetString(-923662075), typeof(String), true);

	/// <summary>
	/// TagDate1, TagDate2 and TagDate3 are the three DateTime-typed entries.
	/// </summary>
	public static readonly CodeMapping TagDate1 = new CodeMapping(ResourceStrings2.GetString(-923662068), typeof(DateTime), true);

	public static readonly CodeMapping TagText4 = new CodeMapping(ResourceStrings2.GetString(-923662061), typeof(String), true);

	public static readonly CodeMapping TagDate2 = new CodeMapping(ResourceStrings2.GetString(-923662054), typeof(DateTime), true);

	/// <summary>
	/// TagDouble1 is the only floating-point entry.
	/// </summary>
	public static readonly CodeMapping TagDouble1 = new CodeMapping(ResourceStrings2.GetString(-923661599), typeof(Double), true);

	public static readonly CodeMapping TagText5 = new CodeMapping(ResourceStrings2.GetString(-923661592), typeof(String), true);

	public static readonly CodeMapping TagText6 = new CodeMapping(ResourceStrings2.GetString(-923661569), typeof(String), true);

	public static readonly CodeMapping TagText7 = new CodeMapping(ResourceStrings2.GetString(-923661626), typeof(String), true);

	/// <summary>
	/// The two byte-array entries pass false for the flag, as do TagText10 and TagText13; every
	/// other entry passes true.
	/// </summary>
	public static readonly CodeMapping TagBytes1 = new CodeMapping(ResourceStrings2.GetString(-923661619), typeof(byte[]), false);

	public static readonly CodeMapping TagBytes2 = new CodeMapping(ResourceStrings2.GetString(-923661612), typeof(byte[]), false);

	public static readonly CodeMapping TagText8 = new CodeMapping(ResourceStrings2.GetString(-923661605), typeof(String), true);

	public static readonly CodeMapping TagText9 = new CodeMapping(ResourceStrings2.GetString(-923661662), typeof(String), true);

	public static readonly CodeMapping TagInt2 = new CodeMapping(ResourceStrings2.GetString(-923661655), typeof(Int32), true);

	public static readonly CodeMapping TagText10 = new CodeMapping(ResourceStrings2.GetString(-923661648), typeof(String), false);

	/// <summary>
	/// Integer entries come in several widths: Int16 here, Int32 for TagInt1 and TagInt2, UInt32
	/// for TagUInt1 and UInt16 for TagUShort1.
	/// </summary>
	public static readonly CodeMapping TagShort1 = new CodeMapping(ResourceStrings2.GetString(-923661689), typeof(Int16), true);

	public static readonly CodeMapping TagText11 = new CodeMapping(ResourceStrings2.GetString(-923661682), typeof(String), true);

	public static readonly CodeMapping TagDate3 = new CodeMapping(ResourceStrings2.GetString(-923661675), typeof(DateTime), true);

	public static readonly CodeMapping TagText12 = new CodeMapping(ResourceStrings2.GetString(-923301299), typeof(String), true);

	public static readonly CodeMapping TagUInt1 = new CodeMapping(ResourceStrings2.GetString(-923661668), typeof(UInt32), true);

	public static readonly CodeMapping TagUShort1 = new CodeMapping(ResourceStrings2.GetString(-923661725), typeof(UInt16), true);

	public static readonly CodeMapping TagText13 = new CodeMapping(ResourceStrings2.GetString(-923661718), typeof(String), false);
}
