/*
 * Builds a vertical stack of totem pieces and keeps it consistent as pieces are knocked out. Start
 * instantiates the prefab for each configured entry, sizes and numbers it through
 * SizeNumberVector, and places it above the previous one by height. It also names it by index,
 * adds the entry's component types and applies its materials. Fall, called by a dislodged piece,
 * moves later pieces down in the list and queues each to drop by the removed height. One second
 * after Start, Aux may knock out every piece, and the stack destroys itself once it has no
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TotemPiece
{
    public float number;

    public float initialGrowth;
    
    public float finalGrowth;
    
    public Vector2 scale;

    public Material materialFaces;
    
    public Material materialCube;
    
    /// <summary>
    /// Only the types of these components are used. Each is added new to the piece, so inspector
    /// values on them are not copied.
    /// </summary>
    public MonoBehaviour[] scripts;
}

public class TotemStack : MonoBehaviour
{
    public GameObject totemPiecePrefab;
    public TotemPiece[] totemPieces;
    private float offSetY;
    private List<GameObject> stackPieces = new List<GameObject>();

    [SerializeField] private float  fallTime;
    [SerializeField] private float waitBeforeFall;

    public float masa;
    public float drag;
    public float angularDrag;
    public Vector3 freezeBooleans;
    public bool startDislodge;
    void Start()
    {
        int i = 0;
        foreach (TotemPiece piece in totemPieces)
        {
            // offSetY starts at 0, so the first piece sits at the stack's position and each later
            // one is raised by the heights below it; heights 3 and 2 put the third piece at +5.
            // The rotation is read from the stack's parent, which must exist.
            GameObject pieceGame = Instantiate(totemPiecePrefab, transform.position + Vector3.up * offSetY, transform.parent.rotation);
            stackPieces.Add(pieceGame);
            pieceGame.GetComponentInChildren<SizeNumberVector>().setMinMultiply(piece.initialGrowth);
            pieceGame.GetComponentInChildren<SizeNumberVector>().setMaxMultiply(piece.finalGrowth);
            pieceGame.GetComponentInChildren<SizeNumberVector>().setInitialWidth(piece.scale.x);
            pieceGame.GetComponentInChildren<SizeNumberVector>().setInitialHeight(piece.scale.y);
            pieceGame.GetComponentInChildren<SizeNumberVector>().setNumber(piece.number);
            offSetY += pieceGame.GetComponentInChildren<SizeNumberVector>().getInitialHeight();
            pieceGame.transform.SetParent(transform);
            // MovableTotemPiece parses this index name to call Fall with the right slot.
            pieceGame.name = i.ToString();  
            foreach (MonoBehaviour script in piece.scripts)
            {
                System.Type scriptType = script.GetType();
                // Added on child 0 of child 0, the object where MovableTotemPiece looks for its
                // components.
                pieceGame.transform.GetChild(0).GetChild(0).gameObject.AddComponent(scriptType);
            }
            pieceGame.GetComponent<GeneralColor>().ApplyColor(piece.materialFaces,piece.materialCube);
            pieceGame.GetComponent<GeneralColor>().materialToAssignFaces = piece.materialFaces;
            pieceGame.GetComponent<GeneralColor>().materialToAssignCube = piece.materialCube;

            i++;
        }
        Invoke("Aux", 1f);
    }

    public void Fall(int id)
    {
        // The removed piece's height is read before its list entry is overwritten.
        float heightToReduce = stackPieces[id].GetComponentInChildren<SizeNumberVector>().getInitialHeight();
        // With pieces [A, B, C, D], Fall(1) moves C to index 1 named "1" and D to index 2 named
        // "2". Each is queued to drop by B's height, and then the last entry is removed, leaving
        // [A, C, D]. Null entries are skipped.
        for (int i = id+1; i < stackPieces.Count; i++){
            if (stackPieces[i] != null)
            {
                stackPieces[id] = stackPieces[i];
                stackPieces[id].gameObject.name = id.ToString();
                stackPieces[i] = null;
                stackPieces[id].GetComponent<FallManager>().EnqueueMoveToPosition(heightToReduce, fallTime, waitBeforeFall);
                id++;
            }
        }
        stackPieces.RemoveAt(stackPieces.Count - 1);
    }

    private void Update()
    {
        // Reached once every slot has been detached or removed.
        if (transform.childCount <= 0)
        {
            Destroy(gameObject);
        }
    }

    void Aux()
    {
        if (startDislodge)
        {
            // When startDislodge is set, every slot's piece is dislodged with no push.
            foreach (Transform child in transform.GetAllChildren())
            {
                if (child.childCount > 0)
                {
                    Transform levelChild = child.GetChild(0);
                    if (levelChild.childCount > 0)
                    {
                        var piece = levelChild.GetChild(0).GetComponent<MovableTotemPiece>();
                        if (piece != null)
                        {

                            piece.dislodgeObject(Vector3.zero);
                        }
                    }
                }
            }
        }
    }
}
