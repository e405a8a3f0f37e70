/// <summary> 
/// The HTML bold ("b") element. 
/// </summary> 
internal sealed class BoldElement2 : ElementNode4 
{ 
    public const string TagName = "b"; 
     
    public override string GetName2() 
    { 
        return "b"; 
    } 
     
    /// <summary>
    /// The element is put in both the flow and phrasing categories.
    /// </summary>
    public override ContentCategories CreateWriter() 
    { 
        return ContentCategories.Flow | ContentCategories.Phrasing; 
    } 
     
    protected internal override ContentCategories GetContentCategory() 
    { 
        return ContentCategories.Phrasing; 
    } 
     
    /// <summary>
    /// Empty override, so attributes passed here are ignored.
    /// </summary>
    protected internal override void AddChild(IStringAttributes attributes) 
    { 
    } 
     
    public override DocumentNode CloneNode() 
    { 
        BoldElement2 clone = new BoldElement2(); 
        // Copies the named items from this node's context into the clone's context, so the copy
        // carries them.
        NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), (string[])null); 
        return clone; 
    } 
} 
