using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.Section;

/// <summary>
/// Emits proxy types whose properties are loaded on demand from a binary reader.
/// </summary>
internal static partial class PropertyProxyEmitter
{
	// methods
	/// <summary>
	/// Creates the proxy type for the specified type.
	/// </summary>
	/// <param name="type">The type.</param>
	/// <returns>The created proxy type.</returns>
	public static Type CreateProxyType(Type type)
	{
		AssemblyName assemblyName = new AssemblyName(ResourceStrings2.GetString(-923689399))
		{
			HashAlgorithm = System.Configuration.Assemblies.AssemblyHashAlgorithm.SHA1,
			Flags = AssemblyNameFlags.PublicKey
		};
		assemblyName.SetPublicKey(StrongNameKeys.GetPublicKey());
		assemblyName.SetPublicKeyToken(StrongNameKeys.GetPublicKeyToken());
		// Each call defines a new run-only dynamic assembly, so every proxy type gets its own
		// assembly and a repeated call for the same type yields a distinct type.
		TypeBuilder typeBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run).DefineDynamicModule(ResourceStrings2.GetString(-923689420)).DefineType(type.Name + ResourceStrings2.GetString(-923689455), TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit, type);
		typeBuilder.AddInterfaceImplementation(typeof(IElementCollection));
		Type type2 = typeof(Dictionary<string, DeferredObject>);
		FieldBuilder field = typeBuilder.DefineField(ResourceStrings2.GetString(-923688978), type2, FieldAttributes.Private | FieldAttributes.InitOnly);
		ILGenerator iLGenerator = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new Type[1] { typeof(BinaryReader) }).GetILGenerator();
		iLGenerator.Emit(OpCodes.Ldarg_0);
		// The proxy constructor first runs the base type's public parameterless constructor; if
		// the base type has none, GetConstructor returns null and emitting this call fails.
		iLGenerator.Emit(OpCodes.Call, type.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null));
		iLGenerator.Emit(OpCodes.Nop);
		iLGenerator.Emit(OpCodes.Nop);
		iLGenerator.Emit(OpCodes.Ldarg_0);
		// The dictionary is created before any entry is added, so each property gets one
		// DeferredObject that shares the constructor's BinaryReader.
		iLGenerator.Emit(OpCodes.Newobj, type2.GetConstructor(Type.EmptyTypes));
		iLGenerator.Emit(OpCodes.Stfld, field);
		Type type3 = typeof(DeferredObject);
		foreach (PropertyInfo propertyInfo in GetCandidateProperties(type))
		{
			if (!IsProxyableProperty(propertyInfo))
			{
				continue;
			}
			iLGenerator.Emit(OpCodes.Ldarg_0);
			iLGenerator.Emit(OpCodes.Ldfld, field);
			// The property name is the dictionary key; the getter and the three-argument method
			// look entries up by this same name, so both loops must apply the same filter.
			iLGenerator.Emit(OpCodes.Ldstr, propertyInfo.Name);
			iLGenerator.Emit(OpCodes.Ldarg_1);
			iLGenerator.Emit(OpCodes.Newobj, type3.GetConstructor(new Type[1] { typeof(BinaryReader) }));
			// Adding by name means a duplicate property name among the candidates would make this
			// call fail when the constructor runs.
			iLGenerator.Emit(OpCodes.Callvirt, type2.GetMethod(ResourceStrings2.GetString(-923334394), new Type[2] { typeof(string), type3 }));
			iLGenerator.Emit(OpCodes.Nop);
		}
		// The constructor body must end here, before the getters are emitted, because the second
		// loop uses a different IL generator for each method.
		iLGenerator.Emit(OpCodes.Ret);
		// This loop repeats the filter of the first one, so every getter finds a dictionary entry
		// created in the constructor.
		foreach (PropertyInfo propertyInfo2 in GetCandidateProperties(type))
		{
			if (!IsProxyableProperty(propertyInfo2))
			{
				continue;
			}
			PropertyBuilder propertyBuilder = typeBuilder.DefineProperty(propertyInfo2.Name, PropertyAttributes.None, propertyInfo2.PropertyType, null);
			MethodAttributes attributes = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.SpecialName;
			MethodBuilder methodBuilder = typeBuilder.DefineMethod(ResourceStrings2.GetString(-923688976) + propertyInfo2.Name, attributes, propertyInfo2.PropertyType, Type.EmptyTypes);
			ILGenerator iLGenerator2 = methodBuilder.GetILGenerator();
			iLGenerator2.Emit(OpCodes.Nop);
			iLGenerator2.Emit(OpCodes.Ldarg_0);
			iLGenerator2.Emit(OpCodes.Ldfld, field);
			iLGenerator2.Emit(OpCodes.Ldstr, propertyInfo2.Name);
			iLGenerator2.Emit(OpCodes.Callvirt, type2.GetMethod(ResourceStrings2.GetString(-923311106), new Type[1] { typeof(string) }));
			// The loaded value is cast to the property type, so a DeferredObject that yields
			// another type throws InvalidCastException when the property is read.
			iLGenerator2.Emit(OpCodes.Callvirt, type3.GetMethod(ResourceStrings2.GetString(-923333608), Type.EmptyTypes));
			iLGenerator2.Emit(OpCodes.Castclass, propertyInfo2.PropertyType);
			iLGenerator2.Emit(OpCodes.Ret);
			propertyBuilder.SetGetMethod(methodBuilder);
			// A setter is emitted only for writable base properties, and it always throws
			// NotSupportedException, so proxied values cannot be replaced through the property.
			if (propertyInfo2.CanWrite)
			{
				MethodBuilder methodBuilder2 = typeBuilder.DefineMethod(ResourceStrings2.GetString(-923689019) + propertyInfo2.Name, attributes, null, new Type[1] { propertyInfo2.PropertyType });
				ILGenerator iLGenerator3 = methodBuilder2.GetILGenerator();
				iLGenerator3.Emit(OpCodes.Nop);
				iLGenerator3.Emit(OpCodes.Newobj, typeof(NotSupportedException).GetConstructor(Type.EmptyTypes));
				iLGenerator3.Emit(OpCodes.Throw);
				propertyBuilder.SetSetMethod(methodBuilder2);
			}
		}
		// This method takes a property name, a long and a Type, and hands the long and the Type to
		// the deferred entry stored under that name.
		ILGenerator iLGenerator4 = typeBuilder.DefineMethod(ResourceStrings2.GetString(-923689014), MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, null, new Type[3]
		{
			typeof(string),
			typeof(long),
			typeof(Type)
		}).GetILGenerator();
		iLGenerator4.Emit(OpCodes.Nop);
		iLGenerator4.Emit(OpCodes.Ldarg_0);
		iLGenerator4.Emit(OpCodes.Ldfld, field);
		iLGenerator4.Emit(OpCodes.Ldarg_1);
		// The name is not checked, so an unknown name fails in the dictionary lookup.
		iLGenerator4.Emit(OpCodes.Callvirt, type2.GetMethod(ResourceStrings2.GetString(-923311106), new Type[1] { typeof(string) }));
		iLGenerator4.Emit(OpCodes.Ldarg_2);
		iLGenerator4.Emit(OpCodes.Ldarg_3);
		iLGenerator4.Emit(OpCodes.Callvirt, type3.GetMethod(ResourceStrings2.GetString(-923689045), new Type[2]
		{
			typeof(long),
			typeof(Type)
		}));
		iLGenerator4.Emit(OpCodes.Nop);
		iLGenerator4.Emit(OpCodes.Ret);
		return typeBuilder.CreateType();
	}
	/// <summary>
	/// Determines whether the specified property can be loaded through the proxy.
	/// </summary>
	/// <param name="propertyInfo">The property information.</param>
	/// <returns><c>true</c> if the specified property can be proxied; otherwise, <c>false</c>.</returns>
	public static bool IsProxyableProperty(PropertyInfo propertyInfo)
	{
		// A generic list property always qualifies; any other property must be writable, have a
		// virtual getter and a class type with a public parameterless constructor.
		if (IsSerializableProperty(propertyInfo)
			|| (propertyInfo.CanWrite
			&& propertyInfo.GetGetMethod().IsVirtual
			&& propertyInfo.PropertyType.IsClass
			&& propertyInfo.PropertyType.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[0], null) != null))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Determines whether the type of the specified property is a generic list.
	/// </summary>
	/// <param name="propertyInfo">The property info.</param>
	/// <returns><c>true</c> if the property type is a generic list; otherwise, <c>false</c>.</returns>
	public static bool IsSerializableProperty(PropertyInfo propertyInfo)
	{
		return TypedValueSerializer.IsGenericListType(propertyInfo.PropertyType);
	}

	// nested types
	[Serializable]
	private sealed class PropertyFilterCache
	{
		// fields
		public static readonly PropertyProxyEmitter.PropertyFilterCache Instance = new PropertyProxyEmitter.PropertyFilterCache();

		// fields, properties, indexers
		public static ValueConverter5<PropertyInfo, bool> PropertyCache;

		// methods
		internal bool IsReadable(PropertyInfo k)
		{
			return k.CanRead;
		}
	}
}
/// <summary>
/// Holds three buffers of short values.
/// </summary>
internal sealed class ShortBufferSet
{
	// fields, properties, indexers
	private short[] primaryBuffer;
	private short[] secondaryBuffer;
	private short[] tertiaryBuffer;

	// constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="ShortBufferSet"/> class.
	/// </summary>
	public ShortBufferSet()
	{
		SetPrimaryBuffer(new short[2]);
		SetSecondaryBuffer(new short[2]);
		SetTertiaryBuffer(new short[2]);
	}

	// methods
	/// <summary>
	/// Gets the primary buffer.
	/// </summary>
	public short[] GetPrimaryBuffer()
	{
		return primaryBuffer;
	}
	/// <summary>
	/// Sets the primary buffer.
	/// </summary>
	public void SetPrimaryBuffer(short[] value)
	{
		primaryBuffer = value;
	}
	/// <summary>
	/// Gets the secondary buffer.
	/// </summary>
	public short[] GetSecondaryBuffer()
	{
		return secondaryBuffer;
	}
	/// <summary>
	/// Sets the secondary buffer.
	/// </summary>
	public void SetSecondaryBuffer(short[] value)
	{
		secondaryBuffer = value;
	}
	/// <summary>
	/// Gets the tertiary buffer.
	/// </summary>
	public short[] GetTertiaryBuffer()
	{
		return tertiaryBuffer;
	}
	/// <summary>
	/// Sets the tertiary buffer.
	/// </summary>
	public void SetTertiaryBuffer(short[] value)
	{
		tertiaryBuffer = value;
	}
}
/// <summary>
/// Holds a reference to a format record.
/// </summary>
internal sealed class OwnerRefHolder : ArrayHolderBase
{
	// fields, properties, indexers
	private CadFormatRecord handle;

