/*
 * Keeps a list of CadObject items that the base NonGenericList wraps as well, together with a
 * TableState. Clone builds a new list holding the same item references and a cloned TableState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class CadGroupCodeList : SelneNo.NonGenericList, System.ICloneable
{
	private readonly System.Collections.Generic.List<CadObject> items;

	private TableState symbolTableGroupCodes;

	public CadGroupCodeList() : base((System.Collections.IList)new System.Collections.Generic.List<CadObject>())
	{
		// The field and the base class's list are one object, so items added through either one
		// appear in both.
		items = (System.Collections.Generic.List<CadObject>)list;
		symbolTableGroupCodes = new TableState();
	}

	public TableState CadSymbolTableGroupCodes
	{
		get
		{
			return symbolTableGroupCodes;
		}
		set
		{
			symbolTableGroupCodes = value;
		}
	}

	public object Clone()
	{
		CadGroupCodeList copy = new CadGroupCodeList();
		// ToArray gives the copy a list of its own, but AddItems adds the same CadObject
		// references, so the elements are shared between the two lists.
		copy.AddItems(items.ToArray());
		// If the setter has stored null, this line throws NullReferenceException.
		copy.symbolTableGroupCodes = (TableState)symbolTableGroupCodes.Clone();
		return copy;
	}

	public void AddItems(CadObject[] newItems)
	{
		items.AddRange(newItems);
	}
}
