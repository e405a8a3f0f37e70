/*
 * Adds a named value to a dependency: ValueName, an AssocEvaluatedVariant holding the value, and
 * an internal value index reached only through GetValueIndex and SetValueIndex.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class CadAcDbAssocValueDependency : CadAcDbAssocDependency
    {
        private string valueName;
        private AssocEvaluatedVariant dependentOnObjectValue;
        private int valueIndex;
        /// <summary>
        /// The base constructor runs implicitly first, then a fresh empty variant is created.
        /// DependentOnObjectValue is therefore non-null on a new instance, while ValueName is still
        /// null.
        /// </summary>
        public CadAcDbAssocValueDependency()
        {
            DependentOnObjectValue = new AssocEvaluatedVariant();
        }

        public string ValueName
        {
            get
            {
                return this.valueName;
            }
            set
            {
                valueName = value;
            }
        }
        public AssocEvaluatedVariant DependentOnObjectValue
        {
            get
            {
                return this.dependentOnObjectValue;
            }
            set
            {
                dependentOnObjectValue = value;
            }
        }
        internal int GetValueIndex()
        {
            return this.valueIndex;
        }

        internal void SetValueIndex(int value)
        {
            valueIndex = value;
        }

    }
}
