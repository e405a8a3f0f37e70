/*
 * Turns a field into a command by looking up a glossary building block under the field's name.
 * Resolve wraps the field and its INamed3 view in a resolver, and ResolveCore does the work. An
 * invalid name gives an error command and an unknown name gives null. Otherwise the block's
 * sections are moved and imported in front of the field end, and a formatter is returned.
 */
using ZenbeMex.Fields;

internal sealed partial class BuildingBlockResolver
{
    private BuildingBlockResolver(Field field, INamed3 named)
    {
        this.field = field;
        this.named = named;
    }

    internal static FieldCommandBase Resolve(Field field)
    {
        // The cast throws InvalidCastException if the field does not implement INamed3.
        BuildingBlockResolver resolver = new BuildingBlockResolver(field, (INamed3)field);
        return resolver.ResolveCore();
    }

    private FieldCommandBase ResolveCore()
    {
        if (!StringHelper.IsValid(named.Name))
            return new FieldErrorCommand(field, StringTable2.Lookup(-2076805081));
        ZenbeMex.BuildingBlocks.BuildingBlock block = field.GetFieldDocument().GetGlossaryDocument().FindBuildingBlock(named.Name);
        if (block == null)
            return null;
        // Update handling stays suspended until both the move and the post-import processing of
        // the moved range have finished.
        using (field.GetUpdateContext().Suspend())
        {
            NodeRange range = FieldTypes.CreateFieldRange(block.FirstSection, block.LastSection);
            NodeImporter importer = new NodeImporter(range.GetDocument(), field.GetOwnerDocument(), ZenbeMex.ImportFormatMode.UseDestinationStyles);
            NodeRelocator.MoveRange(range, field.End, importer, null, MoveOptions.ImportAndInsert);
            ProcessImportedRange(range, importer);
        }
        return new FieldFormatter(field);
    }

    private readonly Field field;
    private readonly INamed3 named;
}
