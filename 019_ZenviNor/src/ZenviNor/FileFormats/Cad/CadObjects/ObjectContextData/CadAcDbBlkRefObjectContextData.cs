using System;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbBlkRefObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbBlkRefObjectContextData:CadAcDbAnnotScaleObjectContextData
    {
        /// <summary>
        /// Holds the value exposed as ScaleFactor. A double field defaults to 0.
        /// </summary>
        private Double extrusionDirectionScale;
        /// <summary>
        /// Backing field for InsertPoint, which the constructor creates.
        /// </summary>
        private Cad3DPoint insertionPoint;
        /// <summary>
        /// Backing field for SecondPoint, which the constructor creates.
        /// </summary>
        private Cad3DPoint insertionScale;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbBlkRefObjectContextData" /> class.
        /// </summary>
        public CadAcDbBlkRefObjectContextData() 
            :base()
        {
            // This class inherits straight from the annotation-scale base and registers its own
            // type name here.
            SetObject(CadObjectTypeName.ACDB_BLKREFOBJECTCONTEXTDATA_CLASS);
            // Both points are created up front, so they read as the origin until the file supplies
            // codes 10/20/30 and 41/42/43.
            InsertPoint = new Cad3DPoint();
            SecondPoint = new Cad3DPoint();
            
        }
        /// <summary>
        /// Gets the extrusion direction scale#50.
        /// </summary>
        /// <value>
        /// The extrusion direction scale#50.
        /// </value>
        [CadDouble(CadEntityAttribute.Cad050, 
            CadParameterType.Optional,
            "AcDbAnnotScaleObjectContextData", 
            HasDefaultValue = true)]
        internal Double ScaleFactor 
        {
            // Code 50 is stored under the AcDbAnnotScaleObjectContextData marker and is flagged as
            // having a default value.
            get
            {
                return extrusionDirectionScale;
            }
            set
            {
                extrusionDirectionScale = value;
            }
        }

        /// <summary>
        /// Gets the insertion point10.
        /// </summary>
        /// <value>
        /// The insertion point10.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, 
            CadEntityAttribute.Cad020, 
            CadEntityAttribute.Cad030,
            CadParameterType.Optional, 
            "AcDbAnnotScaleObjectContextData", 
            false)]
        internal Cad3DPoint InsertPoint 
        {
            // This point is written under codes 10, 20 and 30.
            get
            {
                return insertionPoint;
            }
            set
            {
                insertionPoint = value;
            }
        }

        /// <summary>
        /// Gets the insertion scale41.
        /// </summary>
        /// <value>
        /// The insertion scale41.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad041, 
            CadEntityAttribute.Cad042, 
            CadEntityAttribute.Cad043,
            CadParameterType.Optional, 
            "AcDbAnnotScaleObjectContextData", 
            false)]
        internal Cad3DPoint SecondPoint 
        {
            // The three components of this point come from codes 41, 42 and 43, not from a
            // 1x/2x/3x code triplet.
            get
            {
                return insertionScale;
            }
            set
            {
                insertionScale = value;
            }
        }


        /// <summary>
        /// Gets object type code.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            // This must match the ACDB_BLKREFOBJECTCONTEXTDATA_CLASS name passed to SetObject in
            // the constructor.
            return AcDbObjectType.ACDB_BLKREFOBJECTCONTEXTDATA_CLASS;
        }
    }
}
