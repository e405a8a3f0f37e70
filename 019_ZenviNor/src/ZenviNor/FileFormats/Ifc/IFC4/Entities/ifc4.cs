using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	///<summary>
	///%Entity <c>IfcApproval</c> with multiple Attribute.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcApproval4 : IfcEntityBase
	{
		#region binding Identifier
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Identifier"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 identifier ;

		/// <summary>
		/// Identifier of the approval
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 Identifier
		{
			get
			{
				return identifier ;
			}
			set
			{
				identifier = value ;
			}
		}
		#endregion
	
		#region binding Name
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Name"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 name ;

		/// <summary>
		/// The name of the event or transaction under which the approval took place
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Name
		{
			get
			{
				return name ;
			}
			set
			{
				name = value ;
			}
		}
		#endregion
	
		#region binding Description
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Description"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 description ;

		/// <summary>
		/// The description of the approval.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 Description
		{
			get
			{
				return description ;
			}
			set
			{
				description = value ;
			}
		}
		#endregion
	
		#region binding TimeOfApproval
	
		/// <summary>
		/// Underlying field/storage of the <see cref="TimeOfApproval"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 timeOfApproval ;

		/// <summary>
		/// When the approval was given or expired
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime4 TimeOfApproval
		{
			get
			{
				return timeOfApproval ;
			}
			set
			{
				timeOfApproval = value ;
			}
		}
		#endregion
	
		#region binding Status
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Status"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 status ;

		/// <summary>
		/// The status of the approval (for example provisional, unknown)
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Status
		{
			get
			{
				return status ;
			}
			set
			{
				status = value ;
			}
		}
		#endregion
	
		#region binding Level
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Level"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 level ;

		/// <summary>
		/// The level of the approval (for example full renlevextion)
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Level
		{
			get
			{
				return level ;
			}
			set
			{
				level = value ;
			}
		}
		#endregion
	
		#region binding Qualifier
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Qualifier"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 qualifier ;

		/// <summary>
		/// A qualifier on the approval which provides additional detail regarding the approval
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 Qualifier
		{
			get
			{
				return qualifier ;
			}
			set
			{
				qualifier = value ;
			}
		}
		#endregion
	
		#region binding RequestingApproval
	
		/// <summary>
		/// Underlying field/storage of the <see cref="RequestingApproval"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 requestingApproval ;

		/// <summary>
		/// The actor requesting the approval
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 RequestingApproval
		{
			get
			{
				return requestingApproval ;
			}
			set
			{
				requestingApproval = value ;
			}
		}
		#endregion
	
		#region binding GivingApproval
	
		/// <summary>
		/// Underlying field/storage of the <see cref="GivingApproval"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 givingApproval ;

		/// <summary>
		/// The actor giving the approval
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 GivingApproval
		{
			get
			{
				return givingApproval ;
			}
			set
			{
				givingApproval = value ;
			}
		}
		#endregion
	
		#region Inversed properties
	
		private bool IsReferencedByExternalReference ( IfcExternalReferenceRelationship4 relAssoc )
		{
			return  relAssoc . RelatedResourceObjects?.Select<object>(x => x.Value ).Contains(this ) ?? false;
		}
		
		private bool IsAssociatedBy ( IfcRelAssociatesApproval4 relAssoc )
		{
			return relAssoc.RelatingApproval != null && relAssoc.RelatingApproval.Equals(this ) ;
		}
		
		private bool IsRelatingResourceApproval ( IfcResourceApprovalRelationship4 relAssoc )
		{
			return relAssoc.RelatingApproval != null && relAssoc.RelatingApproval.Equals(this ) ;
		}
		
		private bool IsRelatedApproval ( IfcApprovalRelationship4 relAssoc )
		{
			return relAssoc.RelatedApprovals != null && relAssoc.RelatedApprovals.Contains(this ) ;
		}
		
		private bool IsRelatingApproval ( IfcApprovalRelationship4 relAssoc )
		{
			return relAssoc.RelatingApproval != null && relAssoc.RelatingApproval.Equals(this ) ;
		}
		
		#endregion
	}

	///<summary>
	///%Entity <c>IfcApprovalRelationship</c>.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcApprovalRelationship4 : IfcResourceLevelRelationship4
	{
		#region binding RelatingApproval
	
		/// <summary>
		/// Underlying field/storage of the <see cref="RelatingApproval"/> property. 
		/// </summary>
		private IfcApproval4 relatingApproval ;

		/// <summary>
		/// Approval to which the related approvals are related.
		/// </summary>
		[EntityAttribute]
		public IfcApproval4 RelatingApproval
		{
			get
			{
				return relatingApproval ;
			}
			set
			{
				relatingApproval = value ;
			}
		}
		#endregion
	
		#region binding RelatedApprovals
	
		/// <summary>
		/// Underlying field/storage of the <see cref="RelatedApprovals"/> property. 
		/// </summary>
		private IfcCollection<IfcApproval4 > relatedApprovals ;

		/// <summary>
		/// The approvals that are collected.
		/// </summary>
		[EntityAttribute]
		[TypeReference (TargetType = typeof(IfcApproval4))]
		public IfcCollection<IfcApproval4 > RelatedApprovals
		{
			get
			{
				return relatedApprovals ;
			}
			set
			{
				relatedApprovals = value ;
			}
		}
		#endregion
	}

	///<summary>
	///%Entity <c>IfcArbitraryClosedProfileDef</c> with single Attribute.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcArbitraryClosedProfileDef4 : IfcProfileDef4 , IIfcPlacement, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		#region binding OuterCurve
	
		/// <summary>
		/// Underlying field/storage of the <see cref="OuterCurve"/> property. 
		/// </summary>
		private IfcCurve4 outerCurve ;

		/// <summary>
		/// Border of the profile.
		/// </summary>
		[EntityAttribute]
		public IfcCurve4 OuterCurve
		{
			get
			{
				return outerCurve ;
			}
			set
			{
				outerCurve = value ;
			}
		}
		#endregion
		ICurve IIfcPlacement.GetPlacement() => OuterCurve;
	}

	///<summary>
	///%Entity <c>IfcArbitraryOpenProfileDef</c> with single Attribute.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcArbitraryOpenProfileDef4 : IfcProfileDef4 , IIfcContainerItem, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		#region binding Curve
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Curve"/> property. 
		/// </summary>
		private IfcBoundedCurve4 curve ;

		/// <summary>
		/// The (unclosed) curve.
		/// </summary>
		[EntityAttribute]
		public IfcBoundedCurve4 Curve
		{
			get
			{
				return curve ;
			}
			set
			{
				curve = value ;
			}
		}
		#endregion
		ICurve IIfcContainerItem.GetOwner() => Curve;
	}

	///<summary>
	///%Entity <c>IfcArbitraryProfileDefWithVoids</c> with single Attribute.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcArbitraryProfileDefWithVoids4 : IfcArbitraryClosedProfileDef4 
	{
		#region binding InnerCurves
	
		/// <summary>
		/// Underlying field/storage of the <see cref="InnerCurves"/> property. 
		/// </summary>
		private IfcCollection<IfcCurve4 > innerCurves ;

		/// <summary>
		/// Inner borders (voids) of the profile.
		/// </summary>
		[EntityAttribute]
		[TypeReference (TargetType = typeof(IfcCurve4))]
		public IfcCollection<IfcCurve4 > InnerCurves
		{
			get
			{
				return innerCurves ;
			}
			set
			{
				innerCurves = value ;
			}
		}
		#endregion
	}

	///<summary>
	///%Entity <c>IfcAsset</c> with multiple optional Attribute.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcAsset4 : IfcGroup4 
	{
		#region binding Identification
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Identification"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 identification ;

		/// <summary>
		/// Asset identification.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 Identification
		{
			get
			{
				return identification ;
			}
			set
			{
				identification = value ;
			}
		}
		#endregion
	
		#region binding OriginalValue
	
		/// <summary>
		/// Underlying field/storage of the <see cref="OriginalValue"/> property. 
		/// </summary>
		private IfcCostValue4 originalValue ;

		/// <summary>
		/// Value of asset at the time of its first incorporation into the AEC project.
		/// </summary>
		[EntityAttribute]
		public IfcCostValue4 OriginalValue
		{
			get
			{
				return originalValue ;
			}
			set
			{
				originalValue = value ;
			}
		}
		#endregion
	
		#region binding CurrentValue
	
		/// <summary>
		/// Underlying field/storage of the <see cref="CurrentValue"/> property. 
		/// </summary>
		private IfcCostValue4 currentValue ;

		/// <summary>
		/// Current assessed value of asset.
		/// </summary>
		[EntityAttribute]
		public IfcCostValue4 CurrentValue
		{
			get
			{
				return currentValue ;
			}
			set
			{
				currentValue = value ;
			}
		}
		#endregion
	
		#region binding TotalReplacementCost
	
		/// <summary>
		/// Underlying field/storage of the <see cref="TotalReplacementCost"/> property. 
		/// </summary>
		private IfcCostValue4 totalReplacementCost ;

		/// <summary>
		/// Total replacement cost of asset.
		/// </summary>
		[EntityAttribute]
		public IfcCostValue4 TotalReplacementCost
		{
			get
			{
				return totalReplacementCost ;
			}
			set
			{
				totalReplacementCost = value ;
			}
		}
		#endregion
	
		#region binding Owner
	
		/// <summary>
		/// Underlying field/storage of the <see cref="Owner"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 owner ;

		/// <summary>
		/// Owning actor.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 Owner
		{
			get
			{
				return owner ;
			}
			set
			{
				owner = value ;
			}
		}
		#endregion
	
		#region binding User
	
		/// <summary>
		/// Underlying field/storage of the <see cref="User"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 user ;

		/// <summary>
		/// Active user.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcActorSelect4 User
		{
			get
			{
				return user ;
			}
			set
			{
				user = value ;
			}
		}
		#endregion
	
		#region binding ResponsiblePerson
	
		/// <summary>
		/// Underlying field/storage of the <see cref="ResponsiblePerson"/> property. 
		/// </summary>
		private IfcPerson4 responsiblePerson ;

		/// <summary>
		/// Responsible person.
		/// </summary>
		[EntityAttribute]
		public IfcPerson4 ResponsiblePerson
		{
			get
			{
				return responsiblePerson ;
			}
			set
			{
				responsiblePerson = value ;
			}
		}
		#endregion
	
		#region binding IncorporationDate
	
		/// <summary>
		/// Underlying field/storage of the <see cref="IncorporationDate"/> property. 
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 incorporationDate ;

		/// <summary>
		/// Date when this asset is incorporated into this project, yyyy-mm-dd.
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDate4 IncorporationDate
		{
			get
			{
				return incorporationDate ;
			}
			set
			{
				incorporationDate = value ;
			}
		}
		#endregion
	
		#region binding DepreciatedValue
	
		/// <summary>
		/// Underlying field/storage of the <see cref="DepreciatedValue"/> property. 
		/// </summary>
		private IfcCostValue4 depreciatedValue ;

		/// <summary>
		/// Value of asset at the end of its depreciation period.
		/// </summary>
		[EntityAttribute]
		public IfcCostValue4 DepreciatedValue
		{
			get
			{
				return depreciatedValue ;
			}
			set
			{
				depreciatedValue = value ;
			}
		}
		#endregion
	}
}
