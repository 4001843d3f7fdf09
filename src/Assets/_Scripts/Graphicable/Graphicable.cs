/*
 * Drives a cube, the parent transform, along one local axis from per-axis values kept in numbers:
 * x, y and z belong to the axis effects and w to NORMAL. Move records a value and queues a smooth
 * move. ChangeType loads the selected value into the sibling HPManager, and ResetPosition queues a
 * return home and restores the values. Queued moves run one at a time, in FIFO order. Start must
 * run first to capture the home position, HPManager and Rigidbody.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class Graphicable : MonoBehaviour
{
    public float timeMov = 1.0f;
    public float movFactor = 1f;
    public Vector4 numbers;
    /// <summary>
    /// Parent's local position taken in Start, with w 0; it serves both as the home position and as
    /// the values restored on reset.
    /// </summary>
    protected Vector4 initialHealthPosition;
    protected Rigidbody rb;

    protected bool isCoroutineRunning = false;

    protected Queue<IEnumerator> coroutineQueue = new Queue<IEnumerator>();


    protected BulletEffect be;

    protected HPManager hpManager;

    protected virtual void Start()
    {
        // Obtiene la posición inicial del HP
        initialHealthPosition = transform.parent.localPosition;
        hpManager = transform.GetComponent<HPManager>();

        // Obtiene el Rigidbody del objeto padre
        rb = transform.parent.GetComponent<Rigidbody>();
        if (rb == null)
        {
            // A missing Rigidbody is added as kinematic so physics does not fight the scripted
            // moves.
            rb = transform.parent.gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
        }
    }

    public virtual void Move(float initialHealth, float finalHealth, BulletEffect bulletEffect)
    {
        Vector3 pos = transform.parent.localPosition;
        switch(bulletEffect){
            case BulletEffect.XAXIS:
                // The chosen axis targets finalHealth × movFactor, e.g. 3 × 2 = 6, and the other
                // axes keep the current position.
                pos = new Vector3( finalHealth * movFactor, transform.parent.localPosition.y, transform.parent.localPosition.z);
                numbers.x = finalHealth; 
                break;
            case BulletEffect.YAXIS:
                 numbers.y = initialHealthPosition.y;
                pos = new Vector3( transform.parent.localPosition.x, finalHealth * movFactor, transform.parent.localPosition.z);
                numbers.y= finalHealth;
                break;
            case BulletEffect.ZAXIS:
                 numbers.z = initialHealthPosition.z;
                // Mueve el cubo en el eje Z
                pos = new Vector3( transform.parent.localPosition.x, transform.parent.localPosition.y, finalHealth * movFactor);
                numbers.z = finalHealth;
                
                break;

            case BulletEffect.NORMAL:
                // NORMAL only records w; pos stays the current position, so its queued move waits
                // out timeMov without moving.
                numbers.w = finalHealth;
                break;
        }
        EnqueueCoroutine(SmoothMove(pos, timeMov));
    }

    /// <summary>
    /// Switches the active effect and loads that effect's stored value into HPManager.Health.
    /// </summary>
    public virtual void ChangeType(BulletEffect bulletEffect){
        switch (bulletEffect){
            case BulletEffect.XAXIS:
                be = BulletEffect.XAXIS;
                hpManager.Health = numbers.x;
                break;
            case BulletEffect.YAXIS:
                be = BulletEffect.YAXIS;
                hpManager.Health = numbers.y;
                break;
            case BulletEffect.ZAXIS:
                be = BulletEffect.ZAXIS;
                hpManager.Health = numbers.z;
                break;
            case BulletEffect.NORMAL:
                be = BulletEffect.NORMAL;
                hpManager.Health = numbers.w;
                break;
        }
    }

    public BulletEffect GetBulletEffect()
    {
        return be;
    }

    public void SetBulletEffect(BulletEffect be)
    {
        this.be = be;
    }

    protected void EnqueueCoroutine(IEnumerator coroutine){
        coroutineQueue.Enqueue(coroutine);

            // If the processor is already running, it dequeues this entry after the earlier ones
            // finish.
            if (!isCoroutineRunning)
            {
                StartCoroutine(ProcessCoroutines());
            }
    }

   private IEnumerator ProcessCoroutines(){
        isCoroutineRunning = true;

        while (coroutineQueue.Count > 0)
        {
            IEnumerator nextCoroutine = coroutineQueue.Dequeue();
            // Yielding on the nested coroutine waits for it to complete, so moves never overlap.
            yield return StartCoroutine(nextCoroutine);  // Esperar a que termine la coroutine
        }

        isCoroutineRunning = false;
    }

    // Al desactivar el objeto se detiene la coroutine; el siguiente movimiento vuelve a arrancar la cola
    private void OnDisable()
    {
        // Entries still in the queue stay there and run once a later enqueue restarts the
        // processor.
        isCoroutineRunning = false;
    }

    // Suaviza el movimiento del cubo hasta la posición objetivo
    protected IEnumerator SmoothMove(Vector3 targetPosition, float duration)
    {
        float elapsedTime = 0f;
        Vector3 startingPos = transform.parent.localPosition;

        // A duration of zero or less skips the loop and snaps straight to the target.
        while (elapsedTime < duration)
        {
            transform.parent.localPosition = Vector3.Lerp(startingPos, targetPosition, (elapsedTime / duration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.parent.localPosition = targetPosition; // Asegurarse de que llega al final sin errores
    }

    public virtual void ResetPosition()
    {
        // Volver a la posición inicial
        EnqueueCoroutine(SmoothMove(initialHealthPosition, timeMov));

        // Restablecer los valores a la posición inicial
        numbers = initialHealthPosition;

        // RESETEAR COLOR Y VIDA
        Material grey = Resources.Load<Material>("Buttons/Materials/Grey");
        // Needs a GeneralColor on the grandparent and the material at that Resources path.
        transform.parent.parent.GetComponent<GeneralColor>().ApplyColor(grey,grey);

        HPManager hp = GetComponent<HPManager>();
        if (hp != null)
        {
            // Writes each axis's initial value with the matching effect selected, then ChangeType
            // restores the previous effect and reloads its value from the reset numbers.
            BulletEffect current = be;
            be = BulletEffect.XAXIS;
            hp.Health = initialHealthPosition.x;
            be = BulletEffect.YAXIS;
            hp.Health = initialHealthPosition.y;
            be = BulletEffect.ZAXIS;
            hp.Health = initialHealthPosition.z;
            ChangeType(current);
        }
    }


}
