using UnityEngine;

public class ToggleMover : MonoBehaviour
{
    public MeshFilter targetFilter;

    //While in legs mode, the object will and alternate
    //between the standing mesh, and a list of toggled meshes selected at
    //random
    public Mesh[] toggleMeshes;

    //While in beamed mode, the object will up mesh of the beamed version
    //if one is selected
    public Mesh beamMesh;

    //While in legs mode, the object will start in this mesh, and
    //alternate to one of the toggled meshes
    public Mesh standingMesh;

    //While in legs mode, the object will change to this mesh
    //with a certain random chance
    public Mesh surpriseMesh;

    public float toggleDistance;

    float sqrToggleDistance;

    Transform myTransform;

    Vector3 lastPosition;

    int currentMeshIndex;

	// Use this for initialization
    void Awake()
    {
        myTransform = transform;

	}

    void Start()
    {
        lastPosition = myTransform.position;
        sqrToggleDistance = toggleDistance * toggleDistance;
    }

    public void ResetMover()
    {
        targetFilter.mesh = standingMesh;
    }

	// Update is called once per frame
	public void UpdateMover()
    {
        if ((myTransform.position - lastPosition).sqrMagnitude > sqrToggleDistance)
        {
            ToggleMesh();
            lastPosition = myTransform.position;
        }
    }

    public void SwitchToBeam()
    {
        if (beamMesh)
        {
            targetFilter.mesh = beamMesh;
        }
    }

    public void Surprise()
    {
        if (surpriseMesh)
        {
            targetFilter.mesh = surpriseMesh;
        }
    }

    void ToggleMesh()
    {
        if (currentMeshIndex == toggleMeshes.Length - 1)
        {
            currentMeshIndex = 0;
        }
        else
        {
            ++currentMeshIndex;
        }

        targetFilter.mesh = toggleMeshes[currentMeshIndex];
    }
}
