/*
 * Links a named shape to a sheet index inside an owning entry collection. A slot can be built
 * empty and resolved later by name, filled from a sheet index and a shape name, or filled from a
 * shape directly.
 */
using System;

internal sealed class ReferenceSlot
{
	[Tracked]
	internal SheetGraphic Binding;

	[Tracked]
	internal EntryCollection2 Owner;

	internal bool IsResolved;

	/// <summary>
	/// Index stays -1 until a constructor or SetIndex assigns it.
	/// </summary>
	internal int Index = -1;

	internal string Name = string.Empty;

	internal ReferenceSlot(EntryCollection2 owner)
	{
		Owner = owner;
		IsResolved = false;
	}

	internal ReferenceSlot(EntryCollection2 owner, int sheetIndex, string name)
	{
		Owner = owner;
		Name = name;
		Binding = owner.source.Collection.GetSource()[sheetIndex].GetShapes().GetByName(name);
		Index = owner.source.Collection.GetSource()[sheetIndex].GetIndex();
		IsResolved = false;
	}

	internal ReferenceSlot(EntryCollection2 owner, SheetGraphic graphic)
	{
		Owner = owner;
		int position = graphic.GetSheet().GetPosition();
		Index = owner.source.Collection.GetSource()[position].GetIndex();
		Binding = graphic;
		Name = graphic.GetCellName();
		IsResolved = false;
	}

	internal void CopyFrom(ReferenceSlot other)
	{
		// Binding and Owner are not copied, so this slot keeps its own shape link.
		Index = other.Index;
		Name = other.Name;
		IsResolved = other.IsResolved;
	}

	internal int GetIndex()
	{
		return Index;
	}

	internal void SetIndex(int index)
	{
		Index = index;
	}

	internal string GetName()
	{
		return Name;
	}

	internal void Resolve(string name)
	{
		Name = name;
		Workbook3 workbook = Owner.source.Collection.GetSource();
		Worksheet3 sheet = null;
		SheetGraphic graphic = null;
		// Sheets and their shapes are scanned in order, and the first name match wins. Without a
		// match, Binding keeps its previous value and Index is unchanged.
		for (int i = 0; i < workbook.Count; i++)
		{
			sheet = workbook[i];
			for (int j = 0; j < sheet.GetShapes().Count; j++)
			{
				graphic = sheet.GetShapes()[j];
				if (graphic.GetCellName().Equals(Name))
				{
					Binding = graphic;
					return;
				}
			}
		}
	}
}
