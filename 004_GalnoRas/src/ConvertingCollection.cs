/*
 * Presents a collection-valued node as a lazily converted sequence. Create looks up the
 * single-argument field bundle and a type mapping for it, chosen by the reverse flag. It returns
 * null when either lookup fails, so callers must handle a null holder. Object() does no work up
 * front: it wraps the source's current enumerable in a ConvertingEnumerable, and conversion runs
 * only as the enumerator advances. The type-related ExpressionTarget members forward to the
 * mapping.
 */
using System;
using System.Collections;

internal sealed partial class ConvertingCollection : IObjectHolder, ExpressionTarget
{
    readonly ResolvableNode source;
    readonly ResultBundle bundle;
    readonly TypeMapping mapping;
    readonly bool reverse;

    ConvertingCollection(ResolvableNode source, ResultBundle bundle, TypeMapping mapping, bool reverse)
    {
        this.source = source;
        this.bundle = bundle;
        this.mapping = mapping;
        this.reverse = reverse;
    }

    internal static IObjectHolder CreateForward(ResolvableNode source, ResolvableNode field, IPropertyContainer properties)
    {
        return Create(source, field, properties, false);
    }

    internal static IObjectHolder CreateReverse(ResolvableNode source, ResolvableNode field, IPropertyContainer properties)
    {
        return Create(source, field, properties, true);
    }

    private static IObjectHolder Create(ResolvableNode source, ResolvableNode field, IPropertyContainer properties, bool reverse)
    {
        var bundle = FieldAccessors.GetSingleArgField(field);
        if (bundle == null)
        {
            return null;
        }

        // reverse picks TypeRegistry3.bnzf, otherwise bnze. Both receive the bundle's Source()
        // cast to TypeMapping, which throws InvalidCastException if it is some other type.
        var mapping = reverse ? TypeRegistry3.bnzf((TypeMapping)bundle.Source(), properties) : TypeRegistry3.bnze((TypeMapping)bundle.Source(), properties);
        if (mapping == null)
        {
            return null;
        }

        return new ConvertingCollection(source, bundle, mapping, reverse);
    }

    object IObjectHolder.Object()
    {
        // source.Object() is read on every call, so each enumerable reflects the source's current
        // value; a result that is not IEnumerable throws InvalidCastException here.
        var enumerable = (IEnumerable)this.source.Object();
        return new ConvertingEnumerable(enumerable, this.bundle, this.reverse);
    }

    Type ExpressionTarget.__n4f6d35719f9a77244a2c6c2b()
    {
        return this.mapping.__n4f6d35719f9a77244a2c6c2b();
    }

    object ExpressionTarget.GetConstantValue()
    {
        return this.mapping.GetConstantValue();
    }

    object ExpressionTarget.GetDefaultValue()
    {
        return this.mapping.GetDefaultValue();
    }

    /// <summary>
    /// Always reports false, whatever the mapping holds.
    /// </summary>
    bool ExpressionTarget.IsValid()
    {
        return false;
    }

    private sealed partial class ConvertingEnumerable : IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly IEnumerable source;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ResultBundle bundle;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly bool reverse;

        internal ConvertingEnumerable(IEnumerable source, ResultBundle bundle, bool reverse)
        {
            this.source = source;
            this.bundle = bundle;
            this.reverse = reverse;
        }

        public IEnumerator GetEnumerator()
        {
            // The enumerator kind is fixed by reverse and built through the buhi or buhh factory
            // on ConvertingEnumerator.
            if (this.reverse)
            {
                return ConvertingEnumerator.buhi(this);
            }
            return ConvertingEnumerator.buhh(this);
        }

        internal abstract partial class ConvertingEnumerator : IEnumerator
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly ConvertingEnumerable parent;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private ForwardingEnumerator enumerator;

            public abstract object Current
            {
                get;
            }

            /// <summary>
            /// Reset is virtual and runs before the derived constructor body, so the overrides in
            /// both subclasses must not rely on fields set in their own constructors.
            /// </summary>
            protected ConvertingEnumerator(ConvertingEnumerable parent)
            {
                this.parent = parent;
                this.Reset();
            }

            public virtual bool MoveNext()
            {
                return this.enumerator.TryAdvance();
            }

            /// <summary>
            /// Restarting builds a fresh enumerator from parent.source instead of resetting the old
            /// one, so the source is enumerated again from its start.
            /// </summary>
            public virtual void Reset()
            {
                enumerator = new ForwardingEnumerator(parent.source.GetEnumerator());
            }

            internal sealed class ValueConvertingEnumerator : ConvertingEnumerator, IEnumerator
            {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                private object value;

                internal ValueConvertingEnumerator(ConvertingEnumerable parent) : base(parent)
                {
                }

                /// <summary>
                /// Converts once per step and caches the result, so repeated Current reads do not
                /// repeat the buhh call; once the end is reached, Current is null.
                /// </summary>
                public override bool MoveNext()
                {
                    var hasCurrent = base.MoveNext();
                    this.value = hasCurrent ? this.buhh() : null;
                    return hasCurrent;
                }

                public override void Reset()
                {
                    base.Reset();
                    value = null;
                }

                public override object Current
                {
                    get
                    {
                        return this.value;
                    }
                }
            }

            internal sealed class FlatteningEnumerator : ConvertingEnumerator, IEnumerator
            {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                private ForwardingEnumerator inner;

                internal FlatteningEnumerator(ConvertingEnumerable parent) : base(parent)
                {
                }

                /// <summary>
                /// Each outer element is turned by buhh into an IEnumerable whose items are yielded
                /// in order, and the loop skips empty ones. Example: outer elements giving [a, b],
                /// [], [c] yield a, b, c.
                /// </summary>
                public override bool MoveNext()
                {
                    while (true)
                    {
                        if (this.inner != null && this.inner.TryAdvance())
                        {
                            return true;
                        }
                        if (!base.MoveNext())
                        {
                            return false;
                        }
                        this.inner = new ForwardingEnumerator(((IEnumerable)this.buhh()).GetEnumerator());
                    }
                }

                public override void Reset()
                {
                    base.Reset();
                    // Clearing inner makes the next MoveNext start over from the first outer
                    // element instead of finishing the old inner collection.
                    inner = null;
                }

                public override object Current
                {
                    get
                    {
                        // Valid only after MoveNext has returned true; before that, inner is null
                        // and reading Current throws.
                        return this.inner.CurrentValue();
                    }
                }
            }
        }
    }
}
