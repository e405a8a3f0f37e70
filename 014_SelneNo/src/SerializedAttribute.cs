/*
 * Attribute for a property, field or parameter, allowed once per target, that carries
 * serialization settings. Its enum, bool and int settings sit in nullable fields so other code can
 * tell whether a setting was given. The matching properties return the type's default when a field
 * is null. The type, name, argument and parameter members are plain stored values with no checks.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
[ByteValue(2)]
[DataTag(0)]
internal sealed class SerializedAttribute : Attribute
{
	#region Private Fields

	/// <summary>
	/// Each of these stays null until its property is assigned. Read the field, not the property,
	/// to tell an unset value from an explicit default.
	/// </summary>
	internal InclusionMode? AlignmentField;

	internal TypeNameMode? PlacementField;

	internal ResampleMode? LevelField;

	internal ReferenceMode? ModeField;

	internal CompressionMode5? DirectionField;

	internal bool? IsNullableField;

	internal int? OrderField;

	internal MemberKind? KindField;

	internal bool? IsRequiredField;

	internal ResampleMode? ScopeField;

	internal CompressionMode5? VisibilityField;

	private Type targetType;

	[DataTag(new byte[] { 2, 1 })]
	private object[] arguments;

	private Type returnType;

	[DataTag(new byte[] { 2, 1 })]
	private object[] parameters;

	private string name;

	#endregion

	#region Public Constructors

	public SerializedAttribute()
	{
	}

	/// <summary>
	/// Same as the parameterless form but with Name assigned; the other settings stay unset.
	/// </summary>
	public SerializedAttribute(string name)
	{
		this.Name = name;
	}

	#endregion

	#region Public Properties

	public Type TargetType
	{
		get => this.targetType;

		set
		{
			this.targetType = value;
		}
	}

	[DataTag(new byte[] { 2, 1 })]
	public object[] Arguments2
	{
		[return: DataTag(new byte[] { 2, 1 })]
		get => this.arguments;

		[param: DataTag(new byte[] { 2, 1 })]
		set
		{
			this.arguments = value;
		}
	}

	public Type ReturnType2
	{
		get => this.returnType;

		set
		{
			this.returnType = value;
		}
	}

	[DataTag(new byte[] { 2, 1 })]
	public object[] Parameters2
	{
		[return: DataTag(new byte[] { 2, 1 })]
		get => this.parameters;

		[param: DataTag(new byte[] { 2, 1 })]
		set
		{
			this.parameters = value;
		}
	}

	public InclusionMode Alignment
	{
		// Example: with nothing assigned, Alignment returns default(InclusionMode) and
		// AlignmentField is null. Assigning that same default returns the same value but leaves
		// AlignmentField non-null.
		get { return this.AlignmentField ?? default(InclusionMode); }
		set { this.AlignmentField = value; }
	}

	public TypeNameMode Placement
	{
		get { return this.PlacementField ?? default(TypeNameMode); }
		set { this.PlacementField = value; }
	}

	public ResampleMode Level
	{
		get { return this.LevelField ?? default(ResampleMode); }
		set { this.LevelField = value; }
	}

	public ReferenceMode Mode
	{
		get { return this.ModeField ?? default(ReferenceMode); }
		set { this.ModeField = value; }
	}

	public CompressionMode5 Direction
	{
		get { return this.DirectionField ?? default(CompressionMode5); }
		set { this.DirectionField = value; }
	}

	public bool IsNullable
	{
		get { return this.IsNullableField ?? default(bool); }
		set { this.IsNullableField = value; }
	}

	public int Order
	{
		// Order reads 0 both when unset and when set to 0; only OrderField differs.
		get { return this.OrderField ?? default(int); }
		set { this.OrderField = value; }
	}

	public MemberKind Kind
	{
		get { return this.KindField ?? default(MemberKind); }
		set { this.KindField = value; }
	}

	public string Name
	{
		get => this.name;

		set
		{
			this.name = value;
		}
	}

	public ResampleMode Scope
	{
		get { return this.ScopeField ?? default(ResampleMode); }
		set { this.ScopeField = value; }
	}

	public CompressionMode5 Visibility
	{
		get { return this.VisibilityField ?? default(CompressionMode5); }
		set { this.VisibilityField = value; }
	}

	public bool IsRequired
	{
		get { return this.IsRequiredField ?? default(bool); }
		set { this.IsRequiredField = value; }
	}

	#endregion
}
