/*
 * Lowers the object by given heights. Requests are queued and run one after another, so several
 * falls queued for the same piece add up. ProcessQueue is started only when idle and runs until
 * the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallManager : MonoBehaviour
{
    private Queue<IEnumerator> coroutineQueue = new Queue<IEnumerator>();
    private bool isExecuting = false;

    public IEnumerator MoveToPosition(float heightToReduce, float duration, float waitBeforeFall)
    {
        Vector3 initialPosition = transform.position;
        // The iterator body starts only when ProcessQueue runs it, so the start height is taken
        // after earlier queued falls have finished.
        Vector3 targetPosition = initialPosition - new Vector3(0f, heightToReduce, 0f);
        float elapsedTime = 0f;

        yield return new WaitForSeconds(waitBeforeFall);

        while (elapsedTime < duration)
        {
            if (transform == null) yield break;

            // Linear descent: 3 units over 1 s leaves the object 1.5 lower at 0.5 s. Only y is
            // driven, so x and z stay free.
            float yPosition = initialPosition.y - heightToReduce * (elapsedTime / duration);
            transform.position = new Vector3(transform.position.x, yPosition, transform.position.z);

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        if (transform != null)
        {
            // Snaps to the exact target, since the last frame's step usually stops short of it.
            transform.position = new Vector3(transform.position.x, targetPosition.y, transform.position.z);
        }
    }

    public void EnqueueMoveToPosition(float heightToReduce, float duration, float waitBeforeFall)
    {
        coroutineQueue.Enqueue(MoveToPosition(heightToReduce, duration, waitBeforeFall));
        // isExecuting stops a second processor from draining the same queue at the same time.
        if (!isExecuting)
        {
            StartCoroutine(ProcessQueue());
        }
    }

    private IEnumerator ProcessQueue()
    {
        isExecuting = true;
        while (coroutineQueue.Count > 0)
        {
            IEnumerator currentCoroutine = coroutineQueue.Dequeue();
            yield return StartCoroutine(currentCoroutine);
        }
        isExecuting = false;
    }
}
