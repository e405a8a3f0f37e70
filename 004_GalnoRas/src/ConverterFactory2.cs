using System;
using System.Collections.Generic;
using System.Reflection;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class ConverterFactory2 : IConverter
{
	private static readonly object LockObject;
	private static readonly IDictionary<KeyValuePair<FileType, FileType>, Type> Maps;

	/// <summary>
	/// Builds the source-to-target map once from each saveable type's public static CanSaveTo
	/// field, skipping types without it. A pair listed by two types makes Dictionary.Add throw and
	/// fails the type initializer.
	/// </summary>
	static ConverterFactory2()
	{
		LockObject = new object();
		Maps = new Dictionary<KeyValuePair<FileType, FileType>, Type>();
		lock (LockObject)
		{
			foreach (Type type in ConverterTypeCatalog.GetSaveableTypes())
			{
				FieldInfo field = type.GetField("CanSaveTo", BindingFlags.Static | BindingFlags.Public);
				if (field == null)
				{
					continue;
				}
				foreach (KeyValuePair<FileType, FileType> pair in (IEnumerable<KeyValuePair<FileType, FileType>>)field.GetValue(null))
				{
					Maps.Add(pair, type);
				}
			}
		}
	}

	public IConversionHandler Convert(ConversionLoader a, QuavaLioptions b)
	{
		FileType fileType = a.GetFileType();
		LoadConverter arg = new LoadConverter(a.GetLoadOptions());
		// NoQuavaLioptions always looks up the Unknown-to-Unknown pair, whatever the source
		// format.
		KeyValuePair<FileType, FileType> key = (b is NoQuavaLioptions)
			? new KeyValuePair<FileType, FileType>(FileType.Unknown, FileType.Unknown)
			: new KeyValuePair<FileType, FileType>(fileType, b.Format);
		ConverterOptions arg2 = new ConverterOptions(a.GetFileName(), a.GetFileType(), b, arg);
		// A pair with no registered converter gets UnsupportedSaveHandler rather than an
		// exception.
		if (!Maps.ContainsKey(key))
		{
			return (IConversionHandler)Activator.CreateInstance(typeof(UnsupportedSaveHandler), arg2);
		}
		return (IConversionHandler)Activator.CreateInstance(Maps[key], arg2);
	}
}
