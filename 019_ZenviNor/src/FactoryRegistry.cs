/*
 * Keeps six string keys, each paired with a LazyValue wrapping a TextFont producer, and passes
 * each pair to the registry's droj in the constructor. Contains asks the registry's drom about a
 * key, and Get returns GetValue of the LazyValue that drok yields for that key. The producer
 * delegates are kept in static fields of FactoryHolder, so every FactoryRegistry instance reuses
 * the same six delegates once they are first created.
 */
using System;

internal sealed class FactoryRegistry
{
    private Registry2<LazyValue<TextFont>> factories;

    [Serializable]
    private sealed class FactoryHolder
    {
        /// <summary>
        /// This single Instance is the target of every method-group delegate below.
        /// </summary>
        public static readonly FactoryRegistry.FactoryHolder Instance = new FactoryRegistry.FactoryHolder();

        /// <summary>
        /// Each of these static caches is filled by the first registry constructed and is shared by
        /// all later registries.
        /// </summary>
        public static Producer<TextFont> DefaultFactory;

        public static Producer<TextFont> FirstFactory;

        public static Producer<TextFont> SecondFactory;

        public static Producer<TextFont> ThirdFactory;

        public static Producer<TextFont> FourthFactory;

        public static Producer<TextFont> FifthFactory;

        internal TextFont CreateFirst()
        {
            return FontPresets.CreateTitleFont();
        }

        internal TextFont CreateSecond()
        {
            return FontPresets.CreateFooterFont();
        }

        internal TextFont CreateThird()
        {
            return FontPresets.CreateLegendFont();
        }

        internal TextFont CreateFourth()
        {
            return FontPresets.CreateHeaderFont();
        }

        internal TextFont CreateFifth()
        {
            return FontPresets.CreateCaptionFont();
        }
    }

    public FactoryRegistry()
    {
        this.factories = new Registry2<LazyValue<TextFont>>();
        Registry2<LazyValue<TextFont>> registry = this.factories;
        string bodyKey = ResourceStrings2.GetString(-923520268);
        Producer<TextFont> bodyFactory;
        // Only when nothing is cached yet is a new delegate created and stored, and either way
        // that delegate is used.
        if ((bodyFactory = FactoryRegistry.FactoryHolder.DefaultFactory) == null)
        {
            // The body font is produced by a lambda rather than a holder method, but it is cached
            // in the same way.
            bodyFactory = (FactoryRegistry.FactoryHolder.DefaultFactory = new Producer<TextFont>(() => FontPresets.CreateBodyFont()));
        }
        registry.droj(bodyKey, new LazyValue<TextFont>(bodyFactory));
        Registry2<LazyValue<TextFont>> registry2 = this.factories;
        string titleKey = ResourceStrings2.GetString(-923520314);
        Producer<TextFont> titleFactory;
        if ((titleFactory = FactoryRegistry.FactoryHolder.FirstFactory) == null)
        {
            titleFactory = (FactoryRegistry.FactoryHolder.FirstFactory = new Producer<TextFont>(FactoryRegistry.FactoryHolder.Instance.CreateFirst));
        }
        registry2.droj(titleKey, new LazyValue<TextFont>(titleFactory));
        // These four registrations follow the same cache-or-create pattern in compressed form,
        // using ??.
        this.factories.droj(ResourceStrings2.GetString(-923520309), new LazyValue<TextFont>(FactoryRegistry.FactoryHolder.SecondFactory ?? (FactoryRegistry.FactoryHolder.SecondFactory = new Producer<TextFont>(FactoryRegistry.FactoryHolder.Instance.CreateSecond))));
        this.factories.droj(ResourceStrings2.GetString(-923520304), new LazyValue<TextFont>(FactoryRegistry.FactoryHolder.ThirdFactory ?? (FactoryRegistry.FactoryHolder.ThirdFactory = new Producer<TextFont>(FactoryRegistry.FactoryHolder.Instance.CreateThird))));
        this.factories.droj(ResourceStrings2.GetString(-923520338), new LazyValue<TextFont>(FactoryRegistry.FactoryHolder.FourthFactory ?? (FactoryRegistry.FactoryHolder.FourthFactory = new Producer<TextFont>(FactoryRegistry.FactoryHolder.Instance.CreateFourth))));
        this.factories.droj(ResourceStrings2.GetString(-923520326), new LazyValue<TextFont>(FactoryRegistry.FactoryHolder.FifthFactory ?? (FactoryRegistry.FactoryHolder.FifthFactory = new Producer<TextFont>(FactoryRegistry.FactoryHolder.Instance.CreateFifth))));
    }

    public bool Contains(string key)
    {
        return this.factories.drom(key);
    }

    public TextFont Get(string key)
    {
        // Each call goes through GetValue of the stored LazyValue instead of calling a FontPresets
        // method directly.
        return this.factories.drok(key).GetValue();
    }
}
