using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;

namespace ZenviNor.FileFormats.Stp.Helpers
{
    /// <summary>
    /// Defines a logical model of step
    /// </summary>
    public class StepLogicalModel
    {
        /// <summary>
        /// Null until SetParentModel is called; nothing in this class assigns it otherwise.
        /// </summary>
        private StepRepresentationItem parentModel;
        /// <summary>
        /// The list is created once and never replaced, so callers add and remove transformations
        /// through the getter.
        /// </summary>
        private readonly List<StepRepresentationItem> transformations = new List<StepRepresentationItem>();

        public StepLogicalModel()
        {
        }

        /// <summary>
        /// Gets the parent representation item
        /// </summary>
        public StepRepresentationItem ParentModel
        {
            get
            {
                return this.parentModel;
            }
        }

        /// <summary>
        /// Internal so only the reader can set the parent; a later call overwrites the earlier
        /// value.
        /// </summary>
        internal void SetParentModel(StepRepresentationItem step)
        {
            this.parentModel = step;
        }

        /// <summary>
        /// Gets the transformations list
        /// </summary>
        public List<StepRepresentationItem> Transformations
        {
            get
            {
                return transformations;
            }
        }
    }
}
