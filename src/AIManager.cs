/*
 * Runs the per-frame update of registered people and flocks from one place. People update every
 * frame. Flocks are split into two lists that are served on alternate frames, so each flock
 * updates every other frame. Each AIPeople and Flock carries its own managerNode, and its List
 * property shows whether it is already registered, so adding twice does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIManager : MonoBehaviour
{	
	private LinkedList<Flock>[] _activeFlocks;
	private LinkedList<AIPeople> _activePeople = new LinkedList<AIPeople>();

	private int updateIndex;

	private void Awake()
	{
		_activeFlocks = new LinkedList<Flock>[ 2 ];
		_activeFlocks[ 0 ] = new LinkedList<Flock>();
		_activeFlocks[ 1 ] = new LinkedList<Flock>();

		updateIndex = 0;
	}

	private void Update()
	{
		UpdateFlocks();
		UpdatePeople();
	}

	private void UpdateFlocks()
	{
		// The index flips before it is read, so the first Update serves list 1 and the two lists
		// then take turns.
		updateIndex = ( updateIndex == 0 ) ? 1 : 0;
	
		if ( _activeFlocks[ updateIndex ].First == null )
		{
			return;
		}

		for ( LinkedListNode<Flock> node = _activeFlocks[ updateIndex ].First; node != null; node = node.Next )
		{
			node.Value.UpdateFlock();
		}
	}

	private void UpdatePeople()
	{
		if ( _activePeople.First == null )
		{
			return;
		}

		for ( LinkedListNode<AIPeople> node = _activePeople.First; node != null; node = node.Next )
		{
			node.Value.UpdatePerson();
		}
	}

	public void AddPerson( AIPeople p )
	{
		if ( p.managerNode.List != null )
		{
			return;
		}

		_activePeople.AddLast( p.managerNode );
	}

	public void RemovePerson( AIPeople p )
	{
		if ( p.managerNode.List == null )
		{
			return;
		}

		_activePeople.Remove( p.managerNode );
	}

	public void AddFlock( Flock f )
	{
		if ( f.managerNode.List != null )
		{
			return;
		}

		// This keeps the two halves balanced. With counts 3 and 2 the flock goes into list 1, and
		// ties go to list 0.
		if ( _activeFlocks[ 0 ].Count <= _activeFlocks[ 1 ].Count )
		{
			_activeFlocks[ 0 ].AddLast( f.managerNode );
		}
		else
		{
			_activeFlocks[ 1 ].AddLast( f.managerNode );
		}
	}

	public void RemoveFlock( Flock f )
	{
		LinkedListNode<Flock> node = f.managerNode;

		if ( node.List == null )
		{
			return;
		}

		node.List.Remove( node );
	}
}
