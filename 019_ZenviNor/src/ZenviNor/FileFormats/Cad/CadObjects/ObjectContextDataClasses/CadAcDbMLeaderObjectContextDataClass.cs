/*
 * Holds multileader object context data as a list of CadParameter values for annotate scales and
 * sends visitor dispatch to a counting visitor. The constructor registers the object name and
 * starts the list empty, so the list reads non-null until a caller assigns another value.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadParameters;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextDataClasses
{
    /// <summary>
    /// Class AcDbMLeaderObjectContextData.
    /// </summary>
    /// <seealso cref="CadAcDbMLeaderObjectContextDataClass"/>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CadAcDbMLeaderObjectContextDataClass : CadAcDbObjectContextData
    {
        private List<CadParameter> xAnnotateScaleParameterList;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbMLeaderObjectContextDataClass"/> class.
        /// </summary>
        public CadAcDbMLeaderObjectContextDataClass()
        {
            SetObjectName(CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS);
            // Creating the list here lets callers add parameters without checking for null first.
            xAnnotateScaleParameterList = new List<CadParameter>();
        }

        /// <summary>
        /// Annotate scale parameter list.
        /// </summary>
        public List<CadParameter> AnnotateScaleParameterList
        {
            get
            {
                return xAnnotateScaleParameterList;
            }
            set
            {
                // The setter stores the given reference itself, so the caller and this object
                // share one list, and assigning null is accepted.
                xAnnotateScaleParameterList = value;
            }
        }

        /// <inheritdoc/>
        internal override void Accept(ICadObjectVisitor visitor)
        {
            // This is a direct cast, so a visitor that does not implement
            // ICadCountingObjectVisitor throws InvalidCastException, and a null visitor fails on
            // the Visit call.
            var countingVisitor = (ICadCountingObjectVisitor)visitor;
            countingVisitor.Visit(this);
        }
    }
}
