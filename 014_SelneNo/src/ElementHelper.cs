/*
 * Turns a container's child nodes into nested elements by reflection and reads the root element
 * back into a container. WriteObject names each element after the runtime type. It writes simple
 * public property values as attributes, then nested StyledObject values and node lists as child
 * elements, recursing through itself. At class initialization, a map is built from simple type
 * names to concrete IStyledNode or StyledObject classes found in all loaded assemblies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static partial class ElementHelper
{
	/// <summary>
	/// Built once, from the assemblies loaded when the class is first initialized.
	/// </summary>
	private static readonly Dictionary<string, Type> s_typesByName = BuildTypeMap();
	/// <summary>
	/// Wraps every top-level child, in list order, inside one root element.
	/// </summary>
	public static void WriteDocument(LazyPackageReader reader, ContainerNode2 container)
	{
		reader.GetLazyReader().WriteStartElement(StringDecoder.DecodeString(312808832));
		for (int i = 0; i < container.GetChildren().Count; i++)
		{
			WriteElement(reader, container.GetChildren()[i]);
		}
		reader.GetLazyReader().WriteEndElement();
	}
	private static void WriteElement(LazyPackageReader reader, IStyledNode node)
	{
		WriteObject(reader, node);
	}
	private static void WriteObject(LazyPackageReader reader, object target)
	{
		Type type = target.GetType();
		// Properties are walked twice, so that every attribute is emitted before any child element
		// starts.
		PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
		reader.GetLazyReader().WriteStartElement(type.Name);
		for (int i = 0; i < properties.Length; i++)
		{
			PropertyInfo property = properties[i];
			if (property.CanRead)
			{
				// Properties marked with IgnoreAttribute, including inherited marks, get no
				// attribute.
				object[] attributes = property.GetCustomAttributes(typeof(IgnoreAttribute), true);
				if (attributes == null || attributes.Length == 0)
				{
					string name = property.Name;
					object value = property.GetValue(target, null);
					// Null values, zero floats and ints, empty strings and enums whose value is
					// zero are left out. Bools are always written.
					if (value != null)
					{
						if (value is float)
						{
							float number = (float)value;
							if (number != 0)
							{
								reader.GetLazyReader().WriteAttributeString(name, number.ToString(StringDecoder.DecodeString(312808850), System.Globalization.CultureInfo.InvariantCulture));
							}
						}
						else
							if (value is int)
							{
								if ((int)value != 0)
								{
									reader.GetLazyReader().WriteAttributeString(name, ((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture));
								}
							}
							else
								if (value is bool)
								{
									// Bools are written whether true or false.
									reader.GetLazyReader().WriteAttributeString(name, (bool)value ? StringDecoder.DecodeString(312676930) : StringDecoder.DecodeString(312945825));
								}
								else
									if (value is string)
									{
										if ((string)value != string.Empty)
										{
											reader.GetLazyReader().WriteAttributeString(name, value.ToString());
										}
									}
									else
										if (value is Enum)
										{
											if ((int)value != 0)
											{
												// Enums are written as their member name in lower
												// case.
												reader.GetLazyReader().WriteAttributeString(name, value.ToString().ToLowerInvariant());
											}
										}
										else
											if (value is float[])
											{
												// Numbers share one format and the invariant culture
												// and are joined with the separator string. An empty
												// array still writes an empty attribute.
												float[] numbers = (float[])value;
												string text = string.Empty;
												for (int n = 0; n < numbers.Length; n++)
												{
													if (n > 0)
													{
														text += StringDecoder.DecodeString(312691584);
													}
													text += numbers[n].ToString(StringDecoder.DecodeString(312808850), System.Globalization.CultureInfo.InvariantCulture);
												}
												reader.GetLazyReader().WriteAttributeString(name, text);
											}
											else if (value is IStyledNode)
											{
												// A node-valued property is written as the node's
												// alias rather than nested.
												reader.GetLazyReader().WriteAttributeString(name, ((IStyledNode)value).GetAlias());
											}
					}
				}
			}
		}
		for (int i = 0; i < properties.Length; i++)
		{
			PropertyInfo property = properties[i];
			if (property.CanRead)
			{
				object value = property.GetValue(target, null);
				if (value != null)
				{
					// Each nested object becomes an element named after the property, with the
					// object's own type element inside.
					if (value is StyledObject)
					{
						reader.GetLazyReader().WriteStartElement(property.Name);
						WriteObject(reader, value);
						reader.GetLazyReader().WriteEndElement();
					}
					// Each list becomes a property-named element that holds one element per child,
					// in list order.
					if (value is List<IStyledNode>)
					{
						reader.GetLazyReader().WriteStartElement(property.Name);
						foreach (IStyledNode child in ((List<IStyledNode>)value))
						{
							WriteObject(reader, child);
						}
						reader.GetLazyReader().WriteEndElement();
					}
				}
			}
		}
		reader.GetLazyReader().WriteEndElement();
	}
	/// <summary>
	/// Returns null when the root element is missing or has no children. It can return an empty
	/// container when every child reads as null.
	/// </summary>
	public static ContainerNode2 ReadDocument(ConfigReader reader)
	{
		if (reader.TryGetNode(StringDecoder.DecodeString(312808832), out ElementNode node))
		{
			ContextScope scope = new ContextScope(node);
            // The finally block disposes the scope on both the return path and the exception path.
            try
            {
                if (scope.GetContext().HasChildren())
				{
					ContainerNode2 container = new ContainerNode2();
					foreach (ElementNode child in scope.GetContext().GetChildren())
					{
						IStyledNode element = ReadElement(child, container);
						// Children that read as null are skipped rather than added.
						if (element != null)
						{
							container.GetChildren().Add(element);
						}
					}
					return container;
				}
            }
            finally { scope.Dispose(); }
		}
		return null;
	}
	private static Dictionary<string, Type> BuildTypeMap()
	{
		Dictionary<string, Type> map = new Dictionary<string, Type>();
		Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
		for (int i = 0; i < assemblies.Length; i++)
		{
			Type[] types;
			try
			{
				types = assemblies[i].GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				// The partially loaded type array can hold nulls, which the null check below
				// filters out.
				types = ex.Types;
			}
			for (int j = 0; j < types.Length; j++)
			{
				Type type = types[j];
				if (type != null && type.IsClass && !type.IsAbstract)
				{
					if (typeof(IStyledNode).IsAssignableFrom(type) || typeof(StyledObject).IsAssignableFrom(type))
					{
						string name = type.Name;
						// Only the first class found with a given simple name is kept. Later
						// classes with that name are ignored.
						if (!map.ContainsKey(name))
						{
							map.Add(name, type);
						}
					}
				}
			}
		}
		return map;
	}
}
