/*
 * Holds four separate lists of IChangeTypeHolder items, each stored and handed back by reference
 * through its own getter and setter. No list is created here, so each one stays null until its
 * setter is called.
 */
using System.Collections.Generic;

internal sealed class ItemCollections
{
	private List<IChangeTypeHolder> _primaryItems;
	private List<IChangeTypeHolder> _secondaryItems;
	private List<IChangeTypeHolder> _tertiaryItems;
	private List<IChangeTypeHolder> _quaternaryItems;
	/// <summary>
	/// Each getter returns the stored list itself, so a caller that changes it changes what every
	/// other holder of that list sees.
	/// </summary>
	internal List<IChangeTypeHolder> GetPrimaryItems()
	{
		return _primaryItems;
	}
	internal void SetPrimaryItems(List<IChangeTypeHolder> items)
	{
		_primaryItems = items;
	}
	internal List<IChangeTypeHolder> GetSecondaryItems()
	{
		return _secondaryItems;
	}
	internal void SetSecondaryItems(List<IChangeTypeHolder> items)
	{
		_secondaryItems = items;
	}
	internal List<IChangeTypeHolder> GetTertiaryItems()
	{
		return _tertiaryItems;
	}
	internal void SetTertiaryItems(List<IChangeTypeHolder> items)
	{
		_tertiaryItems = items;
	}
	internal List<IChangeTypeHolder> GetQuaternaryItems()
	{
		return _quaternaryItems;
	}
	internal void SetQuaternaryItems(List<IChangeTypeHolder> items)
	{
		_quaternaryItems = items;
	}
}
