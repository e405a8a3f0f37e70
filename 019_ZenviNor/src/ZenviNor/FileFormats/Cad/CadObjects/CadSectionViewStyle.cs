/*
 * Holds the settings of a section view style object: identifier, arrow, cutting plane, bend line,
 * view label and hatch values, plus handle strings that point to other objects. The constructor
 * registers the type name and creates an empty angle list. Only the five leading properties carry
 * attributes that name a code and the "AcDbModelDocViewStyle" subclass. The rest are filled only
 * by ReadFromReader, which takes values in one fixed positional sequence from the format reader
 * and assigns them in order. GetObjectType and Accept connect the object to the object type
 * enumeration and to visitor dispatch.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Keeps the class hidden from COM clients even though it is public.
    /// </summary>
    [ComVisible(false)]
    public class CadSectionViewStyle : CadBaseObject
    {
        private short modelDocClassVersion;
        private string description;
        private bool isModifiedForRecompute;
        private string modelDocNote;
        /// <summary>
        /// Nullable, so a missing optional revision stays null rather than becoming zero; the other
        /// fields start at the usual defaults of zero, false or null.
        /// </summary>
        private int? modelDocRevision;
        private short classVersion;
        private int flags;
        private short identifierColor;
        private double identifierHeight;
        private string identifierExcludeCharacters;
        private short identifierPosition;
        private double identifierOffset;
        private short arrowSymbolColor;
        private double arrowSymbolSize;
        private double arrowSymbolExtensionLength;
        private short arrowPosition;
        private short viewLabelTextColor;
        private double viewLabelTextHeight;
        private int viewLabelAttachment;
        private double viewLabelOffset;
        private int viewLabelAlignment;
        private string viewLabelPattern;
        private short cuttingPlaneLineWeight;
        private short cuttingPlaneColor;
        private short bendLineWeight;
        private short bendLineColor;
        private double bendLineLength;
        private double endLineLength;
        private double endLineOvershoot;
        private short hatchColor;
        private short hatchBackgroundColor;
        private double hatchScale;
        private int hatchTransparency;
        private string hatchPattern;
        /// <summary>
        /// Created empty by the constructor; ReadFromReader only appends to it, so it must not be
        /// null when a read begins.
        /// </summary>
        private List<double> hatchAngels;
        private string identifierStyleHandle;
        private string arrowStartSymbolHandle;
        private string arrowEndSymbolHandle;
        private string planeLTypeHandle;
        private string bendLTypeHandle;
        private string viewLabelTextStyleHandle;
        /// <summary>
        /// Holds short.MinValue. It is an instance field rather than a constant, so every object
        /// carries its own copy.
        /// </summary>
        private short undefinedShortValue = -32768;

        public CadSectionViewStyle()
        {
            // Hands the section view style type name to the base object before the rest of the
            // construction runs.
            fokl(CadObjectTypeName.ACDBSECTIONVIEWSTYLE);
            // The list is created here because ReadFromReader calls Add on it and never allocates
            // one itself.
            HatchAngels   = new List<double>();
        }

        /// <summary>
        /// Tagged with the Cad070 code as a required value of the "AcDbModelDocViewStyle" subclass;
        /// the attributed properties below follow the same pattern.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbModelDocViewStyle")]
        public short ModelDocClassVersion
        {
            get
            {
                return modelDocClassVersion;
            }

            set
            {
                modelDocClassVersion = value;
            }
        }

        [CadString(CadEntityAttribute.Cad003, CadParameterType.MustHave, "AcDbModelDocViewStyle")]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        [CadBool(CadEntityAttribute.Cad290, CadParameterType.MustHave, "AcDbModelDocViewStyle")]
        public bool IsModifiedForRecompute
        {
            get
            {
                return isModifiedForRecompute;
            }

            set
            {
                isModifiedForRecompute = value;
            }
        }
        
        /// <summary>
        /// Marked Optional and internal, unlike the three required public values above it.
        /// </summary>
        [CadString(CadEntityAttribute.Cad300, CadParameterType.Optional, "AcDbModelDocViewStyle")]
        internal string ModelDocNote
        {
            get
            {
                return modelDocNote;
            }

            set
            {
                modelDocNote = value;
            }
        }
        /// <summary>
        /// The nullable type lets an absent optional revision be told apart from an explicit zero.
        /// </summary>
        [CadInt(CadEntityAttribute.Cad090, CadParameterType.Optional, "AcDbModelDocViewStyle")]
        internal int? ModelDocRevision
        {
            get
            {
                return modelDocRevision;
            }

            set
            {
                modelDocRevision = value;
            }
        }

        /// <summary>
        /// From here on the properties have no code attributes; their values come from the
        /// positional reads in ReadFromReader.
        /// </summary>
        public short ClassVersion
        {
            get
            {
                return classVersion;
            }

            set
            {
                classVersion = value;
            }
        }

        public int Flags
        {
            get
            {
                return flags;
            }

            set
            {
                flags = value;
            }
        }

        public short IdentifierColor
        {
            get
            {
                return identifierColor;
            }

            set
            {
                identifierColor = value;
            }
        }

        public double IdentifierHeight
        {
            get
            {
                return identifierHeight;
            }

            set
            {
                identifierHeight = value;
            }
        }

        public string IdentifierExcludeCharacters
        {
            get
            {
                return identifierExcludeCharacters;
            }

            set
            {
                identifierExcludeCharacters = value;
            }
        }

        public short IdentifierPosition
        {
            get
            {
                return identifierPosition;
            }

            set
            {
                identifierPosition = value;
            }
        }

        public double IdentifierOffset
        {
            get
            {
                return identifierOffset;
            }

            set
            {
                identifierOffset = value;
            }
        }

        public short ArrowSymbolColor
        {
            get
            {
                return arrowSymbolColor;
            }

            set
            {
                arrowSymbolColor = value;
            }
        }

        public double ArrowSymbolSize
        {
            get
            {
                return arrowSymbolSize;
            }

            set
            {
                arrowSymbolSize = value;
            }
        }

        public double ArrowSymbolExtensionLength
        {
            get
            {
                return arrowSymbolExtensionLength;
            }

            set
            {
                arrowSymbolExtensionLength = value;
            }
        }

        public short ArrowPosition
        {
            get
            {
                return arrowPosition;
            }

            set
            {
                arrowPosition = value;
            }
        }

        public short ViewLabelTextColor
        {
            get
            {
                return viewLabelTextColor;
            }

            set
            {
                viewLabelTextColor = value;
            }
        }

        public double ViewLabelTextHeight
        {
            get
            {
                return viewLabelTextHeight;
            }

            set
            {
                viewLabelTextHeight = value;
            }
        }

        public int ViewLabelAttachment
        {
            get
            {
                return viewLabelAttachment;
            }

            set
            {
                viewLabelAttachment = value;
            }
        }

        public double ViewLabelOffset
        {
            get
            {
                return viewLabelOffset;
            }

            set
            {
                viewLabelOffset = value;
            }
        }

        public int ViewLabelAlignment
        {
            get
            {
                return viewLabelAlignment;
            }

            set
            {
                viewLabelAlignment = value;
            }
        }

        public string ViewLabelPattern
        {
            get
            {
                return viewLabelPattern;
            }

            set
            {
                viewLabelPattern = value;
            }
        }

        public short CuttingPlaneLineWeight
        {
            get
            {
                return cuttingPlaneLineWeight;
            }

            set
            {
                cuttingPlaneLineWeight = value;
            }
        }

        public short CuttingPlaneColor
        {
            get
            {
                return cuttingPlaneColor;
            }

            set
            {
                cuttingPlaneColor = value;
            }
        }

        public short BendLineWeight
        {
            get
            {
                return bendLineWeight;
            }

            set
            {
                bendLineWeight = value;
            }
        }

        public short BendLineColor
        {
            get
            {
                return bendLineColor;
            }

            set
            {
                bendLineColor = value;
            }
        }

        public double BendLineLength
        {
            get
            {
                return bendLineLength;
            }

            set
            {
                bendLineLength = value;
            }
        }

        public double EndLineLength
        {
            get
            {
                return endLineLength;
            }

            set
            {
                endLineLength = value;
            }
        }

        public double EndLineOvershoot
        {
            get
            {
                return endLineOvershoot;
            }

            set
            {
                endLineOvershoot = value;
            }
        }

        public short HatchColor
        {
            get
            {
                return hatchColor;
            }

            set
            {
                hatchColor = value;
            }
        }

        public short HatchBackgroundColor
        {
            get
            {
                return hatchBackgroundColor;
            }

            set
            {
                hatchBackgroundColor = value;
            }
        }

        public double HatchScale
        {
            get
            {
                return hatchScale;
            }

            set
            {
                hatchScale = value;
            }
        }

        public int HatchTransparency
        {
            get
            {
                return hatchTransparency;
            }

            set
            {
                hatchTransparency = value;
            }
        }

        public string HatchPattern
        {
            get
            {
                return hatchPattern;
            }

            set
            {
                hatchPattern = value;
            }
        }

        /// <summary>
        /// The setter swaps in the caller's list as is. Assigning null means a later ReadFromReader
        /// with a positive angle count fails on Add.
        /// </summary>
        public List<double> HatchAngels
        {
            get
            {
                return hatchAngels;
            }

            set
            {
                hatchAngels = value;
            }
        }

        /// <summary>
        /// The handle properties keep the raw text of the value that was read; nothing here
        /// resolves them to the objects they name.
        /// </summary>
        public string IdentifierStyleHandle
        {
            get
            {
                return identifierStyleHandle;
            }

            set
            {
                identifierStyleHandle = value;
            }
        }

        public string ArrowStartSymbolHandle
        {
            get
            {
                return arrowStartSymbolHandle;
            }

            set
            {
                arrowStartSymbolHandle = value;
            }
        }

        public string ArrowEndSymbolHandle
        {
            get
            {
                return arrowEndSymbolHandle;
            }

            set
            {
                arrowEndSymbolHandle = value;
            }
        }

        public string PlaneLTypeHandle
        {
            get
            {
                return planeLTypeHandle;
            }

            set
            {
                planeLTypeHandle = value;
            }
        }

        public string BendLTypeHandle
        {
            get
            {
                return bendLTypeHandle;
            }

            set
            {
                bendLTypeHandle = value;
            }
        }

        public string ViewLabelTextStyleHandle
        {
            get
            {
                return viewLabelTextStyleHandle;
            }

            set
            {
                viewLabelTextStyleHandle = value;
            }
        }
        /// <summary>
        /// Returns the fixed enumeration member for this object kind, whatever state the object is
        /// in.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.SECTIONVIEWSTYLE;
        }
        /// <summary>
        /// Expects cadCodeValue to already hold the class version value, then calls
        /// formatInfo.GetVersion once per following entry and uses each result as the next value.
        /// The codes are never checked, so the input must list entries in exactly this order; one
        /// entry too many or too few shifts every later property. The method always returns null,
        /// so the caller does not get back the last value it read.
        /// </summary>
        internal CadCodeValue ReadFromReader(CadCodeValue cadCodeValue, ICadFileFormatInfo formatInfo)
        {
            // The first value comes from the caller's argument, not from a fresh read.
            ClassVersion = cadCodeValue.GetShortValue();
            // This result is overwritten by the next call before it is used, so one entry is
            // skipped between the class version and Flags.
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            Flags = cadCodeValue.GetIntValue();
            // Another entry is read and thrown away, so the identifier style handle comes from the
            // second of these two reads.
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            IdentifierStyleHandle = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            IdentifierColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            IdentifierHeight = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            ArrowStartSymbolHandle = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            ArrowEndSymbolHandle = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            ArrowSymbolColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            ArrowSymbolSize = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            IdentifierExcludeCharacters = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            IdentifierOffset = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            // The int is narrowed without a range check, in the default unchecked context. For
            // example, 70000 becomes 4464, because 70000 minus 65536 is 4464. The same applies to
            // ArrowPosition and both line weights below.
            IdentifierPosition = (short)cadCodeValue.GetIntValue();
            cadCodeValue = formatInfo.GetVersion();
            ArrowSymbolExtensionLength = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            ArrowPosition = (short)cadCodeValue.GetIntValue();
            // One entry between arrow position and the cutting plane line type handle is skipped
            // here.
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            PlaneLTypeHandle = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            CuttingPlaneLineWeight = (short)cadCodeValue.GetIntValue();
            cadCodeValue = formatInfo.GetVersion();
            CuttingPlaneColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            BendLTypeHandle = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            BendLineWeight = (short)cadCodeValue.GetIntValue();
            cadCodeValue = formatInfo.GetVersion();
            BendLineColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            BendLineLength = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            EndLineLength = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            EndLineOvershoot = cadCodeValue.GetDoubleValue();
            // Skips one entry after the end line overshoot, so the next read supplies the view
            // label text style handle.
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelTextStyleHandle = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelTextColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelTextHeight = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelAttachment = cadCodeValue.GetIntValue();
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelOffset = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelAlignment = cadCodeValue.GetIntValue();
            cadCodeValue = formatInfo.GetVersion();
            ViewLabelPattern = cadCodeValue.Value;
            // The entry after the view label pattern is discarded before the hatch color is read.
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            HatchColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            HatchBackgroundColor = cadCodeValue.GetShortValue();
            cadCodeValue = formatInfo.GetVersion();
            HatchPattern = cadCodeValue.Value;
            cadCodeValue = formatInfo.GetVersion();
            HatchScale = cadCodeValue.GetDoubleValue();
            cadCodeValue = formatInfo.GetVersion();
            HatchTransparency = cadCodeValue.GetIntValue();
            // Two entries after the transparency are read and discarded; the third read gives the
            // number of angle values that follow.
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            cadCodeValue = formatInfo.GetVersion();
            int num = cadCodeValue.GetIntValue();
            // Reads exactly num more entries as angles. A count of zero or less adds none. Angles
            // are appended to whatever the list already holds, so reading into the same object
            // twice makes the list longer. For example, a count of 2 followed by 45 and 135 adds
            // two items, 45 then 135.
            for (int i = 0; i < num; i++)
            {
                cadCodeValue = formatInfo.GetVersion();
                HatchAngels.Add(cadCodeValue.GetDoubleValue());
            }
            // Always null, whatever was read.
            return null;
        }

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for this concrete type handles the object.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
