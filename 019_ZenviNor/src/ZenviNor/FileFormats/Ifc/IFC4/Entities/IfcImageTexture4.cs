namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>19.3.2.46  IfcImageTexture v4.0.2.1</para>
    /// <para>The IfcImageTexture describes a particular type of surface texture, i.e. an image. Image textures are usually used for bitmap or jpeg texture images, which may be repeated in horizontal and vertical direction</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcImageTexture
    ///   SUBTYPE OF (IfcSurfaceTexture);
    ///   URLReference : IfcURIReference;
    ///   WHERE
    ///   WR1 : (RepeatS = TRUE AND RepeatT = TRUE) OR
    ///         (RepeatS = FALSE AND RepeatT = FALSE);
    /// END_ENTITY;
    /// 
    /// (*
    /// INFORMAL PROPOSITIONS:
    /// 
    /// 1. When image repetition is applied in both directions, then the image has to be aligned to tile seamlessly in both directions.
    /// 
    /// FORMAL PROPOSITIONS:
    /// 
    /// 1. The attributes RepeatS and RepeatT must have the same logical value.
    /// 
    ///    SCOPE INVARIANT RULE:
    /// WR1:
    ///       (SELF.RepeatS = TRUE AND SELF.RepeatT = TRUE) OR
    ///       (SELF.RepeatS = FALSE AND SELF.RepeatT = FALSE);
    /// *)
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcImageTexture4 : IfcSurfaceTexture4
    {
        #region Private Fields


        private IfcURIReference4 urlReference;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the URLReference attribute.
        /// </summary>
        /// <value>
        /// <para>URL referring to an external image file. TIFF, PNG and JPG are allowed formats for image files.</para>
        /// </value>
        [EntityAttribute]
        public IfcURIReference4 URLReference
        {
            get { return urlReference; }
            set { urlReference = value; }
        }





        #endregion
    }
}
