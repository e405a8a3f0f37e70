using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Collections;
using ZenviNor.FileFormats.Ifc.IFC4X3.Tools;
using ZenviNor.FileFormats.Ifc.IFC4X3.Model;
using ZenviNor.FileFormats.Ifc.IFC4X3.Database;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  	The IfcTrimmedCurve defines a curve that is given by an underlying basis curve trimmed by one or two sets of trimming values (Cartesian points or parameter values).	&#xD;
    /// </summary>
    /// <remarks>
    ///  http://www.buildingsmart-tech.org/ifc/IFC4/final/html/schema/ifcgeometryresource/lexical/ifctrimmedcurve.htm
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTrimmedCurve : IfcBoundedCurve, IIfcTrimmedCurve, IIfcBoundedCurve, IIfcCurve, IIfcGeometricRepresentationItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity
    {
        #region Interface Implementation
        IIfcCurve IIfcTrimmedCurve.GetBasisCurve() { return this.BasisCurve; }
        IfcCollection<IIfcSelect> IIfcTrimmedCurve.GetTrim1() { return this.Trim1.Select<IIfcSelect>(new IfcSelect<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect, IIfcSelect>(item => item)); }
        IfcCollection<IIfcSelect> IIfcTrimmedCurve.GetTrim2() { return this.Trim2.Select<IIfcSelect>(new IfcSelect<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect, IIfcSelect>(item => item)); }
        bool IIfcTrimmedCurve.GetSenseAgreement() { return this.SenseAgreement.Value; }
        #endregion
        #region Fields
        private IfcCurve _basisCurve;
        /// <summary>
        /// Direct reference to the underlying curve that has been trimmed.&#xD;
        /// </summary>
        [IfcProperty]
        public IfcCurve BasisCurve
        {
        get
        {
            return this._basisCurve;
        }
        set
        {
          _basisCurve = value;
        }
        }
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect> _trim1;
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect> Trim1
        {
        get
        {
            return this._trim1;
        }
        set
        {
          _trim1 = value;
        }
        }
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect> _trim2;
        [IfcProperty]
        [IfcCollectionItemType(ItemType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingSelect> Trim2
        {
        get
        {
            return this._trim2;
        }
        set
        {
          _trim2 = value;
        }
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean _senseAgreement;
        /// <summary>
        /// 	When the trimming values are parameter values, then the sense indicates: if true, Trim1 gives the start, Trim2 the end of the trimmed curve.  &#xD;
        /// </summary>
        [IfcProperty]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBoolean SenseAgreement
        {
        get
        {
            return this._senseAgreement;
        }
        set
        {
          _senseAgreement = value;
        }
        }
        private Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingPreference> _masterRepresentation;
        /// <summary>
        /// 	Identifies which representation Trim1 and Trim2 represent. If PARAMETER, then Trim1 and Trim2 represent parameter values, and Cartesian points may be derived.  If CARTESIAN, then Cartesian points are primary, and parameter values derived.  If UNSPECIFIED then there is no master representation.&#xD;
        /// </summary>
        [IfcProperty]
        public Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTrimmingPreference> MasterRepresentation
        {
        get
        {
            return this._masterRepresentation;
        }
        set
        {
          _masterRepresentation = value;
        }
        }
        #endregion
    } // class
} // namespace
