/*
 * Pools prefab instances: ObjectManager builds one ObjectRecycler per prefab and can free all of
 * them. Each recycler keeps instances in an active and an inactive linked list and reuses inactive
 * ones before it instantiates new ones. Every instance stores its own list node, so freeing moves
 * it between the lists without a search.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour {

	public RecycleableObject[] objects;
	public int preloadCount;

	private ObjectRecycler[] objectRecyclers;

	/// <summary>
	/// Maps a prefab's instance ID to its index in objectRecyclers; a repeated prefab makes
	/// Dictionary.Add throw.
	/// </summary>
	private Dictionary<int, int> objectIDs;
	
	public virtual void Create() {
		objectRecyclers = new ObjectRecycler[this.objects.Length];

		objectIDs = new Dictionary<int, int>();
		
		for (int i = 0; i < this.objectRecyclers.Length; i++) {
			objectRecyclers[i] = new ObjectRecycler(this.objects[i], preloadCount, null);
			objectIDs.Add(objects[i].GetInstanceID(), i);
		}
	}
	
	public virtual void InitializeObjects() {
		for (int i = 0; i < this.objectRecyclers.Length; i++) {
			objectRecyclers[i].freeAll();
		}		
	}
	
}

public class ObjectRecycler {
	
	LinkedList<RecycleableObject> activeObjects = new LinkedList<RecycleableObject>();
	LinkedList<RecycleableObject> inactiveObjects = new LinkedList<RecycleableObject>();
	RecycleableObject prefabObject;
	
	public List<RecycleableObject> objectList;
    public RecycleableObject PrefabObject { get { return prefabObject; } }
	
	/// <summary>
	/// Reuses the first inactive node, or else instantiates and wires up a new instance and adds it
	/// to objectList; OnCreate runs in both cases.
	/// </summary>
	public RecycleableObject nextFree {
		get {
			RecycleableObject result;
			LinkedListNode<RecycleableObject> node;
			if (inactiveObjects.First != null) {				
				node = inactiveObjects.First;
				inactiveObjects.RemoveFirst();
				activeObjects.AddFirst(node);
				result = node.Value;
			} else {
				GameObject g = GameObject.Instantiate(prefabObject.gameObject) as GameObject;
				GameObject.DontDestroyOnLoad(g);
				result = g.GetComponent<RecycleableObject>();
				Debug.Log("Had to instantiate: " + prefabObject.name);
				node = new LinkedListNode<RecycleableObject>(result);
				result.recycler = this;
				result.original = prefabObject;
				result.recyclerNode = node;
				result.OnAdd();
				activeObjects.AddFirst(node);
				objectList.Add(result);
			}
			result.OnCreate();
			return result;
		}
	}
	
	public void freeObject(RecycleableObject objectToFree) {
		LinkedListNode<RecycleableObject> node = objectToFree.recyclerNode;
		// Ignores objects whose node is not in this recycler's active list, so freeing the same
		// object twice does nothing.
		if (node.List != activeObjects) {
			return;
		}
		activeObjects.Remove(node);
		inactiveObjects.AddFirst(node);
		objectToFree.OnFree();
	}
	
	public void freeAll() {		
		// Copies the active list first, because freeObject removes nodes from it during the loop.
		LinkedList<RecycleableObject> temp = new LinkedList<RecycleableObject>();
		foreach (var item in activeObjects) {
			temp.AddLast(item);
		}
		
		foreach (var item in temp) {
			CollectableObject collectable = item as CollectableObject;
			if (collectable) {
				// Collectables get OnCollected(false) before they are freed.
				collectable.OnCollected(false);
			}
			freeObject(item);
		}
	}
	
	public ObjectRecycler(RecycleableObject r, int totalObjectsAtStart = 0,  GameObject parent = null ) {
		// A count of zero means the prefab's own objectCount is used.
		if (totalObjectsAtStart == 0) {
			totalObjectsAtStart = r.objectCount;	
		}
		objectList = new List<RecycleableObject>(totalObjectsAtStart);
		prefabObject = r;
		prefabObject.recycler = this;
		for ( int i=0; i < totalObjectsAtStart; i++ ) {
			GameObject g = GameObject.Instantiate(r.gameObject) as GameObject;
			GameObject.DontDestroyOnLoad(g);
			RecycleableObject newRecyclerObject = g.GetComponent< RecycleableObject >();
			if (parent != null) {
				g.transform.parent = parent.transform;
			}
			// Each preloaded instance is initialised, deactivated and placed on the inactive list,
			// ready for nextFree.
			newRecyclerObject.OnAdd();
			newRecyclerObject.SetActive(false);
			var node = new LinkedListNode<RecycleableObject>(newRecyclerObject);
			newRecyclerObject.recycler = this;	
			newRecyclerObject.original = prefabObject;
			newRecyclerObject.recyclerNode = node;
			inactiveObjects.AddFirst(node);
			objectList.Add(newRecyclerObject);
		}
	}
	
}
