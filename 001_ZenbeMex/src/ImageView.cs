/*
 * Gives access to a document's named items. It reads a rotation angle from them and builds a
 * CollectionProvider root only on first use. GetSampleCount goes through that root, so the first
 * call to it or to GetRoot triggers CreateRoot.
 */
using System;

internal sealed partial class ImageView
{
    #region Fields
    private readonly DocumentLoader mLoader;
    private readonly NamedItemCollection mItems;
    /// <summary>
    /// Lazy defers CreateRoot until GetRoot first reads Value, and later calls return the same
    /// instance.
    /// </summary>
    private readonly Lazy<CollectionProvider> mRoot;
    #endregion

    #region Constructor
    internal ImageView(NamedItemCollection items, DocumentLoader loader)
    {
        this.mLoader = loader;
        this.mItems = items;
        this.mRoot = new Lazy<CollectionProvider>(this.CreateRoot);
    }

    internal NamedItemCollection GetDocument()
    {
        return this.GetDocument(this.mItems);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns the rotation angle in degrees, or 0 when it is not a multiple of 90.
    /// </summary>
    internal int GetRotation()
    {
        // The stored angle defaults to 0 and is reduced modulo 360; C# keeps the sign, so −90
        // stays −90 here and becomes 270 on the next line, and 450 becomes 90.
        int angle = this.mItems.bcix(StringTable2.Lookup(-2077004081), 0) % 360;
        if (angle < 0) // normalized to positive [0..360[
            angle = 360 + angle;
        // Angles that are not right angles are dropped, so 45 yields 0.
        if (angle % 90 != 0)
            angle = 0;
        return angle;
    }

    internal CollectionProvider GetRoot()
    {
        return this.mRoot.Value;
    }

    internal int GetSampleCount()
    {
        return this.GetRoot().GetCollection().bfbq();
    }
    #endregion
}
