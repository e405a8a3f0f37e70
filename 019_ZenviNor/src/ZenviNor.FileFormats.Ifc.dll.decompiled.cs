using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class EntityWriter10
{
	private readonly ReflectionPropertyHelper propertyHelper = new ReflectionPropertyHelper();

	public EntityWriter10()
	{
	}

	/// <summary>
	/// Writes one entity from a pair whose key is its instance number and whose value is the
	/// entity: the number part goes first, then the type name and property list. Both parts go to
	/// the same writer, so the order of the two calls is the order in the output.
	/// </summary>
	internal void WriteEntity(KeyValuePair<int, IIfcEntity> last, string requestedSchema, StreamStringWriter stepWriter)
	{
		WriteInstanceNumber(last.Key, stepWriter);
		WriteEntityBody(last.Value, requestedSchema, stepWriter);
	}

	/// <summary>
	/// Writes a resource string, then the number as text, then Footer, then a second resource
	/// string and Footer again.
	/// </summary>
	private void WriteInstanceNumber(int instanceNumber, StreamStringWriter stepWriter)
	{
		stepWriter.WriteString(ResourceStrings2.GetString(-923331296));
		stepWriter.WriteString(instanceNumber.ToString());
		stepWriter.WriteString(TextConstants.Footer);
		stepWriter.WriteString(ResourceStrings2.GetString(-923302744));
		stepWriter.WriteString(TextConstants.Footer);
	}

	/// <summary>
	/// Writes the type name, then the Comment text, the property values, and PrefixedNewLine, which
	/// ends the entity's output.
	/// </summary>
	private void WriteEntityBody(IIfcEntity savedEntity, string requestedSchema, StreamStringWriter stepWriter)
	{
		WriteTypeName(savedEntity, requestedSchema, stepWriter);
		stepWriter.WriteString(TextConstants.Comment);
		// doNotIndirect is true so that the top-level entity is expanded into its properties. With
		// false, the IIfcEntity branch in WriteValue would write only a reference to the entity's
		// own label.
		WriteValue(savedEntity, requestedSchema, stepWriter, doNotIndirect: true);
		stepWriter.WriteString(TextConstants.PrefixedNewLine);
	}

	private void WriteTypeName(object savedEntity, string requestedSchema, StreamStringWriter stepWriter)
	{
		string value = ReflectionPropertyHelper.GetTypeNameWithoutSuffix(savedEntity, requestedSchema, true);
		stepWriter.WriteString(value);
	}

	/// <summary>
	/// Picks a format by runtime type, and the order of the checks matters. For example, an
	/// IIfcEntity that also implements IIfcSelect is written as a plain label reference whenever
	/// doNotIndirect is false. Strings reach here already quoted by WriteProperties, so they are
	/// written unchanged.
	/// </summary>
	private void WriteValue(object savedEntity, string requestedSchema, StreamStringWriter stepWriter, bool doNotIndirect)
	{
		if (savedEntity is string || savedEntity is int || savedEntity is long)
		{
			stepWriter.WriteString(savedEntity.ToString());
			return;
		}
		// A bool is written as the first letter of "True" or "False", so "T" or "F", with Trailer
		// on each side.
		if (savedEntity is bool)
		{
			stepWriter.WriteString(TextConstants.Trailer);
			stepWriter.WriteString(savedEntity.ToString().Substring(0, 1));
			stepWriter.WriteString(TextConstants.Trailer);
			return;
		}
		// The value is formatted with a resource format string in the invariant culture, so the
		// decimal separator does not depend on the machine. A whole number such as 3.0 gets
		// Trailer after it, since 3.0 % 1.0 is 0; 2.5 does not. NaN and infinities never get it,
		// because % gives NaN for them.
		if (savedEntity is double)
		{
			double num = (double)savedEntity;
			stepWriter.WriteString(num.ToString(ResourceStrings2.GetString(-923316585), CultureInfo.InvariantCulture));
			if ((double)savedEntity % 1.0 == 0.0)
			{
				stepWriter.WriteString(TextConstants.Trailer);
			}
			return;
		}
		// This test is safe to place after the type checks above, because every "is" test is false
		// for null.
		if (savedEntity == null)
		{
			stepWriter.WriteString(TextConstants.NullValue);
			return;
		}
		// Entities nested inside another value are written as a resource string followed by their
		// EntityLabel, not expanded.
		if (savedEntity is IIfcEntity && !doNotIndirect)
		{
			stepWriter.WriteString(ResourceStrings2.GetString(-923331296) + ((IIfcEntity)savedEntity).EntityLabel.ToString());
			return;
		}
		// A select that wraps an entity becomes a label reference. Any other wrapped value is
		// written inline as its type name, then its properties between Comment and Prefix.
		if (savedEntity is IIfcSelect)
		{
			object value2 = ((IIfcSelect)savedEntity).Value;
			if (value2 is IIfcEntity)
			{
				stepWriter.WriteString(ResourceStrings2.GetString(-923331296) + ((IIfcEntity)value2).EntityLabel.ToString());
				return;
			}
			WriteTypeName(value2, requestedSchema, stepWriter);
			stepWriter.WriteString(TextConstants.Comment);
			WriteProperties(value2, requestedSchema, stepWriter);
			stepWriter.WriteString(TextConstants.Prefix);
		}
		else
		{
			// A bare IIfcType is written as its property values only, with no type name and no
			// delimiters. WriteProperties includes all of its writable properties, not only the
			// marked ones.
			if (savedEntity is IIfcType)
			{
				WriteProperties(savedEntity, requestedSchema, stepWriter);
				return;
			}
			// Writes the items between Comment and Prefix, with Marker as the separator, and no
			// separator before the first item. Each item is written with doNotIndirect false, so
			// nested entities become references. An empty collection gives only Comment followed
			// by Prefix.
			if (savedEntity is IfcCollection)
			{
				stepWriter.WriteString(TextConstants.Comment);
				object obj = null;
				foreach (object item in (IEnumerable)savedEntity)
				{
					if (obj != null)
					{
						stepWriter.WriteString(TextConstants.Marker);
					}
					obj = item;
					WriteValue(item, requestedSchema, stepWriter, doNotIndirect: false);
				}
				stepWriter.WriteString(TextConstants.Prefix);
				return;
			}
			// The enum's name is written between Trailer texts. The method then continues into
			// WriteProperties for the enum as well, because no return follows.
			if (savedEntity is Enum)
			{
				stepWriter.WriteString(TextConstants.Trailer + ((Enum)savedEntity)?.ToString() + TextConstants.Trailer);
			}
			WriteProperties(savedEntity, requestedSchema, stepWriter);
		}
	}

	/// <summary>
	/// Walks the properties in the order GetWritableProperties returns them. Only properties marked
	/// with EntityAttributeAttribute are written, unless the object is an IIfcType, in which case
	/// every writable property is written.
	/// </summary>
	private void WriteProperties(object savedEntity, string requestedSchema, StreamStringWriter stepWriter)
	{
		PropertyInfo[] array = propertyHelper.GetWritableProperties(savedEntity.GetType());
		bool wroteAny = false;
		foreach (PropertyInfo propertyInfo in array)
		{
			if (Attribute.IsDefined(propertyInfo, typeof(EntityAttributeAttribute)) || savedEntity is IIfcType)
			{
				object savedEntity2 = propertyInfo.GetValue(savedEntity);
				// A non-null string is wrapped in a resource delimiter, and every delimiter inside
				// the text is first replaced by another resource string. A null string stays null,
				// so WriteValue writes NullValue for it.
				if (propertyInfo.PropertyType == typeof(string) && savedEntity2 != null)
				{
					savedEntity2 = ResourceStrings2.GetString(-923333390) + savedEntity2.ToString().Replace(ResourceStrings2.GetString(-923333390), ResourceStrings2.GetString(-923276941)) + ResourceStrings2.GetString(-923333390);
				}
				// The separator goes before every written value except the first, so no separator
				// follows the final written value.
				if (wroteAny)
				{
					stepWriter.WriteString(TextConstants.Marker + TextConstants.Footer);
				}
				wroteAny = true;
				// doNotIndirect is false here, so an entity stored in a property is written as a
				// label reference instead of being expanded again.
				WriteValue(savedEntity2, requestedSchema, stepWriter, doNotIndirect: false);
			}
		}
	}
}
internal sealed class StructuralSurfaceMemberFactory : IEntityProvider2
{
	/// <summary>
	/// Returns a new, empty instance on every call, so callers never share an object.
	/// </summary>
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralSurfaceMember4X3();
	}
}
internal sealed class TimeTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcTime4X3();
	}
}
internal sealed class InterceptorFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcInterceptor4X3();
	}
}
internal static class Vector3Converter
{
	/// <summary>
	/// The position is built from the target values, and the direction from the source values.
	/// </summary>
	public static Vector34 FromPosition(IIfcLinkedEntity entity)
	{
		return ToVector(entity.GetTargetValues());
	}

