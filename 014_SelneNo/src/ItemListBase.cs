/// <summary>
/// Base class that keeps two separate lists of ValueDescriptorBase. Both lists are created empty in
/// the constructor, so the getters return non-null lists unless a setter later stores null.
/// </summary>
[Tag]
internal abstract class ItemListBase : ItemListOwner
{
  private System.Collections.Generic.List<ValueDescriptorBase> primaryItems;
  private System.Collections.Generic.List<ValueDescriptorBase> secondaryItems;

  protected ItemListBase()
  {
    this.primaryItems = new System.Collections.Generic.List<ValueDescriptorBase>();
    this.secondaryItems = new System.Collections.Generic.List<ValueDescriptorBase>();
  }

  public System.Collections.Generic.List<ValueDescriptorBase> GetPrimaryItems() => this.primaryItems;

  /// <summary>
  /// Both setters replace the list reference. Code still holding the old list keeps seeing the old
  /// contents.
  /// </summary>
  public void SetPrimaryItems(System.Collections.Generic.List<ValueDescriptorBase> value) => this.primaryItems = value;

  public System.Collections.Generic.List<ValueDescriptorBase> GetSecondaryItems() => this.secondaryItems;

  public void SetSecondaryItems(System.Collections.Generic.List<ValueDescriptorBase> value) => this.secondaryItems = value;
}
