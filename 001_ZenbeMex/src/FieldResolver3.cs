/*
 * Keeps an ordered list of field resolvers and answers field lookups, giving the builder's own
 * resolver the first say and falling back to the list when it is absent or returns null.
 */
using System;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

internal sealed class FieldResolver3 {
   [Link]
   private readonly FieldBuilder2 builder;
   private readonly FieldResolverList resolvers;

   internal FieldResolver3(FieldBuilder2 builder, FieldResolverList resolvers) {
      this.builder = builder;
      this.resolvers = resolvers;
   }

   internal void Store(IFieldResolver resolver) {
      this.resolvers.Add(resolver);
   }

   /// <summary>
   /// Matching is by exact runtime type, so a subclass instance does not count; if one exists, the
   /// argument is dropped and the stored one is returned.
   /// </summary>
   internal T GetOrStore<T>(T resolver) where T : IFieldResolver {
      IFieldResolver existing = this.FindByType(resolver.GetType());
      if(existing != null) {
         return (T)existing;
      } else {
         this.resolvers.Add(resolver);
         return resolver;
      }
   }

   internal void Remove(IFieldResolver resolver) {
      this.resolvers.Remove(resolver);
   }

   internal FieldResult ResolveField(Field field) {
      if(this.builder.cjmg() != null) {
         FieldResult result = this.builder.cjmg().aztv(field);
         if(result != null) {
            return result;
         }
      }

      return this.resolvers.ResolveField(field);
   }

   internal object ResolveFieldValue(Field field) {
      return this.resolvers.ResolveValue(field);
   }

   internal IFieldResolver FindByType(Type type) {
      IFieldResolver found = null;

      // The loop never breaks, so if the list holds several resolvers of the type, the last one
      // wins.
      foreach(IFieldResolver resolver in this.resolvers) {
         if(resolver.GetType() == type) {
            found = resolver;
         }
      }

      return found;
   }
}
