using UnityEngine;
using System.Collections.Generic;

/*  
When you attach this script to an object and set that object to be a prefab, objects of the prefab's type
will be recycled to reduce garbage collection. Currently to use a RecycleableObject, you must call Free() to
free an object and GetNext() to find one.

This is only useful for prefabs which have a large and variable number of instances, as this will cause those instances
to build up in memory so they can be reused later.

Make sure to call SetActive to change the active state of the object rather than using gameObject.active, as the recycler must know
what objects are active.
*/
public class RecycleableObject : MonoBehaviour {

    private ObjectRecycler _recycler = null;
    public ObjectRecycler recycler { get { return _recycler; } set { _recycler = value; } }

    private RecycleableObject _original = null;
    public RecycleableObject original { get { return _original; } set { _original = value; } }


    public int objectCount;
    public GameObject[] children;

    private LinkedListNode<RecycleableObject> _recyclerNode;
    public LinkedListNode<RecycleableObject> recyclerNode { get { return _recyclerNode; } set { _recyclerNode = value; } }

    //These are for faster performance
    private Transform[] myChildren;
    private GameObject myGameObject;

    //Called when we register the object with the recycler. Use for one-time assignments
    public virtual void OnAdd() {
        myGameObject = gameObject;
    }

    //Called when we create the object. Use for user-made objects sharing this class
    public virtual void OnCreate() {
        SetActive(true);
    }

    //called whenever an object is spawned - call Free() on this instance to free it
    public virtual void OnSpawn(SerializableTile g) {

    }

    //called whenever an object is freed - reset any values of assignables here
    public virtual void OnFree() {
        SetActive(false);
    }

    //this is how to get and set whether an object is active, to enable
    //callbacks and cache childrens' active status correctly
    //Use RemoveFromGround() and AddToGround() rather than calling this directly!
    public void SetActive(bool a) {
        if(myGameObject.active == a)
            return;
        myGameObject.active = a;
        for(int i = 0; i < children.Length; i++) {
            children[i].active = a;
        }
    }


    /* 
    Frees this object, so it can no longer be used until GetNext() is called.
    Remember to call AddToGround() when you spawn the new instance!
    */
    public void Free() {
        recycler.freeObject(this);
    }

    //Returns the next free object, adding more objects to the pool if needed.
    //Is lazily initialized
    public RecycleableObject GetNext() {
        return recycler.nextFree;
    }

    //Caches the children objects
    public virtual void CacheChildren() {
        List<Transform> tempChildren = getAllChildren(transform);
        tempChildren.RemoveAt(0);
        children = new GameObject[tempChildren.Count];
        int i = 0;
        foreach(Transform child in tempChildren) {
            children[i] = child.gameObject;
            i++;
        }
    }

    private List<Transform> getAllChildren(Transform t) {
        List<Transform> children = new List<Transform>();
        children.Add(t);
        foreach(Transform child in t) {
            children.AddRange(getAllChildren(child));
        }
        return children;
    }
}
