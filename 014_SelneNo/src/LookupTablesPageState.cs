/*
 * Configuration node that holds ten string lists, a serialized content setting and an outline
 * path. The constructor fills the lists from StringTable entries looked up by fixed ids, and the
 * getters hand back the stored fields. SerializableOutline converts the outline to and from a
 * SerializablePath, so it is written and read with the other serialized members.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

[Configuration(FormatKind.Binary)]
internal sealed class LookupTablesPageState : ConfigNode
{
	[Serialized]
	private FillMode2 contentInfo;

	/// <summary>
	/// Created with the instance, so GetOutline has a path before any deserialization; the instance
	/// disposes it when a deserialized outline replaces it.
	/// </summary>
	private GraphicsPath outline = new GraphicsPath();

	[DefaultConstructor]
	public LookupTablesPageState() : base()
	{
		// Every list is built fresh for each instance, in the order the ids are written.
		Aliases = new List<string> {StringTable.GetString(1523534458), StringTable.GetString(1523534440), StringTable.GetString(1523534405), StringTable.GetString(1523534385), StringTable.GetString(1523534382)};
		Notes = new List<string> {StringTable.GetString(1523534352), StringTable.GetString(1522883921), StringTable.GetString(1523534341)};
		Flags = new List<string> {StringTable.GetString(1522940135), StringTable.GetString(1522704386), StringTable.GetString(1522558643), StringTable.GetString(1522563048), StringTable.GetString(1522563037), StringTable.GetString(1522561074), StringTable.GetString(1522948059)};
		Hints = new List<string> {StringTable.GetString(1522868232), StringTable.GetString(1523046918), StringTable.GetString(1522868230), StringTable.GetString(1522698908), StringTable.GetString(1522561300)};
		Warnings = new List<string> {StringTable.GetString(1522562747), StringTable.GetString(1522561379)};
		Errors = new List<string> {StringTable.GetString(1523534345), StringTable.GetString(1522557552), StringTable.GetString(1523534566)};
		Options = new List<string> {StringTable.GetString(1522945840), StringTable.GetString(1523534557), StringTable.GetString(1523534530), StringTable.GetString(1523534515)};
		Keys = new List<string> {StringTable.GetString(1523534499), StringTable.GetString(1523534483), StringTable.GetString(1523534466), StringTable.GetString(1523533181), StringTable.GetString(1523533155), StringTable.GetString(1523533149), StringTable.GetString(1523533133), StringTable.GetString(1523533119), StringTable.GetString(1523533097), StringTable.GetString(1523533080)};
		Tokens = new List<string> {StringTable.GetString(1522947530), StringTable.GetString(1522947177), StringTable.GetString(1522937488), StringTable.GetString(1522561450), StringTable.GetString(1523533071), StringTable.GetString(1522937477), StringTable.GetString(1523536603), StringTable.GetString(1523533311), StringTable.GetString(1523533273), StringTable.GetString(1523536573), StringTable.GetString(1522936102), StringTable.GetString(1522936085), StringTable.GetString(1522936069), StringTable.GetString(1522947779), StringTable.GetString(1523533237), StringTable.GetString(1522926272), StringTable.GetString(1522562996), StringTable.GetString(1522562962), StringTable.GetString(1522690803), StringTable.GetString(1522560766), StringTable.GetString(1522560744), StringTable.GetString(1522936281), StringTable.GetString(1522938718), StringTable.GetString(1522936267), StringTable.GetString(1522936224), StringTable.GetString(1522936221), StringTable.GetString(1522936204), StringTable.GetString(1522935929), StringTable.GetString(1522561775), StringTable.GetString(1523536514), StringTable.GetString(1523533229), StringTable.GetString(1523535213), StringTable.GetString(1522935902), StringTable.GetString(1522559408), StringTable.GetString(1522560065), StringTable.GetString(1522560144), StringTable.GetString(1522560131), StringTable.GetString(1522563011), StringTable.GetString(1522947004), StringTable.GetString(1522936799), StringTable.GetString(1523533211), StringTable.GetString(1523532918), StringTable.GetString(1522561352), StringTable.GetString(1522561339), StringTable.GetString(1522690880), StringTable.GetString(1522562946), StringTable.GetString(1522562683), StringTable.GetString(1522562643), StringTable.GetString(1522562597), StringTable.GetString(1523535187), StringTable.GetString(1522562638), StringTable.GetString(1522562977), StringTable.GetString(1522561586), StringTable.GetString(1522935284), StringTable.GetString(1523532908), StringTable.GetString(1522935205), StringTable.GetString(1522935181), StringTable.GetString(1522934817), StringTable.GetString(1522945244)};
		Prefixes = new List<string> {StringTable.GetString(1522718211), StringTable.GetString(1523532891), StringTable.GetString(1523532874), StringTable.GetString(1523532838), StringTable.GetString(1523532817), StringTable.GetString(1523532800), StringTable.GetString(1523533052)};
	}

	[SpecialName]
	public override FillMode2 GetContentInfo()
	{
		return contentInfo;
	}

	[SpecialName]
	public override GraphicsPath GetOutline()
	{
		// Returns the live path, not a copy: changes made by callers alter the stored outline, and
		// a reference held across deserialization points to the disposed path.
		return outline;
	}

	[Serialized]
	private SerializablePath SerializableOutline
	{
		get
		{
			// Wraps the current path each time it is read, so serialization sees the outline as it
			// is at that moment.
			return new SerializablePath(outline);
		}
		set
		{
			// Deserializing replaces the whole outline object and disposes the one it replaces.
			GraphicsPath oldOutline = outline;
			// The new path is built before the old one is disposed, so if the conversion throws,
			// the old outline stays in place; a null value throws before anything changes.
			outline = value.ToGraphicsPath();
			oldOutline?.Dispose();
		}
	}
}
