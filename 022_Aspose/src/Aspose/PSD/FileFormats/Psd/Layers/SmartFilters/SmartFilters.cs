/*
 * Holds the smart filter stack attached to one smart object resource, with its flags for enabled
 * state, validity and mask behaviour. The constructor sets defaults and then runs extraction, and
 * the filter list is exposed either as array copies or as the live internal list.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using System;
using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Psd.Layers.SmartFilters
{
    public partial class SmartFilters
    {
        private readonly SmartObjectResource smartObjectResource;
        private bool isEnabled;
        private bool isValidAtPosition;
        private bool isMaskEnabled;
        private bool isMaskLinked;
        private bool isMaskExtendWithWhite;
        private List<SmartFilter> filterList;

        /// <summary>
        /// Defaults are assigned before ExtractSmartLayers runs, so any value extraction assigns
        /// replaces them; IsMaskLinked stays false.
        /// </summary>
        internal SmartFilters(SmartObjectResource smartObjectResource)
        {
            this.smartObjectResource = smartObjectResource;
            this.SetFilterList(new List<SmartFilter>());
            this.IsEnabled = true;
            this.IsMaskEnabled = true;
            this.IsMaskExtendWithWhite = true;
            this.IsValidAtPosition = true;

            this.ExtractSmartLayers();
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            private set { this.isEnabled = value; }
        }

        public bool IsValidAtPosition
        {
            get { return this.isValidAtPosition; }
            private set { this.isValidAtPosition = value; }
        }

        public bool IsMaskEnabled
        {
            get { return this.isMaskEnabled; }
            private set { this.isMaskEnabled = value; }
        }

        public bool IsMaskLinked
        {
            get { return this.isMaskLinked; }
            private set { this.isMaskLinked = value; }
        }

        public bool IsMaskExtendWithWhite
        {
            get { return this.isMaskExtendWithWhite; }
            private set { this.isMaskExtendWithWhite = value; }
        }

        /// <summary>
        /// The getter returns a new array each time, so editing it leaves the stored filters
        /// unchanged. The setter copies into a new list and throws ArgumentNullException on null.
        /// </summary>
        public SmartFilter[] Filters
        {
            get { return this.GetFilterList().ToArray(); }
            set { this.SetFilterList(new List<SmartFilter>(value)); }
        }

        /// <summary>
        /// Returns the live list itself, so internal callers' changes show up in Filters.
        /// </summary>
        internal List<SmartFilter> GetFilterList()
        {
            return this.filterList;
        }

        private void SetFilterList(List<SmartFilter> filterList)
        {
            this.filterList = filterList;
        }

        /// <summary>
        /// Reads through to the resource on each call rather than caching the id.
        /// </summary>
        internal Guid GetPlacedId()
        {
            return smartObjectResource.PlacedId;
        }
    }
}