	public static Vector34 FromDirection(IIfcLinkedEntity entity)
	{
		return ToVector(entity.GetSourceValues());
	}

	/// <summary>
	/// Returns null when no list is present. Otherwise only the first three values are used, as X,
	/// Y and Z, and any values after them are ignored.
	/// </summary>
	private static Vector34 ToVector(IIfcDoubleList values)
	{
		if (values == null)
		{
			return null;
		}
		IfcCollection<double> obj = values.GetValues();
		return new Vector34(obj[0], obj[1], obj[2]);
	}
}
internal sealed class SelectResolver : IEntityConverter2
{
	/// <summary>
	/// source is cast to IIfcSelectSource, so any other type throws InvalidCastException. Only
	/// selections whose value is an ICurve contribute. Each curve is resolved through the registry
	/// singleton, and its primary items are appended in selection order. With no curves, the result
	/// is an empty ItemCollections.
	/// </summary>
	public ItemCollections Convert(IIfcCollectionOwner source)
	{
		IIfcSelectSource ifcCurveBoundedSurface = (IIfcSelectSource)source;
		List<IRelatedItems> edgeSequences = new List<IRelatedItems>();
		foreach (IIfcSelect item in ifcCurveBoundedSurface.GetSelections())
		{
			if (item.Value is ICurve curve)
			{
				edgeSequences.AddRange((IEnumerable<IRelatedItems>)TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)curve).GetPrimaryItems());
			}
		}
		return new ItemCollections(edgeSequences);
	}
}
internal sealed class LuminousFluxMeasureTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLuminousFluxMeasure2X3();
	}
}
internal sealed class SweptAreaSolidFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSurfaceCurveSweptAreaSolid2X3();
	}
}
internal sealed class BuildingFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcBuilding2X3();
	}
}
internal sealed class SymbolStyleFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSymbolStyle2X3();
	}
}
internal struct VertexColorTexture2 : IVertexBuffer, IEquatable<VertexColorTexture2>
{
	[ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("COLOR_0", ZenviNor.FileFormats.GLB.EncodingType.UNSIGNED_BYTE, true)]
	public Vector4 color0;

