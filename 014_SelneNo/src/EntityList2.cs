/*
 * A list of CAD entities with a shallow clone and a pass that moves dictionary variables under
 * their owning dictionaries.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class EntityList2 : List<CadEntity8>, ICloneable
{
      public EntityList2()
      {
      }

      public object Clone()
      {
            // This is a shallow copy: the new list holds the same entity objects.
            EntityList2 copy = new EntityList2();
            foreach (CadEntity8 item in this)
            {
                  copy.Add(item);
            }
            return copy;
      }

      public void AttachEntitiesToOwners()
      {
            // Every DictionaryVariableEntity leaves the list here. One whose media name is null,
            // or matches no dictionary's layer name case-insensitively, is attached nowhere and is
            // gone from the result.
            List<CadEntity8> list = this.FindAll((CadEntity8 entity) => entity is DictionaryVariableEntity);
            this.RemoveAll((CadEntity8 entity) => entity is DictionaryVariableEntity);
            Dictionary<string, DictionaryObject> dictionary = new Dictionary<string, DictionaryObject>();
            foreach (CadEntity8 entity in this)
            {
                  if (entity is DictionaryObject)
                  {
                        // Add throws if two dictionaries share a layer name after lowercasing.
                        dictionary.Add(entity.GetLayerName().ToLower(), (DictionaryObject)entity);
                  }
            }
            foreach (DictionaryVariableEntity variableEntity in list)
            {
                  DictionaryObject owner;
                  if (variableEntity.GetMedia() != null && dictionary.TryGetValue(variableEntity.GetMedia().ToLower(), out owner))
                  {
                        owner.GetChildren().Add((CadNamedObject)variableEntity);
                  }
            }
      }
}
