/*
 * Groups child elements under one clip, transform and hyperlink, and is visited only when it has
 * children and is displayed.
 */
using Newtonsoft.Json;
using System;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal class ShapeGroup2 : VisualElement, System.ICloneable
{
    [JsonProperty]
    private Hyperlink2 mHyperlink;

    public override void Accept(ElementVisitor visitor)
    {
        if (ChildCount() == 0)
            return ;

        if (IsDisplayed()) 
        {
            // Adding itself to the visitor's path before its children are visited and removing it
            // afterward lets the visitor know the enclosing group meanwhile.
            visitor.AddPath(this);
            base.Accept(visitor);
            visitor.RemovePath(this);
        }
    }

    public virtual Hyperlink2 GetHyperlink()
    {
        return mHyperlink;
    }

    public virtual void SetHyperlink(Hyperlink2 hyperlink) 
    {
        mHyperlink = hyperlink;
    }

    /// <summary>
    /// MemberwiseClone copies fields one to one, so reference fields point to the same objects.
    /// </summary>
    public ShapeGroup2 ShallowCopy()
    {
        return MemberwiseClone() as ShapeGroup2;
    }

    public override string ToString()
    {
        return string.Format(StringDecoder.DecodeString(312832264), (object)this.RenderTransform);
    }

    public object Clone() 
    {
        // Clip and transform are cloned, but the hyperlink and each child are shared with the
        // original.
        ShapeGroup2 clone = new ShapeGroup2();
        clone.SetClip(Clip?.Clone());
        clone.SetRenderTransform(RenderTransform?.Clone());
        clone.SetHyperlink(GetHyperlink());

        for (int i = 0; i < ChildCount(); ++i) 
            clone.AddChild(this[i]);

        return clone;
    }
}
