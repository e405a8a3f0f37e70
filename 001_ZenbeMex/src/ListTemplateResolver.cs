/*
 * Pairs a list target formatted from a ListOverrideKey with an ivt definition and returns them as
 * fmi. BuildListPair always makes both fresh. ResolveListPair formats a fresh target and compares
 * it with an existing one. It may drop the target (null) or take the definition from it, and it
 * resets levels that the existing list lacks.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Rendering;
using System.Collections.Generic;

internal sealed class ListTemplateResolver
{
    private readonly Document document;
    private readonly hin context;
    private readonly ListLevelApplier applier;

    internal ListTemplateResolver(Document document, hin context, IList<LayoutPair2> pairs, psf settings)
    {
        this.document = document;
        this.context = context;
        this.applier = new ListLevelApplier(pairs, this.document.Styles, settings);
    }

    internal fmi BuildListPair(ListOverrideKey key)
    {
        ListDefinitionTarget target = new ListDefinitionTarget(this.document);
        ivt definition = new ivt(this.document, this.context);
        this.applier.ApplyListFormatting(target, key);
        return new fmi(target, definition);
    }

    internal fmi ResolveListPair(ListDefinitionTarget existing, ListOverrideKey key)
    {
        ListDefinitionTarget target = new ListDefinitionTarget(this.document);
        ivt definition = null;
        this.applier.ApplyListFormatting(target, key);
        if (!HasStyleMismatch(target, existing))
        {
            // An existing single-level list met by a multilevel or hybrid target: ehhn decides
            // whether the target is dropped; otherwise the target is kept and gets a fresh
            // definition below.
            if ((existing.ehhj() == ngj.SingleLevel) && ((target.ehhj() == ngj.HybridMultiLevel) || (target.ehhj() == ngj.MultiLevel)))
            {
                if (target.ehhn())
                {
                    target = null;
                }
                else
                {
                    definition = null;
                }
            }
            else if (!HasChangedLevel(target, existing))
            {
                // No level changed, so the definition comes from the target and the target itself
                // is dropped.
                definition = target.ehhe(this.document, this.context);
                target = null;
            }
        }
        if (target != null)
        {
            // Only levels past the existing list's count are reset, and only where citl is set.
            // Example: with 1 existing level and 9 target levels, indexes 1 to 8 are checked.
            for (int index = 0; index < target.ehho().atif(); index++)
            {
                if (index < existing.ehho().atif())
                {
                    continue;
                }
                ListLevelOverride levelOverride = target.ehho()[index];
                if (levelOverride.citl)
                {
                    ListLevelApplier.ResetLevel(levelOverride.citq());
                }
            }
        }
        // Every path that leaves definition null gets a new ivt here, so the pair always has a
        // definition while the target may be null.
        if (definition == null)
        {
            definition = new ivt(this.document, this.context);
        }
        return new fmi(target, definition);
    }

    private static bool HasStyleMismatch(ListDefinitionTarget target, ListDefinitionTarget existing)
    {
        // Only a target with ehhi set can mismatch, and only when its ehhg().euwy() differs from
        // the existing one's.
        return (target.ehhi() && !(target.ehhg().euwy() == existing.ehhg().euwy()));
    }

    private static bool LevelsDiffer(ListLevel first, ListLevel second)
    {
        // Compares thirteen properties; fgnv and fgnw go through eela and the rest through !=.
        return ((((((((((first.Alignment != second.Alignment) || (first.IsLegal != second.IsLegal)) || (first.fgns() != second.fgns())) || (first.fgny() != second.fgny())) || (first.fgnn() != second.fgnn())) || (first.NumberFormat != second.NumberFormat)) || (first.NumberStyle != second.NumberStyle)) || (first.fgnl() != second.fgnl())) || (first.RestartAfterLevel != second.RestartAfterLevel)) || (first.TabPosition != second.TabPosition)) || ((((first.TrailingCharacter != second.TrailingCharacter) || !first.fgnv().eela(second.fgnv())) || !first.fgnw().eela(second.fgnw())));
    }

    private static bool HasChangedLevel(ListDefinitionTarget target, ListDefinitionTarget existing)
    {
        // Checks at most nine levels, and only indexes present in both lists; an index counts only
        // when the target override has citk set.
        for (int index = 0; index < 9; index++)
        {
            if ((index >= target.ehho().atif()) || (index >= existing.ehho().atif()))
            {
                continue;
            }
            ListLevelOverride targetOverride = target.ehho()[index];
            ListLevelOverride existingOverride = existing.ehho()[index];
            if (targetOverride.citk && LevelsDiffer(targetOverride.citq(), existingOverride.citq()))
            {
                return true;
            }
        }
        return false;
    }
}
