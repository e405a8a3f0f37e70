/// <summary>
/// Abstract base storing the shared data of a COLLADA node: orient entries, an origin, an
/// ArgbColor3 target, three string-name lists, an orientation type and a transform matrix. Each
/// value sits in its own field, is set and read through a get/set pair with no validation, and
/// stays at its default until set.
/// </summary>
internal abstract class ColladaNodeBase : ElementHolder, IColladaTransform, IStringListProperties, IOrientationSource, IPayloadHolder
{
   private ZenviNor.FileFormats.Collada.FileParser.Elements.Orient[] orients;

   public ZenviNor.FileFormats.Collada.FileParser.Elements.Orient[] GetOrients() => orients;

   /// <summary>
   /// Stores the caller's array reference, not a copy, so later edits to that array show through
   /// GetOrients.
   /// </summary>
   public void SetOrients(ZenviNor.FileFormats.Collada.FileParser.Elements.Orient[] a) => orients = a;

   private ZenviNor.FileFormats.Collada.FileParser.Elements.Origin origin;

   public ZenviNor.FileFormats.Collada.FileParser.Elements.Origin GetOrigin() => origin;

   public void SetOrigin(ZenviNor.FileFormats.Collada.FileParser.Elements.Origin a) => origin = a;
   private ArgbColor3 target;

   public ArgbColor3 GetTarget() => target;

   public void SetTarget(ArgbColor3 a) => target = a;

   private string[] familyNames;

   public string[] GetFamilyNames() => familyNames;

   /// <summary>
   /// The same reference rule applies to all three string-array setters.
   /// </summary>
   public void SetFamilyNames(string[] a) => familyNames = a;
   private string[] aliases;

   public string[] GetAliases() => aliases;

   public void SetAliases(string[] a) => aliases = a;
   private string[] fallbackNames;

   public string[] GetFallbackNames() => fallbackNames;

   public void SetFallbackNames(string[] a) => fallbackNames = a;
   private ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orientation;

   public ZenviNor.FileFormats.Collada.FileParser.OrientationTypes GetOrientation() => orientation;

   public void SetOrientation(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes a) => orientation = a;
   private Matrix4 content;

   public Matrix4 GetContent() => content;

   public void SetContent(Matrix4 a) => content = a;
}
