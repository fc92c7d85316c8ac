/*
 * Keeps idle objects of type T in a HashSet and hands them out through the explicitly implemented
 * IPool<T>, so Get, Return and CopyTo can only be called through an IPool<T> reference. When the
 * set is empty, new objects come from cloning original or, failing that, from Constructor. The
 * optional Recycler, Disabler and Activator delegates run when an object is returned, when it goes
 * idle and when it is handed out. Subclasses change creation through MakeNew and Instantiated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GenericPool<T> : UnityEngine.Object, IPool<T> where T : UnityEngine.Object
{
	protected HashSet<T> pool;

    protected T original;
    protected Func<T> Constructor;

    protected Action<T> Recycler;
    protected Action<T> Disabler;
    protected Action<T> Activator;

    public GenericPool(T original, int initialSize, Action<T> Recycler, Action<T> Disabler, Action<T> Activator)
    {
        pool = new HashSet<T>();

        this.original = original;
        this.Recycler = Recycler;
        this.Disabler = Disabler;
        this.Activator = Activator;

        for (int i = 0; i < initialSize; i++)
        {
            pool.Add(MakeNew());
        }
    }

    public GenericPool(Func<T> Constructor, int initialSize, Action<T> Recycler, Action<T> Disabler, Action<T> Activator)
    {
        pool = new HashSet<T>();

        this.Constructor = Constructor;
        this.Recycler = Recycler;
        this.Disabler = Disabler;
        this.Activator = Activator;

        for (int i = 0; i < initialSize; i++)
        {
            pool.Add(MakeNew());
        }
    }

    protected GenericPool()
		: base()
    { }
	
	#region IPool implementation

    T IPool<T>.Get()
    {
        T result;
        // An empty pool grows by one instead of failing, and the new object joins the set only
        // once it is returned.
        if (Count == 0)
        {
            result = MakeNew();
        }
        else
        {
			// A HashSet has no order, so it is unspecified which idle object is handed out.
			result = pool.First();
			pool.Remove(result);
        }

        if (Activator != null)
        {
            Activator(result);
        }
        return result;
    }

	void IPool<T>.Return(T objectToPool)
    {
        if (Recycler != null)
        {
            Recycler(objectToPool);
        }

        if (Disabler != null)
        {
            Disabler(objectToPool);
        }

        // Because this is a set, returning an object it already holds still leaves a single entry.
        pool.Add(objectToPool);
    }

	void IPool<T>.CopyTo(T[] array)
	{
		pool.CopyTo(array);
	}
	
	public int Count
	{
        get { return pool.Count; }
	}
	#endregion

    // if we have an original, use it to create. If not, use Constructor.
    protected virtual T MakeNew()
    {
        // Disabler runs on every new object, so objects made up front and objects made on demand
        // both start idle, and Activator in Get undoes that.
        T result;
        if (original != null)
        {
            result = (T)UnityEngine.Object.Instantiate(original);
            Instantiated(result);
            if (Disabler != null)
            {
                Disabler(result);
            }
        }
        else if (Constructor != null)
        {
            result = Constructor();
            Instantiated(result);
            if (Disabler != null)
            {
                Disabler(result);
            }
        }
        else
        {
            result = null;
            Debug.Log("couldn't create object for pool because there was no original to copy and no constructor provided.");
        }

        return result;
    }

    //original has just been instantiated, give the subclasses a chance to alter it. 
    protected virtual void Instantiated(T copy)
    {}
}
