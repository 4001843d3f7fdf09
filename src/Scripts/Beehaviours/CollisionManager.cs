/*
 * Raises the static Fusion event with its own GameObject when a trigger tagged Enemy enters and
 * type is zero.
 */
using UnityEngine;

// Maneja las colisiones de un objeto
public class CollisionManager : MonoBehaviour {
    [SerializeField] private int type;
    public delegate void MiEvento(GameObject go);
    public static event MiEvento Fusion;
    private void OnTriggerEnter(Collider other){
        if (other.tag == "Enemy" && type==0 && Fusion != null) {
            Fusion(this.gameObject);
        }
    }
}
