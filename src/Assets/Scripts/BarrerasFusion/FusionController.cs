/*
 * Merges two objects reported through the static CollisionManager.Fusion event. Once Update sees
 * exactly two recorded, the Fusion coroutine takes both, empties the list and resets the counter.
 * A quarter second later it destroys the first object's grandparent and folds that object's health
 * and position into the second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FusionController : MonoBehaviour
{
    CollisionManager ScriptCollision;
    int countFusion;
    public List<GameObject> lo;

    bool oneTime;
    void Start()
    {
        CollisionManager.Fusion += EventHandler;
    }
    void OnDestroy()
    {
        // Dejas de escuchar el evento cuando el script se desactiva
        CollisionManager.Fusion -= EventHandler;
    }

    // Este es el método que escucha el evento
    private void EventHandler(GameObject ob)
    {
        countFusion += 1;
        lo.Add(ob);
    }
    void Update()
    {
        if (countFusion == 2 && !oneTime)
        {
            oneTime = true;
            Debug.Log($"SE REALIZA UNA FUCIÓN ENTRE {lo[0].name} Y {lo[1].name}"); 
            StartFusion();
        }
    }

    public void StartFusion()
    {
        StartCoroutine(Fusion());
    }


    private IEnumerator Fusion()
    {
        oneTime = false;
        countFusion = 0;



        GameObject o0 = lo[0];
        GameObject o1 = lo[1];
        lo.Clear();

        // Health and x/z are read before the wait, because the first object is destroyed after it.
        float vidaSuma = o0.GetComponent<HPManager>().Health;
        float posx = o0.transform.position.x;
        float posz = o0.transform.position.z;
        Debug.Log(".........FUSIONANDO...............");


        yield return new WaitForSeconds(0.25f);


        Destroy(o0.transform.parent.transform.parent.gameObject);



        o1.GetComponent<HPManager>().Health += vidaSuma;
        // The grandparent moves to the x/z midpoint and keeps its own height: a current x of 6 and
        // a stored x of 2 give x 4.
        o1.transform.parent.transform.parent.transform.position = new Vector3((o1.transform.parent.transform.parent.transform.position.x + posx) / 2, o1.transform.parent.transform.parent.transform.position.y, (o1.transform.parent.transform.parent.transform.position.z + posz) / 2);


        yield break;

    }

   
}
