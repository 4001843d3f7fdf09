using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StretchCube : MonoBehaviour
{
    private float stretchDuration;
    private float initialScaleY;
    /// <summary>
    /// Raises the Y scale at stretchSpeed per second until it reaches maxScale, then snaps it to
    /// exactly maxScale. If the scale already starts at or above maxScale, it is set at once
    /// without waiting a frame. stretchSpeed must be positive or the loop never ends.
    /// </summary>
    public IEnumerator StartStretch(float stretchSpeed, float maxScale)
    {
        // Guardar la escala inicial en el eje Y
        initialScaleY = transform.localScale.y;

        // Loop para estirar el cubo
        while (transform.localScale.y < maxScale)
        {
            Vector3 scale = transform.localScale;
            scale.y += Time.deltaTime * stretchSpeed;
            transform.localScale = scale;

            yield return null;
        }

        // Asegurar que la escala final sea exactamente la maxima
        transform.localScale = new Vector3(transform.localScale.x, maxScale, transform.localScale.z);

    }
}
