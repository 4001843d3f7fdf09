/*
 * Drives the level-one boss. An intro of timed camera shakes, a ground attack at a fixed point and
 * a zoom onto the boss is followed by an endless loop of rolling toward players, spawning waves of
 * small cubes and jump explosions. Update starts Behaviour only once, because oneTime is never
 * cleared. Each spawned cube is placed above the boss's first grandchild, registered with the
 * LeafDeadBoss in its children and given the arena bounds, while the boss plays a contract and
 * then a stretch animation.
 */
using System.Collections;
using UnityEngine;

public class LeafBoss : BaseBehaviour
{
    public Camera mainCamera;
    private CameraEffects cameraEffects;

    private bool oneTime;
    private bool waitedAfterZoom;
    private bool spawnedFirstCubitos;

    public GameObject leafCubitosToSpawn;

    public BoxCollider escenarioBounds;

    /// <summary>
    /// Without a camera, cameraEffects stays null and every shake and zoom below is skipped.
    /// </summary>
    void Start()
    {
        if (mainCamera != null)
        {
            cameraEffects = mainCamera.GetComponent<CameraEffects>();
        }
    }

    void Update()
    {
        if(!oneTime)
        {
            StartBehaviour();
            oneTime = true;
        }
    }

    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }

    IEnumerator Behaviour()
    {

        yield return new WaitForSeconds(3f);
        

        if (cameraEffects != null) cameraEffects.ShakeCamera(0.4f, 0.25f);

        yield return new WaitForSeconds(3f);

        if (cameraEffects != null) cameraEffects.ShakeCamera(0.4f, 0.25f);

        yield return StartCoroutine(CubeGroundAttackCombinedObject.Attack(new Vector3(130.64f, 0, 125.95f)));

        if (cameraEffects != null) cameraEffects.ShakeCamera(0.4f, 0.25f);

        yield return new WaitForSeconds(0.4f);


        // Zooms toward a point 25 units above and 30 units behind the boss's first grandchild.
        if (cameraEffects != null) cameraEffects.ZoomEffect(transform.GetChild(0).GetChild(0).position + new Vector3(0, 25, -30), 0.8f, 2f);
        if (!waitedAfterZoom)
        {
            waitedAfterZoom = true;
            yield return new WaitForSeconds(5f);
        }

        while (true)
        {
            // Integer Random.Range excludes the top value, so this gives 3, 4 or 5 moves, each
            // followed by the rotation time plus 1.5 s.
            int moves = UnityEngine.Random.Range(3, 6);
            for (int i = 0; i < moves; i++)
            {
                MoveToTarget();

                yield return new WaitForSeconds(CubeRotationObject.GetTime()+1.5f);

            }
            // The first pass always spawns a wave. Later passes spawn when Random.Range(0, 100) is
            // below 30, which is 30 of its 100 values.
            if (!spawnedFirstCubitos)
            {
                spawnedFirstCubitos = true;
                yield return StartCoroutine(SpawnLeafCubitos());
            } else if (Random.Range(0, 100) < 30)
            {
                yield return StartCoroutine(SpawnLeafCubitos());
            }
            // Gives 1 or 2 jumps at the nearest player, each preceded by 1 s.
            int jumps = UnityEngine.Random.Range(1, 3);
            for (int i = 0; i < jumps; i++)
            {
                yield return new WaitForSeconds(1f);

                if (CubeJumpExplosionObject != null)
                {
                    yield return StartCoroutine(CubeJumpExplosionObject.Attack(GetClosestPlayerPos()));
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }


    private IEnumerator SpawnLeafCubitos()
    {
        // Four per wave matches the group size used by JumpsLeafCubitoNivel1, so each wave fills
        // indices 0 to 3 when no other cubes spawn in between.
        int cantidad = 4;
        for (int i = 0; i < cantidad; i++)
        {
            yield return StartCoroutine(SpawnCubitosWithAnimation());
            yield return new WaitForSeconds(0.25f);
        }
    }

    private IEnumerator SpawnCubitosWithAnimation()
    {

        Vector3 pos = new Vector3(transform.GetChild(0).GetChild(0).position.x, 30.85f, transform.GetChild(0).GetChild(0).position.z);
        GameObject leafCubitos = Instantiate(leafCubitosToSpawn, pos, transform.GetChild(0).GetChild(0).rotation);
        // The cube is registered with LeafDeadBoss, then reparented to the boss's parent, so it
        // does not end up as a child of the boss.
        GetComponentInChildren<LeafDeadBoss>().AddEnemyToDelete(leafCubitos);

        leafCubitos.GetComponent<JumpsLeafCubitoNivel1>().setEscenarioBounds(escenarioBounds);

        leafCubitos.transform.SetParent(transform.parent);
        // The two animations run one after the other before the next cube spawns.
        yield return StartCoroutine(transform.GetChild(0).GetComponent<ContractCube>().StartContract(6f, 0.5f, 0.2f));
        yield return StartCoroutine(transform.GetChild(0).GetComponent<StretchCube>().StartStretch(4f, 1f));
    }

}
