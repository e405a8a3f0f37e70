/*
 * Decides once per process whether a given assembly is trusted and keeps the result in one shared
 * instance. The constructor first compares the assembly's public key token with the executing
 * assembly's token. Only when they differ does it compare the assembly's GuidAttribute value with
 * a decoded string. GetInstance builds the instance on its first call and returns that same object
 * afterwards, ignoring whatever assembly later calls pass. IsSignatureValid gives the instance to
 * a resource-loaded interpreter and casts the interpreter's result to bool.
 */
using System.Runtime.InteropServices;

internal sealed class AssemblyVerifier
{
  private bool isTrusted;
  private static AssemblyVerifier instance;

  private AssemblyVerifier(System.Reflection.Assembly assembly)
  {
    // A null assembly skips both checks, so isTrusted stays false.
    if (assembly == (System.Reflection.Assembly) null)
      return;
    System.Reflection.AssemblyName name = assembly.GetName();
    this.isTrusted = AssemblyVerifier.KeysEqual(name.GetPublicKeyToken(), System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken());
    if (this.isTrusted)
      return;
    this.isTrusted = StringDecoder.DecodeString(312807466) == this.GetAssemblyGuid(assembly);
  }

  public bool IsSignatureValid
  {
    get
    {
      object[] args = new object[1];
      args[0] = (object) this;
      // The single argument is this instance; whatever the interpreter returns must unbox as a
      // bool or the cast throws.
      return (bool) Resources.GetInterpreter().Execute(Resources.OpenResource(), "d5*U:1,CUQ", args);
    }
  }

  public static AssemblyVerifier GetInstance(System.Reflection.Assembly assembly)
  {
    if (AssemblyVerifier.instance != null)
      return AssemblyVerifier.instance;
    AssemblyVerifier.instance = new AssemblyVerifier(assembly);
    return AssemblyVerifier.instance;
  }

  /// <summary>
  /// Compares byte by byte. Two null arrays count as equal; one null array or a length mismatch
  /// counts as unequal. For example, {1,2} and {1,3} fail at the second byte.
  /// </summary>
  internal static bool KeysEqual(byte[] first, byte[] second)
  {
    if (first == null && second == null)
      return true;
    if (first == null || second == null || first.Length != second.Length)
      return false;
    for (int index = 0; index < first.Length; ++index)
    {
      if ((int) first[index] != (int) second[index])
        return false;
    }
    return true;
  }

  private string GetAssemblyGuid(System.Reflection.Assembly assembly)
  {
    object[] customAttributes = assembly.GetCustomAttributes(typeof (GuidAttribute), true);
    // Returns the first GuidAttribute found, including inherited ones, or null when the assembly
    // has none.
    return customAttributes.Length == 0 ? (string) null : ((GuidAttribute) customAttributes[0]).Value;
  }
}
