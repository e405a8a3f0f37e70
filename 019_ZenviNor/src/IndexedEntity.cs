/*
 * Element holder that carries an int array of indices together with the print command it was built
 * for. The constructor passes the context to ElementHolder2, then fills the inherited printCommand
 * member and the indices field. The getter and setter hand the array reference back and forth
 * without copying it, so a caller's later changes to the array show up here.
 */
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Principal;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttributeDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.DataTypes;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.FileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Objects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.Xrecord;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes.XrecordOrFileStructure;
using ZenviNor.FileFormats.Cad.CadObjects.Enums;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.Insert;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectReactor;
using ZenviNor.FileFormats.Cad.CadObjects.OldDimension;
using ZenviNor.FileFormats.Cad.CadObjects.Tolerance;
using ZenviNor.FileFormats.Cad.CadObjects.UniformResource;
using ZenviNor.FileFormats.Cad.CadObjects.XRefs;
using ZenviNor.FileFormats.Cad.ExplodingStrategies;
using ZenviNor.Internal.Ms;

internal sealed class IndexedEntity : ElementHolder2
{
    /// <summary>
    /// Internal, so code in the same assembly can also replace it directly without going through
    /// SetIndices.
    /// </summary>
    internal int[] indices;

    public IndexedEntity(ConvertContext context, PrintCommand command, int[] indices) : base(context)
    {
        printCommand = command;
        this.indices = indices;
    }

    public int[] GetIndices()
    {
        return indices;
    }

    public void SetIndices(int[] value)
    {
        indices = value;
    }
}
