using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Сборщик, разбивающий абзацы на блоки, состоящие из одного или нескольких элементов <see cref="Paragraph2"/>.
/// </summary>
internal sealed partial class BlockSplitter : LayoutBase5
{
    /// <summary>
    /// Инициализирует новый экземпляр сборщика.
    /// </summary>
    internal BlockSplitter()
    {
        Initialize();
    }

    /// <summary>
    /// Получает <see cref="ParagraphBoundsGroup"/> из элементов, которые разбиты блоками, состоящими из 1 и более
    /// элементов <see cref="Paragraph2"/>.
    /// </summary>
    protected override IReadOnlyCollection<ParagraphBoundsGroup> Split()
    {
        List<ParagraphBoundsGroup> result = new List<ParagraphBoundsGroup>();
        var block = new ParagraphBoundsGroup();
        foreach (Paragraph2 e in GetSources())
        {
            // A paragraph with no elements also passes All, so it counts as a separator and gets
            // its own block. The delegate is created on first use and kept in a static field.
            if (((IEnumerable<LayoutElement2>)e.GetElements()).All(PredicateHolder.SeparatorPredicate ?? (PredicateHolder.SeparatorPredicate = new Func<LayoutElement2, bool>(PredicateHolder.Instance.IsSeparator))))
            {
                // The pending run is closed first, so blocks keep source order and a separator
                // never joins a run.
                if (block.GetElements().Count > 0)
                {
                    result.Add(block);
                    block = new ParagraphBoundsGroup();
                }

                block.Add(e);
                result.Add(block);
                block = new ParagraphBoundsGroup();
            }
            else
            {
                block.Add(e);
            }
        }

        // Only a non-empty trailing run is kept; an empty source yields an empty collection.
        if (block.GetElements().Count > 0)
        {
            result.Add(block);
        }

        return result;
    }

    [Serializable]
    private sealed partial class PredicateHolder
    {
        public static Func<LayoutElement2, bool> SeparatorPredicate;
        public static readonly PredicateHolder Instance = new PredicateHolder();

        public PredicateHolder()
        {
        }
    }
}
