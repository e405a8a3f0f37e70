/// <summary>
/// Holds a mesh node's transform matrix, material binding, curves and surfaces as plain fields,
/// each read and replaced through a get/set pair with no checks, and supplies a solid processor to
/// handle the node.
/// </summary>
internal sealed class ColladaMeshNode : ElementHolder, IPayloadHolder, IBindMaterialHolder, CurveSet, ISurfaceHolder
{
   private Matrix4 content;

   public Matrix4 GetContent() => content;

   public void SetContent(Matrix4 a) => content = a;
   private ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial bindMaterial;

   public ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial GetBindMaterial() => bindMaterial;

   public void SetBindMaterial(ZenviNor.FileFormats.Collada.FileParser.Elements.BindMaterial a) => bindMaterial = a;
   private ZenviNor.FileFormats.Collada.FileParser.Elements.Curves curves;

   public ZenviNor.FileFormats.Collada.FileParser.Elements.Curves GetCurves() => curves;

   public void SetCurves(ZenviNor.FileFormats.Collada.FileParser.Elements.Curves a) => curves = a;
   private ZenviNor.FileFormats.Collada.FileParser.Elements.Surfaces surfaces;

   public ZenviNor.FileFormats.Collada.FileParser.Elements.Surfaces GetSurfaces() => surfaces;

   public void SetSurfaces(ZenviNor.FileFormats.Collada.FileParser.Elements.Surfaces a) => surfaces = a;

   /// <summary>
   /// Returns a new ColladaSolidProcessor on every call, so no handler state carries over between
   /// calls.
   /// </summary>
   internal override ColladaReaderBase CreateHandler() => new ColladaSolidProcessor();
}
