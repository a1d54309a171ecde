using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive clones of a prefab kept under a parent; Pop activates one, growing the pool when empty.
/// </summary>
public class ObjectPool<T> where T : Component {
    private T prefab;
    private string name;
    private Transform parent;
    private int growCount;
    private Stack<T> pool = new Stack<T>();

    public ObjectPool(T prefab, string name, Transform parent, int initCount, int growCount) {
        this.prefab = prefab;
        this.name = name;
        this.parent = parent;
        this.growCount = growCount;
        Grow(initCount);
    }

    private void Grow(int count) {
        for (int i = 0; i < count; i++) {
            T obj = Object.Instantiate(prefab);
            obj.transform.SetParent(parent, false);
            obj.name = name;
            obj.gameObject.SetActive(false);
            pool.Push(obj);
        }
    }

    public T Pop() {
        return Pop(false);
    }

    /// <summary>
    /// isLastSibling puts the object in front of its siblings, e.g. a flying coin.
    /// </summary>
    public T Pop(bool isLastSibling) {
        if (pool.Count == 0)
            Grow(Mathf.Max(1, growCount));

        T obj = pool.Pop();
        obj.gameObject.SetActive(true);
        if (isLastSibling)
            obj.transform.SetAsLastSibling();
        return obj;
    }

    public void Push(T obj) {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(parent, false);
        pool.Push(obj);
    }
}
