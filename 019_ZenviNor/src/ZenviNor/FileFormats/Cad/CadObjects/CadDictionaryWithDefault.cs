/*
 * Builds a dictionary-with-default object by registering five attributes through
 * CadParameterFactory in its constructor and keeping four of the returned parameter objects as
 * typed fields. The properties read and write those parameter objects directly, and AcceptVisitor
 * hands the object to the visitor's ReadDictionaryWithDefault.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    public class CadDictionaryWithDefault : CadBaseObject
    {
        #region Fields

        private CadShortParameter cloningFlag;
        private CadStringParameter entryName;
        private CadStringParameter softOwnerId;
        private CadStringParameter hardPointer;

        #endregion 

        public CadDictionaryWithDefault()
        {
            // The first four attributes are registered under the AC1024 version name; name is
            // reassigned before the last call, so only Cad340 uses AC1018.
            string name = CadCodesHelper.CAD_CODE_VERSION_AC1024;
            SetCadObjectTypeName(CadObjectTypeName.ACDBDICTIONARYWDFLT);
            CadParameterFactory.AddMainAttributes(CadEntityAttribute.Cad280, this, name);
            // Each cast assumes the factory returns the matching parameter type; any other type
            // throws InvalidCastException here.
            this.cloningFlag = (CadShortParameter)CadParameterFactory.AddMainAttributes(CadEntityAttribute.Cad281, this, name);
            this.entryName = (CadStringParameter)CadParameterFactory.AddMainAttributes(CadEntityAttribute.Cad003, this, name);
            this.softOwnerId = (CadStringParameter)CadParameterFactory.AddMainAttributes(CadEntityAttribute.Cad350, this, name);
            name = CadCodesHelper.CAD_CODE_VERSION_AC1018;
            this.hardPointer = (CadStringParameter)CadParameterFactory.AddMainAttributes(CadEntityAttribute.Cad340, this, name);
        }

        #region Properties

        /// <summary>
        /// Setting a property changes the stored parameter object's Value rather than a copy.
        /// </summary>
        public short CloningFlag
        {
            get { return cloningFlag.Value; }
            set { cloningFlag.Value = value; }
        }

        public string EntryName
        {
            get { return entryName.Value; }
            set { entryName.Value = value; }
        }

        public string SoftOwnerId
        {
            get { return softOwnerId.Value; }
            set { softOwnerId.Value = value; }
        }

        public string HardPointer
        {
            get { return hardPointer.Value; }
            set { hardPointer.Value = value; }
        }

        #endregion

         internal override void AcceptVisitor(CadEntityVisitor visitor)
        {
            // Double dispatch lets the visitor pick its handler for this concrete type.
            visitor.ReadDictionaryWithDefault(this);
        }
    }
}
