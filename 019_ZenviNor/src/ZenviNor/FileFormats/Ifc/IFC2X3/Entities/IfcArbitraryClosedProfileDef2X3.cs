using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
    /// <summary>The profile is defined by a single closed curve that bounds the cross section.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcArbitraryClosedProfileDef2X3 : IfcProfileDef2X3, IIfcPlacement, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        /// <summary>The closed curve that represents the outer boundary of the cross section of the profile.</summary>
        /// <value>Mandatory attribute of type IfcCurve.</value>
        [EntityAttribute]
        public IfcCurve2X3 OuterCurve
        {
            get
            {
                return outerCurve;
            }
            set
            {
                this.outerCurve = value;
            }
        }
        IfcCurve2X3 outerCurve;
        ICurve IIfcPlacement.GetPlacement()
        {
            return OuterCurve;
        }
    }

    /// <summary>The profile is defined as a single arbitrary curve.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcArbitraryOpenProfileDef2X3 : IfcProfileDef2X3, IIfcContainerItem, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        /// <summary>The arbitrarily defined curve, which is required to be open in the XY-plane. This curve represents the outer boundary of the cross section of the profile.</summary>
        /// <value>Mandatory attribute of type IfcBoundedCurve.</value>
        [EntityAttribute]
        public IfcBoundedCurve2X3 Curve
        {
            get
            {
                return curve;
            }
            set
            {
                this.curve = value;
            }
        }
        IfcBoundedCurve2X3 curve;
        ICurve IIfcContainerItem.GetOwner()
        {
            return Curve;
        }
    }

    /// <summary>Profile definition for creating complex profiles that include voids. The general use of complex profile definition is to support holes in the cross section or profiles with separate inner and outer boundaries. This can be used e.g. to define wide flange steel sections with rounded edges or concrete elements with holes in the cross section.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcArbitraryProfileDefWithVoids2X3 : IfcArbitraryClosedProfileDef2X3
    {
        /// <summary>An additional set of curves that define holes within the outer curve of the cross section. If inner curves are used, the cross section is no longer considered being simply connected.</summary>
        /// <value>Mandatory property of type IfcCurve.</value>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCurve2X3))]
        public IfcCollection<IfcCurve2X3> InnerCurves
        {
            get
            {
                return innerCurves;
            }
            set
            {
                this.innerCurves = value;
            }
        }
        IfcCollection<IfcCurve2X3> innerCurves;

    }

    /// <summary>An asset is a group of components that have been grouped together for operational ease.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAsset2X3 : IfcGroup2X3
    {
        /// <summary>An identifer that is assigned to the instance for asset identification purposes.</summary>
        /// <value>Property of type IfcIdentifier.</value>
        [EntityAttribute]
        public IfcIdentifier2X3 AssetID
        {
            get
            {
                return assetID;
            }
            set
            {
                this.assetID = value;
            }
        }
        /// <summary>The original costs associated with the asset when it was constructed or commissioned.</summary>
        /// <value>Attribute of type IfcCostValue.</value>
        [EntityAttribute]
        public IfcCostValue2X3 OriginalValue
        {
            get
            {
                return originalValue;
            }
            set
            {
                this.originalValue = value;
            }
        }
        /// <summary>The current costs associated with the asset.</summary>
        /// <value>Property of type IfcCostValue.</value>
        [EntityAttribute]
        public IfcCostValue2X3 CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                this.currentValue = value;
            }
        }
        /// <summary>The total costs associated with the asset that determines the cost to replace it.</summary>
        /// <value>Property of type IfcCostValue.</value>
        [EntityAttribute]
        public IfcCostValue2X3 TotalReplacementCost
        {
            get
            {
                return totalReplacementCost;
            }
            set
            {
                this.totalReplacementCost = value;
            }
        }
        /// <summary>The person or organization that owns the asset.</summary>
        /// <value>Property of type IfcActorSelect.</value>
        [EntityAttribute]
        public IfcActorSelect2X3 Owner
        {
            get
            {
                return owner;
            }
            set
            {
                this.owner = value;
            }
        }
        /// <summary>The person or organization that uses the asset.</summary>
        /// <value>Property of type IfcActorSelect.</value>
        [EntityAttribute]
        public IfcActorSelect2X3 User
        {
            get
            {
                return user;
            }
            set
            {
                this.user = value;
            }
        }
        /// <summary>The person designated to be responsible for the asset.</summary>
        /// <value>Property of type IfcPerson.</value>
        [EntityAttribute]
        public IfcPerson2X3 ResponsiblePerson
        {
            get
            {
                return responsiblePerson;
            }
            set
            {
                this.responsiblePerson = value;
            }
        }
        /// <summary>The date on which the asset was incorporated into the works.</summary>
        /// <value>Property of type IfcCalendarDate.</value>
        [EntityAttribute]
        public IfcCalendarDate2X3 IncorporationDate
        {
            get
            {
                return incorporationDate;
            }
            set
            {
                this.incorporationDate = value;
            }
        }
        /// <summary>The current costs associated with the asset based on the original value deducted by depreciation or other means.</summary>
        /// <value>Property of type IfcCostValue.</value>
        [EntityAttribute]
        public IfcCostValue2X3 DepreciatedValue
        {
            get
            {
                return depreciatedValue;
            }
            set
            {
                this.depreciatedValue = value;
            }
        }
        IfcIdentifier2X3 assetID;

        IfcCostValue2X3 originalValue;

        IfcCostValue2X3 currentValue;

        IfcCostValue2X3 totalReplacementCost;

        IfcActorSelect2X3 owner;

        IfcActorSelect2X3 user;

        IfcPerson2X3 responsiblePerson;

        IfcCalendarDate2X3 incorporationDate;

        IfcCostValue2X3 depreciatedValue;

    }

    /// <summary>Profile definition of an I-shape whose top flange has a width, thickness and fillet radius of its own, so that the section is asymmetric about its x-axis.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAsymmetricIShapeProfileDef2X3 : IfcIShapeProfileDef2X3
    {
        /// <summary>The width of the top flange of the asymmetric I cross section.</summary>
        /// <value>Mandatory property of type IfcPositiveLengthMeasure.</value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 TopFlangeWidth
        {
            get
            {
                return topFlangeWidth;
            }
            set
            {
                this.topFlangeWidth = value;
            }
        }
        /// <summary>The thickness of the top flange of the asymmetric I cross section.</summary>
        /// <value>Attribute of type IfcPositiveLengthMeasure.</value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 TopFlangeThickness
        {
            get
            {
                return topFlangeThickness;
            }
            set
            {
                this.topFlangeThickness = value;
            }
        }
        /// <summary>The radius of the fillet connecting the top flange and the web.</summary>
        /// <value>Optional attribute of type IfcPositiveLengthMeasure.</value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 TopFlangeFilletRadius
        {
            get
            {
                return topFlangeFilletRadius;
            }
            set
            {
                this.topFlangeFilletRadius = value;
            }
        }
        /// <summary>The position of the centre of gravity along the y-axis of the cross section. This position is with reference to the coordinate system of the profile and as such does not include any rotation about the z-axis.</summary>
        /// <value>Optional attribute of type IfcPositiveLengthMeasure.</value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 CentreOfGravityInY
        {
            get
            {
                return centreOfGravityInY;
            }
            set
            {
                this.centreOfGravityInY = value;
            }
        }
        IfcPositiveLengthMeasure2X3 topFlangeWidth;

        IfcPositiveLengthMeasure2X3 topFlangeThickness;

        IfcPositiveLengthMeasure2X3 topFlangeFilletRadius;

        IfcPositiveLengthMeasure2X3 centreOfGravityInY;

    }

    /// <summary>Defines the location and direction of an axis in three-dimensional space.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis1Placement2X3 : IfcPlacement2X3
    {
        /// <summary>The direction of the local Z axis.</summary>
        /// <value>Optional attribute of type IfcDirection.</value>
        [EntityAttribute]
        public IfcDirection2X3 Axis
        {
            get
            {
                return axis;
            }
            set
            {
                this.axis = value;
            }
        }
        IfcDirection2X3 axis;

    }

    /// <summary>Defines an axis placement in two-dimensional space.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAxis2Placement2D2X3 : IfcPlacement2X3, IIfcEntityWrapper, IUnitEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        /// <summary>The RefDirection shall contain an IfcDirection. This specifies the direction x' and therefore the x' axis of the local coordinate system, within the xy plane. If RefDirection is omitted, positions are interpreted in the coordinate system of the referring object.</summary>
        /// <value>Optional attribute of type IfcDirection.</value>
        [EntityAttribute]
        public IfcDirection2X3 RefDirection
        {
            get
            {
                return refDirection;
            }
            set
            {
                this.refDirection = value;
            }
        }
        IfcDirection2X3 refDirection;
        IIfcDoubleList IIfcEntityWrapper.GetValues()
        {
            return RefDirection;
        }
    }
    #endregion
}
