/*
 * While Dodge reports a dash, spawns a copy of this mesh at 90% scale every trailInterval. The
 * interval is scaled by timeScale against scaled Time.time, so at timeScale 0.1 an interval of 0.1
 * becomes 0.01 scaled seconds and trails keep their real-time spacing.
 */
using UnityEngine;

public class MeshTrail : MonoBehaviour
{
    [SerializeField] private float trailInterval = 0.1f;
    [SerializeField] private Material meshTrailMaterial;
    private Dodge dodge;
    private float lastTrailTime;

    private void Start()
    {
        dodge = GetComponent<Dodge>();
        lastTrailTime = Time.time;
    }

    private void FixedUpdate()
    {
        float scaledInterval = trailInterval * Time.timeScale;

        if (dodge.isDodging() && Time.time >= lastTrailTime + scaledInterval)
        {
            CreateTrail();
            lastTrailTime = Time.time;
        }
    }

    private void CreateTrail()
    {
        var trail = new GameObject("Trail")
        {
            transform =
            {
                position = transform.position,
                rotation = transform.rotation,
                localScale = transform.localScale * 0.9f
            }
        };

        var meshFilter = trail.AddComponent<MeshFilter>();
        var meshRenderer = trail.AddComponent<MeshRenderer>();

        meshFilter.mesh = GetComponent<MeshFilter>().mesh;
        meshRenderer.material = meshTrailMaterial;

        // The lifetime is in scaled time, so at timeScale 0.1 a trail stays on screen for about
        // 1.5 real seconds.
        Destroy(trail, 0.15f);
    }
}
