/*
 * Writes a field-list object. CollectReferences turns the soft owner and the listed handles into
 * reactor entries, and Close writes the extended data, reactor count, flags and Attribute90, then
 * calls OnInitialize to emit each reactor. CollectReferences must run before Close, or no reactors
 * are written.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class FieldListObject : CadObjectRecord3
{
	private readonly CadFieldList fieldList;
	private List<HandleEntry> reactors;
	public FieldListObject(BitWriter5 streamContainer, CadFieldList block, DimensionData loader)
		: base(AcDbObjectType.FIELDLIST, loader)
	{
		SetBuffer(streamContainer);
		fieldList = block;
		SetReactors(new List<HandleEntry>());
	}
	public override void Close()
	{
		System.Nullable<int> attribute90;
		WriteXData(fieldList.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(fieldList.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		attribute90 = fieldList.Attribute90;
		// A missing Attribute90 is written as 0.
		WriteInteger((attribute90.GetValueOrDefault()));
		WriteFlag(false);
		OnInitialize();
	}
	public override void CollectReferences(ItemCollection12 contentFiller)
	{
		if (!String.IsNullOrEmpty(fieldList.SoftOwner))
		{
			// Handles are hexadecimal strings, so "1A" becomes 26; text that is not hex makes
			// Convert.ToInt64 throw.
			long offset = Convert.ToInt64(fieldList.SoftOwner, 16);
			HandleEntry data = new HandleEntry();
			data.SetCode(4);
			data.SetIndex(CountSignificantBytes(offset));
			data.SetHandle(offset);
			GetReactors().Add(data);
			if (fieldList.Numreactors > 0)
			{
				GetReactors().Add(data);
			}
		}
		foreach (string offsetStr in fieldList.Attribute330List)
		{
			long offset = Convert.ToInt64(offsetStr, 16);
			// Listed handles whose object contentFiller cannot find are dropped instead of
			// written.
			if (contentFiller.Find(offset) != null)
			{
				HandleEntry reference = new HandleEntry();
				reference.SetCode(4);
				reference.SetIndex(CountSignificantBytes(offset));
				reference.SetHandle(offset);
				GetReactors().Add(reference);
			}
		}
	}
	protected List<HandleEntry> GetReactors()
	{
		return this.reactors;
	}
	protected void SetReactors(List<HandleEntry> value)
	{
		this.reactors = value;
	}
	protected override void OnInitialize()
	{
		HandleEntry reference;
		// Reactors are emitted in list order: soft-owner entries first, then the listed handles.
		foreach (HandleEntry reference_loopVariable in GetReactors())
		{
			reference = reference_loopVariable;
			__n93c0563273cdad678246dfe8(reference);
		}
	}
}
