using System.Collections;

internal sealed class ListenerCollection : IEnumerable
{
    /// <summary>
    /// Событие, которое возникает при добавлении нового примитива в коллекцию
    /// </summary>
    internal AabbCollection AddedHandlers;
    /// <summary>
    /// Событие, которое возникает при удалении примитива из коллекции
    /// </summary>
    internal EntryCollection RemovedHandlers;
    /// <summary>
    /// Событие, которое возникает при очистке коллекции
    /// </summary>
    internal ItemCollection9 ClearedHandlers;
    private System.Collections.ArrayList items = new System.Collections.ArrayList();

    internal ListenerCollection()
    {
        AddedHandlers = new AabbCollection();
        RemovedHandlers = new EntryCollection();
        ClearedHandlers = new ItemCollection9();
    }

    /// <summary>
    /// Добавляет примитив к коллекции 
    /// </summary>
    /// <param name="primitive">Примитив, добавляемый к коллекции</param>
    public void Add(EquatableKey primitive)
    {
        items.Add(primitive);
        OnAdded(primitive);
    }

    /// <summary>
    /// Удаляет примитив из коллекции
    /// </summary>
    /// <param name="primitive">Примитив, удаляемый из коллекции</param>
    public void Remove(EquatableKey primitive)
    {
        items.Remove(primitive);
        OnRemoved(primitive);
    }

    /// <summary>
    /// Удаляет все примитивы из коллекции.
    /// </summary>
    public void Clear()
    {
        items.Clear();
        OnCleared();
    }

    /// <summary>
    /// Получает количество примитивов, содержащихся в коллекции.
    /// </summary>
    /// <returns>Количество примитивов, содержащихся в коллекции. </returns>
    public int GetCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Значение, определяющее, содержится ли объект в коллекции
    /// </summary>
    /// <param name="value">Значение объекта для поиска</param>
    /// <returns>True, если объект содержиться в коллекции</returns>
    public bool Contains(EquatableKey value)
    {
        foreach (EquatableKey b in items)
        {
            if (b.Equals(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Получает примитив, расположенный по указанному индексу
    /// </summary>
    /// <param name="index">Индекс примитива, который требуется получить</param>
    /// <returns>Примитив, расположенный по заданному индексу</returns>
    public EquatableKey this[int index]
    {
        get
        {
            return (EquatableKey)items[index];
        }
    }

    /// <summary>
    /// Получает объект, реализующий интерфейс System.Collections.IEnumerator.
    /// </summary>
    /// <returns>Объект, реализующий интерфейс System.Collections.IEnumerator</returns>
    public IEnumerator GetEnumerator()
    {
        return items.GetEnumerator();
    }

    private void OnAdded(EquatableKey primitive)
    {
        if (AddedHandlers != null && AddedHandlers.Count != 0)
        {
            foreach (IEventSink handler in AddedHandlers)
            {
                handler.Publish(this, new PayloadEventArgs2(primitive));
            }
        }
    }

    private void OnRemoved(EquatableKey primitive)
    {
        if (RemovedHandlers != null && RemovedHandlers.Count != 0)
        {
            foreach (IStateApplier handler in RemovedHandlers)
            {
                handler.ApplyState(this, new PayloadEventArgs2(primitive));
            }
        }
    }

    private void OnCleared()
    {
        if (ClearedHandlers != null && ClearedHandlers.Count != 0)
        {
            foreach (IPushable handler in ClearedHandlers)
            {
                handler.Push(this);
            }
        }
    }
}
