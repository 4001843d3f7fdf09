/*
 * Editor-time sync that runs whenever inspector values change: it sets this object's scale, then
 * resizes and recentres the sibling canvas at parent child index 1.
 */
using UnityEngine;

public class ChangeScale : MonoBehaviour
{
    [SerializeField]
    private float scalex;

    [SerializeField]
    private float scaley;

    [SerializeField]
    private float scalez;

    private void OnValidate()
    {
        transform.localScale = new Vector3(scalex, scaley, scalez);
        GameObject canvasPower = transform.parent.GetChild(1).GetComponent<RectTransform>().gameObject;
        // Canvas X and Y both use twice scaley, so scaley 0.5 gives 1.
        canvasPower.GetComponent<RectTransform>().localScale = new Vector3(scaley * 2, scaley * 2, scalez);
        canvasPower.GetComponent<RectTransform>().position = new Vector3(transform.position.x,transform.position.y,transform.position.z);
    }
}
