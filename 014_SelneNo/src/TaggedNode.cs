/*
 * A composite node that carries an arbitrary tag object and is visited only when it is displayed
 * and the visitor chooses to descend.
 */
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal class TaggedNode : CompositeNode
{
    [JsonProperty]
    private object mTag;

    public override void Accept(ElementVisitor visitor)
    {
        // LeaveGr runs only after the base visit, and only for nodes that were entered.
        if (IsDisplayed() && visitor.ShouldDescendGr(this))
        {
            base.Accept(visitor);
            visitor.LeaveGr(this);
        }
    }

    public object GetTag()
    {
        return mTag;
    }

    public void SetTag(object tag)
    {
        mTag = tag;
    }
}
