using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcAppliedValue : IfcEntityBase
{
	private Types.IfcLabel name;

	private Types.IfcText description;

	private Types.IfcAppliedValueSelect appliedValue;

	private IfcMeasureWithUnit unitBasis;

	private Types.IfcDateTimeSelect applicableDate;

	private Types.IfcDateTimeSelect fixedUntilDate;

	[zkb]
	public Types.IfcLabel Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	[zkb]
	public Types.IfcText Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
		}
	}

	[zkb]
	public Types.IfcAppliedValueSelect AppliedValue
	{
		get
		{
			return appliedValue;
		}
		set
		{
			appliedValue = value;
		}
	}

	[zkb]
	public IfcMeasureWithUnit UnitBasis
	{
		get
		{
			return unitBasis;
		}
		set
		{
			unitBasis = value;
		}
	}

	[zkb]
	public Types.IfcDateTimeSelect ApplicableDate
	{
		get
		{
			return applicableDate;
		}
		set
		{
			applicableDate = value;
		}
	}

	[zkb]
	public Types.IfcDateTimeSelect FixedUntilDate
	{
		get
		{
			return fixedUntilDate;
		}
		set
		{
			fixedUntilDate = value;
		}
	}

	private bool IsReferencedByDocument(IfcReferencesValueDocument document)
	{
		if (document.ReferencingValues == null)
		{
			return false;
		}
		IfcCollection<IfcAppliedValue> referencingValues = document.ReferencingValues;
		return referencingValues.Contains(this);
	}

	private bool IsComponentOfTotal(IfcAppliedValueRelationship relationship)
	{
		if (relationship.ComponentOfTotal == null)
		{
			return false;
		}
		IfcAppliedValue componentOfTotal = relationship.ComponentOfTotal;
		return componentOfTotal.Equals(this);
	}

	private bool IsComponent(IfcAppliedValueRelationship relationship)
	{
		if (relationship.Components == null)
		{
			return false;
		}
		IfcCollection<IfcAppliedValue> components = relationship.Components;
		return components.Contains(this);
	}
}
