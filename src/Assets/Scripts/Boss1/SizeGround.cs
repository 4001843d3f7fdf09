/*
 * Grows the material's Size float from 0 at vel per second and stops once it passes 0.95, so the
 * final value can land slightly above that.
 */
using UnityEngine;

public class SizeGround : MonoBehaviour
{
    [SerializeField] private float vel;
    private float tamano;
    private void Start()
    {
        tamano = 0;
        GetComponent<Renderer>().material.SetFloat("Size", tamano);
    }
    
    private void Update()
    {
        if (tamano <= 0.95)
        {
            tamano += Time.deltaTime * vel;
            GetComponent<Renderer>().material.SetFloat("Size", tamano);
        }
    }
    
}
