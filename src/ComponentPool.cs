/*
 * Pools components of type T, by default adding each new one to a single shared GameObject; only
 * creation is overridden, so Get and Return come from GenericPool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComponentPool<T> : GenericPool<T> where T : Component
{
    protected GameObject attachedObject;

    public ComponentPool(GameObject attachedObject, int initialSize, Func<T> Constructor = null, Action<T> Recycler = null)
    {
        pool = new HashSet<T>();
        this.attachedObject = attachedObject;
        this.Constructor = Constructor;
        this.Recycler = Recycler;

        // The fields are assigned before this loop because MakeNew reads Constructor and
        // attachedObject.
        for (int i = 0; i < initialSize; i++)
        {
            pool.Add(MakeNew());
        }
    }

    protected ComponentPool()
        : base()
    { }

    protected override T MakeNew()
    {
        if (Constructor != null)
        {
            return Constructor();
        }
        return attachedObject.AddComponent<T>();
    }
}