	[ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("TEXCOORD_0")]
	public Vector2 texCoord0;

	[ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("TEXCOORD_1")]
	public Vector2 texCoord1;

	/// <summary>
	/// GetVertexCount reports one Vector4 set, the color. GetStride reports two Vector2 sets, the
	/// texture coordinates. The copying constructor reads these counts from its source.
	/// </summary>
	public int GetVertexCount()
	{
		return 1;
	}

	public int GetStride()
	{
		return 2;
	}

	public VertexColorTexture2(Vector4 color0, Vector2 uv0, Vector2 uv1)
	{
		this.color0 = color0;
		texCoord0 = uv0;
		texCoord1 = uv1;
	}

	/// <summary>
	/// Copies only the sets the source reports. A missing color becomes Vector4.One, and missing
	/// coordinates become Vector2.Zero. For example, a source with a stride of 1 gives texCoord0
	/// from the source and a zero texCoord1.
	/// </summary>
	public VertexColorTexture2(IVertexBuffer that)
	{
		ArgumentGuard.NotNull(that, ResourceStrings2.GetString(-923359733));
		color0 = ((that.GetVertexCount() > 0) ? that.GetVector4(0) : Vector4.One);
		texCoord0 = ((that.GetStride() > 0) ? that.GetVector2(0) : Vector2.Zero);
		texCoord1 = ((that.GetStride() > 1) ? that.GetVector2(1) : Vector2.Zero);
	}

	private string GetDebuggerDisplay()
	{
		return VertexFormatter.Format(this);
	}

	public static implicit operator VertexColorTexture2(ZenviNor.FileFormats.GLB.VertexColorTexture2Tuple constructorTuople)
	{
		return new VertexColorTexture2(constructorTuople.Color0, constructorTuople.TexCoord0, constructorTuople.TexCoord1);
	}

