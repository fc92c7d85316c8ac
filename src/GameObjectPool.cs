/*
 * Pools copies of an original GameObject. The base MakeNew clones the original, and Instantiated
 * reparents each copy and can reset its transform. Disable and Activate are installed as the
 * pool's hooks, so idle copies are inactive and can also be hidden from the hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : GenericPool<GameObject>
{
    protected GameObject parent;
    protected bool resetTransform;
    protected bool hideInHierarchy;

    public GameObjectPool(GameObject parent, GameObject original, bool resetTransform, int initialSize, 
        Action<GameObject> Recycler = null,
        bool hideInHierarchy = false)
    {
        pool = new HashSet<GameObject>();
        this.parent = parent;
        this.original = original;
        this.resetTransform = resetTransform;
        this.Recycler = Recycler;

        // The hooks are set before the fill loop, so the copies made in advance also go through
        // Disable and start inactive.
        Disabler = Disable;
        Activator = Activate;
        this.hideInHierarchy = hideInHierarchy;

        for (int i = 0; i < initialSize; i++)
        {
            pool.Add(MakeNew());
        }
    }

    protected override void Instantiated(GameObject go)
    {
        base.Instantiated(go);

        if (original != null)
        {
            // gameobject pool, use the parent param
            if (parent != null)
            {
                // Each copy takes the parent's layer as well as its transform.
                go.transform.parent = parent.transform;
                go.SetLayerRecursively(parent.layer);
            }

            if (resetTransform)
            {
                go.ResetTransform();
            }
        }
    }

    public void Disable(GameObject go)
    {
        go.SetActive(false);
        if (hideInHierarchy)
        {
            go.hideFlags = HideFlags.HideInHierarchy;
        }
    }

    public void Activate(GameObject go)
    {
        // The hide flag is cleared before activation, so the object shows in the hierarchy from
        // the moment it becomes active.
        if (hideInHierarchy)
        {
            go.hideFlags = HideFlags.None;
        }
        go.SetActive(true);
    }
}
