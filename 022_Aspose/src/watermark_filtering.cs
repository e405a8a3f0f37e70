/*
 * Gathers several independent helpers for the image library: a row decoder that turns running
 * 16-bit palette indices into colors, a 32-bit ARGB pixel holder that hands conversion and pixel
 * transfer to a resource host, a serialization binder that resolves and caches types by assembly
 * and type name, an FNV-1a string hash, pass arithmetic for interlaced rows, a layout node, a
 * Brent root finder, a binary serializer registry, and a handler that turns named drawing commands
 * into path segments. The types share no state with each other. Within the command handler,
 * commands arrive one name at a time through SetName and take their operands from the primary
 * reader. Some commands call ResetState, which swaps in fresh path, curve and matrix builders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Aspose.PSD;
using Newtonsoft.Json;

/// <summary>
/// Класс DeltaRowDecoder2 - приемник данных с дельта-кодированием индексов палитры
/// </summary>
internal sealed class DeltaRowDecoder2 : PackedBitReader
{
	/// <summary>
	/// Chooses how each 2-byte step of source data becomes a delta. When it is 1, only the byte at
	/// the offset is read, as the high byte. Any other value reads both bytes, low byte first.
	/// </summary>
	private readonly uint koofScale;
	private readonly int[] palette;
	/// <summary>
	/// Running palette index for the current row, carried between EmitRun and EmitRowBytes calls.
	/// </summary>
	private ushort prev;

	/// <summary>
	/// Конструктор DeltaRowDecoder2
	/// </summary>
	public DeltaRowDecoder2(int srcWidth, uint koofScale, int dstWidth, int left, int[] palette, Rectangle interestArea)
		: base(srcWidth, dstWidth, left, interestArea)
	{
		this.koofScale = koofScale;
		this.palette = palette;
	}

	/// <summary>
	/// Записывает в строку назначения цвета палитры по накопленным индексам
	/// </summary>
	protected override void EmitRun(object destRow, ref int dstx, IList<byte> srcRow, int srcByteOffset, int srcCount, int count)
	{
		// destRow must be an int[] or the cast throws.
		int[] data = (int[])destRow;
		int[] paletteTmp = this.palette;
		ushort prevTmp = this.prev;

		for (int i = 0; i < count; i++)
		{
			// The sum wraps in 16 bits. Example with two-byte deltas: prev 10 and bytes 0x05, 0x01
			// give 10 + 0x0105 = 271. With koofScale 1, a byte of 0x02 adds 512.
			prevTmp = (this.koofScale == 1)
				? (ushort)(prevTmp + (srcRow[srcByteOffset] << 8))
				: (ushort)(prevTmp + (srcRow[srcByteOffset] | (srcRow[srcByteOffset + 1] << 8)));
			// The palette must hold an entry for every index the sum can reach, or the lookup
			// throws.
			data[dstx++] = paletteTmp[prevTmp];
			// Each pixel takes two source bytes whether one or both were read.
			srcByteOffset += 2;
		}

		this.prev = prevTmp;
	}

	/// <summary>
	/// Сброс данных
	/// </summary>
	protected override void BeginRow()
	{
		// Each row's running index starts again from zero after this.
		this.prev = 0;
	}

	/// <summary>
	/// Накапливает индекс без записи пикселей
	/// </summary>
	protected override void EmitRowBytes(IList<byte> inData, int startRow, int startCol, int count)
	{
		// Keeps the running index in step over pixels that are not written, so pixels emitted
		// later in the row still get the right index. Here startRow is used as the byte offset.
		ushort prevTmp = this.prev;
		for (int i = 0; i < count; i++)
		{
			prevTmp = (this.koofScale == 1)
				? (ushort)(prevTmp + (inData[startRow] << 8))
				: (ushort)(prevTmp + (inData[startRow] | (inData[startRow + 1] << 8)));
			startRow += 2;
		}

		this.prev = prevTmp;
	}
}

/// <summary>
/// Класс ArgbImageLoader - загрузчик 32-битных ARGB пикселей
/// </summary>
internal sealed class ArgbImageLoader : DisposableObject, IRasterConverter, IPixelLoader, IArgbPixelSaver, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPaletteHolder
{
	private readonly CachedPixelData pixelData;
	private RasterImage targetImage;

	/// <summary>
	/// The palette is stored in the pixel cache before Initialize runs.
	/// </summary>
	internal ArgbImageLoader(int width, int height, IColorPalette palette, BlockKind kind)
	{
		CachedPixelData data = new CachedPixelData(width, height, kind);
		data.Palette = palette;
		this.pixelData = data;
		this.pixelData.Initialize();
	}

	/// <summary>
	/// Always reports 32 bits per pixel, whatever the palette.
	/// </summary>
	public int GetBitDepth()
	{
		return 32;
	}

	/// <summary>
	/// Cвойство Palette
	/// </summary>
	public IColorPalette Palette
	{
		get
		{
			return this.pixelData.Palette;
		}

		set
		{
			this.pixelData.Palette = value;
		}
	}

	/// <summary>
	/// Определяет, есть ли доступные raw данные
	/// </summary>
	public bool IsRawDataAvailable
	{
		// Raw data is never offered, which matches LoadRawData throwing.
		get { return false; }
	}

	/// <summary>
	/// Raw data settings
	/// </summary>
	public RawDataSettings RawDataSettings
	{
		get
		{
			// A new settings object is built on every get and fixed to 32-bit RGBA.
			RawDataSettings result = new RawDataSettings();
			result.PixelDataFormat = PixelDataFormat.Rgba32Bpp;
			return result;
		}
	}

	/// <summary>
	/// Loads image raw data
	/// </summary>
	/// <param name="area">Area of interest.</param>
	/// <param name="rawDataSettings">Raw data settings.</param>
	/// <param name="partialRawDataLoader">Partial raw data loader.</param>
	public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader)
	{
		// Callers must not use the raw path; IsRawDataAvailable reports false.
		throw new NotSupportedException();
	}

	/// <summary>
	/// Создает загрузчик пикселей для целевого изображения
	/// </summary>
	public IPixelLoader Convert(RasterImage target)
	{
		object[] args = new object[] { this, target };
		// Hands this loader and the target to the host, which picks the operation by key. The
		// result is cast to IPixelLoader, so any other return type throws.
		return (IPixelLoader)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "qGL<m;c6J3", args);
	}

	/// <summary>
	/// Загрузить Argb32 пиксели
	/// </summary>
	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
	{
		object[] args = new object[] { this, rectangle, pixelLoader };
		// Reading pixels is delegated to the host with this loader, the rectangle and the
		// receiver.
		EmbeddedResourceHost.GetHostInstance().InvokeAction(EmbeddedResourceHost.GetResourceStream(), "", args);
	}

	/// <summary>
	/// Сохранить Argb32 пиксели
	/// </summary>
	public void SaveArgb32Pixels(Rectangle area, int[] pixels)
	{
		object[] args = new object[] { this, area, pixels };
		// Writing pixels is delegated the same way, with the area and the pixel array.
		EmbeddedResourceHost.GetHostInstance().InvokeAction(EmbeddedResourceHost.GetResourceStream(), "", args);
	}

	protected override void ReleaseManagedResources()
	{
		// The cached pixel data is released before the base class releases its own resources.
		this.pixelData.Dispose();
		base.ReleaseManagedResources();
	}
}

/// <summary>
/// Класс AssemblyTypeBinder - связыватель типов по имени сборки и имени типа.
/// </summary>
internal sealed class AssemblyTypeBinder : SerializationBinder, ITypeBinder
{
	/// <summary>
	/// Типы. В потокобезопасном кэше
	/// </summary>
	private readonly ContractCache<TypePairKey<string, string>, Type> Types;

	/// <summary>
	/// Экземпляр универсального связывателя.
	/// </summary>
	internal static readonly AssemblyTypeBinder Instance = new AssemblyTypeBinder();

	/// <summary>
	/// Конструктор AssemblyTypeBinder
	/// </summary>
	public AssemblyTypeBinder()
	{
		// InstType serves as the factory, so each (assembly, type) pair is resolved once on its
		// first miss and later requests come from the cache.
		this.Types = new ContractCache<TypePairKey<string, string>, Type>(new KeySelector<TypePairKey<string, string>, Type>(this.InstType));
	}

	/// <summary>
	/// Возвращает тип экземпляра для названия сборки и имени типа.
	/// </summary>
	/// <param name="info">Информация об экземпляре</param>
	/// <returns>Конкретный тип экземпляра объекта для названия сборки и имени типа.</returns>
	private Type InstType(TypePairKey<string, string> info)
	{
		string aotypeName = info.First;
		string aqtypeName = info.Second;

		// A null assembly name skips the assembly search. Type.GetType then resolves the name and
		// returns null when it finds nothing.
		if (aotypeName != null)
		{
			// Tries a partial-name load first. If that fails, loaded assemblies are matched on
			// full name or on simple name, and the first match wins.
			Assembly image = Assembly.LoadWithPartialName(aotypeName);

			if (image == null)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (assembly.FullName == aotypeName || assembly.GetName().Name == aotypeName)
					{
						image = assembly;
						break;
					}
				}
			}

			if (image == null)
			{
				throw new JsonSerializationException(string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109224651), aotypeName));
			}

			// A plain lookup fails for constructed generic names such as "Box`1[[Item, Lib]]".
			// Names containing a backtick are therefore parsed by the overload below.
			Type type = image.GetType(aqtypeName);
			if (type == null)
			{
				if (aqtypeName.IndexOf('`') >= 0)
				{
					try
					{
						type = this.InstType(aqtypeName, image);
					}
					catch (Exception ex)
					{
						// Parse or resolution failures are rethrown as serialization errors that
						// keep the cause. A null result falls through to the same error without a
						// cause.
						throw new JsonSerializationException(
							string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109224684), aqtypeName, image.FullName), ex);
					}
				}

				if (type == null)
				{
					throw new JsonSerializationException(string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109224684), aqtypeName, image.FullName));
				}
			}

			return type;
		}

		return Type.GetType(aqtypeName);
	}

	/// <summary>
	/// Возвращает обобщенный тип с разобранными аргументами типа.
	/// </summary>
	/// <param name="rest">Имя обобщенного типа.</param>
	/// <param name="image">Сборка.</param>
	/// <returns>Конкретный обобщенный тип или null.</returns>
	private Type InstType(string rest, Assembly image)
	{
		int openAngleBracketCount, i, j;
		Type result = null;

		// Example: for "Ns.Box`1[[Ns.Item, Lib]]" the generic definition is "Ns.Box`1". With no
		// '[' at all, null is returned.
		int idx = rest.IndexOf('[');
		if (idx >= 0)
		{
			string text = rest.Substring(0, idx);
			Type type = image.GetType(text);

			if (type != null)
			{
				List<Type> parentTypes = new List<Type>();

				openAngleBracketCount = 0;
				j = 0;

				// The loop stops before the final character, so the outer closing bracket is never
				// counted.
				for (i = idx + 1; i < rest.Length - 1; i++)
				{
					switch (rest[i])
					{
						case '[':
							// Only a bracket at depth 0 starts an argument. Deeper brackets belong
							// to nested generic arguments, which stay whole inside the substring.
							if (openAngleBracketCount == 0)
							{
								j = i + 1;
							}
							openAngleBracketCount++;
							break;
						case ']':
						{
							openAngleBracketCount--;
							if (openAngleBracketCount == 0)
							{
								// In the example, the text between the depth-1 brackets is
								// "Ns.Item, Lib". It is split into an assembly and type pair and
								// resolved through the cache, which makes nested generics
								// recursive.
								TypePairKey<string, string> item = NullableHelper.ParseTypeName(rest.Substring(j, i - j));
								parentTypes.Add(this.GetCachedType(item));
							}

							break;
						}
					}
				}

				// Arguments are applied in order of appearance. A count that does not match the
				// definition makes MakeGenericType throw, and the caller wraps that error.
				result = type.MakeGenericType(parentTypes.ToArray());
			}
		}

		return result;
	}

	/// <summary>
	/// Возвращает тип из кэша для названия сборки и имени типа.
	/// </summary>
	/// <param name="pdTypeInfo">Информация об экземпляре.</param>
	/// <returns>Конкретный тип экземпляра объекта для названия сборки и имени типа.</returns>
	private Type GetCachedType(TypePairKey<string, string> pdTypeInfo)
	{
		return this.Types.Get(pdTypeInfo);
	}

	/// <summary>
	/// Связывает детали сериализованного типа.
	/// </summary>
	/// <param name="assemblyName">Имя сборки.</param>
	/// <param name="typeName">Имя типа.</param>
	/// <returns>Тип связанного сериализованного объекта.</returns>
	public override Type BindToType(string assemblyName, string typeName)
	{
		return this.GetCachedType(new TypePairKey<string, string>(assemblyName, typeName));
	}

	/// <summary>
	/// Связывает типовые детали объекта для вывода.
	/// </summary>
	/// <param name="serializedType">Сериализованный тип.</param>
	/// <param name="assemblyName">Имя сборки.</param>
	/// <param name="typeName">Имя типа.</param>
	public void SplitTypeName(Type serializedType, out string assemblyName, out string typeName)
	{
		// Writes full names, which BindToType accepts again on read.
		assemblyName = serializedType.Assembly.FullName;
		typeName = serializedType.FullName;
	}
}

/// <summary>
/// Класс Fnv1aHash - хэшер строк.
/// </summary>
internal sealed class Fnv1aHash
{
	/// <summary>
	/// Вычисляет и возвращает FNV-1a хэш-код для строки.
	/// </summary>
	/// <param name="value">Входная строка</param>
	/// <returns>Hash-код для строки.</returns>
	internal static uint ComputeFnv1aHash(string value)
	{
		// unchecked lets the multiplication wrap modulo 2^32.
		unchecked
		{
			if (value != null)
			{
				// Empty input returns this starting value unchanged. Null returns 0 instead.
				uint hash = 0x811c9dc5;

				for (int i = 0; i < value.Length; ++i)
				{
					// Each full 16-bit char is XORed in, not separate bytes. Example: "a" (0x61)
					// gives 0x811c9da4, and multiplying by 0x01000193 yields 0xe40c292c.
					hash = (value[i] ^ hash) * 0x01000193;
				}

				return hash;
			}

			// Null input hashes to 0.
			return 0;
		}
	}
}

/// <summary>
/// Supplies per-pass geometry for a seven-pass interlace numbered 0 to 6. Column steps are
/// 8,8,4,4,2,2,1 with starts 0,4,0,2,0,1,0. Row steps are 8,8,8,4,4,2,2 with starts 0,0,4,0,2,0,1.
/// </summary>
internal static class BitRowMath
{
	/// <summary>
	/// Возвращает сдвиг шага для прохода
	/// </summary>
	/// <param name="a">Номер прохода.</param>
	/// <returns>Сдвиг шага.</returns>
	public static int GetStepShift(int a)
	{
		if (a <= 1)
		{
			return 3;
		}

		// For passes 0 to 6 this gives shifts 3,3,2,2,1,1,0, so column steps are 1 << shift.
		return (7 - a) >> 1;
	}

	/// <summary>
	/// Расчитывает количество шагов для значения и прохода
	/// </summary>
	/// <param name="a">Значение</param>
	/// <param name="code">Номер прохода</param>
	/// <returns>Количество шагов.</returns>
	public static int ComputeScaledStep(int a, int code)
	{
		// Counts how many of a columns fall in the pass by rounding up from the pass's start
		// column. Example: a width of 10 in pass 1 gives (10+7-4)>>3 = 1, which is column 4. In
		// pass 5 it gives (10+1-1)>>1 = 5, which are columns 1,3,5,7,9. A width at or below the
		// start gives 0.
		return (a + (((1 << GetStepShift(code)) - 1) - GetPhaseOffset(code))) >> GetStepShift(code);
	}

	/// <summary>
	/// Возвращает сдвиг шага для четного прохода
	/// </summary>
	/// <param name="a">Номер прохода.</param>
	/// <returns>Сдвиг шага.</returns>
	public static int GetEvenStepShift(int a)
	{
		if (a <= 2)
		{
			return 3;
		}

		// For passes 0 to 6 this gives shifts 3,3,3,2,2,1,1, used for rows.
		return (8 - a) >> 1;
	}

	/// <summary>
	/// Расчитывает количество шагов для значения и четного прохода
	/// </summary>
	/// <param name="a">Значение</param>
	/// <param name="code">Номер прохода</param>
	/// <returns>Количество шагов.</returns>
	public static int ComputeEvenScaledStep(int a, int code)
	{
		// The row count counterpart of ComputeScaledStep. Example: a height of 10 in pass 2 gives
		// (10+7-4)>>3 = 1.
		return (a + (((1 << GetEvenStepShift(code)) - 1) - GetInversePhaseOffset(code))) >> GetEvenStepShift(code);
	}

	/// <summary>
	/// Расчитывает и возвращает смещение фазы прохода
	/// </summary>
	/// <param name="a">Номер прохода</param>
	/// <returns>Смещение фазы</returns>
	public static int GetPhaseOffset(int a)
	{
		// Odd passes get 4, 2, 1 for passes 1, 3, 5; even passes get 0.
		return (((1 & a) << (3 - ((a + 1) >> 1))) & 7);
	}

	/// <summary>
	/// Расчитывает и возвращает обратное смещение фазы прохода
	/// </summary>
	/// <param name="a">Номер прохода</param>
	/// <returns>Обратное смещение фазы</returns>
	public static int GetInversePhaseOffset(int a)
	{
		// Even passes 2, 4, 6 get 4, 2, 1. For pass 0 the shifted value 8 is masked to 0 by & 7.
		return (((1 & ~a) << (3 - (a >> 1))) & 7);
	}

	/// <summary>
	/// Расчитывает и возвращает маску шага
	/// </summary>
	/// <param name="a">Номер прохода</param>
	/// <returns>Маска шага</returns>
	public static int GetBitMask(int a)
	{
		// For passes 0 to 6 this gives 8,8,4,4,2,2,1, which equals 1 << GetStepShift.
		return 1 << ((7 - a) >> 1);
	}

	/// <summary>
	/// Расчитывает и возвращает размер блока
	/// </summary>
	/// <param name="a">Номер прохода</param>
	/// <returns>Размер блока</returns>
	public static int GetBlockSize(int a)
	{
		if (a <= 2)
		{
			return 8;
		}

		// Passes 3 to 6 give 4,4,2,2, matching 1 << GetEvenStepShift.
		return 8 >> ((a - 1) >> 1);
	}
}

/// <summary>
/// Класс DerivedStyleNode - производный узел разметки.
/// </summary>
internal sealed class DerivedStyleNode : LayoutBlock
{
	/// <summary>
	/// Индекс слоя
	/// </summary>
	protected int layerIndex;

	/// <summary>
	/// Конструктор DerivedStyleNode
	/// </summary>
	public DerivedStyleNode(float width, ColorModel colorModel, int layerIndex, PageLayoutBuilder nodeFactory) : base(width, colorModel, nodeFactory)
	{
		this.layerIndex = layerIndex;
	}

	/// <summary>
	/// Создает новый слой и добавляет его в узел
	/// </summary>
	public ColumnStackItem AttachNewLayer()
	{
		// The item is created by the factory's active view for this node's layer index, then added
		// as a child before it is returned.
		ColumnStackItem item = this.nodeFactory.GetActiveView().CreateColumnStackItem(this.layerIndex, this);
		this.Add(item);
		return item;
	}

	/// <summary>
	/// Клонирует узел
	/// </summary>
	public override LayoutBlock CloneBlock()
	{
		// The clone gets the same width, layer index and factory. It is not attached to any parent
		// here.
		DerivedStyleNode result = new DerivedStyleNode(this.width, this.Children(), this.layerIndex, this.nodeFactory);
		result.SetAnchor(this.Children());
		return result;
	}
}

/// <summary>
/// Поиск корня функции методом Брента.
/// </summary>
internal static partial class BrentSolver
{
	public static double Solve(ScalarFunction function, double lower, double upper)
	{
		// The default target is 0, so this finds a root of the function itself.
		return Solve(function, lower, upper, 0d);
	}

	public static double Solve(ScalarFunction function, double lower, double upper, double target)
	{
		return Solve(function, lower, upper, target, 1e-06);
	}

	public static double Solve(ScalarFunction function, double lower, double upper, double target, double tolerance)
	{
		// A zero or negative tolerance could never end the loop by the interval test, so it is
		// rejected up front.
		if (tolerance <= 0d)
		{
			string message = string.Format(StringTable.DecodeString(2109675730), tolerance);
			throw new ArgumentOutOfRangeException(message);
		}

		SolverState state = new SolverState();
		state.function = function;
		state.offset = target;
		// With a nonzero target, calls go through the state's Evaluate, which carries both the
		// function and the target.
		ScalarFunction evaluate = state.offset == 0d ? state.function : new ScalarFunction(state.Evaluate);

		double contra = 0d;
		double step = 0d;
		double previousStep = 0d;
		double contraValue = 0d;
		double previous = lower;
		double current = upper;
		int iterations = 0;
		double previousValue = evaluate(previous);
		double currentValue = evaluate(current);
		// Ends with NaN when the endpoints do not bracket a sign change. A zero product, meaning
		// an endpoint is already a root, goes on.
		if (previousValue * currentValue > 0d)
		{
			return double.NaN;
		}

		bool resetBracket = true;
		while (true)
		{
			// contra is always the point whose value has the opposite sign to current, so the root
			// stays between them. It is refreshed from previous whenever the sign test below says
			// the bracket moved.
			if (resetBracket)
			{
				contra = previous;
				contraValue = previousValue;
				previousStep = current - previous;
				step = previousStep;
			}

			// Swaps so that current holds the smaller residual. previous briefly holds the old
			// current, and contra takes it.
			if (Math.Abs(contraValue) < Math.Abs(currentValue))
			{
				previous = current;
				current = contra;
				contra = previous;
				previousValue = currentValue;
				currentValue = contraValue;
				contraValue = previousValue;
			}

			iterations++;
			double half = 0.5 * (contra - current);
			// Stops when half the bracket is within tolerance, on an exact zero, or when half is
			// NaN. Example: f(x)=x-2 on [0,4] bisects to 2 on the first step, f(2)=0, and the next
			// pass stops here.
			if (!(Math.Abs(half) > tolerance) || currentValue == 0d)
			{
				break;
			}

			// Falls back to bisection when the last step was tiny or the residual did not shrink.
			if (Math.Abs(previousStep) < tolerance || Math.Abs(previousValue) <= Math.Abs(currentValue))
			{
				previousStep = half;
				step = half;
			}
			else
			{
				double ratio = currentValue / previousValue;
				double p;
				double q;
				// With only two distinct points a secant step is used. Otherwise an inverse
				// quadratic step is built from all three points.
				if (previous == contra)
				{
					p = 2d * half * ratio;
					q = 1d - ratio;
				}
				else
				{
					q = previousValue / contraValue;
					double r = currentValue / contraValue;
					p = ratio * (2d * half * q * (q - r) - (current - previous) * (r - 1d));
					q = (q - 1d) * (r - 1d) * (ratio - 1d);
				}

				if (p > 0d)
				{
					q = -q;
				}
				else
				{
					p = -p;
				}

				double oldStep = previousStep;
				previousStep = step;
				// The interpolated step is accepted only if it stays well inside the bracket and
				// is under half the step before last. Otherwise the method bisects.
				if (2d * p < 3d * half * q - Math.Abs(tolerance * q) && p < Math.Abs(0.5 * oldStep * q))
				{
					step = p / q;
				}
				else
				{
					previousStep = half;
					step = half;
				}
			}

			previous = current;
			previousValue = currentValue;
			// Moves by at least tolerance, toward contra, so progress never stalls on tiny steps.
			if (Math.Abs(step) > tolerance)
			{
				current += step;
			}
			else if (half > 0d)
			{
				current += tolerance;
			}
			else
			{
				current -= tolerance;
			}

			// After 50 iterations the latest point is returned without being evaluated, even if it
			// has not converged.
			if (iterations == 50)
			{
				return current;
			}

			currentValue = evaluate(current);
			// A value of zero counts with the non-positive side here.
			resetBracket = (currentValue > 0d && contraValue > 0d) || (currentValue <= 0d && contraValue <= 0d);
		}

		return current;
	}

	private sealed partial class SolverState
	{
		public ScalarFunction function;
		public double offset;
	}

	public delegate double ScalarFunction(double value);
}

/// <summary>
/// Adds no members and behaves exactly as TiffRequiredTags.
/// </summary>
internal sealed class PlaceholderNode : TiffRequiredTags
{
}

/// <summary>
/// Реестр бинарных сериализаторов по типам.
/// </summary>
internal static partial class FormatterRegistry
{
	private static readonly LockedDictionary<Type, IBinarySerializer> serializers;

	private static readonly Dictionary<Type, PropertySerializer> pendingSerializers = new Dictionary<Type, PropertySerializer>();

	static FormatterRegistry()
	{
		serializers = new LockedDictionary<Type, IBinarySerializer>();
		// Built-in serializers are registered before any Resolve call can reach the dictionary.
		RegisterBuiltIns();
	}

	public static void Register<T>(IBinarySerializer serializer)
	{
		Type type = typeof(T);
		serializers.TryAdd(type, serializer);
	}

	public static void RegisterDelegates<T>(WriteDelegate write, ReadDelegate read)
	{
		Register<T>(new DelegateSerializer(write, read));
	}

	public static IBinarySerializer Resolve(Type type)
	{
		// Enums are serialized as their underlying integer type.
		if (type.IsEnum)
		{
			return Resolve(Enum.GetUnderlyingType(type));
		}

		// Types implementing ISchemaRegistry use their base type's serializer, which may recurse
		// further up the hierarchy.
		if (TypeInstanceCache.ImplementsInterface(type, typeof(ISchemaRegistry)))
		{
			return Resolve(type.BaseType);
		}

		IBinarySerializer serializer;
		if (serializers.TryGetValue(type, out serializer))
		{
			return serializer;
		}

		// Array serializers are created on demand and cached.
		if (type.IsArray)
		{
			serializer = CreateArraySerializer(type);
			serializers.TryAdd(type, serializer);
			return serializer;
		}

		// The only interfaces handled are generic list interfaces. Any other interface type
		// throws.
		if (type.IsInterface)
		{
			if (ObjectSerializer.IsGenericListInterface(type))
			{
				serializer = CreateListSerializer(type);
				serializers.TryAdd(type, serializer);
				return serializer;
			}

			throw new Exception(StringTable.DecodeString(2109624120));
		}

		lock (pendingSerializers)
		{
			// A second check under the lock catches a serializer that another thread finished
			// while this thread waited.
			if (serializers.TryGetValue(type, out serializer))
			{
				return serializer;
			}

			PropertySerializer pending;
			// The lock is reentrant, so only the building thread can reach this point for a type
			// it is still building. It gets the unfinished serializer instead of starting a second
			// one, for example when a property refers back to the type.
			if (pendingSerializers.TryGetValue(type, out pending))
			{
				return pending;
			}

			// Only the building thread sees the serializer until all its properties are added.
			PropertySerializer propertySerializer = new PropertySerializer(type);
			pendingSerializers.Add(type, propertySerializer);
			// Writable properties that are not serialized directly are added first. Directly
			// serialized ones follow in a second pass, which fixes the order of fields in the
			// stream.
			foreach (PropertyInfo property in DynamicProxyFactory.GetSerializableProperties(type))
			{
				if (property.CanWrite && !DynamicProxyFactory.IsDirectlySerialized(property))
				{
					propertySerializer.AddProperty(property);
				}
			}

			foreach (PropertyInfo property in DynamicProxyFactory.GetSerializableProperties(type))
			{
				if (DynamicProxyFactory.IsDirectlySerialized(property))
				{
					propertySerializer.AddProperty(property);
				}
			}

			serializers.TryAdd(type, propertySerializer);
			pendingSerializers.Remove(type);
			return propertySerializer;
		}
	}

	private static void RegisterBuiltIns()
	{
		PrimitiveSerializers.RegisterSerializers();
		SerializerRegistry.RegisterSerializers();
		PsdTypeSerializers.RegisterSerializers();
	}

	private static IBinarySerializer CreateArraySerializer(Type type)
	{
		return new ArraySerializer(type);
	}

	private static IBinarySerializer CreateListSerializer(Type type)
	{
		GenericMethodCache cache = new GenericMethodCache();
		// Lists are handled through StreamBackedList of the interface's first generic argument.
		// Its public static write and read methods are looked up by name.
		Type listType = typeof(StreamBackedList<>).MakeGenericType(type.GetGenericArguments()[0]);
		cache.WriteMethod = listType.GetMethod(StringTable.DecodeString(2109624185), BindingFlags.Static | BindingFlags.Public);
		cache.ReadMethod = listType.GetMethod(StringTable.DecodeString(2109624169), BindingFlags.Static | BindingFlags.Public);
		return new DelegateSerializer(new WriteDelegate(cache.Invoke), new ReadDelegate(cache.Invoke));
	}

	private sealed partial class GenericMethodCache
	{
		public MethodInfo WriteMethod;
		public MethodInfo ReadMethod;
	}

	public delegate void WriteDelegate(object value, BinaryWriter writer);

	public delegate object ReadDelegate(BinaryReader reader);
}

/// <summary>
/// Класс ShapeCommandHandler - обработчик команд построения контуров.
/// </summary>
internal sealed class ShapeCommandHandler : WrappingStreamReader
{
	private PathBuilder pathBuilder;
	private CurveSegmentBuilder curveBuilder;
	private JaggedMatrixBuilder matrixBuilder;
	private ByteBuffer buffer;
	private ReportItemBase report;
	private CountChecker countChecker;
	private static CodeStringMap codeMap;
	private Canvas canvas;

	/// <summary>
	/// Конструктор ShapeCommandHandler
	/// </summary>
	public ShapeCommandHandler(IVisitorTarget target, ReportItemBase report, Canvas canvas) : base(target)
	{
		this.buffer = new ByteBuffer();
		this.report = report;
		this.canvas = canvas;
		// The checker is tied to the primary reader so that each command can test the operand
		// count before reading.
		this.countChecker = new CountChecker(this.GetPrimaryReader());
		this.ResetState();
	}

	static ShapeCommandHandler()
	{
		// The code map is filled once for the type and shared by every handler.
		codeMap = new CodeStringMap();
		codeMap.PopulateEntries();
	}

	/// <summary>
	/// Метод обработки команд.
	/// </summary>
	/// <param name="name">Команда.</param>
	public override void SetName(string name)
	{
		// Dispatches on the name's hash and then confirms with a string comparison. A name with no
		// match, or one that only shares a hash, does nothing.
		switch (KeyHasher.ComputeHash(name))
		{
			case 398293922u: if (name == StringTable.DecodeString(2109482521)) { this.AddEllipseShape(); } break;
			case 906633381u: if (name == StringTable.DecodeString(2109583041)) { this.SkipSixNumbersB(); } break;
			case 1051340935u: if (name == StringTable.DecodeString(2109583090)) { this.SkipSixNumbersA(); } break;
			case 1053720839u: if (name == StringTable.DecodeString(2109583013)) { this.AddArc(); } break;
			case 1148659057u: if (name == StringTable.DecodeString(2109482583)) { this.ApplyStyleAt(); } break;
			case 1362321360u: if (name == StringTable.DecodeString(2109504683)) { this.SetOpacity(); } break;
			case 1733324349u: if (name == StringTable.DecodeString(2109583103)) { this.DrawNestedShapes(); } break;
			case 1881439617u: if (name == StringTable.DecodeString(2109582864)) { this.ProcessPathOperation(); } break;
			case 1924440900u: if (name == StringTable.DecodeString(2109482507)) { this.AddArcShape(); } break;
			case 1985583060u: if (name == StringTable.DecodeString(2109482723)) { this.AddSmoothCurve(); } break;
			case 2150366775u: if (name == StringTable.DecodeString(2109482245)) { this.AddRotatedRectangle(); } break;
			case 2246981567u: if (name == StringTable.DecodeString(2109482566)) { this.SkipCommand(); } break;
			case 2636399799u: if (name == StringTable.DecodeString(2109482293)) { this.AddRectangleShape(); } break;
			case 2872262030u: if (name == StringTable.DecodeString(2109482743)) { this.SetStartPoint(); } break;
			case 2910336499u: if (name == StringTable.DecodeString(2109482427)) { this.AddBezierShape(); } break;
			case 2945644814u: if (name == StringTable.DecodeString(2109482611)) { this.ClosePath(); } break;
			case 3041746146u: if (name == StringTable.DecodeString(2109582852)) { this.SkipTwoNumbers(); } break;
			case 3233314721u: if (name == StringTable.DecodeString(2109482735)) { this.AddLineShape(); } break;
			case 3340091253u: if (name == StringTable.DecodeString(2109583082)) { this.AddCurve(); } break;
			case 3353273284u: if (name == StringTable.DecodeString(2109583029)) { this.AddCurrentShape(); } break;
			case 3503711486u: if (name == StringTable.DecodeString(2109482549)) { this.AddSectorShape(); } break;
			case 3634815703u: if (name == StringTable.DecodeString(2109583056)) { this.DoNothing(); } break;
			case 3848448840u: if (name == StringTable.DecodeString(2109505100)) { this.ApplyRotation(); } break;
			case 4154594221u: if (name == StringTable.DecodeString(2109482377)) { this.AddPolygonShape(); } break;
			case 4164809533u: if (name == StringTable.DecodeString(2109482535)) { this.AddCubicShape(); } break;
		}
	}

	/// <summary>
	/// Сбрасывает построители контуров
	/// </summary>
	private void ResetState()
	{
		// Fresh builders discard any path, curve or matrix data collected so far.
		this.pathBuilder = new PathBuilder(this.canvas);
		this.curveBuilder = new CurveSegmentBuilder(this);
		this.matrixBuilder = new JaggedMatrixBuilder();
		// The document gets a single range set built from the model bounds. Later resets leave it
		// alone once one exists.
		if (!this.report.GetDocument().GetRangeSets().ContainsType(typeof(DoubleRangeSet)))
		{
			DoubleRangeSet ranges = new DoubleRangeSet(
				this.report.GetModel().GetBounds().GetLeft(),
				this.report.GetModel().GetBounds().GetRight(),
				this.report.GetModel().GetBounds().GetTop(),
				this.report.GetModel().GetBounds().GetBottom());
			this.report.GetDocument().GetRangeSets().Add(ranges);
		}
	}

	public Canvas GetViewport()
	{
		return this.canvas;
	}

	public void ClosePath()
	{
		this.pathBuilder.CommitSegment();
	}

	public void AddArc()
	{
		// Commands that check counts report an error and read nothing when too few numbers are
		// available.
		if (this.countChecker.HasAtLeastTwo())
		{
			double offsetX = this.GetPrimaryReader().ReadNumber();
			double startX = this.GetPrimaryReader().ReadNumber();
			double width = startX;
			// Resetting first means this command starts a new shape from an empty builder state.
			this.ResetState();
			this.GetPrimaryReader().GetState().ApplySettings(new RenderSettings(width, 0d));
			this.pathBuilder.MoveTo(startX, 0d);
			this.pathBuilder.SetOffset(offsetX, 0d);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void DrawNestedShapes()
	{
		// Reads five numbers with no count check. The first two are codes for the shapes to merge.
		double firstCode = this.GetPrimaryReader().ReadNumber();
		double secondCode = this.GetPrimaryReader().ReadNumber();
		Canvas secondCanvas, firstCanvas;
		double offsetX, offsetY;
		double shiftY = this.GetPrimaryReader().ReadNumber();
		double shiftX = this.GetPrimaryReader().ReadNumber();
		double bearing = this.GetPrimaryReader().ReadNumber();
		// A code already in use means this command is nested inside itself, and returning stops
		// endless recursion.
		if (this.report.GetValues().Contains(firstCode) || this.report.GetValues().Contains(secondCode))
		{
			return;
		}

		this.report.GetValues().Add(firstCode);
		this.report.GetValues().Add(secondCode);
		try
		{
			// Codes are cast to ushort before the map lookup. A shape that is not found is
			// skipped.
			EquatableKey firstKey = new NamedToken(codeMap[(ushort)firstCode]);
			firstCanvas = this.report.FindEntry(firstKey);
			EquatableKey secondKey = new NamedToken(codeMap[(ushort)secondCode]);
			secondCanvas = this.report.FindEntry(secondKey);
			if (firstCanvas != null)
			{
				// Only the first shape is moved: along x by the viewport origin plus shiftX minus
				// bearing, along y by the origin plus shiftY. The second is appended where it is.
				offsetX = this.GetViewport().GetOriginX() + shiftX - bearing;
				offsetY = this.GetViewport().GetOriginY() + shiftY;
				this.pathBuilder.AppendPathOffset(firstCanvas.GetPath(), offsetX, offsetY);
			}

			if (secondCanvas != null)
			{
				this.pathBuilder.AppendPath(secondCanvas.GetPath());
			}
		}
		finally
		{
			// The codes are released even if lookup or appending throws, so later commands can use
			// them again.
			this.report.GetValues().Remove(firstCode);
			this.report.GetValues().Remove(secondCode);
		}
	}

	public void AddCurve()
	{
		if (this.countChecker.HasAtLeast(4))
		{
			// The first number read becomes the y offset and the last becomes the start x.
			double offsetY = this.GetPrimaryReader().ReadNumber();
			double offsetX = this.GetPrimaryReader().ReadNumber();
			double startY = this.GetPrimaryReader().ReadNumber();
			double startX = this.GetPrimaryReader().ReadNumber();
			this.ResetState();
			this.GetPrimaryReader().GetState().ApplySettings(new RenderSettings(startX, startY));
			this.pathBuilder.MoveTo(startX, startY);
			this.pathBuilder.SetOffset(offsetX, offsetY);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddCurrentShape()
	{
		CoordinatePair pair = PathOperations.AddClosingLine(this);
		// A null result from the closing-line helper adds nothing.
		if (pair != null)
		{
			this.pathBuilder.AddRectangle(pair);
		}
	}

	public void AddArcShape()
	{
		if (this.countChecker.HasAny())
		{
			double dx = this.GetPrimaryReader().ReadNumber();
			LineArgs line = PathOperations.AddPoint(this, dx, 0d);
			this.pathBuilder.AddShape(line);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddBezierShape()
	{
		if (this.countChecker.HasAny())
		{
			double dx = this.GetPrimaryReader().ReadNumber();
			// Once the curve builder has begun collecting (operation 1), points go to it instead
			// of becoming a region. Operation 0 turns them into curves later.
			if (!this.curveBuilder.IsBuilding())
			{
				ScalePair pair = PathOperations.AddLine(this, dx, 0d);
				this.pathBuilder.AddRegion(pair);
				return;
			}

			this.curveBuilder.AddPoint(dx, 0d);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddRectangleShape()
	{
		if (this.countChecker.HasAtLeast(4))
		{
			double dy3 = this.GetPrimaryReader().ReadNumber();
			double dy2 = this.GetPrimaryReader().ReadNumber();
			double dx2 = this.GetPrimaryReader().ReadNumber();
			double dx1 = this.GetPrimaryReader().ReadNumber();
			// Passes zeros for the first control y and the end x, giving a curve that starts
			// horizontally and ends vertically.
			AffineMatrix curve = PathOperations.AddBezier(this, dx1, 0d, dx2, dy2, 0d, dy3);
			this.pathBuilder.AddPolygon(curve);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddEllipseShape()
	{
		if (this.countChecker.HasAtLeastTwo())
		{
			double dy = this.GetPrimaryReader().ReadNumber();
			double dx = this.GetPrimaryReader().ReadNumber();
			LineArgs line = PathOperations.AddPoint(this, dx, dy);
			this.pathBuilder.AddShape(line);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddPolygonShape()
	{
		if (this.countChecker.HasAtLeastTwo())
		{
			double dy = this.GetPrimaryReader().ReadNumber();
			double dx = this.GetPrimaryReader().ReadNumber();
			if (!this.curveBuilder.IsBuilding())
			{
				ScalePair pair = PathOperations.AddLine(this, dx, dy);
				this.pathBuilder.AddRegion(pair);
				return;
			}

			this.curveBuilder.AddPoint(dx, dy);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddCubicShape()
	{
		if (this.countChecker.HasAtLeast(6))
		{
			double dy3 = this.GetPrimaryReader().ReadNumber();
			double dx3 = this.GetPrimaryReader().ReadNumber();
			double dy2 = this.GetPrimaryReader().ReadNumber();
			double dx2 = this.GetPrimaryReader().ReadNumber();
			double dy1 = this.GetPrimaryReader().ReadNumber();
			double dx1 = this.GetPrimaryReader().ReadNumber();
			// All six deltas are given, so the curve has no fixed directions.
			AffineMatrix curve = PathOperations.AddBezier(this, dx1, dy1, dx2, dy2, dx3, dy3);
			this.pathBuilder.AddPolygon(curve);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddRotatedRectangle()
	{
		if (this.countChecker.HasAtLeast(4))
		{
			double dx3 = this.GetPrimaryReader().ReadNumber();
			double dy2 = this.GetPrimaryReader().ReadNumber();
			double dx2 = this.GetPrimaryReader().ReadNumber();
			double dy1 = this.GetPrimaryReader().ReadNumber();
			// The mirror of the rectangle command: it starts vertically and ends horizontally.
			AffineMatrix curve = PathOperations.AddBezier(this, 0d, dy1, dx2, dy2, dx3, 0d);
			this.pathBuilder.AddPolygon(curve);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddSectorShape()
	{
		if (this.countChecker.HasAny())
		{
			double dy = this.GetPrimaryReader().ReadNumber();
			LineArgs line = PathOperations.AddPoint(this, 0d, dy);
			this.pathBuilder.AddShape(line);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void AddLineShape()
	{
		if (this.countChecker.HasAny())
		{
			double dy = this.GetPrimaryReader().ReadNumber();
			if (!this.curveBuilder.IsBuilding())
			{
				ScalePair pair = PathOperations.AddLine(this, 0d, dy);
				this.pathBuilder.AddRegion(pair);
				return;
			}

			this.curveBuilder.AddPoint(0d, dy);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void DoNothing()
	{
	}

	public void SetStartPoint()
	{
		if (this.countChecker.HasAtLeastTwo())
		{
			double dy = this.GetPrimaryReader().ReadNumber();
			double dx = this.GetPrimaryReader().ReadNumber();
			this.pathBuilder.AddLine(dx, dy);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void SkipSixNumbersA()
	{
		// Consumes six operands without using them, so the next command reads its own numbers.
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
	}

	public void AddSmoothCurve()
	{
		if (this.countChecker.HasAtLeastTwo())
		{
			double dy = this.GetPrimaryReader().ReadNumber();
			double dx = this.GetPrimaryReader().ReadNumber();
			this.pathBuilder.AddArc(dx, dy);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void SkipSixNumbersB()
	{
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
	}

	public void ApplyRotation()
	{
		if (this.countChecker.HasAtLeastTwo())
		{
			double divisor = this.GetPrimaryReader().ReadNumber();
			double dividend = this.GetPrimaryReader().ReadNumber();
			// Sets the parameter to the dividend over the divisor, where the dividend is the
			// second number read.
			double quotient = DoubleMath.Divide(dividend, divisor);
			this.GetPrimaryReader().SetParameter(quotient);
			return;
		}

		this.GetPrimaryReader().ReportError(StringTable.DecodeString(2109482146));
	}

	public void ProcessPathOperation()
	{
		if (!this.countChecker.HasAtLeastTwo())
		{
			return;
		}

		// Reads an operation code and a count. Codes other than 0, 1, 3, 12 and 13 consume both
		// numbers and do nothing else.
		double code = this.GetPrimaryReader().ReadNumber();
		int operation = (int)code;
		double count = this.GetPrimaryReader().ReadNumber();
		switch (operation)
		{
			case 3:
				// Code 3 starts a new path segment.
				this.pathBuilder.StartNewSegment();
				break;
			case 1:
				// Code 1 begins collecting points into the curve builder.
				this.curveBuilder.Begin();
				break;
			case 0:
				// Code 0 builds the collected curves and adds each one as a polygon.
				this.curveBuilder.BuildCurves();
				foreach (AffineMatrix curve in this.curveBuilder.GetCurves())
				{
					this.pathBuilder.AddPolygon(curve);
				}

				break;
			case 12:
			case 13:
				// The count is truncated to int. A zero or negative count reads no values.
				int valueCount = (int)count;
				for (int i = 0; i < valueCount; i++)
				{
					this.matrixBuilder.AddValue(this.GetPrimaryReader().ReadNumber());
				}

				// Code 12 only stores values. Code 13 also opens the matrix and adds a curve from
				// its primary and secondary rows.
				if (operation == 13)
				{
					this.matrixBuilder.Open();
					this.pathBuilder.AddCurve(this.matrixBuilder.GetPrimaryRows(), this.matrixBuilder.GetSecondaryRows());
				}

				break;
		}
	}

	public void ApplyStyleAt()
	{
		double value = this.GetPrimaryReader().ReadNumber();
		int index = (int)value;
		// Indices at or past the subroutine count are ignored.
		if (index < this.GetPrimaryReader().Subroutines.Length)
		{
			try
			{
				// The subroutine's bytes are run through this same handler, so its commands share
				// the current builders.
				this.buffer.Load(this.GetPrimaryReader().Subroutines[index].GetBytes());
				this.Accept(this.buffer);
			}
			finally
			{
				// The shared buffer is cleared even if running the subroutine throws.
				this.buffer.Clear();
			}
		}
	}

	public void SetOpacity()
	{
		// One number is read and set as the parameter as it stands.
		double value = this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().SetParameter(value);
	}

	public void SkipCommand()
	{
	}

	public void SkipTwoNumbers()
	{
		// Consumes two unused operands.
		this.GetPrimaryReader().ReadNumber();
		this.GetPrimaryReader().ReadNumber();
	}
}
