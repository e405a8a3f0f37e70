/*
 * Abstract base for chart-kind descriptors that hold a name, a category byte, a hint and a
 * revision. A static constructor loads named templates once from an embedded package part;
 * CreateWithDefaults builds the subclass for a kind through CreateOfKind and, unless the name
 * starts with "toDataURL", copies the matching template's values onto it.
 */
using System;
using System.IO;
using System.Collections;

///<summary>
///种类对象信息
///</summary>
internal abstract class KindBase
{
	#region 常规参数
	/// <summary>
	///名称
	/// </summary>
	internal string ElementName;

	/// <summary>
	/// ID
	/// </summary>
	internal byte Category;

	/// <summary>
	/// 属性
	/// </summary>
	internal string Hint;

	/// <summary>
	/// Stays 1 unless CopyFrom brings in a template's value.
	/// </summary>
	internal int Revision = 1;

	/// <summary>
	/// 获取种类
	/// </summary>
	internal abstract ShapeKind3 GetKind();

	#endregion
	#region 静态常规属性
	static internal readonly Hashtable Templates = new Hashtable();
	#endregion
	#region 静态常规参数
	/// <summary>
	/// 初始化
	/// </summary>
	static KindBase()
	{
		MemoryStream memoryStream = new MemoryStream(ResourceLoader.byqy());
		try
		{
			TokenReader reader = StreamFactory.OpenPart(Package.bypn(memoryStream), "spritesheet_data.bin", false);
			reader.ajic();
			reader.ajhq();
			// Each element read becomes a KindProvider keyed by its ElementName; Hashtable.Add
			// throws on a repeated name, which would fail type initialization.
			while (NodeLookup.ReadToElement(reader))
			{
				KindBase chart = new KindProvider();
				RelationshipUpdater.lsg(reader, chart);
				KindBase.Templates.Add(chart.ElementName, chart);
			}
		}
		finally
		{
			memoryStream.Dispose();
		}
	}
	#endregion


	#region 构造函数
	protected KindBase()
	{
	}
	#endregion
	#region 常规属性函数
	internal void CopyFrom(KindBase cBase)
	{
		this.ElementName = cBase.ElementName;
		this.Category = cBase.Category;
		this.Revision = cBase.Revision;
		this.Hint = cBase.Hint;
	}
	#endregion
	#region 静态常规参数
	internal static KindBase CreateWithDefaults(ShapeKind3 type, string bla)
	{
		KindBase dB = CreateOfKind(type, bla);
		if (bla.StartsWith("toDataURL"))
		{
			return dB;
		}
		// The Hashtable indexer yields null for an unknown name, which leaves the new object with
		// only its name set.
		KindBase defObj = (KindBase)Templates[bla];
		if (defObj != null)
		{
			dB.CopyFrom(defObj);
		}
		return dB;
	}
	internal static KindBase CreateOfKind(ShapeKind3 type, string bla)
	{
		KindBase chartBase;
		switch (type)
		{
			case ShapeKind3.Bubble:
				chartBase = new ElementKindNode();
				break;
			case ShapeKind3.Line:
				chartBase = new KindProvider();
				break;
			case ShapeKind3.Pie:
				chartBase = new iqw();
				break;
			case ShapeKind3.Area:
				chartBase = new KindProvider2();
				break;
			case ShapeKind3.Doughnut:
				chartBase = new fkr();
				break;
			default:
				chartBase = null;
				break;
		}
		chartBase.ElementName = bla;
		return chartBase;
	}
	#endregion
}
