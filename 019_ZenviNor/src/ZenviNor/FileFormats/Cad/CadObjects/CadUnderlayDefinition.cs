/*
 * Describes an underlay definition object with two string parameters: a path and file name under
 * code 1 and a name under code 2. The constructor tags the object with its type name. It then gets
 * both parameters from ParameterFactory, passing this object as owner and its DefaultValue as the
 * starting value.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;
    using ZenviNor.FileFormats.Cad.CadParameters;

    /// <summary>
    /// Represents underlay definition
    /// </summary>
    public class CadUnderlayDefinition : CadBaseObject
    {
        private CadStringParameter underlayPathAndFileName;
        private CadStringParameter underlayName;

        public CadUnderlayDefinition() : base()
        {
            this.SetObjectType(CadObjectTypeName.UNDERLAYDEFINITION);
            // The factory result is cast, so for Cad001 and Cad002 the factory must return a
            // CadStringParameter or the constructor throws InvalidCastException.
            this.underlayPathAndFileName = (CadStringParameter)ParameterFactory.Create(CadEntityAttribute.Cad001, this, this.DefaultValue);
            this.underlayName = (CadStringParameter)ParameterFactory.Create(CadEntityAttribute.Cad002, this, this.DefaultValue);
        }

        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad001
        /// </summary>
        public CadStringParameter UnderlayPathAndFileName { get => this.underlayPathAndFileName; set => this.underlayPathAndFileName = value; }
        /// <summary>
        /// Gets or sets CadEntityAttribute.Cad002
        /// </summary>
        public CadStringParameter UnderlayName { get => this.underlayName; set => this.underlayName = value; }
    }
}
