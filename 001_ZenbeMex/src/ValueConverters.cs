/*
 * Identity pass-throughs for DateTime and Stream, plus an object-to-Stream cast that throws
 * InvalidCastException for non-Stream objects.
 */
using System;
using System.IO;

internal static class ValueConverters
{
	public static DateTime ToDateTime(DateTime dateTime)
	{
		return dateTime;
	}

	public static Stream ToStream(Stream stream)
	{
		return stream;
	}

	public static Stream CastToStream(object obj)
	{
		// A null obj comes back as null.
		return (Stream)obj;
	}

	public static Stream AsStream(Stream stream)
	{
		return stream;
	}
}
