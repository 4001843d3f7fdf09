/*
 * Walks the object along the puntos waypoints at velocidad units per second, but only as far as
 * MoverAdelante has allowed. Each call unlocks one more point, up to the array length, and Update
 * idles once every unlocked point is reached within 0.001. SetTexto and CleanText set or empty the
 * text.
 */
using TMPro;
using UnityEngine;

public class MoniBehaviour : MonoBehaviour
{
    public TMP_Text texto;
    public Transform[] puntos;
    public float velocidad = 6f;

    private int siguientePunto;
    private int pasos;

    void Update()
    {
        if (siguientePunto >= pasos)
            return;

        Vector3 destino = puntos[siguientePunto].position;
        transform.position = Vector3.MoveTowards(transform.position, destino, velocidad * Time.deltaTime);
        if (Vector3.Distance(transform.position, destino) < 0.001f)
            siguientePunto++;
    }

    public void SetTexto(string nuevoTexto)
    {
        texto.text = nuevoTexto;
    }

    public void CleanText()
    {
        texto.text = "";
    }

    public void MoverAdelante()
    {
        if (pasos < puntos.Length)
            pasos++;
    }

    public void ChangeSpeed(float nuevaVelocidad)
    {
        velocidad = nuevaVelocidad;
    }
}
