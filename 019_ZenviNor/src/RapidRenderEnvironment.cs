/*
 * Models a CAD object of type RAPIDRTRENDERENVIRONMENT. Its version, background name, rotation and
 * file path properties are each bound through an attribute to an entry code in the
 * AcDbIBLBackground section. An optional flag and an enabled flag carry no binding attribute.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RapidRenderEnvironment : CadBaseObject
{
	/// <summary>
	/// Nullable so that HasOptionalFlag can tell an unset flag from false; GetOptionalFlag returns
	/// false when the flag is unset.
	/// </summary>
	private bool? optionalFlag;
	private int version;
	private string backgroundName;
	private double rotation;
	private bool enabled;
	private string filePath;
	public RapidRenderEnvironment()
	{
		SetTypeName(CadObjectTypeName.RAPIDRTRENDERENVIRONMENT);
	}
	[CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbIBLBackground")]
	public int Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}
	public bool GetOptionalFlag()
	{
		return optionalFlag.GetValueOrDefault();
	}
	public void SetOptionalFlag(bool value)
	{
		optionalFlag = value;
	}
	internal bool HasOptionalFlag()
	{
		return optionalFlag != null;
	}
	[CadString(CadEntityAttribute.Cad001, CadParameterType.MustHave, "AcDbIBLBackground")]
	public string BackgroundName
	{
		get
		{
			return backgroundName;
		}
		set
		{
			backgroundName = value;
		}
	}
	[CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbIBLBackground")]
	public double Rotation
	{
		get
		{
			return rotation;
		}
		set
		{
			rotation = value;
		}
	}
	public bool IsEnabled()
	{
		return enabled;
	}
	public void SetEnabled(bool value)
	{
		enabled = value;
	}
	[CadString(CadEntityAttribute.Cad340, CadParameterType.MustHave, "AcDbIBLBackground")]
	public string FilePath
	{
		get
		{
			return filePath;
		}
		set
		{
			filePath = value;
		}
	}
	/// <summary>
	/// Any visitor that is not a CadObjectVisitor2 causes an InvalidCastException.
	/// </summary>
	internal override void Accept(ICadEntityVisitor visitor)
	{
		((CadObjectVisitor2)visitor).VisitCadAcDbMaterialRecord(this);
	}
}
