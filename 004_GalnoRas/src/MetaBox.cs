/// <summary>
/// Models a container record that reads its child boxes and keeps typed references to the item
/// info, location, reference, primary item and item data children. ReadPayload loads each child and
/// picks these out by type; if a type repeats, the later box wins. WritePayload saves the full
/// child list in read order, so edits made through the typed children reach the output. AddItem and
/// AssignItemId both call RequireLoaded first. AddItem registers a new item, while AssignItemId
/// removes an item id from whichever boxes are present.
/// </summary>
internal sealed class MetaBox : HeaderedRecord
{
    private System.Collections.Generic.List<BinaryBox> boxes;
    private EntryListSection itemInfo;
    private ItemLocationBox itemLocation;
    private ObjectReferences itemReference;
    private PrimaryItemBox itemProperty;
    private ItemDataBox itemData;

    internal EntryListSection GetItemInfo()
    {
      return this.itemInfo;
    }

    private void SetItemInfo(EntryListSection value)
    {
      this.itemInfo = value;
    }

    internal ItemLocationBox GetItemLocation()
    {
      return this.itemLocation;
    }

    private void SetItemLocation(ItemLocationBox value)
    {
      this.itemLocation = value;
    }

    internal ObjectReferences GetItemReference()
    {
      return this.itemReference;
    }

    private void SetItemReference(ObjectReferences value)
    {
      this.itemReference = value;
    }

    internal PrimaryItemBox GetItemProperty()
    {
      return this.itemProperty;
    }

    private void SetItemProperty(PrimaryItemBox value)
    {
      this.itemProperty = value;
    }

    internal ItemDataBox GetItemData()
    {
      return this.itemData;
    }

    private void SetItemData(ItemDataBox value)
    {
      this.itemData = value;
    }

    public void AssignItemId(uint itemId)
    {
      this.RequireLoaded();
      // Each box is optional. Absent ones are skipped, so the id is removed only from the boxes
      // that exist.
      if (this.GetItemInfo() != null)
      {
        this.GetItemInfo().RemoveById(itemId);
      }
      if (this.GetItemLocation() != null)
      {
        this.GetItemLocation().RemoveLocation(itemId);
      }
      if (this.GetItemReference() != null)
      {
        this.GetItemReference().RemoveReferencesTo(itemId);
      }
    }

    public void AddItem(string itemType, string itemName, ulong offset, ulong length)
    {
      this.RequireLoaded();
      // Both required boxes are checked before any change, so a missing box throws
      // InvalidOperationException without leaving a half-added item.
      if (this.GetItemInfo() == null)
      {
        throw new System.InvalidOperationException("ItemInfoBox is missing");
      }
      if (this.GetItemLocation() == null)
      {
        throw new System.InvalidOperationException("ItemLocationBox is missing");
      }
      // The id issued by the item info box is reused for the location entry, so both tables refer
      // to the new item by the same id.
      uint itemId = this.GetItemInfo().AddEntry(itemType, itemName);
      this.GetItemLocation().AddLocation(itemId, offset, length);
      // A "cdsc" reference from the new item to the primary item's id is added only when both the
      // primary item and reference boxes exist; otherwise the item is added without it.
      if (this.GetItemProperty() != null)
      {
        if (this.GetItemReference() != null)
        {
          this.GetItemReference().AddReference(itemId, this.GetItemProperty().GetItemId(), "cdsc");
        }
      }
    }

    /// <summary>
    /// Unlike the other edits, this does not call RequireLoaded and does nothing when no location
    /// box was found.
    /// </summary>
    public void SetItemLocationIndex(int index)
    {
      if (this.GetItemLocation() != null)
      {
        this.GetItemLocation().SetIndex(index);
      }
    }

    protected override void ReadPayload()
    {
      base.ReadPayload();
      // Children are read from the span given by this record's offset and long size.
      this.boxes = this.GetSource().ReadBoxes(null, this.GetOffset(), this.GetLongSize());
      foreach (BinaryBox box in this.boxes)
      {
        // Each child is loaded before its type is tested, so the typed references point at filled
        // boxes.
        box.EnsureLoaded();
        if (box is EntryListSection)
        {
          this.SetItemInfo((EntryListSection)box);
        }
        else if (box is ItemLocationBox)
        {
          this.SetItemLocation((ItemLocationBox)box);
        }
        else if (box is ObjectReferences)
        {
          this.SetItemReference((ObjectReferences)box);
        }
        else if (box is PrimaryItemBox)
        {
          this.SetItemProperty((PrimaryItemBox)box);
        }
        else if (box is ItemDataBox)
        {
          this.SetItemData((ItemDataBox)box);
        }
      }
    }

    protected override void WritePayload(System.IO.Stream stream)
    {
      // Every child is saved, including types not kept in a typed field.
      foreach (BinaryBox item in this.boxes)
      {
        item.Save(stream);
      }
    }
}
