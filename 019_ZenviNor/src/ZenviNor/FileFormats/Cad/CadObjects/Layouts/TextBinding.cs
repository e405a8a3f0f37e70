/*
 * Read-only view of a binding and a label. Create builds an instance from a CodedValue entity
 * through the constructor that takes it.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects.Layouts
{
    using ZenviNor.FileFormats.Dgn8;
    
    internal sealed partial class TextBinding : TypedWrapper
    {
        private readonly Binding4 binding;
        private string label;
        
        internal static TextBinding Create(CodedValue entity)
        {
            return new TextBinding(entity);
        }
        
        public string GetLabel()
        {
            return label;
        }
        
        public Binding4 GetBinding()
        {
            return binding;
        }
    }
}
