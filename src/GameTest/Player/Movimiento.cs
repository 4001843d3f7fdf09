/*
 * Moves the object on the XZ plane at 6 units per second from the latest 2D move input, applied in
 * FixedUpdate while canMove is true. Input x maps to world x and input y to world z.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Movimiento : MonoBehaviour
{
    [HideInInspector]
    public bool canMove;

    #region SPEED
    private float speed = 6f;
    #endregion

    private Vector3 moveDirection;
    private Vector2 movmentInput;

    private void Start()
    {
        canMove = true;
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        movmentInput = context.ReadValue<Vector2>();
    }

    private void FixedUpdate()
    {
        if(canMove)
        {
            moveDirection = new Vector3(movmentInput.x, 0, movmentInput.y);
            transform.position += moveDirection * speed * Time.fixedDeltaTime;
        }
    }

    public void CantMove()
    {
        canMove = false;
    }

    public void CanMove()
    {
        canMove = true;
    }
}
