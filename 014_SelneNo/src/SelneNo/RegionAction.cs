/*
 * Serializable abstract base: subclasses return a shape object and their action type.
 */
using System;

namespace SelneNo
{
    [Serializable]
    internal abstract class RegionAction
    {
        protected RegionAction()
        {
        }

        public abstract object GetShape();

        public abstract RegionActionType GetActionType();
    }
}
