using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using System.Collections.Generic;

/// <summary>
/// Represents the Layouts for Rendering process.
/// </summary>
internal sealed class Bounds3
{
    /// <summary>Initializes an instance of the <see cref="Bounds3"/> class.</summary>
    /// <param name="layout">Layout instance.</param>
    /// <param name="entities">Enitites list.</param>
    /// <param name="blockTableObject">blockTableObject instance.</param>
    /// <param name="block">Block instance.</param>
    /// <param name="flag1">First flag value.</param>
    /// <param name="flag2">Second flag value.</param>
    public Bounds3(CadLayout layout, ICollection<CadEntityBase> entities, CadBlockTableObject blockTableObject,
        CadBlockEntity block, bool flag1, bool flag2)
    {
        // All fields are readonly and set only here, so an instance never changes after
        // construction.
        this.layout = layout;
        // The collection is stored as given, so later changes made by the caller show through
        // Entities.
        this.Entities = entities;
        BlockTable = blockTableObject;
        Block = block;
        Flag1 = flag1;
        Flag2 = flag2;
    }

    /// <summary>Readonly field of <see cref="CadLayout"/> type.</summary>
    public readonly CadLayout layout;
    /// <summary>Readonly field for <see cref="CadBlockTableObject"/> instance.</summary>
    public readonly CadBlockTableObject BlockTable;
    /// <summary>Readonly field for <see cref="CadBlockEntity"/>.</summary>
    public readonly CadBlockEntity Block;
    /// <summary>Readonly collection field for <see cref="CadEntityBase"/>.</summary>
    public readonly ICollection<CadEntityBase> Entities;
    /// <summary>Readonly field for the first flag.</summary>
    public readonly bool Flag1;
    /// <summary>Readonly field for the second flag.</summary>
    public readonly bool Flag2;
}
