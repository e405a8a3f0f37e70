/*
 * Defines twenty-four TagDescriptor entries, each pairing a StringDecoder name with a CLR type and
 * a boolean flag. Tag01 is built by a field initializer and the rest in the static constructor. C#
 * runs field initializers before the static constructor body, so every entry is set before first
 * use. An exception from StringDecoder during that setup surfaces as TypeInitializationException.
 */
using System;

internal static class TagDescriptors
{
	/// <summary>
	/// Static readonly, so, like the others, this reference can only be assigned during type
	/// initialization.
	/// </summary>
	public static readonly TagDescriptor Tag01 = new TagDescriptor(StringDecoder.DecodeString(312669467), typeof(string), true);

	public static readonly TagDescriptor Tag02;

	public static readonly TagDescriptor Tag03;

	public static readonly TagDescriptor Tag04;

	public static readonly TagDescriptor Tag05;

	public static readonly TagDescriptor Tag06;

	public static readonly TagDescriptor Tag07;

	public static readonly TagDescriptor Tag08;

	public static readonly TagDescriptor Tag09;

	public static readonly TagDescriptor Tag10;

	public static readonly TagDescriptor Tag11;

	public static readonly TagDescriptor Tag12;

	public static readonly TagDescriptor Tag13;

	public static readonly TagDescriptor Tag14;

	public static readonly TagDescriptor Tag15;

	public static readonly TagDescriptor Tag16;

	public static readonly TagDescriptor Tag17;

	public static readonly TagDescriptor Tag18;

	public static readonly TagDescriptor Tag19;

	public static readonly TagDescriptor Tag20;

	public static readonly TagDescriptor Tag21;

	public static readonly TagDescriptor Tag22;

	public static readonly TagDescriptor Tag23;

	public static readonly TagDescriptor Tag24;

	/// <summary>
	/// No assignment reads another entry, so the order here carries no dependency.
	/// </summary>
	static TagDescriptors()
	{
		Tag02 = new TagDescriptor(StringDecoder.DecodeString(312669456), typeof(string), true);
		Tag03 = new TagDescriptor(StringDecoder.DecodeString(312669481), typeof(int), true);
		Tag04 = new TagDescriptor(StringDecoder.DecodeString(312669502), typeof(string), true);
		Tag05 = new TagDescriptor(StringDecoder.DecodeString(312669495), typeof(DateTime), true);
		Tag06 = new TagDescriptor(StringDecoder.DecodeString(312669388), typeof(string), true);
		Tag07 = new TagDescriptor(StringDecoder.DecodeString(312669381), typeof(DateTime), true);
		Tag08 = new TagDescriptor(StringDecoder.DecodeString(312669402), typeof(double), true);
		Tag09 = new TagDescriptor(StringDecoder.DecodeString(312669395), typeof(string), true);
		Tag10 = new TagDescriptor(StringDecoder.DecodeString(312669416), typeof(string), true);
		Tag11 = new TagDescriptor(StringDecoder.DecodeString(312669409), typeof(string), true);
		// Tag12 and Tag13 are the two byte[] entries. With Tag17 and Tag24, they are the only
		// entries whose flag is false.
		Tag12 = new TagDescriptor(StringDecoder.DecodeString(312669430), typeof(byte[]), false);
		Tag13 = new TagDescriptor(StringDecoder.DecodeString(312669327), typeof(byte[]), false);
		Tag14 = new TagDescriptor(StringDecoder.DecodeString(312669316), typeof(string), true);
		Tag15 = new TagDescriptor(StringDecoder.DecodeString(312669341), typeof(string), true);
		Tag16 = new TagDescriptor(StringDecoder.DecodeString(312669330), typeof(int), true);
		Tag17 = new TagDescriptor(StringDecoder.DecodeString(312669355), typeof(string), false);
		Tag18 = new TagDescriptor(StringDecoder.DecodeString(312669344), typeof(short), true);
		Tag19 = new TagDescriptor(StringDecoder.DecodeString(312669369), typeof(string), true);
		// Tag05, Tag07 and Tag20 are the three DateTime-typed entries.
		Tag20 = new TagDescriptor(StringDecoder.DecodeString(312669262), typeof(DateTime), true);
		Tag21 = new TagDescriptor(StringDecoder.DecodeString(312669255), typeof(string), true);
		// Tag22 and Tag23 are the only unsigned entries, typed uint and ushort.
		Tag22 = new TagDescriptor(StringDecoder.DecodeString(312669276), typeof(uint), true);
		Tag23 = new TagDescriptor(StringDecoder.DecodeString(312669269), typeof(ushort), true);
		Tag24 = new TagDescriptor(StringDecoder.DecodeString(312669290), typeof(string), false);
	}
}
