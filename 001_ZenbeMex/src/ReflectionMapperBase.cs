/*
 * Abstract base for mapping the members of a reflected type. It keeps the target System.Type and a
 * depth counter, and leaves the per-type steps and the per-member steps to subclasses; each member
 * step gets a candidate, an index and a MemberInfo. WriterType caches typeof(ReflectionWriter)
 * once for all subclasses.
 */
using System;
using System.Reflection;
internal abstract partial class ReflectionMapperBase
{
    protected abstract void BeginType(string name);
    protected abstract void Reset();
    protected abstract ReflectionWriter CreateWriter(ReflectedMemberSet members);
    protected abstract void MapMember(Candidate3 candidate, int index, MemberInfo member, ReflectionMapperBase.MemberKind kind);
    protected abstract void ValidateMember(Candidate3 candidate, int index, MemberInfo member);
    protected abstract void VisitMember(Candidate3 candidate, int index, MemberInfo member);
    private readonly System.Type targetType;
    private int depth;
    protected ReflectionMapperBase(System.Type targetType)
    {
        this.targetType = targetType;
    }
    protected static readonly Type WriterType = typeof(ReflectionWriter);
}
