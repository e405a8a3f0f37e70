/*
 * Fronts a set of resource operations that are all carried out by EmbeddedResourceHost. Each
 * method passes the host's resource stream, a fixed string key and its arguments packed into an
 * object array in parameter order, and instance methods put this first. Methods with no result
 * call rjh, while methods with a result call ardl and cast the returned object to the declared
 * type. The static instance is plain shared storage, set through SetInstance and read through
 * GetInstance.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

internal sealed class ResourceLoader2
{
  private bool isLoaded;
  /// <summary>
  /// Code in this class does not touch these instance fields directly; the host receives the whole
  /// object as the first array element of each instance call.
  /// </summary>
  internal string[] names;
  internal string name;
  internal DateTime loadedAt;
  internal DateTime modifiedAt;
  internal ResourceSource2 resolver;
  private static ResourceLoader2 instance;
  internal static UniqueSet<string> primaryNames;
  internal static UniqueSet<string> secondaryNames;
  internal static readonly ResourceLoader2.ResourceEntry[] resourceTable;

  /// <summary>
  /// Runs once before the first use of the type. An exception from the host here surfaces as
  /// TypeInitializationException and leaves the type unusable.
  /// </summary>
  static ResourceLoader2() => EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "\\PuR.;c6IC", (object[]) null);

  internal void Load(string resourceName, Assembly assembly, bool required)
  {
    // The three- and four-argument overloads differ only in whether required is passed. The host
    // gets this, the name and the assembly in that order.
    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[4]
    {
      (object) this,
      (object) resourceName,
      (object) assembly,
      (object) required
    });
  }

  internal void Load(string resourceName, Assembly assembly)
  {
    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[3]
    {
      (object) this,
      (object) resourceName,
      (object) assembly
    });
  }

  /// <summary>
  /// This static Load passes no argument array, only the key, so it acts on no particular loader
  /// object.
  /// </summary>
  internal static void Load() => EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "DcB_9;c6IE", (object[]) null);

  private static Stream OpenStream(string resourceName, Assembly assembly)
  {
    return (Stream) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "S5`Kf;c6K]", new object[2]
    {
      (object) resourceName,
      (object) assembly
    });
  }

  internal void Load(Stream stream)
  {
    EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[2]
    {
      (object) this,
      (object) stream
    });
  }

  internal static ResourceSource2 GetDefault()
  {
    return (ResourceSource2) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "92nnj;c6Jr", (object[]) null);
  }

  internal static ResourceSource2 GetFallback()
  {
    return (ResourceSource2) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "0ND+P;c6Ih", (object[]) null);
  }

  internal bool Validate(Stream stream)
  {
    // The result is unboxed to bool, so a null return from ardl throws NullReferenceException and
    // any other type throws InvalidCastException. The same holds for every bool-returning method
    // here.
    return (bool) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "j],;[;c6Ii", new object[2]
    {
      (object) this,
      (object) stream
    });
  }

  /// <summary>
  /// The string-returning members cast with no conversion, so a null from the host comes back as
  /// null.
  /// </summary>
  internal static string Load(string value)
  {
    return (string) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "c;dkD;c6I\\", new object[1]
    {
      (object) value
    });
  }

  internal static bool Load(string first, string second)
  {
    return (bool) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "**$!<;c6I]", new object[2]
    {
      (object) first,
      (object) second
    });
  }

  internal static bool Load(string first, string second, string third)
  {
    return (bool) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "i)NcV;c6J5", new object[3]
    {
      (object) first,
      (object) second,
      (object) third
    });
  }

  /// <summary>
  /// The data and signature arrays go into the object array by reference, so the host sees the
  /// caller's arrays rather than copies.
  /// </summary>
  internal static bool Load(byte[] data, byte[] signature, string resourceName)
  {
    return (bool) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "\\Q)X/;c6JB", new object[3]
    {
      (object) data,
      (object) signature,
      (object) resourceName
    });
  }

  private static Stream FindStream(string resourceName, Assembly assembly, bool required)
  {
    return (Stream) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "Q;ppa;c6J,", new object[3]
    {
      (object) resourceName,
      (object) assembly,
      (object) required
    });
  }

  private static string ResolveName(string resourceName, Assembly assembly)
  {
    return (string) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "!EE-!;c6J0", new object[2]
    {
      (object) resourceName,
      (object) assembly
    });
  }

  private static string GetAssemblyName(Assembly assembly)
  {
    return (string) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "SlJci;c6J0", new object[1]
    {
      (object) assembly
    });
  }

  private static Stream OpenResource(Assembly assembly, string resourceName)
  {
    return (Stream) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "5ZLf`;c6J1", new object[2]
    {
      (object) assembly,
      (object) resourceName
    });
  }

  private static Stream OpenNamedStream(string resourceName)
  {
    return (Stream) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "[8g4+;c6J1", new object[1]
    {
      (object) resourceName
    });
  }

  internal static UniqueSet<string> GetNames(string first, string second)
  {
    return (UniqueSet<string>) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "V,^Mp;c6J2", new object[2]
    {
      (object) first,
      (object) second
    });
  }

  private static XmlNodeList ReadNodes(string xml)
  {
    return (XmlNodeList) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "TiG)l;c6Hm", new object[1]
    {
      (object) xml
    });
  }

  internal static bool Exists(string resourceName)
  {
    return (bool) EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), "4&o9[;c6Hn", new object[1]
    {
      (object) resourceName
    });
  }

  /// <summary>
  /// Returns null until SetInstance has stored a loader. SetInstance overwrites any earlier one
  /// without locking.
  /// </summary>
  private static ResourceLoader2 GetInstance() => ResourceLoader2.instance;

  internal static void SetInstance(ResourceLoader2 loader) => ResourceLoader2.instance = loader;

  /// <summary>
  /// An immutable key and value pair; a default instance has both fields null.
  /// </summary>
  internal struct ResourceEntry
  {
    internal readonly string Key;
    internal readonly string Value;

    internal ResourceEntry(string key, string value)
    {
      this.Key = key;
      this.Value = value;
    }
  }
}