	// methods
	/// <summary>
	/// Gets the referenced record.
	/// </summary>
	public CadFormatRecord GetHandle()
	{
		return handle;
	}
	/// <summary>
	/// Sets the referenced record.
	/// </summary>
	public void SetHandle(CadFormatRecord value)
	{
		handle = value;
	}
}
/// <summary>
/// Holds a pair of counts together with stroke options.
/// </summary>
internal sealed class PairedIntHolder : BrushData
{
	// fields, properties, indexers
	private int firstCount;
	private int secondCount;
	private StrokeKind options;

	// methods
	/// <summary>
	/// Gets the first count.
	/// </summary>
	public int GetFirstCount()
	{
		return firstCount;
	}
	/// <summary>
	/// Sets the first count.
	/// </summary>
	public void SetFirstCount(int value)
	{
		firstCount = value;
	}
	/// <summary>
	/// Gets the second count.
	/// </summary>
	public int GetSecondCount()
	{
		return secondCount;
	}
	/// <summary>
	/// Sets the second count.
	/// </summary>
	public void SetSecondCount(int value)
	{
		secondCount = value;
	}
	/// <summary>
	/// Gets the options.
	/// </summary>
	public StrokeKind GetOptions()
	{
		return options;
	}
	/// <summary>
	/// Sets the options.
	/// </summary>
	public void SetOptions(StrokeKind value)
	{
		options = value;
	}
}
/// <summary>
/// Reads a graphics state record with its front and back layer blocks.
/// </summary>
internal sealed class CadEntityBinaryReader : RecordSerializer4
{
	// methods
	public override bool Read(ref ImageWrapper2 model, BinaryReader reader, DecoderTables3 container)
	{
		// The record start is taken as eight bytes before the current position, which is where the
		// caller has left the stream after the record header; both layer blocks are read relative
		// to this offset.
		long num = reader.BaseStream.Position - 8;
		GraphicsState obj2 = new GraphicsState(model);
		// Fields are read in the fixed order of the record layout, so reordering any read shifts
		// every later value.
		obj2.SetBounds(RectangleIO.ReadRect(reader));
		Point[] array = new Point[3];
		array[0] = ArrayIo2.ReadPoint(reader);
		array[1] = ArrayIo2.ReadPoint(reader);
		array[2] = ArrayIo2.ReadPoint(reader);
		obj2.SetPoints(array);
		obj2.SetColumnCount(reader.ReadInt32());
		obj2.SetRowCount(reader.ReadInt32());
		obj2.SetLeftMargin(reader.ReadInt32());
		obj2.SetTopMargin(reader.ReadInt32());
		obj2.SetBrush(ZgeIO.ReadZge(reader));
		obj2.SetLineWidth(ColorIo.ReadArgbColor(reader));
		obj2.SetPen((Brush2)reader.ReadInt32());
		// These four values describe the front layer block. They are kept in locals because they
		// are passed to BlockRecord2 instead of being stored on the state.
		int path = reader.ReadInt32();
		int handle = reader.ReadInt32();
		int oz = reader.ReadInt32();
		int position = reader.ReadInt32();
		obj2.SetCellSpacing(reader.ReadInt32());
		obj2.SetCellPadding(reader.ReadInt32());
		obj2.SetSecondPen((Brush2)reader.ReadInt32());
		// The same four values for the back layer block come after the second pen value.
		int num2 = reader.ReadInt32();
		int num3 = reader.ReadInt32();
		int num4 = reader.ReadInt32();
		int num5 = reader.ReadInt32();
		// The pen value read above is reused as the chunk flags of the front block, and the second
		// pen as those of the back block.
		BlockRecord2 obj3 = new BlockRecord2(num, obj2.GetCount(), path, handle, oz, position, (ChunkFlags)obj2.GetPen());
		// The front block must be read before the back block, because both reads continue from the
		// reader's current position.
		obj2.SetFrontLayer(obj3.ReadBlock(reader));
		BlockRecord2 obj4 = new BlockRecord2(num, obj2.GetCount(), num2, num3, num4, num5, (ChunkFlags)obj2.GetSecondPen());
		obj2.SetBackLayer(obj4.ReadBlock(reader));
		// The model is replaced only after both blocks are read; if a read throws, the caller's
		// reference is left unchanged.
		model = obj2;
		return true;
	}
}
/// <summary>
/// Writes the data of a section manager object.
/// </summary>
internal sealed class CadSectionManagerWriter : CadObjectWriter2
{
	// methods
	protected override string ObjectTypeName
	{
		get { return ResourceStrings2.GetString(-923316056); }
	}
	protected override void WriteSubclassData(CadBaseObject entity, CadFileWriter keysValue)
	{
		// Base data is written first so that the section manager fields follow the common object
		// data in the output.
		base.WriteSubclassData(entity, keysValue);
		CadSectionManager section = (CadSectionManager)entity;
		keysValue.WriteAttribute(CadEntityAttribute.Cad070, section.RequiresFullUpdateFlag);
		keysValue.WriteAttribute(CadEntityAttribute.Cad090, section.SectionsNumber);
		// One attribute is written for each soft pointer, in list order; an empty list writes
		// none.
		foreach (string softPointerId in section.SoftPointerIds)
		{
			keysValue.WriteAttribute(CadEntityAttribute.Cad330, softPointerId);
		}
	}
}
/// <summary>
/// Writes the data of a block base point parameter.
/// </summary>
internal sealed class CadBlockBasePointWriter : Block1PtEntityWriter
{
	// methods
	protected override void WriteSubclassData(CadBaseObject entity, CadFileWriter keysValue)
	{
		base.WriteSubclassData(entity, keysValue);
		CadBlockBasePointParameter value = (CadBlockBasePointParameter)entity;
		// The subclass marker is written before the extended data entries it introduces.
		keysValue.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313504));
		// Only the third extended data entry is written, so the container must hold at least three
		// entries or the indexer throws.
		foreach (CadCodeValue datum in value.XdataContainer.Xdatas[2].DataList)
		{
			keysValue.WriteCodeValue(datum);
		}
	}
}
