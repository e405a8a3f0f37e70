/*
 * Keeps a solid fill color and moves it between the Color property and the color object node of a
 * descriptor structure. LoadDescriptor keeps a reference to the descriptor and reads the color out
 * of it. ApplyColorToStructures writes the current color back into that same descriptor, so it has
 * to be called after LoadDescriptor. AppendStructures builds a new color node and does not use the
 * stored descriptor.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerEffects
{
    public class ColorFillSettings:BaseFillSettings
    {
        #region Fields

        private Color _color;
        /// <summary>
        /// Set only in LoadDescriptor, and ApplyColorToStructures edits this descriptor's child
        /// nodes in place.
        /// </summary>
        private DescriptorStructure _resource;

        #endregion

        #region Constructors & Destructors

        internal ColorFillSettings()
        {
        }

        #endregion

        #region Properties

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        #endregion

        #region Implementation of BaseFillSettings

        public override FillType FillType
        {
            get { return FillType.Color; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Walks the loaded descriptor and overwrites the first three children of each color object
        /// node with R, G and B, in that order, treating each child as a double node; other nodes
        /// are left unchanged.
        /// </summary>
        internal void ApplyColorToStructures()
        {
            foreach (var node in _resource.Structures)
            {
                switch (node.KeyName.ClassName)
                {
                    case Constants.TypeGlobalObject:
                        var obj = (DescriptorStructure) node;
                        ((DoubleStructure) obj.Structures[0]).Value = Color.R;
                        ((DoubleStructure) obj.Structures[1]).Value = Color.G;
                        ((DoubleStructure) obj.Structures[2]).Value = Color.B;
                        break;
                }
            }
        }

        internal void LoadDescriptor(OSTypeStructure osTypeStructure)
        {
            _resource = (DescriptorStructure) osTypeStructure;

            foreach (var node in _resource.Structures)
            {
                switch (node.KeyName.ClassName)
                {
                    case Constants.TypeGlobalObject:
                        var typeGlobalObjectStructure = (DescriptorStructure) node;
                        Color = ColorStructureConverter.GetColorFromStructure(typeGlobalObjectStructure);
                        break;
                }
            }
        }

        /// <summary>
        /// Appends one newly built color node made from the current Color, so the caller's list
        /// grows by exactly one element.
        /// </summary>
        internal void AppendStructures(System.Collections.Generic.List<OSTypeStructure> retval)
        {
            retval.AddRange(new OSTypeStructure[]
            {
                ColorStructureConverter.GetOSTypeStructure(Color.R, Color.G, Color.B)
            });
        }

        #endregion
    }
}
