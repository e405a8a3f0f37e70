/*
 * Holds five table geometry values and fills them from a CAD code-value stream in one pass.
 * ParseGeometry takes the code value the caller has already read and consumes an optional leading
 * 93 code. It then reads 40, 41 and 330 codes in any order until a 94 code closes the group. It
 * returns the first code value after that 94, so the caller resumes parsing there without losing a
 * read.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadParameters;

    /// <summary>
    /// Represents table geometry parameters
    /// </summary>
    public class CadTableGeometryParams
    {
        private CadIntParameter attribute93;
        private CadDoubleParameter attribute40;
        private CadDoubleParameter attribute41;
        private CadStringParameter attribute330;
        private CadIntParameter attribute94;

        /// <summary>
        /// Binds each parameter to its attribute code up front, so ParseGeometry only has to call
        /// Init on objects that already exist.
        /// </summary>
        public CadTableGeometryParams()
        {
            this.attribute93 = new CadIntParameter(CadEntityAttribute.Cad093);
            this.attribute40 = new CadDoubleParameter(CadEntityAttribute.Cad040);
            this.attribute41 = new CadDoubleParameter(CadEntityAttribute.Cad041);
            this.attribute330 = new CadStringParameter(CadEntityAttribute.Cad330);
            this.attribute94 = new CadIntParameter(CadEntityAttribute.Cad094);
        }

        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad093
        /// </summary>
        public CadIntParameter Attribute93 { get => this.attribute93; set => this.attribute93 = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad040
        /// </summary>
        public CadDoubleParameter Attribute40 { get => this.attribute40; set => this.attribute40 = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad041
        /// </summary>
        public CadDoubleParameter Attribute41 { get => this.attribute41; set => this.attribute41 = value; }
        public CadStringParameter Attribute330 { get => this.attribute330; set => this.attribute330 = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad094
        /// </summary>
        public CadIntParameter Attribute94 { get => this.attribute94; set => this.attribute94 = value; }

        /// <summary>
        /// Expects codeValue to be the first, already-read code of the group. Example: for the
        /// stream 93, 40, 41, 330, 94, X it fills all five parameters and returns X.
        /// </summary>
        internal CadCodeValue ParseGeometry(CadCodeValue codeValue, CadCodeValueReader reader)
        {
            CadEntityAttribute attribute = codeValue.Attribute;

            // A 93 code is recognised only here, at the start; a 93 that appears later falls to
            // the default branch and is skipped.
            if (attribute == CadEntityAttribute.Cad093)
            {
                attribute93.Init(codeValue);
                codeValue = reader.ReadCadCodeValue();
                attribute = codeValue.Attribute;
            }

            // The loop ends only on a 94 code, so the group must contain one to finish.
            while (attribute != CadEntityAttribute.Cad094)
            {
                // If a code repeats, Init is called again with the later value.
                switch (attribute)
                {
                    case CadEntityAttribute.Cad040:
                        attribute40.Init(codeValue);
                        codeValue = reader.ReadCadCodeValue();

                        break;
                    case CadEntityAttribute.Cad041:
                        attribute41.Init(codeValue);
                        codeValue = reader.ReadCadCodeValue();

                        break;
                    case CadEntityAttribute.Cad330:
                        attribute330.Init(codeValue);
                        codeValue = reader.ReadCadCodeValue();

                        break;
                    // Any code other than 40, 41 and 330 is read past without being stored.
                    default:
                        codeValue = reader.ReadCadCodeValue();

                        break;
                }

                attribute = codeValue.Attribute;
            }

            attribute94.Init(codeValue);
            // Reads one code past the 94 so the returned value is the next item the caller has not
            // yet consumed.
            codeValue = reader.ReadCadCodeValue();

            return codeValue;
        }
    }
}
