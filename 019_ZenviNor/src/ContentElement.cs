using System.Collections.Generic;

/// <summary>
/// Loads the HEADER and VTEXT sections and every MODULE object once, at construction; a missing
/// section leaves its field null or zero.
/// </summary>
internal sealed class ContentElement : ObjectDescriptor
{
    /// <summary>
    /// Object of the HEADER section.
    /// </summary>
    private ElementOwner owner;

    /// <summary>
    /// Value of the VTEXT section.
    /// </summary>
    private float scale;

    /// <summary>
    /// Module entities.
    /// </summary>
    private List<GeometryEntity> children;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentElement"/> class.
    /// </summary>
    /// <param name="owner">
    /// The owner.
    /// </param>
    /// <param name="typeName">
    /// The entry name.
    /// </param>
    public ContentElement(ResourceContext owner, string typeName)
        : base(owner, typeName)
    {
        // header section
        TreeNode7 headerSection = this.GetOptions().FindChild("HEADER") as TreeNode7;

        if (headerSection != null)
        {
            // Only the first value of the HEADER content is used, and it must be an ElementOwner
            // or the cast throws.
            this.SetOwner((ElementOwner)headerSection.content.__nbb77e371f4f51b2501f3cd6f(0));
        }

        // VTEXT section
        TreeNode7 vertext = this.GetOptions().FindChild("VTEXT") as TreeNode7;
        if (vertext != null)
        {
            this.SetScale(vertext.content.__n53e500aa496586c8ff6b1b12(0));
        }

        // objects
        List<ResourceContext> blockObjects = this.GetPalette().eqzd().FindAll(delegate (ResourceContext module)
         {
             // Only objects whose type key is exactly "MODULE" become children; other objects are
             // skipped.
             return module.GetTypeKey() == "MODULE";
         });
        this.SetChildren(new List<GeometryEntity>(blockObjects.Count));
        foreach (ResourceContext blockObject in blockObjects)
        {
            // Every resolver of a module must be a GeometryEntity, or the cast throws.
            this.GetChildren().Add((GeometryEntity)blockObject.GetResolver());
        }
    }

    /// <summary>
    /// Gets the object of the HEADER section.
    /// </summary>
    /// <returns>
    /// The header object.
    /// </returns>
    public ElementOwner GetOwner()
    {
        return this.owner;
    }

    /// <summary>
    /// Sets the header object when loading.
    /// </summary>
    private void SetOwner(ElementOwner header)
    {
        this.owner = header;
    }

    /// <summary>
    /// Gets the value of the VTEXT section.
    /// </summary>
    /// <returns>
    /// The scale value.
    /// </returns>
    public float GetScale()
    {
        return this.scale;
    }

    /// <summary>
    /// Sets the scale value.
    /// </summary>
    private void SetScale(float num)
    {
        this.scale = num;
    }

    /// <summary>
    /// Gets the collection of module entities.
    /// </summary>
    /// <returns>
    /// The collection of module entities.
    /// </returns>
    public List<GeometryEntity> GetChildren()
    {
        return this.children;
    }

    /// <summary>
    /// Sets the collection of module entities.
    /// </summary>
    /// <param name="blockObjects">
    /// The collection of module entities.
    /// </param>
    private void SetChildren(List<GeometryEntity> blockObjects)
    {
        this.children = blockObjects;
    }
}
