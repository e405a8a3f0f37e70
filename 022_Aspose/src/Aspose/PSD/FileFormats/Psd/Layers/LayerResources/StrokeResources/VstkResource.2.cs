/*
 * Reads, edits and writes a stroke layer resource whose key is the 'vstk' tag. Each stroke setting
 * is held twice: in a typed field that the properties return, and in a dictionary of
 * OSTypeStructure entries keyed by class name, which is what gets saved. Property setters update
 * both copies. LoadStructures goes the other way, filling the fields from incoming structures
 * through SetStructOSTypeStructureField. Length and Save walk the same dictionary, so they agree
 * on what is written. The stroke content descriptor is rebuilt from FillSettings on load and
 * before every save, so a descriptor assigned directly is replaced whenever fill settings exist.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD;



namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources
{
    /// <summary>
    /// Represents VSTK resource.
    /// </summary>
    public class VstkResource : LayerResource
    {
        /// <summary>
        /// Class ID written after the stroke name in Save, and counted by Length. It starts with
        /// the class name "null", and the constructor sets the same value again.
        /// </summary>
        private ClassID typeToolObject = new ClassID("null");
        /// <summary>
        /// Serialized form of every setting, keyed by the same string used as the structure's
        /// ClassID name. Save writes the count followed by each entry in the order the dictionary
        /// enumerates them, so every key added here is written to the file.
        /// </summary>
        private Dictionary<string, OSTypeStructure> structures = new Dictionary<string, OSTypeStructure>();
        public const int TypeToolKey = 1987277931; //hex 0x7673746B -- 'vstk'

        /// <summary>
        /// Either null or an even-length array of 2 to 6 values; SetStructDoubleArray is the only
        /// place that assigns it.
        /// </summary>
        private double[] strokeStyleLineDashSet;
        /// <summary>
        /// Stroke name written as a Unicode string in Save; the constructor never sets it, so it
        /// stays null until SetStrokeName is called.
        /// </summary>
        private string versionString;
        private int strokeStyleVersion = 2;
        private bool strokeEnabled = true;
        private bool fillEnabled = true;
        private int strokeStyleLineDashOffset;
        private double strokeStyleMiterLimit = 100;
        private LineCapType strokeStyleLineCapType = LineCapType.ButtCap;
        private double strokeStyleLineCapWidth;
        private LineJoinType strokeStyleLineJoinType = LineJoinType.MiterJoin;
        private StrokePosition strokeStyleLineAlignment = StrokePosition.Center;
        private double strokeStyleLineWidth = 7.41;
        private bool strokeStyleScaleLock;
        private bool strokeStyleStrokeAdjust;
        private BlendMode strokeStyleBlendMode = BlendMode.Normal;
        private int strokeStyleOpacity = 100;
        private double strokeStyleResolution = 300;
        /// <summary>
        /// Fill used to rebuild the "strokeStyleContent" descriptor in FillSettings, LoadStructures
        /// and Save.
        /// </summary>
        private IFillSettings fillContentToSet;
        /// <summary>
        /// Descriptor last assigned through FillSettings, StrokeStyleContent or loading; Save
        /// serializes it to detect changes since load.
        /// </summary>
        private DescriptorStructure strokeStyleStructContent;
        /// <summary>
        /// Chooses how a ColorFillSettings fill is serialized in SetFillContetForStroke. It stays
        /// false until GetFillSettings reads a "solidColorLayer" whose first nested descriptor has
        /// RGB keys, so a newly constructed resource writes its colour through the colour-space
        /// path.
        /// </summary>
        private bool isRGBColor;
        /// <summary>
        /// Serialized bytes of the content descriptor as it was loaded; null when nothing was
        /// loaded, and compared against in Save.
        /// </summary>
        private byte[] contentBytes;

        /// <summary>
        /// Each setting is assigned to its field and then mirrored into the dictionary, so the
        /// order of these calls is the order the entries are added.
        /// </summary>
        public VstkResource()
            : base(TypeToolKey, 6)
        {
            strokeStyleVersion = 2;
            this.structures.Add("strokeStyleVersion", new IntegerStructure(new ClassID("strokeStyleVersion"), 2));

            strokeEnabled = true;
            SetStructBoolean("strokeEnabled", strokeEnabled);

            fillEnabled = true;
            SetStructBoolean("fillEnabled", fillEnabled);

            strokeStyleLineDashOffset = 0;
            SetStructUnit("strokeStyleLineDashOffset", 0, UnitTypes.Points);

            strokeStyleMiterLimit = 100;
            SetStructDouble("strokeStyleMiterLimit", 100);

            strokeStyleLineCapType = LineCapType.ButtCap;
            SetStructEnum("strokeStyleLineCapType", LineCapConverter.FormatLineCap(LineCapType.ButtCap), string.Empty);

            strokeStyleLineCapWidth = 0;
            SetStructUnit("strokeStyleLineCapWidth", 0, UnitTypes.Pixels);

            strokeStyleLineWidth = 7.41;
            SetStructUnit("strokeStyleLineWidth", 7.41, UnitTypes.Pixels);

            strokeStyleLineJoinType = LineJoinType.MiterJoin;
            SetStructEnum("strokeStyleLineJoinType", LineJoinConverter.FormatLineJoinType(LineJoinType.MiterJoin), string.Empty);

            strokeStyleLineAlignment = StrokePosition.Center;
            SetStructEnum("strokeStyleLineAlignment", StrokePositionConverter.FormatStrokePosition(StrokePosition.Center), string.Empty);

            strokeStyleScaleLock = false;
            SetStructBoolean("strokeStyleScaleLock", strokeStyleScaleLock);

            strokeStyleStrokeAdjust = false;
            SetStructBoolean("strokeStyleStrokeAdjust", strokeStyleStrokeAdjust);

            strokeStyleBlendMode = BlendMode.Normal;
            SetStructEnum("strokeStyleBlendMode", BlendModeConverter.BlendModeName(BlendMode.Normal), ClassIdHelper.DblN);

            strokeStyleOpacity = 100;
            SetStructUnit("strokeStyleOpacity", 100, UnitTypes.Percent);

            strokeStyleResolution = 300;
            SetStructDouble("strokeStyleResolution", 300);

            // Going through the property also adds "strokeStyleContent", built while isRGBColor is
            // still false.
            this.FillSettings = new ColorFillSettings() { Color = Color.Black };

            // A null dash set clears the field and stores an empty "strokeStyleLineDashSet" list,
            // so the key exists from the start.
            SetStructDoubleArray(null, true);
            SetClassId(new ClassID("null"));
        }

        public override int Length
        {
            get
            {
                // 4 bytes for the leading integer Save writes, plus the stroke name size, the
                // class ID length, 4 bytes for the structure count, plus each structure's own
                // length. The total is then aligned by PaddingCalculator. Save replaces
                // "strokeStyleContent" before writing, so a value read earlier reflects the
                // descriptor stored at that moment.
                var length = 4 + PsdStringIO.GetUnicodeStringSize(GetStrokeName()) + GetClassId().Length + 4;
                foreach(var item in this.structures)
                {
                    length += item.Value.Length;
                }

                length = PaddingCalculator.AlignLength(length);

                return length;
            }
        }

        /// <summary>
        /// Gets or sets a stroke style version. Determines latest stroke style
        /// </summary>
        public int StrokeStyleVersion
        {
            get { return this.strokeStyleVersion; }
            set
            {
                // Every setter below checks ValidateIsInweb before changing anything, except
                // StrokeStyleScaleLock and StrokeStyleStrokeAdjust.
                ValidateIsInweb();

                this.strokeStyleVersion = value;

                // An existing entry is updated in place and must be an IntegerStructure, or the
                // cast throws InvalidCastException.
                var structure = GetStructure("strokeStyleVersion");
                if(structure != null)
                {
                    ((IntegerStructure)structure).Value = value;
                }
                else
                {
                    this.structures.Add("strokeStyleVersion", new IntegerStructure(new ClassID("strokeStyleVersion"), value));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether stroke is enabled
        /// </summary>
        public bool StrokeEnabled
        {
            get { return this.strokeEnabled; }
            set
            {
                ValidateIsInweb();
                this.strokeEnabled = value;
                SetStructBoolean("strokeEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether fill is enabled
        /// </summary>
        public bool FillEnabled
        {
            get { return this.fillEnabled; }
            set
            {
                ValidateIsInweb();
                this.fillEnabled = value;
                SetStructBoolean("fillEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets an offset at which the line dash pattern starts.
        /// </summary>
        public int StrokeStyleLineDashOffset
        {
            get { return this.strokeStyleLineDashOffset; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleLineDashOffset = value;
                // Stored as a unit value in points. Loading casts the stored double to int, so 2.7
                // comes back as 2.
                SetStructUnit("strokeStyleLineDashOffset", value, UnitTypes.Points);
            }
        }

        /// <summary>
        /// Gets or sets a determining how many joins are drawn with Round or Bevel instead of Miter when a beveled segment is drawn on lines with Miter joins. 
        /// </summary>
        public double StrokeStyleMiterLimit
        {
            get { return this.strokeStyleMiterLimit; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleMiterLimit = value;
                SetStructDouble("strokeStyleMiterLimit", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the type of line cap to use when rendering the path.
        /// </summary>
        public LineCapType StrokeStyleLineCapType
        {
            get { return this.strokeStyleLineCapType; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleLineCapType = value;
                // The enum is written through its converter's string form, and loading parses that
                // same form back, so the pair must stay in step.
                SetStructEnum("strokeStyleLineCapType", LineCapConverter.FormatLineCap(value), string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a width to be applied to the ends of dash elements when StrokeStyleLineCapType.
        /// </summary>
        public double StrokeStyleLineCapWidth
        {
            get { return this.strokeStyleLineCapWidth; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleLineCapWidth = value;
                SetStructUnit("strokeStyleLineCapWidth", value, UnitTypes.Pixels);
            }
        }

        /// <summary>
        /// Gets or sets a width the path will be rendered with during stroking
        /// </summary>
        public double StrokeStyleLineWidth
        {
            get { return this.strokeStyleLineWidth; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleLineWidth = value;
                SetStructUnit("strokeStyleLineWidth", value, UnitTypes.Pixels);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the type of line join to use when rendering the path
        /// </summary>
        public LineJoinType StrokeStyleLineJoinType
        {
            get { return this.strokeStyleLineJoinType; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleLineJoinType = value;
                SetStructEnum("strokeStyleLineJoinType", LineJoinConverter.FormatLineJoinType(value), string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a line alignment relative to the path, indication if will be drawn inside, outside or center of the path.
        /// </summary>
        public StrokePosition StrokeStyleLineAlignment
        {
            get { return this.strokeStyleLineAlignment; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleLineAlignment = value;
                SetStructEnum("strokeStyleLineAlignment", StrokePositionConverter.FormatStrokePosition(value), string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to scale the effect
        /// </summary>
        public bool StrokeStyleScaleLock
        {
            get { return strokeStyleScaleLock; }
            set
            {
                // Unlike most setters here, this one and StrokeStyleStrokeAdjust write without
                // calling ValidateIsInweb.
                strokeStyleScaleLock = value;
                SetStructBoolean("strokeStyleScaleLock", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to snap the path to pixels
        /// while rendering in order to produce a stroke that is a consistent width   
        /// </summary>
        public bool StrokeStyleStrokeAdjust
        {
            get { return strokeStyleStrokeAdjust; }
            set
            {
                strokeStyleStrokeAdjust = value;
                SetStructBoolean("strokeStyleStrokeAdjust", value);
            }
        }

        /// <summary>
        /// Gets or sets the blending mode
        /// </summary>
        public BlendMode StrokeStyleBlendMode
        {
            get { return strokeStyleBlendMode; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleBlendMode = value;
                // Unlike the other enum settings, the blend mode entry is written with
                // ClassIdHelper.DblN as its value instead of its own key.
                SetStructEnum("strokeStyleBlendMode", BlendModeConverter.BlendModeName(value), ClassIdHelper.DblN);
            }
        }

        /// <summary>
        /// Gets or sets the opacity
        /// </summary>
        public int StrokeStyleOpacity
        {
            get { return strokeStyleOpacity; }
            set
            {
                ValidateIsInweb();
                this.strokeStyleOpacity = value;
                // Stored as a percent unit value. Loading truncates to int, so 55.6 becomes 55.
                SetStructUnit("strokeStyleOpacity", value, UnitTypes.Percent);
            }
        }

        /// <summary>
        /// Gets or sets a shape resolution for a stroke.
        /// </summary>
        public double StrokeStyleResolution
        {
            get { return strokeStyleResolution; }
            set 
            {
                this.ValidateIsInweb();

                this.strokeStyleResolution = value;
                SetStructDouble("strokeStyleResolution", value);
            }
        }

        /// <summary>
        /// The setter serializes the fill at once with the current isRGBColor. A null fill leaves
        /// the dictionary entry untouched, because SetStructDescriptor ignores null, but it clears
        /// strokeStyleStructContent.
        /// </summary>
        public IFillSettings FillSettings
        {
            get { return this.fillContentToSet; }
            set
            {
                this.fillContentToSet = value;

                DescriptorStructure content = SetFillContetForStroke(value);
                SetStructDescriptor("strokeStyleContent", content);

                this.strokeStyleStructContent = content;
            }
        }

        /// <summary>
        /// Null removes the "strokeStyleContent" entry but keeps fillContentToSet, so the next Save
        /// adds a descriptor back. A descriptor whose class name GetFillSettings doesn't recognise
        /// sets fillContentToSet to null, and that raw descriptor is then the one saved.
        /// </summary>
        [Obsolete]
        public DescriptorStructure StrokeStyleContent
        {
            get { return this.strokeStyleStructContent; }
            set
            {
                this.strokeStyleStructContent = value;
                if(value == null)
                {
                    this.structures.Remove("strokeStyleContent");
                    return;
                }

                var structure = GetStructure("strokeStyleContent");
                if(structure != null)
                {
                    this.structures["strokeStyleContent"] = value;
                }
                else
                {
                    this.structures.Add("strokeStyleContent", value);
                }

                this.fillContentToSet = GetFillSettings(value);
            }
        }

        /// <summary>
        /// The getter returns a copy of the stored array. The setter follows SetStructDoubleArray:
        /// an odd count drops the last value, and only 2 to 6 values are kept. For example, 7
        /// values keep the first 6, while 1, 8 or 0 values leave the previous set unchanged; only
        /// null clears it.
        /// </summary>
        public double[] StrokeStyleLineDashSet
        {
            get
            {
                return GetStructDoubleArray();
            }
            set
            {
                SetStructDoubleArray(value, true);
            }
        }

        internal ClassID GetClassId()
        {
            return this.typeToolObject;
        }

        internal void SetClassId(ClassID classId)
        {
            this.typeToolObject = classId;
        }

        internal string GetStrokeName()
        {
            return this.versionString;
        }

        internal void SetStrokeName(string versionString)
        {
            this.versionString = versionString;
        }

        /// <summary>
        /// Save resource to stream
        /// </summary>
        /// <param name="streamContainer">Stream container instance.</param>
        /// <param name="psdVersion">Psd file version.</param>
        public override void Save(StreamContainer streamContainer, int psdVersion)
        {
            // A difference between the current descriptor and the bytes captured at load triggers
            // ValidateIsInweb before anything is written.
            byte[] bytes = PaddingCalculator.ToByteArray(this.strokeStyleStructContent);
            if (!PaddingCalculator.CompareArrays(bytes, this.contentBytes))
            {
                ValidateIsInweb();
            }

            // Rebuilding from fillContentToSet replaces any descriptor set directly, unless no
            // fill settings exist.
            DescriptorStructure data = SetFillContetForStroke(this.fillContentToSet);
            SetStructDescriptor("strokeStyleContent", data);

            SaveResourceHeader(streamContainer);

            // Position just after the resource header, passed to PaddingCalculator.SetLength once
            // the body is written.
            var startPosition = streamContainer.Position;

            // This 4-byte big-endian value is the leading 4 counted in Length.
            streamContainer.Write(BigEndianConverter.ToBytes(0x10));

            PsdStringIO.WriteUnicodeString(streamContainer, this.versionString);

            this.typeToolObject.Save(streamContainer);

            // The count is written before the entries, so every dictionary entry must be saved in
            // the loop below.
            streamContainer.Write(BigEndianConverter.ToBytes(structures.Count));

            foreach (var item in structures)
            {
                item.Value.Save(streamContainer);
            }

            PaddingCalculator.SetLength(streamContainer, startPosition);
        }

        /// <summary>
        /// A null array changes nothing. Otherwise the dictionary is cleared, while fields whose
        /// keys are absent from the input keep their current values. Dictionary.Add throws
        /// ArgumentException if two input structures share a class name.
        /// </summary>
        internal void LoadStructures(TypeToolInfoStructures.OSTypeStructure[] structures)
        {
            if (structures != null)
            {
                this.structures.Clear();
                foreach (TypeToolInfoStructures.OSTypeStructure item in structures)
                {
                    // Fields are set first, so a "strokeStyleContent" item updates
                    // fillContentToSet, isRGBColor and contentBytes before the rebuild below.
                    SetStructOSTypeStructureField(item);

                    this.structures.Add(item.KeyName.ClassName, item);
                }
                {
                    // The loaded content entry is swapped for one re-serialized from the derived
                    // fill settings, while strokeStyleStructContent keeps the loaded descriptor.
                    // When no fill settings exist, the loaded entry stays.
                    var data = SetFillContetForStroke(this.fillContentToSet);
                    SetStructDescriptor("strokeStyleContent", data);
                }
            }
        }

        /// <summary>
        /// Loading passes false because the caller adds the loaded list structure itself; the
        /// setters pass true to rebuild the list entry. For example, {4, 2, 1} has an odd count, is
        /// cut to {4, 2}, and is stored as two unit items.
        /// </summary>
        private void SetStructDoubleArray(double[] value, bool isNeedToStoreInStructure)
        {
            if (value != null)
            {
                int length = value.Length;
                if (length % 2 != 0)
                {
                    length--;
                }

                if (length >= 2 && length <= 6)
                {
                    this.strokeStyleLineDashSet = new double[length];
                    Array.Copy(value, this.strokeStyleLineDashSet, length);
                    if (isNeedToStoreInStructure)
                    {
                        var listStructure = this.GetStructure("strokeStyleLineDashSet");

                        var list = new List<OSTypeStructure>();
                        foreach (var item in this.strokeStyleLineDashSet)
                        {
                            double unitValue = (double)item;
                            // Each dash value is stored as a UnitStructure with the class ID
                            // "strokeStyleLineWidth" and UnitTypes.None.
                            list.Add(new UnitStructure(new ClassID("strokeStyleLineWidth"), unitValue, UnitTypes.None));
                        }

                        OSTypeStructure listStructValue = new ListStructure(new ClassID("strokeStyleLineDashSet"), list.ToArray());

                        if (listStructure != null)
                        {
                            this.structures["strokeStyleLineDashSet"] = listStructValue;
                        }
                        else
                        {
                            this.structures.Add("strokeStyleLineDashSet", listStructValue);
                        }
                    }
                }
            }
            else
            {
                // Null is the only input that clears the set; with storing enabled it writes an
                // empty list rather than removing the key.
                this.strokeStyleLineDashSet = null;
                if (isNeedToStoreInStructure)
                {
                    var listStructure = this.GetStructure("strokeStyleLineDashSet");

                    OSTypeStructure listStructValue = new ListStructure(new ClassID("strokeStyleLineDashSet"),
                        new List<OSTypeStructure>());

                    if (listStructure != null)
                    {
                        this.structures["strokeStyleLineDashSet"] = listStructValue;
                    }
                    else
                    {
                        this.structures.Add("strokeStyleLineDashSet", listStructValue);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the array so callers can't change the stored dash set through the returned
        /// reference.
        /// </summary>
        private double[] GetStructDoubleArray()
        {
            double[] array = null;
            if (this.strokeStyleLineDashSet != null)
            {
                var arr = new List<double>(this.strokeStyleLineDashSet);
                array = arr.ToArray();
            }
            return array;
        }

        /// <summary>
        /// Returns null when the key is absent, which the setters below use to choose between
        /// updating and adding.
        /// </summary>
        private OSTypeStructure GetStructure(string key)
        {
            if (this.structures.ContainsKey(key))
            {
                return this.structures[key];
            }
            return null;
        }

        /// <summary>
        /// An existing entry is updated in place and must be a BooleanStructure, or the cast
        /// throws.
        /// </summary>
        private void SetStructBoolean(string key, bool value)
        {
            var structure = GetStructure(key);
            if (structure != null)
            {
                ((BooleanStructure)structure).Value = value;
            }
            else
            {
                this.structures.Add(key, new BooleanStructure(new ClassID(key), value));
            }
        }

        /// <summary>
        /// Only the value of an existing entry changes, so a unit type read from a file is kept.
        /// The type argument is used only when the key is new.
        /// </summary>
        private void SetStructUnit(string key, double value, UnitTypes type)
        {
            var structure = GetStructure(key);
            if (structure != null)
            {
                ((UnitStructure)structure).Value = value;
            }
            else
            {
                this.structures.Add(key, new UnitStructure(new ClassID(key), value, type));
            }
        }

        /// <summary>
        /// An existing entry must be a DoubleStructure, or the cast throws.
        /// </summary>
        private void SetStructDouble(string key, double value)
        {
            var structure = GetStructure(key);
            if (structure != null)
            {
                ((DoubleStructure)structure).Value = value;
            }
            else
            {
                this.structures.Add(key, new DoubleStructure(new ClassID(key), value));
            }
        }

        /// <summary>
        /// Null is ignored, so passing a null descriptor never removes an existing entry.
        /// </summary>
        private void SetStructDescriptor(string key, DescriptorStructure value)
        {
            if (value == null)
            {
                return;
            }

            var structure = GetStructure(key);
            if (structure != null)
            {
                this.structures[key] = (OSTypeStructure)value;
            }
            else
            {
                this.structures.Add(key, (OSTypeStructure)value);
            }
        }

        /// <summary>
        /// Unlike the other helpers, this always builds a new structure, replacing any existing
        /// one. An empty value makes the key serve as the second ClassID. For example, a line cap
        /// is stored as ("strokeStyleLineCapType", "strokeStyleLineCapType", converter string).
        /// </summary>
        private void SetStructEnum(string key, string type, string value)
        {
            var structure = GetStructure(key);

            string structureValue;
            if (value == String.Empty)
            {
                structureValue = key;
            }
            else
            {
                structureValue = value;
            }

            OSTypeStructure newStructure = new EnumeratedDescriptorStructure(new ClassID(key),
                new ClassID(structureValue), new ClassID(type));
            if (structure != null)
            {
                this.structures[key] = newStructure;
            }
            else
            {
                this.structures.Add(key, newStructure);
            }
        }

        private void SetStructOSTypeStructureField(TypeToolInfoStructures.OSTypeStructure value)
        {
            // Copies one loaded structure into its typed field. Each case casts to the expected
            // structure type and throws if the file holds a different one. Unlisted class names
            // change no field, but LoadStructures still keeps them in the dictionary.
            switch (value.KeyName.ClassName)
            {
                case "strokeStyleVersion":
                    var integerStructure = (TypeToolInfoStructures.IntegerStructure)value;
                    this.strokeStyleVersion = integerStructure.Value;
                    break;
                case "strokeEnabled":
                    var booleanStructStrokeEnabled = (TypeToolInfoStructures.BooleanStructure)value;
                    this.strokeEnabled = booleanStructStrokeEnabled.Value;
                    break;
                case "fillEnabled":
                    var booleanStructFillEnabled = (TypeToolInfoStructures.BooleanStructure)value;
                    this.fillEnabled = booleanStructFillEnabled.Value;
                    break;
                case "strokeStyleLineDashOffset":
                    var unitStructureStrokeStyleLineDashOffset = (TypeToolInfoStructures.UnitStructure)value;
                    this.strokeStyleLineDashOffset = (int)unitStructureStrokeStyleLineDashOffset.Value;
                    break;
                case "strokeStyleMiterLimit":
                    var doubleStructStrokeStyleMiterLimit = (TypeToolInfoStructures.DoubleStructure)value;
                    this.strokeStyleMiterLimit = doubleStructStrokeStyleMiterLimit.Value;
                    break;
                case "strokeStyleLineCapType":
                    var enumeratedDescriptorStructureStrokeStyleLineCapType = (TypeToolInfoStructures.EnumeratedDescriptorStructure)value;
                    this.strokeStyleLineCapType = LineCapConverter.ParseLineCap(enumeratedDescriptorStructureStrokeStyleLineCapType.EnumName.ClassName);
                    break;
                case "strokeStyleLineCapWidth":
                    var unitStructureStrokeStyleLineCapWidth = (TypeToolInfoStructures.UnitStructure)value;
                    this.strokeStyleLineCapWidth = unitStructureStrokeStyleLineCapWidth.Value;
                    break;
                case "strokeStyleLineJoinType":
                    var enumeratedDescriptorStructureStrokeStyleLineJoinType = (TypeToolInfoStructures.EnumeratedDescriptorStructure)value;
                    this.strokeStyleLineJoinType = LineJoinConverter.ParseLineJoinType(enumeratedDescriptorStructureStrokeStyleLineJoinType.EnumName.ClassName);
                    break;
                case "strokeStyleLineAlignment":
                    var enumeratedDescriptorStructureStrokeStyleLineAlignment = (TypeToolInfoStructures.EnumeratedDescriptorStructure)value;
                    this.strokeStyleLineAlignment = StrokePositionConverter.ParseStrokePosition(enumeratedDescriptorStructureStrokeStyleLineAlignment.EnumName.ClassName);
                    break;
                case "strokeStyleLineWidth":
                    var unitStructureStrokeStyleLineWidth = (TypeToolInfoStructures.UnitStructure)value;
                    this.strokeStyleLineWidth = unitStructureStrokeStyleLineWidth.Value;
                    break;
                case "strokeStyleScaleLock":
                    var booleanStructStrokeStyleScaleLock = (TypeToolInfoStructures.BooleanStructure)value;
                    this.strokeStyleScaleLock = booleanStructStrokeStyleScaleLock.Value;
                    break;
                case "strokeStyleStrokeAdjust":
                    var booleanStructStrokeStyleStrokeAdjust = (TypeToolInfoStructures.BooleanStructure)value;
                    this.strokeStyleStrokeAdjust = booleanStructStrokeStyleStrokeAdjust.Value;
                    break;
                case "strokeStyleLineDashSet":
                    var listStructureStrokeStyleLineDashSet = (TypeToolInfoStructures.ListStructure)value;
                    // The list passes through SetStructDoubleArray without storing, so loaded dash
                    // sets get the same trimming as the setter.
                    SetStructDoubleArray(ListItemExtractor.ToDoubleArray(listStructureStrokeStyleLineDashSet), false);
                    break;
                case "strokeStyleBlendMode":
                    var enumeratedDescriptorStructureStrokeStyleBlendMode = (TypeToolInfoStructures.EnumeratedDescriptorStructure)value;
                    this.strokeStyleBlendMode = BlendModeConverter.ParseBlendMode(enumeratedDescriptorStructureStrokeStyleBlendMode.EnumName.ClassName).Value;
                    break;
                case "strokeStyleOpacity":
                    var unitStructureStrokeStyleOpacity = (TypeToolInfoStructures.UnitStructure)value;
                    this.strokeStyleOpacity = (int)unitStructureStrokeStyleOpacity.Value;
                    break;
                case "strokeStyleResolution":
                    var doubleStructureStrokeStyleResolution = (TypeToolInfoStructures.DoubleStructure)value;
                    this.strokeStyleResolution = doubleStructureStrokeStyleResolution.Value;
                    break;
                case "strokeStyleContent":
                    this.strokeStyleStructContent = (TypeToolInfoStructures.DescriptorStructure)value;
                    this.fillContentToSet = GetFillSettings(this.strokeStyleStructContent);
                    // This snapshot is what Save later compares against to notice edits to the
                    // content descriptor.
                    this.contentBytes = PaddingCalculator.ToByteArray(this.strokeStyleStructContent);
                    break;
            }
        }



        /// <summary>
        /// Maps the descriptor's class name to a fill type; any other name returns null. The
        /// content must not be null, since its ClassID is read directly.
        /// </summary>
        private IFillSettings GetFillSettings(DescriptorStructure content)
        {
            IFillSettings item = null;
            switch (content.ClassID.ClassName)
            {
                case "solidColorLayer":
                    item = FillSettingsMapper.ApplyColorStructure(content, (ColorFillSettings)null);
                    // The first nested structure must be a DescriptorStructure; its RGB keys
                    // decide how the colour is written back.
                    this.isRGBColor = BlendModeDecoder.HasRgbKeys((DescriptorStructure)content.Structures[0]);
                    break;
                case "gradientLayer":
                    item = FillSettingsMapper.ApplyGradientDescriptor(content, (GradientFillSettings)null);
                    break;
                case "patternLayer":
                    item = FillSettingsMapper.ApplyPatternStructure(content, (PatternFillSettings)null);
                    break;
            }

            return item;
        }

        /// <summary>
        /// Turns fill settings into a "strokeStyleContent" descriptor; null input gives null, which
        /// SetStructDescriptor then ignores. An IFillSettings of any other type gets a descriptor
        /// with a null class ID and no items.
        /// </summary>
        private DescriptorStructure SetFillContetForStroke(IFillSettings content)
        {
            DescriptorStructure data = null;

            if (content == null)
            {
                return null;
            }

            List<TypeToolInfoStructures.OSTypeStructure> dataList = new List<OSTypeStructure>();

            ClassID classId = null;

            if (content is ColorFillSettings)
            {
                // With RGB keys seen on load, the colour fill is written as RGB structures;
                // otherwise it is written in the DescriptorStructureHelper.CMYCColorSpace colour
                // space.
                if (this.isRGBColor)
                {
                    FillSettingsSerializer.AppendColorFillStructures((ColorFillSettings)content, dataList);
                }
                else
                {
                    TypeToolInfoStructures.OSTypeStructure.SetDescriptorStructureColorColorSpace(((ColorFillSettings)content).Color, dataList, DescriptorStructureHelper.CMYCColorSpace);
                }
                classId = new ClassID("solidColorLayer");
            }
            else if (content is GradientFillSettings)
            {
                FillSettingsSerializer.AppendGradientFillStructures((GradientFillSettings)content, dataList);
                classId = new ClassID("gradientLayer");
            }
            else if (content is PatternFillSettings)
            {
                FillSettingsSerializer.AppendPatternFillStructures((PatternFillSettings)content, dataList);
                classId = new ClassID("patternLayer");
            }

            data = new DescriptorStructure(new ClassID("strokeStyleContent"), classId,
                                             DescriptorStructureHelper.NullObject, dataList.ToArray());

            return data;
        }
    }
}
