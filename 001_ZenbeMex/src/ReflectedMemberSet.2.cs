/*
 * Gathers the callable members of a type into candidates. Reflection queries constructors,
 * instance methods, static methods, properties, indexers and fields in that order, and then the
 * type itself. A member is kept only when the argument rule for its kind returns a non-null array.
 * When a mapper is given, it supplies each tag and is told of every candidate before that
 * candidate is stored. ApplyTo and ApplyToSink later walk the stored array in the same order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenbeMex.Drawing;
using ZenbeMex;
internal sealed class ReflectedMemberSet
{
/// <summary>
/// Fixed at creation; the order follows the AddMembers calls in Create, with the type's candidate
/// last when there is one.
/// </summary>
private readonly Candidate3[] candidates;
private ReflectedMemberSet(Candidate3[] items)
{
candidates = items;
}
internal static ReflectedMemberSet Create(Type type, ReflectionMapperBase mapper)
{
List<Candidate3> list = new List<Candidate3>();
AddMembers(list, type, MemberKind2.doxs, mapper);
AddMembers(list, type, MemberKind2.doxw, mapper);
AddMembers(list, type, MemberKind2.doya, mapper);
AddMembers(list, type, MemberKind2.doyd, mapper);
AddMembers(list, type, MemberKind2.doyg, mapper);
AddMembers(list, type, MemberKind2.doyj, mapper);
AddType(list, type, mapper);
return new ReflectedMemberSet(list.ToArray());
}
private static void AddMembers(List<Candidate3> list, Type type, MemberKind2 kind, ReflectionMapperBase mapper)
{
foreach (MemberInfo member in GetMembers(type, kind))
{
ArgumentInfo2[] arguments = GetArguments(member, kind);
// A null array means the member failed the filter for its kind, and no candidate is made for it.
if (arguments != null)
{
object tag = GetTag(mapper, member);
Candidate3 candidate = new Candidate3(tag, member, kind, arguments);
AddCandidate(list, candidate, tag, member, mapper);
}
}
}
private static void AddType(List<Candidate3> list, Type type, ReflectionMapperBase mapper)
{
// The type gets a candidate only when cxmu accepts it and cxng rejects it.
if (!AccessorRules.cxmu(type))
{
return;
}
if (AccessorRules.cxng(type))
{
return;
}
object tag = GetTag(mapper, (MemberInfo) null);
Candidate3 candidate = new Candidate3(tag, type);
AddCandidate(list, candidate, tag, (MemberInfo) null, mapper);
}
private static object GetTag(ReflectionMapperBase mapper, MemberInfo member)
{
// Without a mapper the tag is the member itself, which is null for the type's candidate.
if (mapper == null)
{
return member;
}
return mapper.dbat();
}
private static void AddCandidate(List<Candidate3> list, Candidate3 candidate, object tag, MemberInfo member, ReflectionMapperBase mapper)
{
if (mapper != null)
{
// The mapper sees each candidate before that candidate joins the list.
mapper.dbaq(candidate, tag, member);
}
list.Add(candidate);
}
private static MemberInfo[] GetMembers(Type type, MemberKind2 kind)
{
MemberInfo[] members;
switch (kind)
{
case MemberKind2.doxs:
// Reflection's parameterless overloads return public members only, and GetMethods includes static
// methods, so one static method can be examined under both doxw and doya.
members = type.GetConstructors();
return members;

case MemberKind2.doxw:
members = type.GetMethods();
return members;

case MemberKind2.doya:
// FlattenHierarchy adds the public static methods inherited from base classes.
members = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
return members;

case MemberKind2.doyd:
members = type.GetProperties();
return members;

case MemberKind2.doyg:
members = type.GetProperties(BindingFlags.Instance|BindingFlags.Public);
return members;

case MemberKind2.doyj:
members = type.GetFields();
return members;

default:
// Reached only for a kind outside the six handled here.
throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076730746));
}
}
private static ArgumentInfo2[] GetArguments(MemberInfo member, MemberKind2 kind)
{
switch (kind)
{
case MemberKind2.doxs:
return GetConstructorArguments((ConstructorInfo) (object) member);
case MemberKind2.doxw:
return GetMethodArguments((MethodInfo) (object) member);
case MemberKind2.doya:
return GetStaticMethodArguments((MethodInfo) (object) member);
case MemberKind2.doyd:
return GetPropertyArguments((PropertyInfo) (object) member);
case MemberKind2.doyg:
return GetIndexerArguments((PropertyInfo) (object) member);
case MemberKind2.doyj:
return GetFieldArguments((FieldInfo) (object) member);
default:
throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076730701));
}
}
private static ArgumentInfo2[] GetConstructorArguments(ConstructorInfo constructor)
{
if (AccessorRules.cxmr(constructor))
{
return null;
}
if (AccessorRules.cxng(constructor.DeclaringType))
{
return null;
}
return AccessorRules.cxms(constructor);
}
private static ArgumentInfo2[] GetMethodArguments(MethodInfo method)
{
if (AccessorRules.cxms(method))
{
return null;
}
if (TypeChecks.IsVoidType(method.ReturnType))
{
return null;
}
if (AccessorRules.cxng(method.ReturnType))
{
return null;
}
if (AccessorRules.cxmr(method))
{
return null;
}
return AccessorRules.cxmt(method);
}
private static ArgumentInfo2[] GetStaticMethodArguments(MethodInfo method)
{
// Besides being public and static, the method needs a name that starts with the looked-up prefix,
// compared ordinally.
if (!method.IsPublic || !method.IsStatic)
{
return null;
}
if (!AccessorRules.cxms(method))
{
return null;
}
if (!method.Name.StartsWith(StringTable2.Lookup(-2076730712), StringComparison.Ordinal))
{
return null;
}
if (AccessorRules.cxng(method.ReturnType))
{
return null;
}
return AccessorRules.cxmt(method);
}
private static ArgumentInfo2[] GetPropertyArguments(PropertyInfo property)
{
if (AccessorRules.cxnf(property.PropertyType))
{
return null;
}
if (AccessorRules.cxng(property.PropertyType))
{
return null;
}
// Indexed properties are left to the doyg pass, which requires at least one index parameter.
if (property.GetIndexParameters().Length != 0)
{
return null;
}
// Plain properties and fields share the single argument array ArgumentInfo2.dnye.
return ArgumentInfo2.dnye;
}
private static ArgumentInfo2[] GetIndexerArguments(PropertyInfo property)
{
MethodInfo getter = property.GetGetMethod();
// GetGetMethod() without arguments returns only a public getter, so properties that are set-only
// or have a non-public getter are skipped.
if (getter == (MethodInfo) null)
{
return null;
}
if (AccessorRules.cxng(property.PropertyType))
{
return null;
}
if (AccessorRules.cxmr(getter))
{
return null;
}
if (property.GetIndexParameters().Length == 0)
{
return null;
}
return AccessorRules.cxmt(getter);
}
private static ArgumentInfo2[] GetFieldArguments(FieldInfo field)
{
if (AccessorRules.cxnf(field.FieldType))
{
return null;
}
if (AccessorRules.cxng(field.FieldType))
{
return null;
}
return ArgumentInfo2.dnye;
}
internal void ApplyTo(ReflectionWriter writer)
{
foreach (Candidate3 candidate in candidates)
{
candidate.fbip(writer);
}
}
internal void ApplyToSink(IValueHolder3 sink)
{
foreach (Candidate3 candidate in candidates)
{
sink.Value(candidate);
}
}
}
