namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// <div class="s-name">Definition</div>
    /// <div class="s-txt">
    /// <p>A sweeping operation that sweeps a solid circle along a given directrix curve; the swept area solid is termed a swept disk solid.
    /// </p> 
    /// </div>
    /// <div class="s-application">
    /// <p>When <code>InnerRadius</code> is given, the disk is hollow inside, i.e. a pipe is generated. The
    /// <code>StartParam</code> and <code>EndParam</code> attributes define the start and end positions on the directrix curve that are
    /// to be used to sweep the disk or pipe and do not have to be the first and last positions of the directrix (that is, only a
    /// subset of the directrix may be used). </p><p>The value of StartParam may be greater than EndParam in
    /// cases where the directrix curve is a closed curve. 
    /// </p>
    /// </div>
    /// <div class="s-xsd">
    /// <b>XML Schema</b>&nbsp;and&nbsp;
    /// <b>EXPRESS listing</b>&nbsp;
    /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
    /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcgeometricmodelresource/lexical/ifcsweptdisksolid.htm"><b>HTML</b></a>
    /// </div>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSweptDiskSolid : IfcSolidModel, ISweptDiskSolidGeometry, ISolidModelGeometry, IGeometricItem, IRepresentationGeometry, IIfcEntity, IDrawingEntity
    {
        #region Fields

        private Entities.IfcCurve directrix;
        private Types.IfcPositiveLengthMeasure radius;
        private Types.IfcPositiveLengthMeasure innerRadius;
        private Types.IfcParameterValue startParam;
        private Types.IfcParameterValue endParam;
        #endregion Fields

        #region Properties

        /// <summary>
        /// <div class="s-name">Directrix</div>
        /// <div class="s-txt">
        /// A curve that forms the directrix along which a disk is swept to form the solid.
        /// </div>
        /// </summary>
        [IfcPersistedProperty]
        public Entities.IfcCurve Directrix {
            get {
                return directrix;
            }
            set {
                directrix = value;
            }
        }

        /// <summary>
        /// <div class="s-name">Radius</div>
        /// <div class="s-txt">
        /// A positive measure indicating the value of the outer radius to be swept along the directrix.
        /// </div>
        /// </summary>
        [IfcPersistedProperty]
        public Types.IfcPositiveLengthMeasure Radius {
            get {
                return radius;
            }
            set {
                radius = value;
            }
        }

        /// <summary>
        /// <div class="s-name">InnerRadius</div>
        /// <div class="s-txt">
        /// A positive measure indicating the value of the inner radius to be swept along the directrix.
        /// </div>
        /// </summary>
        [IfcPersistedProperty]
        public Types.IfcPositiveLengthMeasure InnerRadius {
            get {
                return innerRadius;
            }
            set {
                innerRadius = value;
            }
        }

        /// <summary>
        /// <div class="s-name">StartParam</div>
        /// <div class="s-txt">
        /// A real number indicating the parameterized position along the directrix at which the disk starts sweeping. This attribute may be omitted, in
        /// which case the sweep starts at the start of the directrix.
        /// </div>
        /// </summary>
        [IfcPersistedProperty]
        public Types.IfcParameterValue StartParam {
            get {
                return startParam;
            }
            set {
                startParam = value;
            }
        }

        /// <summary>
        /// <div class="s-name">EndParam</div>
        /// <div class="s-txt">
        /// A real number indicating the parameterized position along the directrix at which the disk has completed sweeping. This attribute may be
        /// omitted, in which case the sweep ends at the end of the directrix.
        /// </div>
        /// </summary>
        [IfcPersistedProperty]
        public Types.IfcParameterValue EndParam {
            get {
                return endParam;
            }
            set {
                endParam = value;
            }
        }
        #endregion Properties

        #region Explicit Interface Methods

        ICurveGeometry ISweptDiskSolidGeometry.GetDirectrix()
        {
            return this.Directrix;
        }

        double ISweptDiskSolidGeometry.GetRadius()
        {
            return this.Radius.Value.Value;
        }

        double ISweptDiskSolidGeometry.GetInnerRadius()
        {
            return this.InnerRadius == null ? 0 : this.InnerRadius.Value.Value;
        }
        #endregion Explicit Interface Methods
    }
}
