/*
 * A recyclable environment piece whose environmentType returns the instance itself.
 */
using UnityEngine;

public class UFOEnvironment : RecycleableObject {

    public UFOEnvironment environmentType { get { return this; } }
}
