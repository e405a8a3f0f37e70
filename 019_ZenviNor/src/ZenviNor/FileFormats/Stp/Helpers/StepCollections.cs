using ZenviNor.FileFormats.Stp.Items;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Helpers
{
	/// <summary>
	/// A helper class with all models and styles of a STEP image.
	/// </summary>
	[ComVisible(false)]
	public sealed class StepCollections
    {
		internal Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>> logicalModels;
		internal Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>> secondaryModels;
        private Dictionary<StepRepresentationItem, StepStyle> styles;
        private Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>> logicalModels1;
        private Dictionary<StepRepresentationItem, List<StepRepresentationItem>> indirectModels;

		internal StepCollections(StpImage stpImage)
        {
            // Find takes the first handler whose supported types include the item's type, so list
            // order decides which handler wins. Items no handler supports are skipped.
            var parserInterfaces = new List<ItemHandler2>
            {
                new TransformRelationIndexer(this),
                new ShapeRepresentationRelationshipHandler(this),
                new StepStyleApplier(this)
            };
            // The collections must exist before the loop, because the handlers fill them through
            // this instance.
            logicalModels = new Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>>();
			secondaryModels = new Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>>();
			IndirectModels = new Dictionary<StepRepresentationItem, List<StepRepresentationItem>>();
			Styles = new Dictionary<StepRepresentationItem, StepStyle>();

            foreach (StepRepresentationItem item in stpImage.GetTopLevelItems())
            {
                parserInterfaces.Find(parser=>parser.GetSupportedItemTypes().Contains(item.ItemType))?.TryAddItem(item);
            }

            // This runs only after every top-level item has been dispatched, so the counts below
            // see the final contents.
            FillCollections();
        }

        private void FillCollections()
        {
            // When both model sets are non-empty one is picked by its empty entries; when only one
            // has entries, that one is used.
            if (logicalModels.Count > 0 && secondaryModels.Count > 0)
            {
				// Use whichever collection has fewer empty entries
				int emptyComponents = 0;
				int emptyLogical = 0;
                foreach (var x in logicalModels)
                {
                    if (x.Value.Count == 0)
                    {
						emptyLogical++;
					}
                }
                foreach (var x in secondaryModels)
                {
					if (x.Value.Count == 0)
					{
						emptyComponents++;
					}
				}
				// The set with fewer empty inner maps wins; for example, 2 empty logical against 5
				// empty secondary picks logicalModels. On a tie logicalModels is used.
				if (emptyLogical <= emptyComponents)
				{
					LogicalModels = logicalModels;
				}
				else
				{
					LogicalModels = secondaryModels;
				}
			}
            else if (logicalModels.Count > 0)
            {
                LogicalModels = logicalModels;
            }
            else if (secondaryModels.Count > 0)
            {
                LogicalModels = secondaryModels;
            }

            //If none found, default to empty
            if (LogicalModels == null) LogicalModels=(new Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>>());
        }

		/// <summary>
        /// Gets the styles.
        /// </summary>
        /// <value>
        /// The styles.
        /// </value>
        public Dictionary<StepRepresentationItem, StepStyle> Styles
        {
            get => this.styles;
            private set => this.styles = value;
        }

        /// <summary>
        /// Gets the logical models.
        /// </summary>
        public Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>> LogicalModels
        {
            get => this.logicalModels1;
            private set => this.logicalModels1 = value;
        }

        /// <summary>
        /// Gets the indirect models.
        /// </summary>
        public Dictionary<StepRepresentationItem, List<StepRepresentationItem>> IndirectModels
        {
            get => this.indirectModels;
            private set => this.indirectModels = value;
        }
    }
}
