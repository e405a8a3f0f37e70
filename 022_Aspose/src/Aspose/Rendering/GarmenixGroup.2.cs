/*
 * Serializable composite node that carries an arbitrary tag object and passes a render visitor on
 * to its children.
 */
using System;


namespace Aspose.Rendering
{
    [System.Serializable]
    internal class GarmenixGroup : GarmenixCompositeNode
    {
        private object mTag;

        public GarmenixGroup()
        {
        }

        public override void Accept(GarmenixRenderVisitor visitor)
        {
            // Children are visited through base.Accept only when both aoqs() and EnterGroup return
            // true.
            if (aoqs() && visitor.EnterGroup(this))
            {
                base.Accept(visitor);
                visitor.EnterGroup(this);
            }
        }

        public object Tag()
        {
            return mTag;
        }

        public void SetTag(object tag)
        {
            mTag = tag;
        }
    }
}
