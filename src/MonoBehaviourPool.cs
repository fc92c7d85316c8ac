/*
 * Keeps a pool of MonoBehaviour components that are switched off when idle rather than destroyed.
 * The constructor creates initialSize of them through MakeNew, disables each, and sets Activate
 * and Disable as the pool's switch-on and switch-off hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonoBehaviourPool<T> : ComponentPool<T> where T : MonoBehaviour {

    public MonoBehaviourPool(GameObject attachedObject, int initialSize, Func<T> Constructor = null,
                             Action<T> Recycler = null) {
        this.pool = new HashSet<T>();
        this.attachedObject = attachedObject;
        this.Constructor = Constructor;
        this.Recycler = Recycler;
        Disabler = Disable;
        Activator = Activate;

        for (int i = 0; i < initialSize; i++) {
            T n = this.MakeNew();
            n.enabled = false;
            this.pool.Add(n); //PREINACTIVE
        }
    }
    
    public void Activate(T behaviour){
        behaviour.enabled = true;
    }

    public void Disable (T behaviour){
        //eliminate any callbacks that we can
        behaviour.CancelInvoke();
        behaviour.StopAllCoroutines();
        //and then we disable the monobehaviour
        behaviour.enabled = false;
    }
}
