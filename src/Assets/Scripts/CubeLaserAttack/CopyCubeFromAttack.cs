/*
 * On every frame, copies the world position of the parent's first child's first child onto this
 * object, and also its local scale unless scale copying is blocked. CubeLaserAttack blocks scale
 * copying while its warning lines and beams are shown and unblocks it afterwards.
 */
using UnityEngine;

public class CopyCubeFromAttack : MonoBehaviour
{
    private bool blockScale = false;
    private void Update()
    {
        CopyData();
    }
    public void CopyData()
    {
        transform.position = new Vector3(transform.parent.transform.GetChild(0).transform.GetChild(0).transform.position.x, transform.parent.transform.GetChild(0).transform.GetChild(0).transform.position.y, transform.parent.transform.GetChild(0).transform.GetChild(0).transform.position.z);
        if(!blockScale)
            transform.localScale = new Vector3(transform.parent.transform.GetChild(0).transform.GetChild(0).transform.localScale.x, transform.parent.transform.GetChild(0).transform.GetChild(0).transform.localScale.y, transform.parent.transform.GetChild(0).transform.GetChild(0).transform.localScale.z);
    }

    public void BlockScale()
    {
        blockScale = true;
    }
    public void UnblockScale()
    {
        blockScale = false;
    }
}
