using System.Linq;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  /// <summary>
  /// <div class="s-name">Definition</div>
  /// <div class="s-txt">
  /// <p>Instantiates the sweep of a solid circle, possibly hollow, along a polygonal directrix curve.
  /// </p>
  /// </div>
  /// <div class="s-application">
  /// <p>When <code>InnerRadius</code> is given, the disk is hollow inside, i.e. a pipe is generated.
  /// </p>
  /// <p>When <code>FilletRadius</code> is given, the corners between the straight segments of the <code>Directrix</code> are rounded
  /// with circular arcs of radius <code>FilletRadius</code>.</p>
  /// <p>When <code>FilletRadius</code> is not given, the swept disk sweeps along the given directrix.</p>
  /// <p>The <code>StartParam</code> and <code>EndParam</code> (from the entity <code>IfcSweptDiskSolid</code>) attributes define the start and end
  /// positions on the directrix curve that are to be used to sweep the disk or pipe and do not have to be the first and last positions
  /// of the directrix (that is, only a subset of the directrix may be used).</p>
  /// <p>The value of <code>StartParam</code> may be greater than <code>EndParam</code> in cases where the directrix curve is a closed
  /// curve. 
  /// </p>
  /// </div>
  /// <div class="s-xsd">
  /// <b>XML Schema</b>&nbsp;and&nbsp;
  /// <b>EXPRESS listing</b>&nbsp;
  /// <a href="http://www.steptools.com/support/stdev_docs/ifcxsd/"><b>XSD</b></a>&nbsp;
  /// <a href="https://standards.buildingsmart.org/MVD/RELEASE/IFC4_3/ADD2_TC1_RC1/HTML/schema/ifcgeometricmodelresource/lexical/ifcsweptdisksolidpolygonal.htm"><b>HTML</b></a>
  /// </div>
  /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSweptDiskSolidPolygonal : IfcSweptDiskSolid
	{
		#region Fields
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure filletRadius;
		#endregion
		
		#region Properties
		/// <summary>
		/// <div class="s-name">FilletRadius</div>
		/// <div class="s-txt">
		/// The radius of the fillets at the corners of the polygonal directrix.
		/// </div>
		/// </summary>
		[IfcPersistedProperty]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNonNegativeLengthMeasure FilletRadius
		{
			get
			{
				return filletRadius;
			}
			set
			{
				filletRadius = value;
			}
		}
		#endregion
	}
}
