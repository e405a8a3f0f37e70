/*
 * Holds a threshold and a capacity, where the threshold starts from a static sentinel shared by
 * every instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq.Expressions;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ZenviNor.CadExceptions;

internal sealed class ThresholdSettings : EntityAppearance
{
	/// <summary>
	/// Read once per instance at construction, so SetSentinel changes the starting threshold only
	/// for instances created later.
	/// </summary>
	private static int sentinel = Int32.MaxValue;
	private int threshold = sentinel, capacity = 130;

	public int GetThreshold()
	{
		return threshold;
	}

	public void SetThreshold(int value)
	{
		threshold = value;
	}

	public int GetCapacity()
	{
		return capacity;
	}

	public void SetCapacity(int value)
	{
		capacity = value;
	}

	internal static int GetSentinel()
	{
		return sentinel;
	}

	internal static void SetSentinel(int value)
	{
		sentinel = value;
	}
}
