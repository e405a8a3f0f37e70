/*
 * Reads an associative persistent-subentity manager object. ReadBody fills the wrapped manager
 * from the bit stream and, through ReadTail, collects trailing handle references into the entries
 * list; ReadExtraData later resolves those against the loaded objects to set the soft owner, and
 * ReadCommonData registers the manager in the document's object table. ReadBody must run before
 * ReadExtraData, otherwise the entries list is still empty.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadPersSubentManagerObject : DwgObjectReader
{
	protected readonly CadAcDbAssocPersSubentManager persSubentManager;
	private List<HandleEntry> entries;
	public CadPersSubentManagerObject(CadAcDbAssocPersSubentManager baseObject, AcDbObjectType type, DimensionData loader)
		: base(baseObject, type, loader)
	{
		persSubentManager = baseObject;
		SetEntries(new List<HandleEntry>());
	}
	public override void ReadBody()
	{
		// The handle is stored as uppercase hexadecimal text, the same form SoftOwner is given.
		persSubentManager.ObjectHandle = GetHandle2().ToString("X0");
		ReadExtendedData(persSubentManager.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		persSubentManager.Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		persSubentManager.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		ReadAttribute90List();
		persSubentManager.Attribute290 = ReadBit();
		ReadTail();
	}
	public override void ReadExtraData(EntityCollection container)
	{
		foreach (HandleEntry offset in GetEntries())
		{
			// Only code-4 references count, and the first one that resolves fixes SoftOwner; later
			// ones are passed over once it is non-empty.
			if (offset.GetCode() != 4)
			{
				continue;
			}
			if (String.IsNullOrEmpty(persSubentManager.SoftOwner))
			{
				DwgObjectReader ownedObject = container.FindByHandle(offset.GetHandle());
				if (ownedObject == null)
				{
					continue;
				}
				persSubentManager.SoftOwner = ownedObject.GetHandle2().ToString("X0");
			}
		}
	}
	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetObjectTable().Add(persSubentManager);
	}
	/// <summary>
	/// Reads exactly twelve integers in stream order; an override can change how many are read.
	/// </summary>
	protected virtual void ReadAttribute90List()
	{
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
		persSubentManager.Attribute90List.Add(ReadInt());
	}
	protected List<HandleEntry> GetEntries()
	{
		return this.entries;
	}
	protected void SetEntries(List<HandleEntry> value)
	{
		this.entries = value;
	}
	protected override void ReadTail()
	{
		// Handles are read until fewer than 24 bits remain, then the bits from the owner-handle
		// position up to the current position go to the manager as a buffer.
		while (GetPosition() < GetStream().GetBitLength() - 24)
		{
			GetEntries().Add(ReadObjectRef());
		}
		persSubentManager.fpwg(new BitBuffer(GetStream(), GetOwnerHandle(), GetPosition() - GetOwnerHandle()));
	}
}
