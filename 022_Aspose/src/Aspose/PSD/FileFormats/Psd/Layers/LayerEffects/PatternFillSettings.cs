/*
 * Holds the settings of a pattern fill and keeps them in step with the descriptor structure they
 * were read from. ParseResource walks a descriptor's child structures by key, copies each
 * recognized value into the fields, then marks the object initialized. From then on
 * RefreshResourceNodes writes the fields back into those same child structures in place. Setting
 * PointType, PatternName or PatternId triggers that refresh, while the other setters only change
 * fields. AppendResourceNodes builds a fresh set of nodes from the current fields instead, leaving
 * the parsed descriptor untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    /// <summary>
    /// Stores pattern-related settings.
    /// </summary>
    public class PatternFillSettings : BaseFillSettings
    {
        /// <summary>
        /// These back the public properties. The internal constructor leaves them at their defaults
        /// (false, 0, null), and ParseResource writes linked directly rather than through its
        /// setter.
        /// </summary>
        private bool linked;
        private double scale;
        private string pointType;
        private string patternName;
        private string patternId;

        /// <summary>
        /// HorizontalOffset and VerticalOffset read and write this object's X and Y. The
        /// constructor does not assign it; only SetPatternOffset does, and ParseResource calls that
        /// for a "phase" entry.
        /// </summary>
        private GradientOffsets pdpPoint;

        private Color color;

        /// <summary>
        /// The descriptor last given to ParseResource. RefreshResourceNodes edits its child
        /// structures in place.
        /// </summary>
        private DescriptorStructure m_lfx2PatternDescription;
        /// <summary>
        /// Stays false until ParseResource finishes. That keeps RefreshResourceNodes a no-op before
        /// any descriptor exists, and also during the first parse, when the PointType setter runs
        /// before this flag is set.
        /// </summary>
        private bool m_isInitialized;

        internal PatternFillSettings()
        {
            
        }

        /// <summary>
        /// Gets or sets the pattern clear color.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        /// <summary>
        /// Gets the type of the fill. Value will be <see cref="FillType.Pattern" />
        /// </summary>
        /// <value>
        /// The type of the fill.
        /// </value>
        public override FillType FillType
        {
            get { return FillType.Pattern; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the pattern texture is linked to the layer.
        /// </summary>
        /// <value>
        ///   <c>true</c> if linked; otherwise, <c>false</c>.
        /// </value>
        public bool Linked
        {
            get { return linked; }
            set { linked = value; }
        }

        /// <summary>
        /// Gets or sets the scale percent of the pattern.
        /// </summary>
        /// <value>
        /// The scale.
        /// </value>
        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Gets or sets the type of the starting point of the pattern.
        /// </summary>
        public string PointType
        {
            get { return pointType; }
            // After storing the value, the refresh pushes every field into the parsed descriptor.
            // Earlier edits to Color, Scale, Linked or the offsets therefore reach it at this
            // point too.
            set
            {
                pointType = value;
                RefreshResourceNodes();
            }
        }

        /// <summary>
        /// Gets or sets name of the pattern.
        /// </summary>
        public string PatternName
        {
            get { return patternName; }
            set
            {
                patternName = value;
                RefreshResourceNodes();
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the pattern.
        /// </summary>
        /// <value>
        /// The pattern identifier.
        /// </value>
        public string PatternId
        {
            get { return patternId; }
            set
            {
                patternId = value;
                RefreshResourceNodes();
            }
        }
        /// <summary>
        /// Gets or sets the horizontal offset percent of the pattern.
        /// </summary>
        /// <value>
        /// The horizontal offset.
        /// </value>
        public double HorizontalOffset
        {
            get
            {
                return pdpPoint.X;
            }
            // Changes only the offsets object. The descriptor's "phase" entry is touched on the
            // next RefreshResourceNodes call.
            set
            {
                pdpPoint.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical offset percent of the pattern.
        /// </summary>
        /// <value>
        /// The vertical offset.
        /// </value>
        public double VerticalOffset
        {
            get
            {
                return pdpPoint.Y;
            }
            set
            {
                pdpPoint.Y = value;
            }
        }

        internal GradientOffsets GetPatternOffset()
        {
            return pdpPoint;
        }

        internal void SetPatternOffset(GradientOffsets p)
        {
            this.pdpPoint = p;
        }

        /// <summary>
        /// Builds six nodes in a fixed order: the point type under "Ptr " with type "Ptrn", the
        /// color descriptor, a "Pat " descriptor named "Pattern" holding the name ("Nm  ") and
        /// identifier ("Idnt"), the scale, the linked flag, and a "phase" point from the offset.
        /// Each call returns new objects.
        /// </summary>
        public static IEnumerable<OSTypeStructure> GenerateLfx2ResourceNodes(string pointType, Color color, string patternName, string identifier, double scale, bool linked, PointF offset)
        {
            return new List<OSTypeStructure>
        {
            new EnumeratedDescriptorStructure(new ClassID("Ptr "),new ClassID("Ptrn"),new ClassID(pointType)),
            ColorStructureConverter.ToDescriptor(color.R, color.G, color.B),
            new DescriptorStructure(
                new ClassID("Pat "),
                new ClassID("Pat "),
                "Pattern",
                new OSTypeStructure[]
                {
                    new StringStructure( new ClassID("Nm  "))
                    {
                        Value = patternName
                    },
                    new StringStructure( new ClassID("Idnt"))
                    {
                        Value = identifier
                    }
                }),
            new UnitStructure(new ClassID("Scl "))
            {
                Value = scale
            },
            new BooleanStructure(new ClassID("Lnkd"))
            {
                Value = linked
            },
            GradientOffsets.GeneratePointDescriptor("phase", offset.X, offset.Y)};
        }

        internal void ParseResource(OSTypeStructure description)
        {
            // The cast throws InvalidCastException if the argument is not a DescriptorStructure.
            // The reference is kept so later refreshes edit the same structures.
            m_lfx2PatternDescription = (DescriptorStructure)description;

            foreach (OSTypeStructure structure in m_lfx2PatternDescription.Structures)
            {
                // Children are matched by their key's ClassName, and unlisted keys are skipped.
                // Each case casts to the type it expects, so a known key holding a different
                // structure type throws.
                switch (structure.KeyName.ClassName)
                {
                    case "Ptr ":
                        var pattern = (EnumeratedDescriptorStructure)structure;
                        // Goes through the setter, whose refresh returns at once because
                        // m_isInitialized is still false.
                        PointType = pattern.EnumName.ClassName;
                        break;
                    case "TxtC":
                        DescriptorStructure color = (DescriptorStructure)structure;
                        Color = ColorStructureConverter.ToColor(color);
                        break;
                    case "Pat ":
                        DescriptorStructure phaseDescription = (DescriptorStructure)structure;
                        // GetFill writes name and identifier straight to the fields, bypassing the
                        // setters and their refresh.
                        GetFill(phaseDescription);
                        break;
                    case "Scl ":
                        UnitStructure sclStructure = (UnitStructure)structure;
                        Scale = sclStructure.Value;
                        break;
                    case "Lnkd":
                        BooleanStructure lnkdStructure = (BooleanStructure)structure;
                        linked = lnkdStructure.Value;
                        break;
                    case "phase":
                        DescriptorStructure phase = (DescriptorStructure)structure;
                        SetPatternOffset(GradientOffsets.Get(phase));
                        break;
                }
            }

            // Set only after every child is read, so on a first parse a cast failure above leaves
            // refreshes disabled.
            m_isInitialized = true;
        }

        internal void RefreshResourceNodes()
        {
            // Before ParseResource there is no stored descriptor to write into.
            if (!m_isInitialized)
            {
                return;
            }

            // Each field goes back into the existing child with the same key, so child order and
            // unrecognized children are kept.
            foreach (OSTypeStructure structure in m_lfx2PatternDescription.Structures)
            {
                switch (structure.KeyName.ClassName)
                {
                    case "Ptr ":
                        var pattern = (EnumeratedDescriptorStructure)structure;
                        pattern.EnumName = new ClassID(PointType);
                        break;
                    case "TxtC":
                        // Expects the first three children to be DoubleStructure values in R, G, B
                        // order, and sets them from Color's 0–255 channel bytes. For example, red
                        // 255, green 128, blue 0 become 255, 128 and 0.
                        DescriptorStructure color = (DescriptorStructure)structure;
                        ((DoubleStructure)color.Structures[0]).Value = this.Color.R;
                        ((DoubleStructure)color.Structures[1]).Value = this.Color.G;
                        ((DoubleStructure)color.Structures[2]).Value = this.Color.B;
                        break;
                    case "Pat ":
                        DescriptorStructure phaseDescription = (DescriptorStructure)structure;
                        SetFill(phaseDescription);
                        break;
                    case "Scl ":
                        UnitStructure sclStructure = (UnitStructure)structure;
                        sclStructure.Value = scale;
                        break;
                    case "Lnkd":
                        BooleanStructure lnkdStructure = (BooleanStructure)structure;
                        lnkdStructure.Value = linked;
                        break;
                    case "phase":
                        // Calls Write on the stored offsets object rather than assigning into this
                        // child directly.
                        GetPatternOffset().Write();
                        break;
                }
            }
        }

        internal void AppendResourceNodes(List<OSTypeStructure> lstructures)
        {
            // Offsets are narrowed from double to float, so 12.3456789 becomes about 12.345679.
            // Only the fields are read; the parsed descriptor is neither consulted nor changed.
            IEnumerable<OSTypeStructure> lfx2GenerateLfx2ResourceNodes = GenerateLfx2ResourceNodes(pointType, color, patternName, patternId, scale, linked, new PointF(Convert.ToSingle(HorizontalOffset), Convert.ToSingle(VerticalOffset)));
            // New nodes go after any the caller's list already holds.
            lstructures.AddRange(lfx2GenerateLfx2ResourceNodes);
        }

        /// <summary>
        /// If the "Nm  " or "Idnt" child is missing, the matching field keeps its previous value.
        /// </summary>
        private void GetFill(DescriptorStructure description)
        {
            foreach (OSTypeStructure structure in description.Structures)
            {
                switch (structure.KeyName.ClassName)
                {
                    case "Nm  ":
                        var nameStructure = (StringStructure)structure;
                        patternName = nameStructure.Value;
                        break;
                    case "Idnt":
                        var idntStructure = (StringStructure)structure;
                        patternId = idntStructure.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// The reverse of GetFill: writes the current name and identifier into the existing string
        /// children instead of creating new ones.
        /// </summary>
        private void SetFill(DescriptorStructure description)
        {
            foreach (OSTypeStructure structure in description.Structures)
            {
                switch (structure.KeyName.ClassName)
                {
                    case "Nm  ":
                        var nameStructure = (StringStructure)structure;
                        nameStructure.Value = patternName;
                        break;
                    case "Idnt":
                        var idntStructure = (StringStructure)structure;
                        idntStructure.Value = patternId;
                        break;
                }
            }
        }
    }
}
