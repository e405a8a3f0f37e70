namespace ZenviNor.FileFormats.Cad.CadObjects.Field
{
    using System.Collections.Generic;
    using ZenviNor.FileFormats.Cad.CadConsts;

    using Dwg.AcDBObjects;

    /// <summary>
    /// Field object of a drawing. The evaluator id, format strings, child and object ids and the
    /// list of evaluated value entries sit side by side, and no setter keeps one in step with
    /// another.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadField : CadBaseObject
    {
        /// <summary>
        /// Unlike the numeric optionals below, this string has no marker. Null means absent.
        /// </summary>
        private string attribute300;
        /// <summary>
        /// These five optional codes use int.MinValue as the "not set" marker, so a new field
        /// reports null for each until a value is assigned. The marker also means a real value of
        /// int.MinValue cannot be held: it reads back as null.
        /// </summary>
        private int attribute96 = int.MinValue;
        private int attribute95 = int.MinValue;
        private int attribute94 = int.MinValue;
        private int attribute92 = int.MinValue;
        private int attribute91 = int.MinValue;
        /// <summary>
        /// These lists are filled by the constructor, so they are never null unless a setter is
        /// given null.
        /// </summary>
        private List<CadFieldData> cadFieldData;
        private int formatStringLength;
        private string formatStringOverflow;
        private string formatString;
        private int dataSetInTheField;
        private List<string> objectIds;
        private int objectIdsNumber;
        private List<string> childFieldIds;
        private string evaluatorId;
        private string fieldCodeString;
        private string fieldCodeStringOverflow;
        private int childFieldsNumber;
        /// <summary>
        /// Initializes a new instance of the Cad<c>Field</c> class.
        /// </summary>
        public CadField()
        {
            // The type name and the AcDb type from GetAcDbObjectType both say FIELD. Changing one
            // without the other makes the two disagree.
            SetTypeName(CadObjectTypeName.FIELD);
            // The lists start empty rather than null, so code that adds ids or value entries needs
            // no null check first.
            this.ObjectIds = new List<string>();
            this.ChildFieldIds = new List<string>();
            this.CadFieldData = new List<CadFieldData>();
        }

        /// <summary>
        /// Gets or sets group code 300 (must have; variable number of text strings of 255 characters each + 256th character is 0) -
        /// Data strings for each field category as described in the Field Categories
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad300, CadParameterType.Optional, "AcDbField")]
        public string Attribute300
        {
            get 
            { 
                return this.attribute300; 
            }
            set 
            { 
                this.attribute300 = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 96 (optional; default = 0; present only if the Initial value of the field = TRUE)
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad096, CadParameterType.Optional, "AcDbField")]
        public int? Attribute96
        {
            get 
            { 
                // The marker is turned into null here, so callers never see int.MinValue. For
                // example, a fresh object gives Attribute96 == null, not 0.
                if (this.attribute96 == int.MinValue)
                {
                    return null;
                }

                return this.attribute96; 
            }
            set 
            { 
                // Null is stored as the marker. Assigning int.MinValue directly has the same
                // effect, so Attribute96 = int.MinValue then reads back as null.
                this.attribute96 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 95 (optional; default = 0; present only if the Field state flags = TRUE)
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad095, CadParameterType.Optional, "AcDbField")]
        public int? Attribute95
        {
            get 
            { 
                // Same marker rule as Attribute96: int.MinValue and null both read back as null.
                if (this.attribute95 == int.MinValue)
                {
                    return null;
                }

                return this.attribute95; 
            }
            set 
            { 
                this.attribute95 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 94 (optional; default = 0; present only if the Evaluation status = TRUE)
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad094, CadParameterType.Optional, "AcDbField")]
        public int? Attribute94
        {
            get 
            { 
                // Same marker rule as Attribute96.
                if (this.attribute94 == int.MinValue)
                {
                    return null;
                }

                return this.attribute94; 
            }
            set 
            { 
                this.attribute94 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 92 (optional; default = 0; present only if the evaluation errors = TRUE)
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad092, CadParameterType.Optional, "AcDbField")]
        public int? Attribute92
        {
            get 
            { 
                // Same marker rule as Attribute96.
                if (this.attribute92 == int.MinValue)
                {
                    return null;
                }

                return this.attribute92; 
            }
            set 
            { 
                this.attribute92 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets group code 91 (optional; default = 0; present only if the Child field state flags = TRUE)
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad091, CadParameterType.Optional, "AcDbField")]
        public int? Attribute91
        {
            get 
            { 
                // Same marker rule as Attribute96.
                if (this.attribute91 == int.MinValue)
                {
                    return null;
                }

                return this.attribute91; 
            }
            set 
            { 
                this.attribute91 = value.GetValueOrDefault(int.MinValue); 
            }
        }

        /// <summary>
        /// Gets or sets cad Field Datas
        /// </summary>
        public List<CadFieldData> CadFieldData
        {
            get 
            { 
                return this.cadFieldData; 
            }
            // The given list is stored itself, not copied, so later changes made through the
            // caller's reference show up here. Null is accepted.
            set 
            { 
                this.cadFieldData = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 98 (must have) - The number of strings in the field
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad098, CadParameterType.MustHave, "AcDbField")]
        public int FormatStringLength
        {
            get 
            { 
                return this.formatStringLength; 
            }
            // Nothing here checks this count against FormatString. Keeping the two consistent is
            // up to whoever sets them.
            set 
            { 
                this.formatStringLength = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 9 (optional) - the overflow of the format string.
        /// </summary>
        [CadString(CadEntityAttribute.Cad009, CadParameterType.Optional, "AcDbField")]
        public string FormatStringOverflow
        {
            get 
            { 
                return this.formatStringOverflow; 
            }
            set 
            { 
                this.formatStringOverflow = value; 
            }
        }

        /// <summary>
        /// Gets or sets Format string.
        /// + Group code 301 (must have; variable number of text strings of 255 characters each + 256th character is 0) -
        /// A human-readable description of the field format.These strings closely resemble the text that would be specified by the user as the
        /// field format in a dialog. For example, if a field type of %LT%Column is selected, the string might be: Column %LT%1 for_every_value_of
        /// %LT%_MS_{%LT%FILENAME%LT%}%LT%paper-sizeX%LT%"x"%LT%paper-sizeY%LT%. The
        /// first FormatStringLength strings of this data are the primary field format.
        /// + Group code 9 (optional; variable number of text strings of 255 characters each + 256th character is 0) -
        /// This is an overflow for characters 2048 - 65535. This data must appear after the
        /// first FormatStringLength strings of group code 301 (., but before the group code
        /// 97 that appears). It may contain control strings <UPPER > , <Lower >
        /// , \C, \H, \O, \L, and \P, which are used for formatting.
        /// </summary>
        [CadString(CadEntityAttribute.Cad301, CadParameterType.MustHave, "AcDbField")]
        public string FormatString
        {
            get 
            { 
                return this.formatString; 
            }
            // FormatStringOverflow is kept apart. This setter neither splits nor joins the two
            // strings.
            set 
            { 
                this.formatString = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 93 (must have) - The set in the field consists of a value that is matched or sorted on, second number is a unique ID
        /// This can be referred to by the field's evaluator
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad093, CadParameterType.MustHave, "AcDbField")]
        public int DataSetInTheField
        {
            get 
            { 
                return this.dataSetInTheField; 
            }
            set 
            { 
                this.dataSetInTheField = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 331 (. for each set in the field)
        /// </summary>
        public List<string> ObjectIds
        {
            get 
            { 
                return this.objectIds; 
            }
            // The list is stored by reference. ObjectIDsNumber is not updated when it changes.
            set 
            { 
                this.objectIds = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 97 (must have) - the number of object ids.
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad097, CadParameterType.MustHave, "AcDbField")]
        public int ObjectIDsNumber
        {
            get 
            { 
                return this.objectIdsNumber; 
            }
            // This count is independent of ObjectIds.Count. Adding three ids leaves it at whatever
            // was last set.
            set 
            { 
                this.objectIdsNumber = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 332 (. for each set in the field - if this is a child field, the ID of the parent field will be here)
        /// </summary>
        public List<string> ChildFieldIds
        {
            get 
            { 
                return this.childFieldIds; 
            }
            set 
            { 
                // The list is stored by reference. ChildFieldsNumber is not updated when it
                // changes.
                this.childFieldIds = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 1 (must have) - The evaluator id that is used for this field - Text string of 255 characters maximum
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad001, CadParameterType.MustHave, "AcDbField")]
        public string EvaluatorId
        {
            get 
            { 
                return this.evaluatorId; 
            }
            set 
            { 
                this.evaluatorId = value; 
            }
        }

        /// <summary>
        /// Gets or sets string value.
        /// + Group code 2 (must have; two text strings, the first of 32 characters + 33rd character is 0 and the second is of any length + terminating 0)
        /// The first string may be one of the following:
        /// + Filename - Second string full file name
        /// + Date - Second string is the date text string
        /// + Unloaded - File is not loaded and update won't be attempted.
        /// + Resolved - File was loaded correctly, so links are available for update
        /// + Unresolved - File is not accessible, because of a path issue.
        /// + Invalid File - File cannot be parsed correctly.
        /// + Unknown Error - Unexpected API miss.
        /// + File not found in search path - File was not found under search paths.
        /// + Locked - If the name in block table of the loaded file is locked.
        /// + Password Protected - Cannot open an encrypted file.
        /// + Linked file part loaded - X-ref link is part of a larger LINK and it is loaded
        /// + Xref Nesting limit exceeded - Unable to load X-ref because we exceeded our max limit
        /// + Only RXFeature is available - System attempted to read a protected file, and only enough information was available to determine the X-Refs.
        /// + Xref load aborted - System attempted to load an X-ref but failed. Possible cause: Due to a circular reference.
        /// Block - Second string is part of the string
        /// XRef Block - Second string is part of the string
        /// PlotStyleType - Second string is part of the string
        /// VisualStyleType - Second string is part of the string
        /// SectionObject Name, Second string is part of the string
        /// SectionObject Path, Second string is part of the string
        /// SectionObject TargetGeometry Count, Second string is part of the string
        /// SectionObject TargetGeometry Name, Second string is part of the string
        /// + Group code 3 (can be zero) - The overflow for second of the two text strings specified by group code 2. This string is made up of text strings of
        /// up to 255 characters + 256th character is 0. There may be more than one string, with no structure so that the data may appear in smaller segments.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbField")]
        public string FieldCodeString
        {
            get 
            { 
                return this.fieldCodeString; 
            }
            set 
            { 
                this.fieldCodeString = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 3 (can be zero) - The overflow for second of the two text strings specified by group code 2. This string is made up of text strings of
        /// up to 255 characters + 256th character is 0. There may be more than one string, with no structure so that the data may appear in smaller segments.
        /// </summary>
        [CadStringAttribute(CadEntityAttribute.Cad003, CadParameterType.Optional, "AcDbField")]
        public string FieldCodeStringOverflow
        {
            get 
            { 
                return this.fieldCodeStringOverflow; 
            }
            set 
            { 
                this.fieldCodeStringOverflow = value; 
            }
        }

        /// <summary>
        /// Gets or sets group code 90 (must have) - the number of child fields.
        /// </summary>
        [CadIntAttribute(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbField")]
        public int ChildFieldsNumber
        {
            get 
            { 
                return this.childFieldsNumber; 
            }
            set 
            { 
                // This count is independent of ChildFieldIds.Count, so both must be set when child
                // ids change.
                this.childFieldsNumber = value; 
            }
        }

        internal override AcDbObjectType GetAcDbObjectType()
        {
            return Dwg.AcDBObjects.AcDbObjectType.FIELD;
        }

        internal override void AcceptVisitor(ICadEntityVisitor visitor)
        {
            // The visitor's overload for CadField is chosen at compile time from this call.
            visitor.Visit(this);
        }
    }
}
