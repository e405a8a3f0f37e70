using System;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

namespace GalnoRas.Comparison.Diagram
{
    /// <summary>
    /// Hyperlink node in the comparison tree. Its Aspose object is rebuilt from the three string
    /// properties, so those properties are the only values it carries back into a diagram.
    /// </summary>
    internal class ComparisonHyperlink : ComparisonElement, IComparisonNode2
    {
        /// <summary>
        /// Strings default to empty rather than null, so GetAsposeObject writes empty values unless
        /// a caller assigns null. Name is left unset.
        /// </summary>
        public ComparisonHyperlink()
        {
            Address = "";
            Description = "";
            SubAddress = "";
            StatusForUpdate = "";
            StyleChangeInfo = new StyleChangeInfo[0];
        }
        
        /// <summary>
        /// Gets or sets Node Position.
        /// </summary>
        public int NodePosition { get; set; }

        /// <summary>
        /// Gets or sets Status for Update.
        /// </summary>
        public string StatusForUpdate { get; set; }


        /// <summary>
        /// Gets Comparison Node Type.
        /// </summary>
        public string ComparisonNodeType { get { return "Hyperlink"; } }

        /// <summary>
        /// Gets or sets parent. 
        /// </summary>
        public IComparisonNode2 Parent { get; set; }

        /// <summary>
        /// Gets or sets virtual parent.
        /// </summary>
        public IComparisonNode2 VirtualParent { get; set; }

        public string Address { get; set; }

        public string SubAddress { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public ChangeType Type { get; set; }

        public StyleChangeInfo[] StyleChangeInfo { get; set; }

        /// <summary>
        /// Get aspose object
        /// </summary>
        /// <returns>Aspose object</returns>
        public object GetAsposeObject()
        {
            // Builds a new Aspose hyperlink each call, so editing the result does not change this
            // node.
            var newHiperlink = new Aspose.Diagram.Hyperlink();
            newHiperlink.Address.Value = Address;
            newHiperlink.SubAddress.Value = SubAddress;
            newHiperlink.Description.Value = Description;
            return newHiperlink;
        }
        /// <summary>
        /// Make Clone
        /// </summary>
        /// <returns>Cloned node</returns>
        public IComparisonNode2 Clone()
        {
            return new ComparisonHyperlink
            {
                Address = Address,
                SubAddress = SubAddress,
                Description = Description,
                Name = Name,
                Type = Type,
                Parent = Parent,
                VirtualParent = VirtualParent,
                NodePosition = NodePosition,
                StatusForUpdate = StatusForUpdate,
                StyleChangeInfo = StyleChangeInfo
            };
        }
    }

}
