using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcTrapeziumProfileDef4X3 : IfcParameterizedProfileDef4X3, IIfcNumericEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity   
    {
        private IfcPositiveLengthMeasure4X3 bottomXDim;
        private IfcPositiveLengthMeasure4X3 topXDim;
        private IfcPositiveLengthMeasure4X3 yDim;
        private IfcLengthMeasure4X3 topXOffset;
        
        /// <summary>
        /// &lt;p&gt;The dimension along the position direction ( &lt;code&gt;XDim&lt;/code&gt; as defined for the rectangle) at the center line of the profile (which is placed as defined in the &lt;code&gt;IfcParameterizedProfileDef&lt;/code&gt;) of the bottom part of the profile.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcPositiveLengthMeasure4X3 BottomXDim
        {
            get
            {
                return   bottomXDim;
            }
            
            set
            {
                bottomXDim = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;The dimensions along the position direction ( &lt;code&gt;XDim&lt;/code&gt; as defined for the rectangle) at the center line of the profile  (which is placed as defined in the &lt;code&gt;IfcParameterizedProfileDef&lt;/code&gt;) of the top part of the profile. &lt;img src="IfcTrapeziumProfileDef.svg" width="250" /&gt;&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcPositiveLengthMeasure4X3 TopXDim
        {
            get
            {
                return   topXDim;
            }
            
            set
            {
                topXDim = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;The dimension along the &lt;code&gt;YDir&lt;/code&gt; as defined for the rectangle (which is placed as defined in the &lt;code&gt;IfcParameterizedProfileDef&lt;/code&gt;) of the center line of the profile.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcPositiveLengthMeasure4X3 YDim
        {
            get
            {
                return   yDim;
            }
            
            set
            {
                yDim = value;
            }
        }
        
        /// <summary>
        /// &lt;p&gt;The offset from the &lt;code&gt;BottomXDim&lt;/code&gt; along the position direction ( &lt;code&gt;XDim&lt;/code&gt; as defined for the rectangle) of the center line of the profile (which is placed as defined in the &lt;code&gt;IfcParameterizedProfileDef&lt;/code&gt;) to the middle of the top part of the profile.&lt;/p&gt;
        /// </summary>
        [EntityAttributeAttribute]
        public  IfcLengthMeasure4X3 TopXOffset
        {
            get
            {
                return   topXOffset;
            }
            
            set
            {
                topXOffset = value;
            }
        }

        #region Methods
        
        double IIfcNumericEntity.GetX()
        {
            return   this  .BottomXDim  .Value  .Value  ;
        }

        double IIfcNumericEntity.GetW()
        {
            return   this  .TopXDim  .Value  .Value  ;
        }

        double IIfcNumericEntity.GetY()
        {
            return   this  .YDim  .Value  .Value  ;
        }

        double IIfcNumericEntity.GetZ()
        {
            return   this  .TopXOffset  .Value  ;
        }
        #endregion
    }
}