	/// <summary>
	/// XOR of the three component hashes. Vertices that are equal under AreEqual therefore always
	/// hash the same.
	/// </summary>
	public override int GetHashCode()
	{
		return color0.GetHashCode() ^ texCoord0.GetHashCode() ^ texCoord1.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		if (obj is VertexColorTexture2)
		{
			VertexColorTexture2 obj2 = (VertexColorTexture2)obj;
			return AreEqual(in this, in obj2);
		}
		return false;
	}

	public bool Equals(VertexColorTexture2 other)
	{
		return AreEqual(in this, in other);
	}

	public static bool operator ==(in VertexColorTexture2 A, in VertexColorTexture2 B)
	{
		return AreEqual(in A, in B);
	}

	public static bool operator !=(in VertexColorTexture2 A, in VertexColorTexture2 B)
	{
		return !AreEqual(in A, in B);
	}

	/// <summary>
	/// Exact component-wise comparison with no tolerance, so vertices that differ only by rounding
	/// are unequal.
	/// </summary>
	public static bool AreEqual(in VertexColorTexture2 first, in VertexColorTexture2 second)
	{
		if (first.color0 == second.color0 && first.texCoord0 == second.texCoord0)
		{
			return first.texCoord1 == second.texCoord1;
		}
		return false;
	}

	/// <summary>
	/// other is unboxed to this struct type, which throws InvalidCastException for any other vertex
	/// type. The result is built from other first and this second.
	/// </summary>
	public VertexDelta Copy(IVertexBuffer other)
	{
		VertexColorTexture2 vertex = (VertexColorTexture2)other;
		return new VertexDelta(in vertex, in this);
	}

	/// <summary>
	/// Adds each part of the delta in place. Append uses this method.
	/// </summary>
	public void AddDelta(in VertexDelta delta)
	{
		color0 += delta.Color0;
		texCoord0 += delta.TexCoord0;
		texCoord1 += delta.TexCoord1;
	}

	/// <summary>
	/// Only index 0 is stored, and any other index is ignored without error. GetVector4, by
	/// contrast, throws for such an index.
	/// </summary>
	void IVertexBuffer.SetVector4(int setIndex, Vector4 value)
	{
		if (setIndex == 0)
		{
			color0 = value;
		}
	}

	/// <summary>
	/// Index 0 sets texCoord0 and index 1 sets texCoord1. Any other index changes nothing.
	/// </summary>
	void IVertexBuffer.SetVector2(int setIndex, Vector2 value)
	{
		if (setIndex == 0)
		{
			texCoord0 = value;
		}
		if (setIndex == 1)
		{
			texCoord1 = value;
		}
	}

	public Vector4 GetVector4(int setIndex)
	{
		if (setIndex != 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349121));
		}
		return color0;
	}

	public Vector2 GetVector2(int setIndex)
	{
		if (setIndex == 0)
		{
			return texCoord0;
		}
		if (setIndex == 1)
		{
			return texCoord1;
		}
		throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349180));
	}

	void IVertexBuffer.Append(in VertexDelta delta)
	{
		AddDelta(in delta);
	}
}
internal sealed class MeshData : ArrayHolderBase
{
	private MeshSource source;

	private int[] indices;

	public MeshSource GetSource()
	{
		return source;
	}

	public void SetSource(MeshSource value)
	{
		source = value;
	}

	/// <summary>
	/// Returns a fresh copy, so changes made by the caller never reach the stored indices. A null
	/// array stays null.
	/// </summary>
	public int[] CopyIndices()
	{
		if (indices == null)
		{
			return null;
		}
		int[] array = new int[indices.Length];
		Array.Copy(indices, array, indices.Length);
		return array;
	}

	/// <summary>
	/// Stores the given array itself without copying it, so later changes to that array by the
	/// caller are visible through CopyIndices.
	/// </summary>
	public void SetIndices(int[] value)
	{
		indices = value;
	}
}
internal sealed class ProviderHolder2 : NamedEntityBase
{
	private static ValueFormatter CreateTypeLabel()
	{
		return new TypeLabel<ProviderHolder2>();
	}
}
[StringValue]
internal sealed class TintedStyle : ChangeNotifier4, IStrokeColored, IDataProvider2
{
	private ZenviNor.Color color;

	private PsdResourceBlock resourceBlock;

