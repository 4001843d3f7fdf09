/*
 * Turns the object to face the aim input each frame while rotation is allowed. OnRotate stores the
 * latest Vector2 from the input system. RotateCharacter then reads the PlayerInput's current
 * control scheme. For "Gamepad" it treats the value as a stick direction and turns toward it
 * gradually. For "Keyboard" it treats the value as a screen position and projects it onto a
 * horizontal plane at the object's height. CanRotate and CantRotate set the flag that Update
 * checks.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class EyeMov : MonoBehaviour
{

    /// <summary>
    /// Maximum turn speed in degrees per second for the gamepad path. It is multiplied by unscaled
    /// delta time, so turning continues while Time.timeScale is zero.
    /// </summary>
    public float rs;

    private Vector3 mousePosition;
    private Quaternion targetRotation;
    private Vector2 aim;

    private bool canRotate;
    void Start()
    {
        canRotate = true;
    }
    public void OnRotate(InputAction.CallbackContext context)
    {
        aim = context.ReadValue<Vector2>();
    }

    // Update is called once per frame
    void Update()
    {
        if(canRotate)
            RotateCharacter();
    }

    private void RotateCharacter()
    {
        // A zero aim is skipped on both paths, so LookRotation never receives a zero direction.
        if (aim != Vector2.zero && GetComponent<PlayerInput>().currentControlScheme.Equals("Gamepad"))
        {
            // Stick x maps to world x and stick y to world z, so pushing the stick up faces +Z.
            Quaternion rotaTarget = Quaternion.LookRotation(Vector3.right * aim.x + Vector3.forward * aim.y, Vector3.up);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotaTarget, Time.unscaledDeltaTime * rs);
        }
        else if(aim != Vector2.zero && GetComponent<PlayerInput>().currentControlScheme.Equals("Keyboard"))
        {
            Ray ray = Camera.main.ScreenPointToRay(aim);
            // The plane sits at the object's own height, so the hit point gives a purely
            // horizontal look direction.
            Plane groundPlane = new Plane(Vector3.up, new Vector3(0, transform.position.y, 0));
            float enter;
            if(groundPlane.Raycast(ray, out enter))
            {
                Vector3 point = ray.GetPoint(enter);
                Vector3 newPoint = new Vector3(point.x, transform.position.y, point.z);
                transform.LookAt(newPoint);
                Debug.DrawLine(ray.origin, point, Color.red);

                Debug.DrawRay(point, Vector3.up * 0.5f, Color.yellow);
            }
        }
    }
    public void CanRotate()
    {
        canRotate = true;
    }
    public void CantRotate()
    {
        canRotate = false;
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying) return;

        Gizmos.color = Color.green;
        float range = 10;
        float positionY = transform.position.y;
        // Draws a grid at unit spacing from -10 to 10 on the object's height plane, 21 lines in
        // each direction, in play mode only.
        for(var i = -range; i <= range; i++)
        {
            Gizmos.DrawLine(new Vector3(i, positionY, -range), new Vector3(i, positionY, range));
            Gizmos.DrawLine(new Vector3(-range, positionY, i), new Vector3(range, positionY, i));
        }
    }
}
