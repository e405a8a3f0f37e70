using ZenviNor.FileFormats.Ifc.IFC4.Entities.Internal.Common;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.CostResource;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.PresentationDefinitionResource;
using ZenviNor.FileFormats.Ifc.UtilityResource;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Complex.Common;
using ZenviNor.FileFormats.Ifc.GeometryResource.Common;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities{
/// <summary>
/// An IfcPixelTexture is a bitmap image that can be mapped onto a surface element.
/// 
/// <para>
/// NOTE  This type subclasses IfcSurfaceTexture
/// </para><para>
/// HISTORY  New entity in IFC2x2.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPixelTexture : IfcSurfaceTexture
  {
	  /// <summary>
	  /// The number of pixel columns
	  /// </summary>
    [zkb] 
      public IfcInteger Width {
      get { return this.width;  }
      set { this.width = value; }
    }
    private IfcInteger width; 

	  /// <summary>
	  /// The number of pixel rows
	  /// </summary>
    [zkb] 
      public IfcInteger Height {
      get { return this.height;  }
      set { this.height = value; }
    }
    private IfcInteger height; 

	  /// <summary>
	  /// The number of colour components (should be 1, 3 or 4).
	  /// </summary>
	  /// <remarks>
	  /// The colour components in order are R, G, B, and A (opacity) where all values are fractions in the range [0,1]
	  /// </remarks>
    [zkb] 
      public IfcInteger ColourComponents {
      get { return this.colourComponents;  }
      set { this.colourComponents = value; }
    }
    private IfcInteger colourComponents; 

	  /// <summary>
	  /// 2-dimensional array (or equivalent) of pixel data in row-major order.
	  /// </summary>
    [zkb] 
      [yzj(fsyq = typeof(IfcBinary))]      public IfcCollection<IfcBinary> Pixel {
      get { return this.pixel;  }
      set { this.pixel = value; }
    }
    private IfcCollection<IfcBinary> pixel; 

  }
}