	/// <summary>
	/// Holds one color with change notification, read from and written to the child blocks of a
	/// resource block.
	/// </summary>
	public ZenviNor.Color GetColor()
	{
		return color;
	}

	/// <summary>
	/// Raises the change event only when the value actually changes. Setting the same color again
	/// is silent.
	/// </summary>
	public void SetColor(ZenviNor.Color value)
	{
		if (color != value)
		{
			color = value;
			RaiseChanged();
		}
	}

	/// <summary>
	/// Always reports Color, whatever the current color is.
	/// </summary>
	public override PaintType GetSource()
	{
		return PaintType.Color;
	}

	internal void ApplyTintToComponents()
	{
		// Attach must run first, because resourceBlock is null until it does. Each matching child
		// block holds three ScaleRecords in R, G, B order, or a single gray one.
		foreach (ContainerSegment item in resourceBlock.GetChildren())
		{
			if (item.GetHeader().GetKey() == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock obj = (PsdResourceBlock)item;
				PsdDescriptorMapper.WriteColorBlock(obj, GetColor());
			}
		}
	}

	/// <summary>
	/// Stores the node as the working block, which it must be, or the cast throws. The color is
	/// then read from each child whose key matches a resource string. If several children match,
	/// the last one read wins. A node with no match leaves the previous color in place.
	/// </summary>
	internal void Attach(ContainerSegment colorStyleNode)
	{
		resourceBlock = (PsdResourceBlock)colorStyleNode;
		foreach (ContainerSegment item in resourceBlock.GetChildren())
		{
			if (item.GetHeader().GetKey() == ResourceStrings2.GetString(-923671110))
			{
				PsdResourceBlock obj = (PsdResourceBlock)item;
				color = PsdDescriptorMapper.ReadColorDescriptor(obj);
			}
		}
	}
}
/// <summary>
/// Holds viewport and drawing state in plain fields. Every setter stores its value as given, with
/// no checks and no change notification.
/// </summary>
internal sealed class ViewportState3 : GraphicsStateBase
{
	private ZenviNor.Rectangle bounds;

	private int level1;

	private int level2;

	private int level3;

	private int level4;

	private ColorIndex provider;

	private int level5;

	private int level6;

	private AffineMatrix7 handler;

	private int level7;

	private Brush2 scope;

	private StreamBundle route;

	public ZenviNor.Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(ZenviNor.Rectangle value)
	{
		bounds = value;
	}

	public int GetLevel1()
	{
		return level1;
	}

	public void SetLevel1(int value)
	{
		level1 = value;
	}

	public int GetLevel2()
	{
		return level2;
	}

	public void SetLevel2(int value)
	{
		level2 = value;
	}

	public int GetLevel3()
	{
		return level3;
	}

	public void SetLevel3(int value)
	{
		level3 = value;
	}

	public int GetLevel4()
	{
		return level4;
	}

	public void SetLevel4(int value)
	{
		level4 = value;
	}

	public ColorIndex GetProvider()
	{
		return provider;
	}

	public void SetProvider(ColorIndex value)
	{
		provider = value;
	}

	public int GetLevel5()
	{
		return level5;
	}

	public void SetLevel5(int value)
	{
		level5 = value;
	}

	public int GetLevel6()
	{
		return level6;
	}

	public void SetLevel6(int value)
	{
		level6 = value;
	}

	public AffineMatrix7 GetHandler()
	{
		return handler;
	}

	public void SetHandler(AffineMatrix7 value)
	{
		handler = value;
	}

	public int GetLevel7()
	{
		return level7;
	}

	public void SetLevel7(int value)
	{
		level7 = value;
	}

	public Brush2 GetScope()
	{
		return scope;
	}

	public void SetScope(Brush2 value)
	{
		scope = value;
	}

	public StreamBundle GetRoute()
	{
		return route;
	}

	public void SetRoute(StreamBundle value)
	{
		route = value;
	}
}
internal sealed class AssignmentVisitor : ProcessorBase2
{
	/// <summary>
	/// Accepts only an ItemCountProxy and throws ArgumentException naming both types for anything
	/// else. The proxy's item count is copied into the options of the brush returned by the state.
	/// </summary>
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		ItemCountProxy proxy = element as ItemCountProxy;
		if (proxy == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
		state.GetBrush().GetOptions().SetCount(proxy.GetItemCount());
	}
}
