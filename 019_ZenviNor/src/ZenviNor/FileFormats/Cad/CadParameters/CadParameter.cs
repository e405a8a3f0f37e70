using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Contect entity parameter.
    /// </summary>
    [ComVisible(false)]
    public abstract class CadParameter
    {
        private CadEntityAttribute entityType;
        /// <summary>
        /// Stays false until a value is assigned through a typed Value setter or reset with
        /// SetValueSet. This lets an unassigned default be told apart from an assigned one.
        /// </summary>
        private bool isValueSet = false;
        
        /// <summary>
        /// Gets the entity parameter type.
        /// </summary>
        /// <value>The parameter type.</value>
        public CadEntityAttribute Type
        {
            get { return entityType; }
        }

        public CadParameter(CadEntityAttribute type)
        {
            // Only the type is recorded here. A new parameter reports IsValueSet false.
            SetType(type);
        }

        private void SetType(CadEntityAttribute value)
        {
            entityType = value;
        }

        /// <summary>
        /// Inits the parameter with value.
        /// </summary>
        /// <param name="type">Parameter type.</param>
        /// <param name="value">The value.</param>
        public void Init(CadEntityAttribute type, CadCodeValue value)
        {
            // The type is set before the value. If Init throws, the parameter keeps the new type
            // but its old value and set flag.
            SetType(type);
            Init(value);
        }

        /// <summary>
        /// Inits the parameter with value.
        /// </summary>
        /// <param name="type">Parameter type.</param>
        /// <param name="value">The value.</param>
        public void Init(CadEntityAttribute type, object value)
        {
            // Same order as the overload above: the type changes even if the cast inside Init
            // fails.
            SetType(type);
            Init(value);
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public abstract void Init(CadCodeValue value);

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public abstract void Init(object value);

        internal bool IsValueSet()
        {
            return isValueSet;
        }

        internal void SetValueSet(bool value)
        {
            // Passing false clears the flag without touching the stored value.
            isValueSet = value;
        }

        internal abstract object GetValueObject();
    }
}
