/*
 * Wraps another CffFont, forwarding its name, format, flags, text, child and glyph table to it,
 * and keeps a KeywordMap in step with an ObservableItemList. The constructor registers the node as
 * an observer of the list. Each of the three callbacks unlocks the cache, clears it or adds or
 * removes a name from GetNodeName, then relocks it in a finally block, so the cache stays locked
 * even when the update throws.
 */
using System;

internal sealed partial class CachedDocumentNode : CffFont, IAccessor, IElementWriter, IEventListener, IReceiver, IEventRaiser
{
	private CffFont definition;

	private ObservableItemList items;

	private KeywordMap cache;

	private object syncRoot;

	private bool isInitialized;

	public override string FullName => definition.FullName;

	public override string FontFormat => definition.FontFormat;

	public override CellFlags Flags => definition.Flags;

	public override string GetText()
	{
		return definition.GetText();
	}

	public override ChildItem Child => definition.Child;

	public override IGlyphTable GlyphTable => definition.GlyphTable;

	public ObservableItemList Items => items;

	public LayerBase GetNode()
	{
		return EnsureNode();
	}

	internal CachedDocumentNode(CffFont baseDefinition)
		: base(baseDefinition.FontFormat)
	{
		// The wrapped definition is set first, because the forwarding members and the glyph lookup
		// in GetNodeName read it.
		SetNode(baseDefinition);
		items = new ObservableItemList();
		items.addObservers.Add(this);
		items.removeObservers.Add(this);
		items.clearObservers.Add(this);
		cache = new KeywordMap();
		cache.Lock();
	}

	internal KeywordMap GetCache()
	{
		return cache;
	}

	public override Canvas FindEntry(EquatableKey parameter)
	{
		// A key that is not in Items returns null without consulting the base lookup.
		if (Items.ContainsItem(parameter))
		{
			return base.FindEntry(parameter);
		}
		return null;
	}

	internal void SetNode(CffFont value)
	{
		definition = value;
		isInitialized = true;
	}

	void IReceiver.Receive(object sender)
	{
		try
		{
			cache.Unlock();
			cache.Clear();
		}
		finally
		{
			cache.Lock();
		}
	}

	void IEventRaiser.Raise(object sender, PayloadEventArgs e)
	{
		try
		{
			cache.Unlock();
			cache.Remove(GetNodeName(e.Payload));
		}
		finally
		{
			cache.Lock();
		}
	}

	void IEventListener.OnEvent(object sender, PayloadEventArgs e)
	{
		try
		{
			cache.Unlock();
			cache.AddKey(GetNodeName(e.Payload));
		}
		finally
		{
			cache.Lock();
		}
	}

	internal string GetNodeName(EquatableKey childParameter)
	{
		// An OffsetValue is resolved through the glyph table by its raw value cast to ushort, and
		// a result that is not a NamedToken gives null. Any other input that is not a NamedToken
		// maps to the empty token's text.
		if (childParameter is OffsetValue offset)
		{
			EquatableKey asekName = GlyphTable.GetEntryById((ushort)offset.GetRawValue());
			if (!(asekName is NamedToken token))
			{
				return null;
			}
			return token.GetText();
		}
		if (childParameter is NamedToken token2)
		{
			return token2.GetText();
		}
		return NamedToken.GetEmpty().GetText();
	}
}
