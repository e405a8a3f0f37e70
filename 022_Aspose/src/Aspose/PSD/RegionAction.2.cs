/*
 * Base for serializable actions that each report a kind tag and an untyped payload.
 */
using System;

namespace Aspose.PSD
{
    [Serializable]
    abstract class RegionAction
    {
        protected RegionAction()
        {
        }

        public abstract object GetData();

        public abstract RegionActionKind GetKind();
    }
}
