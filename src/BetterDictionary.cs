/*
 * Keeps a dictionary together with the insertion order of its keys. nodes maps each key to its
 * node in order, so Remove can unlink it directly without searching the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BetterDictionary<TKey, TValue>
{
	private Dictionary<TKey,TValue> data;
	private Dictionary<TKey,LinkedListNode<TKey>> nodes;
	private LinkedList<TKey> order;
	
	private LinkedListNode<TKey> currentNode;
	
	public BetterDictionary(int size)
	{
		data = new Dictionary<TKey, TValue>( size );
		nodes = new Dictionary<TKey, LinkedListNode<TKey>>( size );
		order = new LinkedList<TKey>();
	}
	
	public int Count
	{
		get
		{
			return order.Count;
		}
	}
	
	public void Add( TKey key, TValue val )
	{
		// The key goes into data first, so a duplicate key throws before the other two structures
		// are touched.
		data.Add( key, val );
		
		LinkedListNode<TKey> node = new LinkedListNode<TKey>( key );
		nodes.Add( key, node );
		order.AddLast( node );
		
		currentNode = order.First;
	}
	
	public void Remove( TKey key )
	{
		data.Remove( key );
		LinkedListNode<TKey> node = nodes[ key ];
		order.Remove( node );
		nodes.Remove( key );
		
		currentNode = order.First;
	}
	
	public bool ContainsKey( TKey key )
	{
		return data.ContainsKey( key );
	}
	
	/// <summary>
	/// Steps through the pairs in insertion order, one per call. Past the last pair it returns
	/// false and starts again from the first.
	/// </summary>
	public bool GetNext( ref KeyValuePair<TKey, TValue> pair )
	{
		if ( currentNode == null )
		{
			currentNode = order.First;
			return false;
		}
		
		pair = new KeyValuePair<TKey, TValue>( currentNode.Value, data[ currentNode.Value ] );
		currentNode = currentNode.Next;
		return true;
	}
}
