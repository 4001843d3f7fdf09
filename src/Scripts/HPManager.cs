/*
 * Holds a figure's number (its health) and keeps the labels, size and layout in step with it.
 * Bullets come in through ApplyDamage, which first checks an optional domain range and then
 * applies the arithmetic operation named by the bullet type. It writes the result back through the
 * Health setter and calls Kill when the result is exactly zero. The setter is the shared path for
 * every write: it honours the block flag, rewrites label text through UpdateNumber and, for
 * several figure types, resizes through ISizeNumber. Almost every step branches on the
 * figure.figureType string, so each type's labels, resizing and death handling sit in separate
 * switch cases. ShowWarning pairs a floating message with a brief red flash run as a coroutine.
 */
using System.Collections;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HPManager : MonoBehaviour
{
    /// <summary>
    /// Its figureType string selects the branch in the setter, UpdateNumber, OnValidate,
    /// ApplyDamage and Kill, so it must be assigned in the inspector or through setFigureData
    /// before Health is first written.
    /// </summary>
    [SerializeField] private FigureData figure;
    /// <summary>
    /// Backing value for Health, stored as a float; ApplyDamage compares it to exactly 0 to decide
    /// whether to call Kill.
    /// </summary>
    [SerializeField] [HealthAsInt] float _health = 1;
    /// <summary>
    /// While true, the Health setter ignores every write, so ApplyDamage still computes a result
    /// but the value, labels and size stay as they were, and its zero check then sees the unchanged
    /// value.
    /// </summary>
    [SerializeField] private bool blockChangeHealth;
    [SerializeField] IGeneralColor generalColor;
    PlayerAudioManager playerAudioManager;
    private void Start()
    {
        // Both lookups search this object and its parents and may find nothing; the audio manager
        // is null-checked before use, and ShowWarning fetches the colour component again for
        // itself.
        generalColor = GetComponentInParent<IGeneralColor>();
        playerAudioManager = GetComponentInParent<PlayerAudioManager>();
    }
    public float Health
    {
        get { return _health; }
        set
        {
            if (blockChangeHealth)
                return;

            _health = value;
            UpdateNumber(_health);
            // Only the Cube, ExpandCube, PlataformCube, ConstructCube, Vector and Upper cases use
            // this component; the other types only get new label text.
            ISizeNumber sizeNumber = GetComponent<ISizeNumber>();
            // Types with empty cases, and any type not listed, skip resizing.
            switch (figure.figureType)
            {
                case "Cube":
                    if (sizeNumber != null)
                    {
                        sizeNumber.SetNumber(_health);
                        // Pivot is half the local x-scale plus the grandparent's world y: with
                        // scale 3 and grandparent y 1 it is 2.5. If CubeRotation's relcoatePivot
                        // returns false, this object moves to y = (2.5 - 1) * parent.localScale.y
                        // + 1, which is 2.5 when the parent's y-scale is 1.
                        float pivot = transform.localScale.x / 2f + transform.parent.transform.parent.position.y;
                        if (!transform.parent.GetComponent<CubeRotation>().relcoatePivot(pivot))
                            transform.position = new Vector3(transform.position.x, (pivot - transform.parent.transform.parent.position.y) * transform.parent.localScale.y + transform.parent.transform.parent.position.y, transform.position.z);
                    }       
                    break;
                case "GraphicableCubeModify":
                    break;
                case "StaticCube":
                    break;
                case "ExpandCube":
                    if (sizeNumber != null)
                        sizeNumber.SetNumber(_health);
                    break;
                case "PlataformCube":
                    if (sizeNumber != null)
                        sizeNumber.SetNumber(_health);
                    break;
                case "GraphicableCube":
                    break;
                case "ConstructCube":
                    if (sizeNumber != null)
                        sizeNumber.SetNumber(_health);
                    break;
                case "Walkable":
                    break;
                case "Door":
                    break;
                case "Vector":
                    if (sizeNumber != null)
                        sizeNumber.SetNumber(_health);
                    break;
                case "Upper":
                    if (sizeNumber != null)
                        sizeNumber.SetNumber(_health);
                    break;
            }

        }
    }

    /// <summary>
    /// Runs in the editor after inspector edits. Re-assigning Health pushes the edited value
    /// through the setter so labels and size update in edit mode. For Cube and GraphicableCube it
    /// then has the grandparent's children 1 and 2 copy data, which depends on that child order.
    /// </summary>
    private void OnValidate()
    {
        Health = _health;
        switch (figure.figureType)
        {
            case "GraphicableCube":
                transform.parent.transform.parent.GetChild(1).GetComponent<CopyCubeFromAttack>().CopyData();
                transform.parent.transform.parent.GetChild(2).GetComponent<CopyCubeFromRadius>().CopyData();
                break;
            case "Cube":
                transform.parent.transform.parent.GetChild(1).GetComponent<CopyCubeFromAttack>().CopyData();
                transform.parent.transform.parent.GetChild(2).GetComponent<CopyCubeFromRadius>().CopyData();
                break;
            case "ConstructCube":
                break;
            case "Door":
                break;
        }
    }

    /// <summary>
    /// Returns the health from before the hit, or 0 for a null bullet. In the GraphicableCubeModify
    /// hand-off it returns the current health, which is unchanged at that point.
    /// </summary>
    public float ApplyDamage(BulletData bullet)
    {

        float previousHealth = Health;

        if (bullet == null)
            return 0f;



        // Domain is read as "min,max". A side that is empty or does not parse as a float is not
        // checked, so ",5" checks only the maximum. The bounds are inclusive: with "2,10", health
        // 1 or 11 is blocked, while 2, 5 and 10 pass.
        if (bullet.domain != null && bullet.domain != "")
        {
            string[] domain = bullet.domain.Split(',');
            string minStr = domain.Length > 0 ? domain[0].Trim() : "";
            string maxStr = domain.Length > 1 ? domain[1].Trim() : "";

            bool minValid = float.TryParse(minStr, out float min);
            bool maxValid = float.TryParse(maxStr, out float max);

            bool blockDamage = false;

            if (minValid && Health < min)
                blockDamage = true;
            if (maxValid && Health > max)
                blockDamage = true;

            if (blockDamage)
            {

                if (playerAudioManager != null)
                {
                    playerAudioManager.PlayCommonAudio("Error");
                }

                ShowWarning("¡Fuera de Dominio!");
                // A blocked hit leaves health, labels and size untouched.
                return previousHealth; // No aplica daño
            }
        }


        float newHealth = Health;


        // An unknown bulletType leaves newHealth equal to the current value, and it is still
        // written back below. The addition, subtraction, multiplication, division and pow cases
        // read constantes[0], so those bullets need at least one constant.
        switch (bullet.bulletType)
        {
            case "addition":

                newHealth = newHealth + bullet.constantes[0];
                break;

            case "subtraction":

                newHealth = newHealth - bullet.constantes[0];
                break;
            case "root":

                // Applies only to perfect squares. For 16, the rounded root is 4 and 4*4 == 16, so
                // health becomes 4. For 15, the rounded root is also 4, but 16 != 15, so health
                // stays 15 and, unlike division, no warning is shown.
                int sqrt = Mathf.RoundToInt(Mathf.Sqrt(newHealth));

                if (sqrt * sqrt != newHealth) break;

                    newHealth=Mathf.Sqrt(newHealth);
                break;

            case "multiplication":

                newHealth = newHealth * bullet.constantes[0];
                break;
            case "division":

                // Float remainder decides exact division: 12 % 5 = 2 shows the warning and leaves
                // 12 unchanged, while 12 % 4 = 0 gives 3.
                if (newHealth % bullet.constantes[0] != 0)
                {
                    if (playerAudioManager != null)
                    {
                        playerAudioManager.PlayCommonAudio("Error");
                    }

                    ShowWarning("¡No se puede dividir exacto!");
                    // Leaves newHealth equal to the current health, so the assignment below
                    // rewrites the same value.
                    break;
                }
                else
                {
                    newHealth = newHealth / bullet.constantes[0];
                }

                break;
            case "pow":

                
                    newHealth = Mathf.Pow(newHealth, bullet.constantes[0]);
              
                break;

        }

        // When a GraphicableModify component is present and CanPassHpManager is false, the
        // computed value goes to CheckHealthChange together with the current health and the
        // bullet, and this manager writes nothing. Without the component, or when it allows
        // passing, the normal write follows.
        if (figure.figureType == "GraphicableCubeModify")
        {
            GraphicableModify gm = GetComponent<GraphicableModify>();
            if (gm != null && !gm.CanPassHpManager)
            {
                
                gm.CheckHealthChange(newHealth, Health, bullet);
                return Health;
            }
        }


        Health = newHealth;

        // Exact equality: 3 subtracted from 3 reaches Kill, but a result of 0.5 or -1 does not.
        // Kill runs after the setter, so the labels have already been set to the new value.
        if (_health == 0)
        {
            Kill();
        }
        return previousHealth;

    }

    /// <summary>
    /// Writes the text into TMP_Text components at fixed child paths. Most types update six paths,
    /// 0/i/0/0 for i from 0 to 5. GraphicableCube updates two, chosen by its bullet effect: X uses
    /// 1 and 3, Y uses 4 and 5, Z uses 0 and 2. Door writes two labels under its parent's child 1,
    /// and Upper writes the single path 0/0. If a path is missing from the hierarchy, GetDeepChild
    /// returns null and the following .gameObject access throws.
    /// </summary>
    public void UpdateNumber(float number)
    {
        // Default float formatting follows the current culture, so a value such as 2.5 may appear
        // with a comma.
        string numberString = number.ToString();

        switch (figure.figureType)
        {
            case "Cube":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "GraphicableCubeModify":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "StaticCube":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "ExpandCube":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "PlataformCube":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "GraphicableCube":
                // If no Graphicable component is present, or its effect matches none of the three
                // axes, no label changes.
                if (GetComponent<Graphicable>() != null)
                {
                    switch (GetComponent<Graphicable>().GetBulletEffect())
                    {
                        case BulletEffect.XAXIS:
                            GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                            GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                            break;
                        case BulletEffect.YAXIS:
                            GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                            GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                            break;
                        case BulletEffect.ZAXIS:
                            GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                            GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                            break;

                    }

                }
                break;
            case "ConstructCube":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "Door":
                // Door labels hang under the parent's second child rather than under this object.
                GetDeepChild(transform.parent, new int[] { 1, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform.parent, new int[] { 1, 1 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "Vector":
                GetDeepChild(transform, new int[] { 0, 0, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 1, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 2, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 3, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 4, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                GetDeepChild(transform, new int[] { 0, 5, 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
            case "Upper":
                GetDeepChild(transform, new int[] { 0, 0 }).gameObject.GetComponent<TMP_Text>().text = numberString;
                break;
        }

    }

    /// <summary>
    /// Descends one level per index, so {0, 1, 0, 0} means first child, then that child's second
    /// child, then first, then first. It logs an error and returns null at the first index that
    /// exceeds the child count.
    /// </summary>
    Transform GetDeepChild(Transform parent, int[] childIndices)
    {
        Transform currentChild = parent;

        foreach (int index in childIndices)
        {
            if (currentChild.childCount > index)
                currentChild = currentChild.GetChild(index);
            else
            {
                Debug.LogError("Índice de hijo fuera de rango");
                return null;
            }
        }

        return currentChild;
    }

    public void setFigureData(FigureData fig)
    {
        figure = fig;
    }

    /// <summary>
    /// This and UnblockChangeHealth toggle the flag checked by the Health setter. Nothing here
    /// pairs the two calls, so the caller must unblock again.
    /// </summary>
    public void BlockChangeHealth()
    {
        blockChangeHealth = true;
    }

    public void UnblockChangeHealth()
    {
        blockChangeHealth = false;
    }

    /// <summary>
    /// Puts the temporary material on both faces and cube, waits the given time, restores the two
    /// saved materials, and then destroys the temporary material, which ShowWarning creates anew
    /// for every warning.
    /// </summary>
    IEnumerator FlashMaterial(IGeneralColor generalColor, Material tempMat, Material originalFaces, Material originalCube, float duration)
    {
        generalColor.ApplyColor(tempMat, tempMat);
        yield return new WaitForSeconds(duration);
        generalColor.ApplyColor(originalFaces, originalCube);
        Destroy(tempMat);
    }

    public void ShowWarning(string message)
    {
        FloatingTextManager textManager = transform.GetComponent<FloatingTextManager>();
        if (textManager != null)
        {
            textManager.ShowInfoText(message);
        }
        // A new red Lit material is created for each warning; FlashMaterial destroys it
        // afterwards, but only when a colour component was found.
        Material flashMaterial = new Material(Shader.Find("Universal Render Pipeline/Lit"));

        flashMaterial.color = Color.red;
        // Fetched again here rather than relying on Start, and this overwrites the field.
        generalColor = transform.GetComponentInParent<IGeneralColor>();
        if (generalColor != null)
        {
            Material originalFaces = generalColor.GetFacesMaterial();
            Material originalCube = generalColor.GetCubeMaterial();
            StartCoroutine(FlashMaterial(generalColor, flashMaterial, originalFaces, originalCube, 0.05f));
        }
    }

    /// <summary>
    /// Cube and StaticCube play a death animation found in their children and then destroy the
    /// grandparent. Door destroys the parent. Vector tells the great-grandparent's TotemStack to
    /// Fall at a piece index and then destroys the grandparent. GraphicableCube,
    /// GraphicableCubeModify, ConstructCube, PlataformCube and Upper leave everything in place.
    /// </summary>
    public void Kill()
    {
        switch (figure.figureType)
        {
            case "Cube":
                // The animation runs before Destroy, and Destroy takes effect only at the end of
                // the frame, so the animation can still read this object's transform and children.
                IDeadAnimation anim = GetComponentInChildren<IDeadAnimation>();
                if (anim != null)
                {
                    anim.PlayDeadAnimation();
                }
                Destroy(transform.parent.parent.gameObject);
                break;
            case "GraphicableCube":
                break;
            case "GraphicableCubeModify":
                break;
            case "ConstructCube":
                break;
            case "PlataformCube":
                break;
            case "StaticCube":
                IDeadAnimation staticCubeAnim = GetComponentInChildren<IDeadAnimation>();
                if (staticCubeAnim != null)
                {
                    staticCubeAnim.PlayDeadAnimation();
                }
                Destroy(transform.parent.parent.gameObject);
                break;
            case "Door":
                Destroy(transform.parent.gameObject);
                break;
            case "Vector":
                // The piece index is the grandparent's name parsed as an integer; a name that is
                // not a number gives 0.
                int.TryParse(transform.parent.parent.gameObject.name, out int pieceIndex);
                if (transform.parent.parent.parent != null)
                    transform.parent.parent.parent.gameObject.GetComponent<TotemStack>().Fall(pieceIndex);
                Destroy(transform.parent.parent.gameObject);
                break;
            case "Upper":
                break;
        }
    }
}
