/*
 * Filters descriptors for a resolver. Only method-context descriptors that are not declared on the
 * target type or one of its bases are accepted, and subclasses decide the rest in IsMatch. When a
 * descriptor has arguments and any rule is active, argument and mapping lookups go through
 * GetCacheEntry. Otherwise they fall back to the descriptor's own providers and options.
 */
using System;
using System.Collections.Generic;

internal abstract partial class TypeFilteredResolver : DescriptorResolverBase
{
    private Type targetType;
    private Dictionary<DescriptorBase, CacheEntry> cache;

    protected abstract bool IsMatch(DescriptorBase descriptor);

    protected sealed override bool IsAccepted(DescriptorBase descriptor)
    {
        if (descriptor.GetContext() != BindingKind.Method)
        {
            return false;
        }
        // Descriptors declared on the target type itself or on any type it derives from or
        // implements are rejected. For example, a method declared on object is rejected for any
        // target type.
        if (IsDeclaredOnTargetType(descriptor))
        {
            return false;
        }
        return IsMatch(descriptor);
    }

    private bool IsDeclaredOnTargetType(DescriptorBase descriptor)
    {
        // Without a target type nothing is excluded on this ground.
        if (targetType == null)
        {
            return false;
        }
        return descriptor.GetDeclaringType().IsAssignableFrom(targetType);
    }

    internal void SetTargetType(Type type)
    {
        targetType = type;
    }

    protected sealed override ArgumentBinding GetElementAt(DescriptorBase descriptor, int index)
    {
        if (HasMatchingRule(descriptor))
        {
            return GetCacheEntry(descriptor).GetArgument(index);
        }
        return descriptor.GetProviders()[index];
    }

    protected sealed override TypeMapping GetRuleKind(DescriptorBase descriptor)
    {
        if (HasMatchingRule(descriptor))
        {
            return GetCacheEntry(descriptor).GetMapping();
        }
        return descriptor.GetOptions();
    }

    protected bool HasMatchingRule(DescriptorBase descriptor)
    {
        // Beyond this argument check the result does not depend on the descriptor: any single
        // active rule is enough.
        if (!descriptor.HasArguments())
        {
            return false;
        }
        for (int i = 0; i < GetRules().Length; i++)
        {
            if (GetRules()[i].IsActive())
            {
                return true;
            }
        }
        return false;
    }

    protected sealed override bool IsFixedSize()
    {
        return true;
    }

    private sealed partial class CacheEntry
    {
        private readonly DescriptorBase descriptor;
        private TypeMapping mapping;
        private ArgumentBinding[] arguments;

        /// <summary>
        /// Only the descriptor is set here; the mapping and arguments fields start as null.
        /// </summary>
        internal CacheEntry(DescriptorBase descriptor)
        {
            this.descriptor = descriptor;
        }
    }
}
