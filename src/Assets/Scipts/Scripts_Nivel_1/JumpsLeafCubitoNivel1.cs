/*
 * Places one of a group of four small cubes on a circle around its spawn point, jumps it there and
 * then fires a long laser. Static fields shared by every instance hand out indices 0 to 3 in spawn
 * order. The first cube of each group picks the radius and angle offset that the whole group reads
 * in GetCircularPos. Update starts Behaviour, and the jump target is clamped into escenarioBounds.
 */
using System.Collections;
using UnityEngine;

public class JumpsLeafCubitoNivel1 : BaseBehaviour
{
    private bool oneTime;
    private bool didFirstJump = false;
    /// <summary>
    /// Shared by all instances: the next index to hand out, cycling 0, 1, 2, 3, 0 and so on.
    /// </summary>
    private static int cubitoCounter = 0;
    /// <summary>
    /// Counts finished groups of four; it rises when the cube given index 3 wraps cubitoCounter
    /// back to 0.
    /// </summary>
    private static int iterationCounter = 0;
    private static float rad = 10f;
    private static float angleOffset = 0f;

    private int cubitoIndex;
    private const int totalCubitos = 4;

    [SerializeField] private BoxCollider escenarioBounds;

    private void Start()
    {
        cubitoIndex = cubitoCounter;
        cubitoCounter = (cubitoCounter + 1) % totalCubitos;

        if (cubitoCounter == 0)
        {
            iterationCounter++;
        }
        // Only the first cube of a group rerolls the shared radius (7 to 15) and offset;
        // cubitoIndex is 0 here, so the offset is iterationCounter * 30. Example: in the second
        // group iterationCounter is 1, so the four cubes aim at 30, 120, 210 and 300 degrees.
        if(cubitoIndex == 0)
        {
            if(cubitoIndex % totalCubitos == 0)
            {
                rad = Random.Range(7f, 15f);
                angleOffset = (cubitoIndex * 90f) + iterationCounter * 30f;
            }
        }


    }

    private void Update()
    {
        if (!oneTime)
        {
            StartBehaviour();
            oneTime = true;
        }
    }

    public void StartBehaviour()
    {
        StartCoroutine(Behaviour());
    }

    private IEnumerator Behaviour()
    {
        Vector3 cubitoPos;
        if(didFirstJump == false)
        {
            yield return new WaitForSeconds(0.1f);

            cubitoPos = GetCircularPos();
            didFirstJump = true;
        }
        else
        {
            // StartCoroutine runs this coroutine up to its first yield before returning, so this
            // branch clears oneTime before Update sets it back to true. Every restart after the
            // first run ends here, and the jump and laser happen only once per instance.
            oneTime = false;
            yield break;
        }

        if (CubeJumpExplosionObject != null)
        {
            yield return StartCoroutine(CubeJumpExplosionObject.Attack(cubitoPos));
        }

        // Later indices wait less: index 0 waits 3 s and index 3 waits 1.2 s, so the lasers start
        // staggered.
        yield return new WaitForSeconds(3f - (0.6f*cubitoIndex));

        float scaleLaser = 40f;
        yield return new WaitForSeconds(1f);
        // Scale and stay time are set on the laser before Attack is called.
        ChangeLaserFinalLaserScale(scaleLaser);
        ChangeLaserTimeStay(20000);
        CubeLaserAttackObject.Attack();
        yield return new WaitForSeconds(CubeLaserAttackObject.GetTime());

        oneTime = false;
    }

    private Vector3 GetCircularPos()
    {
        float radius = rad;
        float angle = (cubitoIndex * 90f * Mathf.Deg2Rad) + (angleOffset * Mathf.Deg2Rad);

        float offsetX = Mathf.Cos(angle) * radius;
        float offsetZ = Mathf.Sin(angle) * radius;

        Vector3 targetPosition = new Vector3(transform.position.x + offsetX, 0, transform.position.z + offsetZ);

        // The inside test treats the box as centred on the collider transform's origin, since the
        // collider's center is not used; scale is handled by the inverse transform.
        Vector3 localPosition = escenarioBounds.transform.InverseTransformPoint(targetPosition);

        Vector3 halfSize = escenarioBounds.size * 0.5f;
        bool isInside = Mathf.Abs(localPosition.x) <= halfSize.x &&
                        Mathf.Abs(localPosition.y) <= halfSize.y &&
                        Mathf.Abs(localPosition.z) <= halfSize.z;

        // A point outside is clamped onto the box on each axis and turned back into world space,
        // which can also move y away from 0.
        if (!isInside)
        {
            localPosition.x = Mathf.Clamp(localPosition.x, -halfSize.x, halfSize.x);
            localPosition.y = Mathf.Clamp(localPosition.y, -halfSize.y, halfSize.y);
            localPosition.z = Mathf.Clamp(localPosition.z, -halfSize.z, halfSize.z);

            targetPosition = escenarioBounds.transform.TransformPoint(localPosition);
        }

        return targetPosition;
    }

    /// <summary>
    /// LeafBoss calls this right after instantiating each cube.
    /// </summary>
    public void setEscenarioBounds(BoxCollider box)
    {
        escenarioBounds = box;
    }
}
