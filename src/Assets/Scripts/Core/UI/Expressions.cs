/*
 * Drives a face built from children of `expressions`, with child 0 as the resting face, child 1
 * for the happy face and blink, and child 2 for the turn-off face. Update starts a blink once the
 * scheduled random time passes, as long as no blink is running and no external request holds the
 * face. The Show methods let other components hold child 1 or child 2 for a set time, with one
 * restartable hide timer. The shared otherComponentIsUsingExpressions flag stops blinks from
 * starting during a request, and stops a finishing blink from overwriting one.
 */
using System.Collections;
using UnityEngine;

public class Expressions : MonoBehaviour
{
    public Transform expressions;

    public float minBlinkInterval = 2f;
    public float maxBlinkInterval = 5f;
    public float blinkDuration = 0.2f;

    private bool isBlinking;
    private float nextBlinkTime;
    /// <summary>
    /// Set by both Show methods and cleared by ResetExpressions, so a request that began mid-blink
    /// survives that blink's end.
    /// </summary>
    private bool otherComponentIsUsingExpressions;
    /// <summary>
    /// Only one hide timer is kept. Each Show stops the previous one, so an earlier, shorter
    /// duration cannot cut a later expression short.
    /// </summary>
    private Coroutine hideExpression;

    void Start()
    {
        ResetExpressions();
        ScheduleNextBlink();
    }

    void Update()
    {
        if (!isBlinking && Time.time >= nextBlinkTime && !otherComponentIsUsingExpressions)
        {
            StartCoroutine(BlinkHappyExpression());
        }
    }

    IEnumerator BlinkHappyExpression()
    {
        DisableAllExpressions();
        isBlinking = true;

        expressions.GetChild(1).gameObject.SetActive(true); // HappyExpression

        yield return new WaitForSeconds(blinkDuration);

        if (!otherComponentIsUsingExpressions)
        {
            ResetExpressions();
        }

        isBlinking = false;
        ScheduleNextBlink();
    }

    void ScheduleNextBlink()
    {
        // With the defaults of 2 and 5, a blink ending at time 10 schedules the next one somewhere
        // between 12 and 15 seconds.
        nextBlinkTime = Time.time + Random.Range(minBlinkInterval, maxBlinkInterval);
    }

    public void ShowHappyExpression(float duration)
    {
        otherComponentIsUsingExpressions = true;
        DisableAllExpressions();
        expressions.GetChild(1).gameObject.SetActive(true); // HappyExpression
        if (hideExpression != null)
        {
            StopCoroutine(hideExpression);
        }
        hideExpression = StartCoroutine(HideExpressionAfterTime(duration));
    }

    public void ShowTurnOffExpression(float duration)
    {
        otherComponentIsUsingExpressions = true;
        DisableAllExpressions();
        expressions.GetChild(2).gameObject.SetActive(true); // TurnOffExpression
        if (hideExpression != null)
        {
            StopCoroutine(hideExpression);
        }
        hideExpression = StartCoroutine(HideExpressionAfterTime(duration));
    }

    public void DisableAllExpressions()
    {
        // The fixed child indices 0, 1 and 2 used in this class need at least three children under
        // `expressions`.
        for (int i = 0; i < expressions.childCount; i++)
        {
            expressions.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ResetExpressions()
    {
        DisableAllExpressions();
        expressions.GetChild(0).gameObject.SetActive(true); // NormalExpression
        otherComponentIsUsingExpressions = false;
    }

    IEnumerator HideExpressionAfterTime(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetExpressions();
        otherComponentIsUsingExpressions = false;
    }
}
