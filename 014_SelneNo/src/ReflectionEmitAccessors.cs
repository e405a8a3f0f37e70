/*
 * Builds delegates that call constructors and methods, read and write fields and properties, and
 * create instances, by emitting IL into DynamicMethods instead of going through reflection on each
 * use. Each public Create method makes a DynamicMethod through CreateDynamicMethod and passes its
 * ILGenerator to one Emit routine that writes the whole body. It then binds the result to the
 * matching delegate type. Values cross the delegate boundary as object, so the Emit routines unbox
 * or cast incoming values and box or cast results through IlEmitHelpers. The static constructor
 * builds one shared instance, which GetInstance hands out.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;

internal sealed class ReflectionEmitAccessors : MemberAccessorFactory2
{
	/// <summary>
	/// Built once by the static constructor; GetInstance returns this same object on every call.
	/// </summary>
	private static readonly ReflectionEmitAccessors instance;

	public ReflectionEmitAccessors()
	{
	}

	static ReflectionEmitAccessors()
	{
		instance = new ReflectionEmitAccessors();
	}

	internal static ReflectionEmitAccessors GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// skipVisibility is true, so the emitted body can reach non-public members of the owner. An
	/// interface cannot own a DynamicMethod, so for interfaces the method is attached to the
	/// interface's module instead.
	/// </summary>
	private static DynamicMethod CreateDynamicMethod(string name, Type returnType, Type[] parameterTypes, Type owner)
	{
		if (ReflectionHelpers2.IsInterfaceType(owner))
		{
			return new DynamicMethod(name, returnType, parameterTypes, owner.Module, true);
		}
		return new DynamicMethod(name, returnType, parameterTypes, owner, true);
	}

	/// <summary>
	/// The delegate takes only the argument array, so EmitMethodInvoke reads arguments from
	/// parameter index 0. For a constructor the body ends with newobj and returns the new instance
	/// as object.
	/// </summary>
	public override CompiledDelegate<object> CreateConstructorInvoker(MethodBase method)
	{
		DynamicMethod dynamicMethod = CreateDynamicMethod(method.ToString(), typeof(object), new Type[] { typeof(object[]) }, method.DeclaringType);
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitMethodInvoke(method, generator, 0);
		return (CompiledDelegate<object>)dynamicMethod.CreateDelegate(typeof(CompiledDelegate<object>));
	}

	/// <summary>
	/// The delegate's argument 0 is the target and argument 1 the argument array, hence argsIndex
	/// 1. For static methods the emitted body never loads argument 0.
	/// </summary>
	public override ParamsFunc<T, object> CreateMethodInvoker<T>(MethodBase method)
	{
		DynamicMethod dynamicMethod = CreateDynamicMethod(method.ToString(), typeof(object), new Type[] { typeof(object), typeof(object[]) }, method.DeclaringType);
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitMethodInvoke(method, generator, 1);
		return (ParamsFunc<T, object>)dynamicMethod.CreateDelegate(typeof(ParamsFunc<T, object>));
	}

	/// <summary>
	/// Writes the full invoker body in this order: check the array length, push the target for
	/// instance methods, convert and push each element in parameter order, call, and return the
	/// result as object. Example: for instance void M(int a, ref string b) and a 2-element array,
	/// it pushes the cast target, then the converted a, then the address of a string local filled
	/// from args[1]. It calls M and returns null.
	/// </summary>
	private void EmitMethodInvoke(MethodBase method, ILGenerator generator, int argsIndex)
	{
		ParameterInfo[] parameters = method.GetParameters();
		// Checks the arity before any element is read. If args.Length differs from the parameter
		// count, a new TargetParameterCountException is thrown rather than failing later while
		// loading elements.
		Label argumentCountOk = generator.DefineLabel();
		generator.Emit(OpCodes.Ldarg, argsIndex);
		generator.Emit(OpCodes.Ldlen);
		generator.Emit(OpCodes.Ldc_I4, parameters.Length);
		generator.Emit(OpCodes.Beq, argumentCountOk);
		generator.Emit(OpCodes.Newobj, typeof(TargetParameterCountException).GetConstructor(TypeHelper.EmptyTypes));
		generator.Emit(OpCodes.Throw);
		generator.MarkLabel(argumentCountOk);
		// The target goes on the stack before any argument to match the call order of this, then
		// parameters. Constructors push none because newobj creates the instance.
		if (!method.IsConstructor && !method.IsStatic)
		{
			IlEmitHelpers.EmitCastArgumentToType(generator, method.DeclaringType);
		}
		// Scratch locals reused by every parameter: one holds the IConvertible view of an element,
		// the other the raw element, so the value-type path reads the array only once.
		LocalBuilder convertibleLocal = generator.DeclareLocal(typeof(IConvertible));
		LocalBuilder argumentLocal = generator.DeclareLocal(typeof(object));
		// Short-form opcodes take a one-byte local index. One extra local can be declared per
		// parameter, so the long forms are used once the parameter count reaches 256.
		OpCode loadAddressOpCode = parameters.Length < 256 ? OpCodes.Ldloca_S : OpCodes.Ldloca;
		OpCode loadLocalOpCode = parameters.Length < 256 ? OpCodes.Ldloc_S : OpCodes.Ldloc;
		for (int i = 0; i < parameters.Length; i++)
		{
			ParameterInfo parameter = parameters[i];
			Type parameterType = parameter.ParameterType;
			// By-ref parameters receive the address of a fresh local of the element type. Out
			// parameters skip reading the array, while ref parameters copy the element into that
			// local first.
			if (parameterType.IsByRef)
			{
				parameterType = parameterType.GetElementType();
				LocalBuilder byRefLocal = generator.DeclareLocal(parameterType);
				if (!parameter.IsOut)
				{
					IlEmitHelpers.EmitLoadArrayElement(generator, argsIndex, i);
					// A null element cannot be unboxed to a value type. So null leaves the local
					// as default via initobj; otherwise the element is loaded again, unboxed and
					// stored. The brtrue consumes the element loaded just above.
					if (ReflectionHelpers2.IsStructType(parameterType))
					{
						Label notNull = generator.DefineLabel();
						Label end = generator.DefineLabel();
						generator.Emit(OpCodes.Brtrue_S, notNull);
						generator.Emit(loadAddressOpCode, byRefLocal);
						generator.Emit(OpCodes.Initobj, parameterType);
						generator.Emit(OpCodes.Br_S, end);
						generator.MarkLabel(notNull);
						IlEmitHelpers.EmitLoadArrayElement(generator, argsIndex, i);
						IlEmitHelpers.EmitUnboxOrCast(generator, parameterType);
						generator.Emit(OpCodes.Stloc_S, byRefLocal);
						generator.MarkLabel(end);
					}
					else
					{
						// Reference types: the element, null or not, is cast and stored directly.
						IlEmitHelpers.EmitUnboxOrCast(generator, parameterType);
						generator.Emit(OpCodes.Stloc_S, byRefLocal);
					}
				}
				// The parameter gets the local's address, not its value.
				generator.Emit(loadAddressOpCode, byRefLocal);
			}
			else if (ReflectionHelpers2.IsStructType(parameterType))
			{
				// By-value struct: the element is kept in argumentLocal. A null element becomes
				// default from a freshly declared local, so null for an int parameter passes 0.
				IlEmitHelpers.EmitLoadArrayElement(generator, argsIndex, i);
				generator.Emit(OpCodes.Stloc_S, argumentLocal);
				Label notNull = generator.DefineLabel();
				Label done = generator.DefineLabel();
				generator.Emit(OpCodes.Ldloc_S, argumentLocal);
				generator.Emit(OpCodes.Brtrue_S, notNull);
				LocalBuilder defaultLocal = generator.DeclareLocal(parameterType);
				generator.Emit(loadAddressOpCode, defaultLocal);
				generator.Emit(OpCodes.Initobj, parameterType);
				generator.Emit(loadLocalOpCode, defaultLocal);
				generator.Emit(OpCodes.Br_S, done);
				generator.MarkLabel(notNull);
				// A primitive parameter may receive another primitive, such as a boxed long for an
				// int. The IConvertible method looked up here has a fixed name prefix plus the
				// primitive's type name and takes one IFormatProvider. If no such method exists,
				// only the plain unbox below is emitted.
				if (ReflectionHelpers2.IsPrimitiveType(parameterType))
				{
					MethodInfo convertMethod = typeof(IConvertible).GetMethod(string.Concat(StringTable.GetString(1523573273), parameterType.Name), new Type[] { typeof(IFormatProvider) });
					if (convertMethod != null)
					{
						// An element already of the exact parameter type skips conversion, and so
						// does one that is not IConvertible. Otherwise the conversion method runs
						// with a null provider, and its result jumps straight to done, past the
						// unbox below.
						Label skipConvert = generator.DefineLabel();
						generator.Emit(OpCodes.Ldloc_S, argumentLocal);
						generator.Emit(OpCodes.Isinst, parameterType);
						generator.Emit(OpCodes.Brtrue_S, skipConvert);
						generator.Emit(OpCodes.Ldloc_S, argumentLocal);
						generator.Emit(OpCodes.Isinst, typeof(IConvertible));
						generator.Emit(OpCodes.Stloc_S, convertibleLocal);
						generator.Emit(OpCodes.Ldloc_S, convertibleLocal);
						generator.Emit(OpCodes.Brfalse_S, skipConvert);
						generator.Emit(OpCodes.Ldloc_S, convertibleLocal);
						generator.Emit(OpCodes.Ldnull);
						generator.Emit(OpCodes.Callvirt, convertMethod);
						generator.Emit(OpCodes.Br_S, done);
						generator.MarkLabel(skipConvert);
					}
				}
				// Reached for non-null elements that need no conversion; the unbox or cast result
				// is the argument left on the stack at done.
				generator.Emit(OpCodes.Ldloc_S, argumentLocal);
				IlEmitHelpers.EmitUnboxOrCast(generator, parameterType);
				generator.MarkLabel(done);
			}
			else
			{
				IlEmitHelpers.EmitLoadArrayElement(generator, argsIndex, i);
				IlEmitHelpers.EmitUnboxOrCast(generator, parameterType);
			}
		}
		// Constructors go through newobj so a new instance is created; methods go through the
		// helper's call emission.
		if (method.IsConstructor)
		{
			generator.Emit(OpCodes.Newobj, (ConstructorInfo)method);
		}
		else
		{
			IlEmitHelpers.EmitMethodCall(generator, (MethodInfo)method);
		}
		// A constructor's result is the new instance of its declaring type. Void methods return
		// null, so every invoker yields an object.
		Type returnType = method.IsConstructor ? method.DeclaringType : ((MethodInfo)method).ReturnType;
		if (returnType != typeof(void))
		{
			IlEmitHelpers.EmitBoxOrCast(generator, returnType);
		}
		else
		{
			generator.Emit(OpCodes.Ldnull);
		}
		IlEmitHelpers.EmitReturn(generator);
	}

	/// <summary>
	/// Builds a parameterless factory returning T. InitLocals is set because the struct path
	/// returns an untouched local, which must read as zero to equal the default value.
	/// </summary>
	public override IFactory<T> CreateCollectionFactory<T>(Type type)
	{
		DynamicMethod dynamicMethod = CreateDynamicMethod(string.Concat(StringTable.GetString(1523573248), type.FullName), typeof(T), TypeHelper.EmptyTypes, type);
		dynamicMethod.InitLocals = true;
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitCreateInstance(type, generator, typeof(T));
		return (IFactory<T>)dynamicMethod.CreateDelegate(typeof(IFactory<T>));
	}

	/// <summary>
	/// Value types need no constructor: local 0 is loaded as the zero value and boxed when T is a
	/// different type, such as object. Reference types need a parameterless instance constructor of
	/// any visibility. Without one, an ArgumentException is thrown while the factory is built, not
	/// when it is called.
	/// </summary>
	private void EmitCreateInstance(Type type, ILGenerator generator, Type returnType)
	{
		if (ReflectionHelpers2.IsStructType(type))
		{
			generator.DeclareLocal(type);
			generator.Emit(OpCodes.Ldloc_0);
			if (type != returnType)
			{
				generator.Emit(OpCodes.Box, type);
			}
		}
		else
		{
			ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, TypeHelper.EmptyTypes, null);
			if (constructor == null)
			{
				throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523573495), CultureInfo.InvariantCulture, type));
			}
			generator.Emit(OpCodes.Newobj, constructor);
		}
		IlEmitHelpers.EmitReturn(generator);
	}

	/// <summary>
	/// The delegate takes the target as T and returns the property value as object.
	/// </summary>
	public override EntryConverterFunc<T, object> CreatePropertyGetter<T>(PropertyInfo property)
	{
		DynamicMethod dynamicMethod = CreateDynamicMethod(string.Concat(StringTable.GetString(1523573470), property.Name), typeof(object), new Type[] { typeof(T) }, property.DeclaringType);
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitPropertyGet(property, generator);
		return (EntryConverterFunc<T, object>)dynamicMethod.CreateDelegate(typeof(EntryConverterFunc<T, object>));
	}

	/// <summary>
	/// GetGetMethod(true) also finds non-public getters. A property without a getter makes creation
	/// fail with ArgumentException, and static getters skip the target cast.
	/// </summary>
	private void EmitPropertyGet(PropertyInfo property, ILGenerator generator)
	{
		MethodInfo getter = property.GetGetMethod(true);
		if (getter == null)
		{
			throw new ArgumentException(StringHelper.Format(StringTable.GetString(1523573440), CultureInfo.InvariantCulture, property.Name));
		}
		if (!getter.IsStatic)
		{
			IlEmitHelpers.EmitCastArgumentToType(generator, property.DeclaringType);
		}
		IlEmitHelpers.EmitMethodCall(generator, getter);
		IlEmitHelpers.EmitBoxOrCast(generator, property.PropertyType);
		IlEmitHelpers.EmitReturn(generator);
	}

	/// <summary>
	/// A constant field has no storage that ldsfld could read. So its value is fetched once through
	/// reflection, and a delegate bound to a holder returns it for any target.
	/// </summary>
	public override EntryConverterFunc<T, object> CreateFieldGetter2<T>(FieldInfo field)
	{
		if (field.IsLiteral)
		{
			ConstantValueHolder<T> holder = new ConstantValueHolder<T>();
			holder.value = field.GetValue(null);
			return new EntryConverterFunc<T, object>(holder.GetConstantValue);
		}
		DynamicMethod dynamicMethod = CreateDynamicMethod(string.Concat(StringTable.GetString(1523573470), field.Name), typeof(T), new Type[] { typeof(object) }, field.DeclaringType);
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitFieldGet(field, generator);
		return (EntryConverterFunc<T, object>)dynamicMethod.CreateDelegate(typeof(EntryConverterFunc<T, object>));
	}

	/// <summary>
	/// Instance fields are read from the cast target with ldfld, static ones with ldsfld; the value
	/// is then boxed or cast to the result.
	/// </summary>
	private void EmitFieldGet(FieldInfo field, ILGenerator generator)
	{
		if (!field.IsStatic)
		{
			IlEmitHelpers.EmitCastArgumentToType(generator, field.DeclaringType);
			generator.Emit(OpCodes.Ldfld, field);
		}
		else
		{
			generator.Emit(OpCodes.Ldsfld, field);
		}
		IlEmitHelpers.EmitBoxOrCast(generator, field.FieldType);
		IlEmitHelpers.EmitReturn(generator);
	}

	/// <summary>
	/// Setter delegates take the target as argument 0 and the new value as argument 1, and return
	/// nothing.
	/// </summary>
	public override PairCallback<T, object> CreateFieldSetter2<T>(FieldInfo field)
	{
		DynamicMethod dynamicMethod = CreateDynamicMethod(string.Concat(StringTable.GetString(1523573399), field.Name), null, new Type[] { typeof(T), typeof(object) }, field.DeclaringType);
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitFieldSet(field, generator);
		return (PairCallback<T, object>)dynamicMethod.CreateDelegate(typeof(PairCallback<T, object>));
	}

	/// <summary>
	/// stfld needs the target below the value on the stack. So the cast target is pushed first
	/// (instance fields only), then argument 1 unboxed or cast to the field type.
	/// </summary>
	internal static void EmitFieldSet(FieldInfo field, ILGenerator generator)
	{
		if (!field.IsStatic)
		{
			IlEmitHelpers.EmitCastArgumentToType(generator, field.DeclaringType);
		}
		generator.Emit(OpCodes.Ldarg_1);
		IlEmitHelpers.EmitUnboxOrCast(generator, field.FieldType);
		if (!field.IsStatic)
		{
			generator.Emit(OpCodes.Stfld, field);
		}
		else
		{
			generator.Emit(OpCodes.Stsfld, field);
		}
		IlEmitHelpers.EmitReturn(generator);
	}

	public override PairCallback<T, object> CreatePropertySetter2<T>(PropertyInfo property)
	{
		DynamicMethod dynamicMethod = CreateDynamicMethod(string.Concat(StringTable.GetString(1523573399), property.Name), null, new Type[] { typeof(T), typeof(object) }, property.DeclaringType);
		ILGenerator generator = dynamicMethod.GetILGenerator();
		EmitPropertySet(property, generator);
		return (PairCallback<T, object>)dynamicMethod.CreateDelegate(typeof(PairCallback<T, object>));
	}

	/// <summary>
	/// Same stack order as EmitFieldSet, but calls the setter found with nonPublic true, so private
	/// setters are used as well.
	/// </summary>
	internal static void EmitPropertySet(PropertyInfo property, ILGenerator generator)
	{
		MethodInfo setter = property.GetSetMethod(true);
		if (!setter.IsStatic)
		{
			IlEmitHelpers.EmitCastArgumentToType(generator, property.DeclaringType);
		}
		generator.Emit(OpCodes.Ldarg_1);
		IlEmitHelpers.EmitUnboxOrCast(generator, property.PropertyType);
		IlEmitHelpers.EmitMethodCall(generator, setter);
		IlEmitHelpers.EmitReturn(generator);
	}

	/// <summary>
	/// Keeps a constant's value for the delegate made in CreateFieldGetter2; GetConstantValue
	/// ignores its argument.
	/// </summary>
	private sealed class ConstantValueHolder<T>
	{
		internal object value;

		public ConstantValueHolder()
		{
		}

		internal object GetConstantValue(T target)
		{
			return value;
		}
	}
}
