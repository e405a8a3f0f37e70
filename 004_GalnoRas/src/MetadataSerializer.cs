/*
 * Converts annotation metadata between objects and Base64 strings, and parses point lists out of
 * text. Typed values go through XmlSerializer, and untyped ones through BinaryFormatter with
 * AnnotationTypeBinder. Failures in the three serializing methods, and empty input to either
 * deserializer, surface as NullReferenceException, with the caught error as inner exception where
 * there is one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using GalnoRas.Annotation.Models;

internal static class MetadataSerializer
{
	/// <summary>
	/// For each x or X, skips it and the next two characters, then reads up to the next y and drops
	/// the last two characters to get X. It then skips y and two more characters and reads up to }
	/// for Y, both parsed with invariant culture. Example: "{X: 1.5, Y: 2}" reads "1.5, ", trims it
	/// to "1.5", then reads "2", giving (1.5, 2).
	/// </summary>
	public static List<Point> ParsePoints(string serializedPoints)
	{
		int num;
		string text;
		List<Point> list = new List<Point>();
		for (num = 0; num < serializedPoints.Length - 1; num++)
		{
			if (char.ToLower(serializedPoints[num]) != 'x')
			{
				continue;
			}
			num += 3;
			text = string.Empty;
			for (; char.ToLower(serializedPoints[num]) != 'y'; num++)
			{
				text += serializedPoints[num];
			}
			text = text.Remove(text.Length - 2);
			Point point = new Point(0f, 0f);
			point.X = Convert.ToSingle(text, CultureInfo.InvariantCulture);
			num += 3;
			text = string.Empty;
			for (; serializedPoints[num] != '}'; num++)
			{
				text += serializedPoints[num];
			}
			point.Y = Convert.ToSingle(text, CultureInfo.InvariantCulture);
			list.Add(point);
		}
		return list;
	}

	/// <summary>
	/// Null yields an empty string; otherwise the XML form is Base64-encoded, which
	/// Deserialize2&lt;T&gt; reverses.
	/// </summary>
	public static string Serialize<T>(T objectToSerialize)
	{
		if (objectToSerialize == null)
		{
			return "";
		}
		try
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
			MemoryStream memoryStream = new MemoryStream();
			xmlSerializer.Serialize(memoryStream, objectToSerialize);
			return Convert.ToBase64String(memoryStream.ToArray());
		}
		catch (Exception ex)
		{
			throw new NullReferenceException("Unable to serialize metadata object", ex);
		}
	}

    /// <summary>
    /// Decodes the Base64 and reads the XML as T; the empty UnknownElement handler takes no action
    /// on elements T does not declare.
    /// </summary>
    public static T Deserialize2<T>(string serializedObject)
    {
        if (string.IsNullOrEmpty(serializedObject))
        {
            throw new NullReferenceException("Empty metadata");
        }

        try
        {
            XmlReader xmlReader = XmlReader.Create(new StreamReader(new MemoryStream(Convert.FromBase64String(serializedObject))));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            xmlSerializer.UnknownElement += (object sender, XmlElementEventArgs args) => { };
            return (T)xmlSerializer.Deserialize(xmlReader);
        }
        catch (Exception ex)
        {
            throw new NullReferenceException("Unable to deserialize metadata object", ex);
        }
    }

    /// <summary>
    /// Untyped counterpart for Base64 data written by a BinaryFormatter; type lookup while reading
    /// goes through AnnotationTypeBinder.
    /// </summary>
    public static object Deserialize2(string serializedObject)
	{
		if (string.IsNullOrEmpty(serializedObject))
		{
			throw new NullReferenceException("Empty metadata");
		}
		try
		{
			MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serializedObject));
			BinaryFormatter formatter = new BinaryFormatter
			{
				Binder = new AnnotationTypeBinder()
			};
			return formatter.Deserialize(memoryStream);
		}
		catch (Exception ex)
		{
			throw new NullReferenceException("Unable to deserialize metadata object", ex);
		}
	}
}
