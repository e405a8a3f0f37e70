/*
 * Holds a layer's vector stroke style as a dictionary of typed descriptor structures keyed by
 * name, alongside plain fields that the public getters return. Each setter updates its field and
 * then creates or updates the matching structure, so the two views stay in step. LoadStructures
 * goes the other way, filling the fields from parsed structures. Fill settings and the
 * 'strokeStyleContent' descriptor are converted into each other. Save rebuilds that descriptor
 * from the current fill settings before writing the header, name, class id, structure count and
 * every structure, and Length must add up the same pieces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources
{
    /// <summary>
    /// Represents the 'vstk' Photoshop resource. 
    /// </summary>
    public class VstkResource : LayerResource
    {
        #region Constants

        /// <summary>
        /// The Photoshop resource type key to store information about vector shape brush procedures. (see <see cref="P:Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerResource.ResourceType" />)
        /// </summary>
        public const int TypeToolKey = 1987277931;

        #endregion

        #region Fields

        /// <summary>
        /// Dash pattern after trimming to an even count of 2 to 6 entries; null when no pattern is
        /// set.
        /// </summary>
        private double[] _strokeStyleLineDashSet;
        // Descriptor structures
        private ClassID _classId = new ClassID("null");
        /// <summary>
        /// Descriptor name written before the class id in Save and counted in Length; it stays null
        /// until SetName is called.
        /// </summary>
        private string _key;
        /// <summary>
        /// Serialized contents of the resource, keyed by each structure's class name. Save and
        /// Length both walk this dictionary, so a value is written only if it has an entry here,
        /// whatever the fields hold.
        /// </summary>
        private Dictionary<string, OSTypeStructure> _structures = new Dictionary<string, OSTypeStructure>();
        private int _strokeStyleVersion = 0x00000002;
        private bool _strokeEnabled = true;
        private bool _fillEnabled = true;
        private int _strokeStyleLineDashOffset = 0x00000000;
        private double _strokeStyleMiterLimit = 100.0;
        private LineCapType _strokeStyleLineCapType = LineCapType.ButtCap;
        private double _strokeStyleLineCapWidth = 0.0;
        private double _strokeStyleLineWidth = 7.41;
        private LineJoinType _strokeStyleLineJoinType = LineJoinType.MiterJoin;
        private StrokePosition _strokeStyleLineAlignment = StrokePosition.Center;
        private bool _strokeStyleScaleLock = false;
        private bool _strokeStyleStrokeAdjust = false;
        private BlendMode _strokeStyleBlendMode = BlendMode.Normal;
        private int _strokeStyleOpacity = 0x00000064;
        private double _strokeStyleResolution = 300.0;
        private IFillSettings _fillSettings;
        private DescriptorStructure _strokeStyleContent;
        /// <summary>
        /// Set when loaded solid-color content has a color structure as its first entry. It picks
        /// which of two color writers CreateStrokeContentFromFillSettings uses, and is false for a
        /// new instance.
        /// </summary>
        private bool _strokeContentIsColor;
        /// <summary>
        /// Serialized snapshot of the content descriptor as loaded, compared in Save to tell
        /// whether the content has changed since loading.
        /// </summary>
        private byte[] _previousStructureBytes;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VstkResource"/> class.
        /// </summary>
        public VstkResource() 
            : base(TypeToolKey, 6)
        {
            // The dictionary starts empty, so every helper call below adds a new entry rather than
            // updating one, each under the key it is given.
            _structures.Add("strokeStyleVersion",
                new IntegerStructure(new ClassID("strokeStyleVersion"), _strokeStyleVersion));
            _strokeEnabled = true;
            this.SetStrokeEnabled("strokeEnabled", true);
            _fillEnabled = true;
            this.SetStrokeEnabled("fillEnabled", true);
            _strokeStyleLineDashOffset = 0;
            this.SetStrokeUnit("strokeStyleLineDashOffset", 0, UnitTypes.Points);
            _strokeStyleMiterLimit = 100.0;
            this.SetStrokeDouble("strokeStyleMiterLimit", 100.0);
            _strokeStyleLineCapType = LineCapType.ButtCap;
            this.SetStrokeEnum("strokeStyleLineCapType", _strokeStyleLineCapType.GetJavaEnumString(), string.Empty);
            _strokeStyleLineCapWidth = 0.0;
            this.SetStrokeUnit("strokeStyleLineCapWidth", 0.0, UnitTypes.Pixels);
            _strokeStyleLineWidth = 7.41;
            this.SetStrokeUnit("strokeStyleLineWidth", 7.41, UnitTypes.Pixels);
            _strokeStyleLineJoinType = LineJoinType.MiterJoin;
            this.SetStrokeEnum("strokeStyleLineJoinType", _strokeStyleLineJoinType.GetJoinTypeString(), string.Empty);
            _strokeStyleLineAlignment = StrokePosition.Center;
            this.SetStrokeEnum(
                "strokeStyleLineAlignment",
                _strokeStyleLineAlignment.GetJavaEnumString(),
                string.Empty);
            _strokeStyleScaleLock = false;
            this.SetStrokeBoolean("strokeStyleScaleLock", false);
            _strokeStyleStrokeAdjust = false;
            this.SetStrokeBoolean("strokeStyleStrokeAdjust", false);
            _strokeStyleBlendMode = BlendMode.Normal;
            this.SetStrokeEnum(
                "strokeStyleBlendMode",
                _strokeStyleBlendMode.GetJavaEnumString(),
                BlendMode.Normal.GetBlendModeKeyValueFromEnum());
            _strokeStyleOpacity = 100;
            this.SetStrokeUnit("strokeStyleOpacity", 100.0, UnitTypes.Percent);
            _strokeStyleResolution = 300.0;
            this.SetStrokeDouble("strokeStyleResolution", 300.0);
            // Going through the property setter builds and stores a 'strokeStyleContent'
            // descriptor for a black solid color, and keeps the fill settings in step with it.
            this.FillSettings = new ColorFillSettings {Color = Color.Black};
            // A null dash set stores an empty list entry under 'strokeStyleLineDashSet', so the
            // key is present in a new resource.
            this.SetStrokeDescriptor(null, true);
            this.SetClassId(new ClassID("null"));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Length of Resource data
        /// </summary>
        public override int Length
        {
            get
            {
                // Sums the same pieces Save writes after the header: 4 bytes for the leading
                // integer, the name padded to a multiple of 4 bytes, the class id, 4 bytes for the
                // structure count, then the length of each structure.
                var keyLength = TextEncodingHolder2.GetLengthAs4ByteAligned(this.GetName());
                int length = 4 + keyLength
                             + this.GetClassId().Length + sizeof(int); //count of structures

                foreach (KeyValuePair<string, OSTypeStructure> structure in _structures)
                {
                    length += structure.Value.Length;
                }

                // The total is padded by the block helper; any change to the layout Save writes
                // must be mirrored in this sum.
                length = BlockLengthHelper.Align(length);
                return length;
            }
        }

        /// <summary>
        /// Gets or sets value that determines the version of the StrokeStyle data structures.
        /// </summary>
        public int StrokeStyleVersion
        {
            // Getters return the field, not the stored structure, so fields and structures must be
            // kept in step by every writer.
            get => _strokeStyleVersion;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleVersion = value;
                // An existing entry is cast to IntegerStructure and updated in place; an entry of
                // another type under this key would throw on the cast.
                var strokeStyeVersionStructure = this.GetStrokeValue("strokeStyleVersion");
                if (strokeStyeVersionStructure != null)
                {
                    ((IntegerStructure) strokeStyeVersionStructure).Value = value;
                }
                else
                {
                    _structures.Add(
                        "strokeStyleVersion",
                        new IntegerStructure(new ClassID("strokeStyleVersion"), value));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the stroke is enabled.
        /// </summary>
        public bool StrokeEnabled
        {
            get => _strokeEnabled;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeEnabled = value;
                // Updates the stored BooleanStructure or adds one if the key is absent, for
                // example after LoadStructures replaced the set.
                this.SetStrokeEnabled("strokeEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the fill is enabled.
        /// </summary>
        public bool FillEnabled
        {
            get => _fillEnabled;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _fillEnabled = value;
                this.SetStrokeEnabled("fillEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets a Line dash offset value for stroke style.
        /// </summary>
        public int StrokeStyleLineDashOffset
        {
            get => _strokeStyleLineDashOffset;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleLineDashOffset = value;
                // Stored as a unit value in points; if an entry already exists, only its value
                // changes and its unit is kept.
                this.SetStrokeUnit("strokeStyleLineDashOffset", value, UnitTypes.Points);
            }
        }

        /// <summary>
        /// Gets or sets a Miter limit of stroke outline.
        /// </summary>
        public double StrokeStyleMiterLimit
        {
            get => _strokeStyleMiterLimit;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleMiterLimit = value;
                this.SetStrokeDouble("strokeStyleMiterLimit", value);
            }
        }

        /// <summary>
        /// Gets or sets a Line cap type.
        /// </summary>
        public LineCapType StrokeStyleLineCapType
        {
            get => _strokeStyleLineCapType;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleLineCapType = value;
                // Enumerated values are stored by their string form; the structure is replaced
                // rather than updated.
                this.SetStrokeEnum("strokeStyleLineCapType", value.GetJavaEnumString(), string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a distance for the stroke to stand out from the outline (inner or outer).
        /// </summary>
        public double StrokeStyleLineCapWidth
        {
            get => _strokeStyleLineCapWidth;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleLineCapWidth = value;
                // Stored as a unit value in pixels when the entry is created; an existing entry
                // keeps its unit.
                this.SetStrokeUnit("strokeStyleLineCapWidth", value, UnitTypes.Pixels);
            }
        }

        /// <summary>
        /// Gets or sets a line width value.
        /// </summary>
        public double StrokeStyleLineWidth
        {
            get => _strokeStyleLineWidth;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleLineWidth = value;
                this.SetStrokeUnit("strokeStyleLineWidth", value, UnitTypes.Pixels);
            }
        }

        /// <summary>
        /// Gets or sets a join type for line.
        /// </summary>
        public LineJoinType StrokeStyleLineJoinType
        {
            get => _strokeStyleLineJoinType;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleLineJoinType = value;
                // The join type is written through GetJoinTypeString, and
                // TryObtainMainSettingsFromDescriptor reads it back with ReadLineJoinType.
                this.SetStrokeEnum("strokeStyleLineJoinType", value.GetJoinTypeString(), string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a line alignment value.
        /// </summary>
        public StrokePosition StrokeStyleLineAlignment
        {
            get => _strokeStyleLineAlignment;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleLineAlignment = value;
                this.SetStrokeEnum("strokeStyleLineAlignment", value.GetJavaEnumString(), string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether should the scale be locked.
        /// </summary>
        public bool StrokeStyleScaleLock
        {
            get => _strokeStyleScaleLock;
            set
            {
                _strokeStyleScaleLock = value;
                this.SetStrokeBoolean("strokeStyleScaleLock", value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether should the lines be adjusted.
        /// </summary>
        public bool StrokeStyleStrokeAdjust
        {
            get => _strokeStyleStrokeAdjust;
            set
            {
                _strokeStyleStrokeAdjust = value;
                this.SetStrokeBoolean("strokeStyleStrokeAdjust", value);
            }
        }

        /// <summary>
        /// Gets or sets a blending mode.
        /// </summary>
        public BlendMode StrokeStyleBlendMode
        {
            get => _strokeStyleBlendMode;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleBlendMode = value;
                this.SetStrokeEnum(
                    "strokeStyleBlendMode",
                    value.GetJavaEnumString(),
                    BlendMode.Normal.GetBlendModeKeyValueFromEnum());
            }
        }

        /// <summary>
        /// Gets or sets an opacity of stroke.
        /// </summary>
        public int StrokeStyleOpacity
        {
            get => _strokeStyleOpacity;
            set
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
                _strokeStyleOpacity = value;
                // The integer opacity is stored as a double unit value in percent, so 100 is
                // written as 100.0.
                this.SetStrokeUnit("strokeStyleOpacity", value, UnitTypes.Percent);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the resolution.
        /// </summary>
        public double StrokeStyleResolution
        {
            get => _strokeStyleResolution;
            set
            {
                // Setting the resolution is allowed freely only in the creation state with the Psd
                // product licensed; otherwise it needs the render state or a granted access guard,
                // or a LicenseException is thrown.
                var renderState = RenderState.GetCurrent(ResourceContext);
                if (renderState != RenderState.Creation || LicenseInfo.GetLicensedProduct() != LicensedProduct.Psd)
                {
                    var licensedAllow = RenderState.Render == renderState || AccessGuard.IsGranted();
                    if (!licensedAllow)
                    {
                        throw new LicenseException(typeof(TypeToolTextLayer), this, "Set is not supported for " + GetType().Name + " when Aspose.Psd is applicaiton or web app is not licensed.");
                    }
                }

                _strokeStyleResolution = value;
                this.SetStrokeDouble("strokeStyleResolution", value);
            }
        }

        /// <summary>
        /// Gets or sets a fill settings.
        /// </summary>
        public IFillSettings FillSettings
        {
            get => _fillSettings;
            set
            {
                _fillSettings = value;
                // A null value yields no descriptor, and SetStrokeContentStructure then leaves any
                // existing content entry in the dictionary while the field below becomes null.
                var contentStructure = this.CreateStrokeContentFromFillSettings(value);
                this.SetStrokeContentStructure("strokeStyleContent", contentStructure);
                _strokeStyleContent = contentStructure;
            }
        }

        /// <summary>
        /// Gets or sets a descriptor structure of 'strokeStyleContent' key.
        /// </summary>
        [Obsolete]
        public DescriptorStructure StrokeStyleContent
        {
            get => _strokeStyleContent;
            set
            {
                _strokeStyleContent = value;
                // Null removes the content entry so it is not saved, but leaves the fill settings
                // as they were.
                if (value == null)
                {
                    _structures.Remove("strokeStyleContent");
                    return;
                }

                if (GetStrokeValue("strokeStyleContent") != null)
                {
                    // A non-null descriptor replaces any existing content entry as is.
                    _structures["strokeStyleContent"] = value;
                }
                else
                {
                    _structures.Add("strokeStyleContent", value);
                }

                // Fill settings are re-derived from the descriptor's class id; an id other than
                // solid color, gradient or pattern gives null.
                _fillSettings = this.ReadFillSettingsFromContent(value);
            }
        }

        /// <summary>
        /// Gets or sets a line dash set with pairs of values (w1, g1, w2, g2, ...). The number of elements must be even.
        /// </summary>
        public double[] StrokeStyleLineDashSet
        {
            get => this.GetStrokeLineDashSet();
            // Writes through to the structures; SetStrokeDescriptor decides how odd or
            // out-of-range lengths are handled.
            set => this.SetStrokeDescriptor(value, true);
        }

        #endregion

        #region Methods

        internal ClassID GetClassId()
        {
            return _classId;
        }

        internal void SetClassId(ClassID value)
        {
            _classId = value;
        }

        internal string GetName()
        {
            return _key;
        }

        internal void SetName(string value)
        {
            _key = value;
        }

        /// <summary>
        /// Saves resource to stream
        /// </summary>
        /// <param name="streamContainer">Stream container</param>
        /// <param name="psdVersion">Psd version to save</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            // The context check runs only when the current content serializes differently from the
            // snapshot taken at load.
            if (!BlockLengthHelper.SequenceEqual(
                    BlockLengthHelper.Serialize(new OSTypeStructure[] {_strokeStyleContent}),
                    _previousStructureBytes))
            {
                BlockLengthHelper.ThrowIfNullOrDisposed(ResourceContext, this);
            }

            // Content is rebuilt from the fill settings so edits to those settings reach the
            // output; a null result leaves the existing entry in place.
            var contentStructure = CreateStrokeContentFromFillSettings(_fillSettings);
            SetStrokeContentStructure("strokeStyleContent", contentStructure);
            SaveResourceHeader(streamContainer);

            // Save descriptor
            var strokeStyleStructurePosition = streamContainer.Position;
            // The start position is recorded first so WriteBlockLength can fill in the size of
            // everything written from here; the leading integer 16 is written with switched byte
            // order.
            streamContainer.Write(16.GetBytesWithSwitchedOrder());
            TextEncodingHolder2.WriteMemoryAligned4(streamContainer, this.GetName());
            this.GetClassId().Save(streamContainer);

            // The count comes from the same dictionary the loop below writes, so the two always
            // agree.
            streamContainer.Write(_structures.Count.GetBytesWithSwitchedOrder());
            foreach (KeyValuePair<string, OSTypeStructure> structure in _structures)
            {
                structure.Value.Save(streamContainer);
            }

            // Goes back to the recorded position to write the block length, so nothing may be
            // written between the structures and this call.
            BlockLengthHelper.WriteBlockLength(streamContainer, strokeStyleStructurePosition);
        }

        internal void LoadStructures(OSTypeStructure[] structures)
        {
            // A null array leaves the current structures and fields untouched.
            if (structures == null) 
                return;

            // Clearing first means the default entries from the constructor are replaced by the
            // loaded set. Keys absent from the loaded data stay absent, while their fields keep
            // their previous values.
            _structures.Clear();
            foreach (OSTypeStructure structure in structures)
            {
                // Fields are read before each entry is added; a repeated key name makes
                // Dictionary.Add throw an ArgumentException.
                this.TryObtainMainSettingsFromDescriptor(structure);
                _structures.Add(structure.KeyName.ClassName, structure);
            }

            // The content entry is replaced by one rebuilt from the parsed fill settings, while
            // _strokeStyleContent and the snapshot still hold the loaded descriptor.
            var contentStructure = CreateStrokeContentFromFillSettings(_fillSettings);
            this.SetStrokeContentStructure("strokeStyleContent", contentStructure);
        }

        /// <summary>
        /// updateStructures is false when called during loading, because LoadStructures adds the
        /// loaded list itself and an Add here would collide with that key.
        /// </summary>
        private void SetStrokeDescriptor(double[] value, bool updateStructures)
        {
            if (value != null)
            {
                var loopCount = value.Length;
                // An odd count drops its last element: 5 values keep the first 4, 7 keep the first
                // 6.
                if (loopCount % 2 != 0)
                {
                    loopCount--;
                }

                // Counts outside 2 to 6 after trimming, such as 1 (trimmed to 0) or 8, are
                // ignored, leaving the previous pattern and list entry unchanged.
                if (loopCount >= 2 && loopCount <= 6)
                {
                    _strokeStyleLineDashSet = new double[loopCount];
                    // Only the kept count is copied into a new array, so later changes to the
                    // caller's array do not reach the stored pattern.
                    Array.Copy(value, _strokeStyleLineDashSet, loopCount);
                    if (updateStructures)
                    {
                        var structure = GetStrokeValue("strokeStyleLineDashSet");
                        var unitStructures = new List<OSTypeStructure>();
                        foreach (double val in _strokeStyleLineDashSet)
                        {
                            unitStructures.Add(
                                new UnitStructure(
                                    new ClassID("strokeStyleLineWidth"),
                                    val,
                                    UnitTypes.None));
                        }

                        var listStructure = new ListStructure(
                            new ClassID("strokeStyleLineDashSet"),
                            unitStructures.ToArray());
                        if (structure != null)
                        {
                            _structures["strokeStyleLineDashSet"] = listStructure;
                        }
                        else
                        {
                            _structures.Add("strokeStyleLineDashSet", listStructure);
                        }
                    }
                }
            }
            else
            {
                // Null clears the pattern and stores an empty list, so the key is still written on
                // save.
                _strokeStyleLineDashSet = null;
                if (updateStructures)
                {
                    var structure = GetStrokeValue("strokeStyleLineDashSet");
                    var listStructure = new ListStructure(
                        new ClassID("strokeStyleLineDashSet"),
                        new List<OSTypeStructure>());
                    if (structure != null)
                    {
                        _structures["strokeStyleLineDashSet"] = listStructure;
                    }
                    else
                    {
                        _structures.Add("strokeStyleLineDashSet", listStructure);
                    }
                }
            }
        }

        private double[] GetStrokeLineDashSet()
        {
            double[] output = null;
            
            if (_strokeStyleLineDashSet != null)
            {
                // Returns a copy so callers cannot change the stored pattern through the returned
                // array; null stays null.
                var collection = new List<double>(_strokeStyleLineDashSet);
                output = collection.ToArray();
            }

            return output;
        }

        private OSTypeStructure GetStrokeValue(string key)
        {
            if (_structures.ContainsKey(key))
            {
                return _structures[key];
            }

            return null;
        }

        /// <summary>
        /// Updates an existing BooleanStructure in place or adds a new one named after the key; an
        /// entry of another type under the key throws on the cast.
        /// </summary>
        private void SetStrokeEnabled(string key, bool value)
        {
            var structure = GetStrokeValue(key);
            if (structure != null)
            {
                ((BooleanStructure) structure).Value = value;
            }
            else
            {
                _structures.Add(
                    key,
                    new BooleanStructure(new ClassID(key), value));
            }
        }

        private void SetStrokeBoolean(string key, bool value)
        {
            // Flags and other booleans are both stored as BooleanStructure, so one helper serves
            // both.
            this.SetStrokeEnabled(key, value);
        }

        /// <summary>
        /// The unit is used only when creating the entry; an existing entry is cast to
        /// UnitStructure and only its value changes.
        /// </summary>
        private void SetStrokeUnit(string key, double value, UnitTypes unit)
        {
            var structure = GetStrokeValue(key);
            if (structure != null)
            {
                ((UnitStructure) structure).Value = value;
            }
            else
            {
                _structures.Add(
                    key,
                    new UnitStructure(new ClassID(key), value, unit));
            }
        }

        /// <summary>
        /// Same pattern as the other helpers, for plain double values stored as DoubleStructure.
        /// </summary>
        private void SetStrokeDouble(string key, double value)
        {
            var structure = GetStrokeValue(key);
            if (structure != null)
            {
                ((DoubleStructure) structure).Value = value;
            }
            else
            {
                _structures.Add(
                    key,
                    new DoubleStructure(new ClassID(key), value));
            }
        }

        private void SetStrokeContentStructure(string key, DescriptorStructure value)
        {
            // Null content is ignored, so this helper never removes an entry.
            if (value == null)
            {
                return;
            }

            if (GetStrokeValue(key) != null)
            {
                _structures[key] = value;
            }
            else
            {
                _structures.Add(key, value);
            }
        }

        /// <summary>
        /// Unlike the other helpers, this always replaces the entry with a new enumerated
        /// structure. An empty enumKey makes the type id equal to the key, e.g.
        /// 'strokeStyleLineCapType' for both.
        /// </summary>
        private void SetStrokeEnum(string key, string value, string enumKey)
        {
            var structure = GetStrokeValue(key);
            string enumKeyNotNull;
            if (enumKey == string.Empty)
            {
                enumKeyNotNull = key;
            }
            else
            {
                enumKeyNotNull = enumKey;
            }

            OSTypeStructure newValue = new EnumeratedDescriptorStructure(new ClassID(key), new ClassID(enumKeyNotNull),
                new ClassID(value));
            if (structure != null)
            {
                _structures[key] = newValue;
            }
            else
            {
                _structures.Add(key, newValue);
            }
        }

        private void TryObtainMainSettingsFromDescriptor(OSTypeStructure structure)
        {
            // Copies a loaded structure's value into its field by key name. Each case casts to the
            // structure type it expects, so a mismatched type throws; unknown keys are ignored
            // here but still stored by LoadStructures.
            var key = structure.KeyName.ClassName;
            switch (key)
            {
                case "strokeStyleVersion":
                    var strokeStyleVersionStructure = (IntegerStructure) structure;
                    _strokeStyleVersion = strokeStyleVersionStructure.Value;
                    break;
                case "strokeEnabled":
                    var strokeEnabledStructure = (BooleanStructure) structure;
                    _strokeEnabled = strokeEnabledStructure.Value;
                    break;
                case "fillEnabled":
                    var fillEnabledStructure = (BooleanStructure) structure;
                    _fillEnabled = fillEnabledStructure.Value;
                    break;
                case "strokeStyleLineDashOffset":
                    var strokeStyleLineDashOffsetStructure = (UnitStructure) structure;
                    // The unit value is truncated to an int, so 2.9 becomes 2.
                    _strokeStyleLineDashOffset = (int) strokeStyleLineDashOffsetStructure.Value;
                    break;
                case "strokeStyleMiterLimit":
                    var strokeStyleMiterLimitStructure = (DoubleStructure) structure;
                    _strokeStyleMiterLimit = strokeStyleMiterLimitStructure.Value;
                    break;
                case "strokeStyleLineCapType":
                    var strokeStyleLineCapTypeStructure = (EnumeratedDescriptorStructure) structure;
                    _strokeStyleLineCapType = strokeStyleLineCapTypeStructure.EnumName.ClassName.ReadLineCapType();
                    break;
                case "strokeStyleLineCapWidth":
                    var strokeStyleLineCapWidthStructure = (UnitStructure) structure;
                    _strokeStyleLineCapWidth = strokeStyleLineCapWidthStructure.Value;
                    break;
                case "strokeStyleLineJoinType":
                    var strokeStyleLineJoinTypeStructure = (EnumeratedDescriptorStructure) structure;
                    _strokeStyleLineJoinType = strokeStyleLineJoinTypeStructure.EnumName.ClassName.ReadLineJoinType();
                    break;
                case "strokeStyleLineAlignment":
                    var strokeStyleLineAlignementStructure = (EnumeratedDescriptorStructure) structure;
                    _strokeStyleLineAlignment =
                        strokeStyleLineAlignementStructure.EnumName.ClassName.ReadStrokePosition();
                    break;
                case "strokeStyleLineWidth":
                    var strokeStyleLineWidthStructure = (UnitStructure) structure;
                    _strokeStyleLineWidth = strokeStyleLineWidthStructure.Value;
                    break;
                case "strokeStyleScaleLock":
                    var strokeStyleScaleLockStructure = (BooleanStructure) structure;
                    _strokeStyleScaleLock = strokeStyleScaleLockStructure.Value;
                    break;
                case "strokeStyleStrokeAdjust":
                    var strokeStyleStrokeAdjustStructure = (BooleanStructure) structure;
                    _strokeStyleStrokeAdjust = strokeStyleStrokeAdjustStructure.Value;
                    break;
                case "strokeStyleLineDashSet":
                    var strokeStyleLineDashSetStructure = (ListStructure) structure;
                    // Passing false keeps the loaded list structure as stored while the field gets
                    // the same 2-to-6 trimming as a setter call.
                    this.SetStrokeDescriptor(strokeStyleLineDashSetStructure.GetListAsDoubleArray(), false);
                    break;
                case "strokeStyleBlendMode":
                    var strokeStyleBlendModeStructure = (EnumeratedDescriptorStructure) structure;
                    _strokeStyleBlendMode = strokeStyleBlendModeStructure.EnumName.ClassName.GetBlendModeEnumFromKeyValue().Value;
                    break;
                case "strokeStyleOpacity":
                    var strokeStyleOpacityStructure = (UnitStructure) structure;
                    // Truncated to an int like the dash offset, so 50.7 percent becomes 50.
                    _strokeStyleOpacity = (int) strokeStyleOpacityStructure.Value;
                    break;
                case "strokeStyleResolution":
                    var strokeStyleResolutionStructure = (DoubleStructure) structure;
                    _strokeStyleResolution = strokeStyleResolutionStructure.Value;
                    break;
                case "strokeStyleContent":
                    var strokeStyleContentStructure = (DescriptorStructure) structure;
                    _strokeStyleContent = strokeStyleContentStructure;
                    _fillSettings = this.ReadFillSettingsFromContent(_strokeStyleContent);
                    // Snapshot of the content as loaded, used by Save's change check.
                    this._previousStructureBytes = BlockLengthHelper.Serialize(new OSTypeStructure[] {_strokeStyleContent});
                    break;
                default:
                    break;
            }
        }

        private IFillSettings ReadFillSettingsFromContent(DescriptorStructure content)
        {
            IFillSettings output = null;
            // The caller must pass non-null content; its class id picks the factory, and any other
            // id returns null.
            var settingsClassId = content.ClassID.ClassName;
            switch (settingsClassId)
            {
                case "solidColorLayer":
                    output = FillSettingsFactory.CreateColorFillSettings(content, null);
                    // The first nested structure is cast to a descriptor and checked, so that
                    // writing can later use the same color form it was read in.
                    _strokeContentIsColor = ((DescriptorStructure) content.Structures[0]).IsColorStructure();
                    break;
                case "gradientLayer":
                    output = FillSettingsFactory.CreateGradientFillSettings(content, null);
                    break;
                case "patternLayer":
                    output = FillSettingsFactory.CreatePatternFillSettings(content, null);
                    break;
                default:
                    break;
            }

            return output;
        }

        private DescriptorStructure CreateStrokeContentFromFillSettings(IFillSettings value)
        {
            // Null settings give null, which SetStrokeContentStructure treats as keeping the
            // existing content entry.
            if (value == null)
            {
                return null;
            }
            
            var structures = new List<OSTypeStructure>();
            ClassID classId = null;
            if (value is ColorFillSettings)
            {
                // Content read as a color structure is written back the same way; otherwise,
                // including for a new instance, the color is written through FillColorDescriptor.
                if (this._strokeContentIsColor)
                {
                    ((ColorFillSettings) value).AddColorStructureTo(structures);
                }
                else
                {
                    OSTypeStructure.FillColorDescriptor(((ColorFillSettings) value).Color, structures);
                }

                classId = new ClassID("solidColorLayer");
            }
            else if (value is GradientFillSettings)
            {
                ((GradientFillSettings) value).AddStructuresTo(structures);
                classId = new ClassID("gradientLayer");
            }
            else if (value is PatternFillSettings)
            {
                ((PatternFillSettings) value).AddStructuresTo(structures);
                classId = new ClassID("patternLayer");
            }

            // Wraps the collected structures in a descriptor keyed 'strokeStyleContent' with the
            // class id chosen above.
            return new DescriptorStructure(new ClassID("strokeStyleContent"), classId, "\0\0\0\0", structures.ToArray());
        }

        #endregion
    }
}
