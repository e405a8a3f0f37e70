/*
 * Writes an underlay definition as an object record. The constructor attaches the output buffer
 * and an empty reactor list. CollectReferences fills that list from the soft owner and reactor
 * handles. Close writes the xdata, the reactor count, a few fixed values and both name strings,
 * then calls OnInitialize, which passes each collected entry on. CollectReferences must therefore
 * run before Close, or no handle entries are written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class UnderlayDefinitionObject : CadObjectRecord3
{
	private readonly CadUnderlayDefinition definition;
	public UnderlayDefinitionObject(BitWriter5 buffer, CadUnderlayDefinition definition, AcDbObjectType objectType, DimensionData data) : base(objectType, data)
	{
		SetBuffer(buffer);
		this.definition = definition;
		// The list starts empty so CollectReferences can append without a null check.
		SetReactorList(new List<HandleEntry>());
	}
	/// <inheritdoc />
	public override void Close()
	{
		WriteXData(definition.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(definition.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		WriteString(definition.UnderlayPathAndFileName);
		WriteString(definition.UnderlayName);
		OnInitialize();
	}
	/// <inheritdoc />
	public override void CollectReferences(ItemCollection12 items)
	{
		// SoftOwner and the reactors are hexadecimal handle strings: "1A" parses to 26 and gets
		// code 4, while non-hex text makes Convert.ToInt64 throw FormatException.
		if (!string.IsNullOrEmpty(definition.SoftOwner))
		{
			long ownerHandle = Convert.ToInt64(definition.SoftOwner, 16);
			HandleEntry ownerEntry = new HandleEntry();
			ownerEntry.SetCode(4);
			ownerEntry.SetIndex(CountSignificantBytes(ownerHandle));
			ownerEntry.SetHandle(ownerHandle);
			GetReactorList().Add(ownerEntry);
		}
		// The owner entry, if present, goes first, then the reactors in stored order; each further
		// call appends the same entries again.
		foreach (string reactor in definition.Reactors)
		{
			long reactorHandle = Convert.ToInt64(reactor, 16);
			System.Collections.Generic.List<HandleEntry> reactorList = GetReactorList();
			HandleEntry reactorEntry = new HandleEntry();
			reactorEntry.SetCode(4);
			reactorEntry.SetIndex(CountSignificantBytes(reactorHandle));
			reactorEntry.SetHandle(reactorHandle);
			reactorList.Add(reactorEntry);
		}
	}
	private System.Collections.Generic.List<HandleEntry> reactorList;
	protected System.Collections.Generic.List<HandleEntry> GetReactorList()
	{
		return reactorList;
	}
	protected void SetReactorList(System.Collections.Generic.List<HandleEntry> value)
	{
		reactorList = value;
	}
	/// <inheritdoc />
	protected override void OnInitialize()
	{
		foreach (HandleEntry entry in GetReactorList())
		{
			this.__n93c0563273cdad678246dfe8(entry);
		}
	}
	/// <inheritdoc />
	public override void WriteString(string value)
	{
		// Strings in this record go through WriteStringField instead of the base string writer.
		WriteStringField(value);
	}
}
