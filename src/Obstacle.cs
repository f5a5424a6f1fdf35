using UnityEngine;
using System;
using System.Collections.Generic;

public class Obstacle : CollectableObject {

    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    public Mesh pickupMesh;
    public bool destroyOnGround;
    public int damage;
    public MeshRenderer[] accessories;
    public MaterialTier[] materialTiers;

    //for the generic spawned object, the dynamic object that appears when this is destroyed
    //these are editor-only; attach them in the prefab or scene
    [SerializeField, HideInInspector]
    public RecycleableObject destroyedObject_Prefab;
    //for the particle effect (explosion, fire, whatever)
    [SerializeField, HideInInspector]
    public RecycleableObject destructionEffect_Prefab;
    //for instances of this thing that need to break into pieces, these are the pieces
    [SerializeField, HideInInspector]
    public DestructionPiece[] destroyedPieces_Prefab;
    //also for instances of it that need to break into pieces
    [SerializeField, HideInInspector]
    public Vector3 destructionEffectPosition;

    //Put these in your prefab or scene - these are the actual references to the pool we're using at runtime
    public GameObject destroyedObject;
    public ParticleSystem destructionEffect;
    public Transform[] destroyedPieces;

    [HideInInspector]
    public bool destroyed;

    private Mesh originalMesh;
    private Material originalMaterial;
    private Vector3 spawnPosition;
    private Quaternion spawnRotation;

    private RecycleableObject destroyedObject_Instance;
    private RecycleableObject destructionEffect_Instance;

    private Transform myTransform;

    [Serializable]
    public class MaterialTier {
        public Material material;
        public float distance;
    }

    [Serializable]
    public class DestructionPiece {
        public RecycleableObject piece;
        public Vector3 position;

        private RecycleableObject instance;

        public void Spawn(Transform parent) {
            instance = piece.GetNext();
            instance.transform.position = parent.TransformPoint(position);
            instance.rigidbody.AddExplosionForce(1000, parent.position, 1000);
        }

        public void Reset() {
            if(instance == null)
                return;
            instance.Free();
            instance = null;
        }
    }

    private void Awake() {
        originalMesh = meshFilter.mesh;
        destroyed = false;

        myTransform = transform;
    }

    public override void OnSpawn(SerializableTile g) {
        base.OnSpawn(g);

        if(!gameObject.active)
            return;

        //we need these so we can put the original vehicle back on the ufo when it scoops up an obstacle
        spawnPosition = transform.position;
        spawnRotation = transform.rotation;

        //If they were previously collected and invisible, bring it back
        SetAccessoriesVisible(true);

        ChooseMaterial();
    }

    public override void OnCreate() {
        base.OnCreate();
        //Make sure the layer is the ground layer
        if(gameObject.layer == 17) {
            gameObject.layer = (int)PhysicsLayers.Obstacle;
            //Make sure it's kinematic again; it definitely is not if it was collected
            if(rigidbody && !rigidbody.isKinematic) {
                rigidbody.velocity = Vector3.zero;
                rigidbody.isKinematic = true;
            }
        }
    }

    public override void OnFree() {
        base.OnFree();

        if(!destroyed)
            return;

        meshFilter.mesh = originalMesh;
        meshRenderer.enabled = true;
        destroyed = false;
        ResetDestroyedPieces();
    }

    public override void OnPickedUp() {
        base.OnPickedUp();
        destroyed = true;

        if(pickupMesh) {
            meshFilter.mesh = pickupMesh;
        }

        if(!destroyOnGround)
            return;

        DestroyObstacle();
        shadow.transform.parent = null;
    }

    public override void OnCollected(bool ufo = false) {
        OnCollected(ufo, false);
    }

    public override void CacheChildren() {
        base.CacheChildren();

        List<GameObject> newChildren = new List<GameObject>(children);
        foreach(Transform piece in destroyedPieces) {
            newChildren.Remove(piece.gameObject);
        }
        children = newChildren.ToArray();
    }

    public void OnCollected(bool ufo = false, bool tank = false) {
        base.OnCollected(ufo);
        if(!ufo)
            return;

        StatManager.AddObstacle(this);

        //Make sure we use world coordinates so we stick to the ufo properly
        transform.parent = null;
        meshRenderer.enabled = false;
        SetAccessoriesVisible(false);
        gameObject.layer = 17;
        if(disableShadowOnPickup)
            shadow.enabled = false;

        //Reset everything to actually get the first version of the pickup mesh
        //and save all the destroyed pieces for later!
        if(destroyed) {
            if(destroyOnGround) {
                myTransform.position = spawnPosition;
                myTransform.rotation = spawnRotation;
                shadow.transform.parent = myTransform;
            }
            else
                DestroyObstacle();
        }
        else {
            DestroyObstacle();
            if(!tank) {
                int score = damage*100*UFOParts.ufoController.multiplyValue*(UFOParts.ufoController.activePowerup == Powerup.PowerupType.MULTIPLY ? InventoryKeeper.powerupMultiply.multiplier : 1);
                Vector3 spawnPosition = transform.position;
                spawnPosition.y += 3;
                ObstaclePointTicker ticker = Managers.obstacleManager.GetObstacleTicker();
                ticker.transform.position = spawnPosition;
                ticker.Initialize(score);
                StatKeeper.score.game += score;
            }
        }
        destroyed = true;
    }

    private void DestroyObstacle() {
        if(pickupSound)
            pickupSound.Play();

        if(destroyedObject_Prefab) {
            destroyedObject_Instance = destroyedObject_Prefab.GetNext();
            destroyedObject_Instance.transform.position = myTransform.position;
            destroyedObject_Instance.transform.rotation = myTransform.rotation;
        }

        if(destructionEffect_Prefab) {
            destructionEffect_Instance = destructionEffect_Prefab.GetNext();
            destructionEffect_Instance.transform.position = myTransform.TransformPoint(destructionEffectPosition);
            destructionEffect_Instance.transform.rotation = myTransform.rotation;

            ParticleSystem debrisBurnupEffect = destructionEffect_Instance.GetComponent<ParticleSystem>();
            debrisBurnupEffect.Play();
        }

        for(int i = 0; i < destroyedPieces_Prefab.Length; i++) {
            destroyedPieces_Prefab[i].Spawn(myTransform);
        }
    }

    private void SetAccessoriesVisible(bool visible) {
        for(int i = 0; i < accessories.Length; i++) {
            accessories[i].enabled = visible;
        }
    }

    private void ResetDestroyedPieces() {
        if(destroyedObject_Instance) {
            destroyedObject_Instance.Free();
            destroyedObject_Instance = null;
        }

        if(destructionEffect_Instance) {
            destructionEffect_Instance.Free();
            destructionEffect_Instance = null;
        }

        for(int i = 0; i < destroyedPieces_Prefab.Length; i++) {
            destroyedPieces_Prefab[i].Reset();
        }
    }

    private void ChooseMaterial() {
        if(materialTiers.Length == 0)
            return;

        float distance = StatKeeper.distance.game;
        //How far down the material list we can choose from
        int materialIndex = 0;
        for(int i = 0; i < materialTiers.Length; i++) {
            if(materialTiers[i].distance <= distance) {
                materialIndex++;
            }
        }

        int chosenIndex = UnityEngine.Random.Range(0, materialIndex);
        meshRenderer.material = materialTiers[chosenIndex].material;
    }
}
