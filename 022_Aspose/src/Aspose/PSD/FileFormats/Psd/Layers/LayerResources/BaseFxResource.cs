/*
 * Serializes a layer's effects block as a descriptor: a zero length placeholder, the version, a
 * name, a class ID and then the descriptor's items. Length computes the same size up front from
 * those header fields plus every non-null item. AddEffectStructures fills the descriptor with a
 * fixed set of entries and uses CreateEffectList for the effects written as one-element lists.
 * NotifyEffects asks each blending layer held by the descriptor to reconfigure itself.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
    /// <summary>
    /// Represents the base class of Psd layer effects resources
    /// </summary>
    public abstract class BaseFxResource : LayerResource
    {

        #region fields
        
        internal string DescriptorName = "null";
        internal ClassID ClassIdentifier = new ClassID("ef0ef0ef");

        private FxDescriptor descriptor;

        #endregion
        
        #region methods

        /// <summary>
        /// An empty FxDescriptor is installed at once, so GetDescriptor, Length and Save can be
        /// used before AddEffectStructures fills it.
        /// </summary>
        internal BaseFxResource(int key) : base(key, 0x06) { SetDescriptor(new FxDescriptor()); }

        #region properties
        /// <summary>
        /// Gets descriptor version
        /// </summary>
        public int DescriptorVersion
        {
            // Constant 0x10 (16), written as the second int of the data, right after the length
            // placeholder.
            get { return 0x10; }
        }

        /// <summary>
        /// Gets the length of the resource data
        /// </summary>
        public override int Length
        {
            get
            {
                // The 8 covers the two ints Save writes first (the zero placeholder and the
                // version). The name's encoded length and ClassIdentifier.Length follow, and the
                // trailing 4 adds four more bytes on top of those fields.
                int length = 8 + TextEncodingHolder2.GetStringLength(DescriptorName) + this.ClassIdentifier.Length + 4;

                // params
                foreach (OSTypeStructure item in GetDescriptor().GetItems())
                {
                    // Null entries are skipped here, so they add nothing to the length.
                    if (item != null)
                        length += item.Length;
                }
                length = BlockLengthHelper.With4(length);
                return length;
            }
        }

        /// <summary>
        /// Gets the effects descriptor
        /// </summary>
        internal FxDescriptor GetDescriptor()
        {
            return descriptor;
        }

        /// <summary>
        /// Sets the effects descriptor
        /// </summary>
        internal void SetDescriptor(FxDescriptor value)
        {
            descriptor = value;
        }
        #endregion

        //----------------------------------------------------------------------------------------------------------------------------------------------

        #region methods
        /// <summary>
        /// Saves the resource to the specified stream container
        /// </summary>
        /// <param name="streamContainer">Stream to save to</param>
        /// <param name="psdVersion">PSD version</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            this.SaveResourceHeader(streamContainer);

            // This is the offset of the zero placeholder below, and it is handed to
            // BlockLengthHelper.Position once all the data is written.
            long descDataStartPos = streamContainer.Position;
            streamContainer.Write(ByteReader.GetBytes((int)0));
            streamContainer.Write(ByteReader.GetBytes(this.DescriptorVersion));
            TextEncodingHolder2.WriteString(streamContainer, this.DescriptorName);
            ClassIdentifier.Save(streamContainer);

            // The descriptor items are written only after the name and class ID, the same order in
            // which Length adds them up.
            this.GetDescriptor().Save(streamContainer);

            BlockLengthHelper.Position(streamContainer, descDataStartPos);
        }

        /// <summary>
        /// Clears the descriptor's item list and replaces it with 13 entries: scale as a percent,
        /// the master switch, five one-element effect lists, six single color-fill effect objects,
        /// and "Vrsn" set to 0.
        /// </summary>
        internal static void AddEffectStructures(BaseFxResource fx, bool padBogus)
        {
            List<OSTypeStructure> descriptors = new List<OSTypeStructure>()
            {
                new UnitStructure(new ClassID("Scl "), fx.GetDescriptor().GetScale(), UnitTypes.Percent),
                new BooleanStructure(new ClassID("masterFXSwitch"), fx.GetDescriptor().IsEnabled()),
                CreateEffectList(EffectMultiType.DropShadowMulti, LayerEffectsTypes.DropShadow, padBogus),
                CreateEffectList(EffectMultiType.InnerShadowMulti, LayerEffectsTypes.InnerShadow, padBogus),
                ArrayConverter.GetObjectStucture(LayerEffectsTypes.OuterGlow, FillType.Color),
				ArrayConverter.GetObjectStucture(LayerEffectsTypes.PatternOverlay, FillType.Color),
                CreateEffectList(EffectMultiType.SolidFillMulti, LayerEffectsTypes.ColorOverlay, padBogus),
                CreateEffectList(EffectMultiType.GradientFillMulti, LayerEffectsTypes.GradientOverlay, padBogus),
                CreateEffectList(EffectMultiType.StrokeMulti, LayerEffectsTypes.Stroke, padBogus),
                ArrayConverter.GetObjectStucture(LayerEffectsTypes.InnerGlow, FillType.Color),
				ArrayConverter.GetObjectStucture(LayerEffectsTypes.BevelEmboss, FillType.Color),
                ArrayConverter.GetObjectStucture(LayerEffectsTypes.Satin, FillType.Color),
                new IntegerStructure(new ClassID("Vrsn"), 0)
            };
            
            // Clearing first means that a second call replaces the entries rather than appending a
            // duplicate set.
            fx.GetDescriptor().GetItemList().Clear();
            fx.GetDescriptor().GetItemList().AddRange(descriptors);
        }

        /// <summary>
        /// Returns a list holding exactly one color-fill object of listType. padBogus decides where
        /// the list's key comes from: EffectKeyResolver for the multi type when true,
        /// ArrayConverter's structure type for listType when false.
        /// </summary>
        internal static ListStructure CreateEffectList(EffectMultiType typeOfList, LayerEffectsTypes listType, bool padBogus)
        {
            ClassID oid;

            if (padBogus)
            {
                oid = new ClassID(EffectKeyResolver.GetKey(typeOfList));
            }
            else
            {
                oid = new ClassID(ArrayConverter.GetTypeOfStructure(listType));

            }

            IEnumerable<OSTypeStructure> arr = new OSTypeStructure[] { ArrayConverter.GetObjectStucture(listType, FillType.Color) };

            return new ListStructure(oid, arr);
        }

        #endregion
        #endregion


        /// <summary>
        /// Calls Configure on every blending layer that the current descriptor reports, in the
        /// order it returns them.
        /// </summary>
        internal void NotifyEffects()
        {
            foreach (IBlendingLayer item in this.GetDescriptor().GetBlendingLayers())
            {
                item.Configure();
            }
        }
    }
}
