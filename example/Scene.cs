// The host's part (what Unity's scene and prefab assets hold): builds objects from the game's real
// components, wired the way the scripts expect them. Shared by the example and the tests.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builders for the scene. Managers must run first, since Join adds each player to
/// GameManager.Instance.playersList and HudFunction finds the panels that Managers made.
/// </summary>
public static class Host
{
    /// <summary>
    /// Press gives the Performed phase and Release gives the Canceled one; the value comes back
    /// through ReadValue, such as the Vector2 the example passes for movement.
    /// </summary>
    public static InputAction.CallbackContext Press(object value = null) => new InputAction.CallbackContext(InputActionPhase.Performed, value);
    public static InputAction.CallbackContext Release(object value = null) => new InputAction.CallbackContext(InputActionPhase.Canceled, value);

    /// <summary>A GameObject under parent with the given components.</summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        // With false the child keeps its local values, so it starts at the parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        // Components go on in the order given; when a type names a RequireComponent that is
        // missing, that component is added right after it.
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>An inactive root: its scripts wake when the host calls SetActive(true), after their fields are set, as a loading scene does.</summary>
    public static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        // Set inactive before any component is added, so none of them wakes yet.
        go.SetActive(false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A serialized field by name, private ones too (what the editor's inspector sets).</summary>
    public static System.Reflection.FieldInfo Field(object target, string field)
    {
        // GetField asked on a derived type does not return a base class's private field, so each
        // type up the chain is asked on its own; the most derived match wins.
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var f = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new ArgumentException(field);
    }

    /// <summary>
    /// Returns the target so calls chain, as NumberedCube does; a value of the wrong type makes
    /// SetValue throw.
    /// </summary>
    public static T Set<T>(this T target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
        return target;
    }

    /// <summary>
    /// GameManager (a root object: it keeps itself across scene loads), then the scene's own managers under "Managers":
    /// PlayerManager with its PlayerInputManager, FunctionManager with two HUD panels, EnergyManager1/2, Respawner.
    /// </summary>
    public static void Managers()
    {
        // Adds the devices only once, because a later call sees Keyboard.current already set; Join
        // pairs each player with that keyboard.
        if (Keyboard.current == null) { InputSystem.AddDevice<Keyboard>(); InputSystem.AddDevice<Mouse>(); }
        Make("GameManager", null, typeof(GameManager));
        var all = Root("Managers");
        Make("PlayerManager", all.transform, typeof(PlayerManager), typeof(PlayerInputManager));
        Make("Respawner", all.transform);
        var hud = Make("FunctionManager", all.transform, typeof(FunctionManager));
        // Panel p's children come in a fixed order: Color 0, Frame 1, Icon 2, Death 3, Function 4,
        // Domain 5. HudFunction reads child 4 of panel p-1.
        for (int p = 1; p <= 2; p++)
        {
            var panel = Make("Panel" + p, hud.transform);
            Make("Color", panel.transform, typeof(Image));
            Make("Frame", panel.transform); Make("Icon", panel.transform);
            Make("DeathImage", Make("Death", panel.transform).transform).SetActive(false);
            Make("Function", panel.transform, typeof(TextMeshProUGUI));
            var domain = Make("Domain", panel.transform);
            Make("Left", Make("LeftBox", domain.transform).transform, typeof(TextMeshProUGUI));
            Make("Comma", domain.transform);
            Make("Right", Make("RightBox", domain.transform).transform, typeof(TextMeshProUGUI));
            var energy = Make("EnergyManager" + p, all.transform, typeof(EnergyController)).GetComponent<EnergyController>();
            energy.regenerationTime = 1f; energy.regenerationAmount = 1;
            var bar = Make("Bar", energy.transform, typeof(RectTransform), typeof(Image));
            bar.GetComponent<RectTransform>().sizeDelta = new Vector2(10f, 20f);
            // The bar is built inactive and handed to the private field bar.
            bar.SetActive(false);
            energy.Set("bar", bar);
        }
        // Activating the root last wakes every manager at once, with all the fields above already
        // set.
        all.SetActive(true);
    }

    /// <summary>The project's Tags and Layers settings: the layers the enemies' casts look past.</summary>
    public static void Layers()
    {
        // The names go to layers 6 to 10 in order: IgnorePlayer 6, IgnoreLaser 7,
        // IgnoreInteractable 8, IgnoreLaserAndRotationCube 9, IgnoreObjectInRotationCube 10.
        var names = new[] { "IgnorePlayer", "IgnoreLaser", "IgnoreInteractable", "IgnoreLaserAndRotationCube", "IgnoreObjectInRotationCube" };
        for (int i = 0; i < names.Length; i++) LayerMask.SetLayer(6 + i, names[i]);
    }

    /// <summary>The player prefab (registered as an asset): its children in the order the scripts read them, its trigger zones on the layers enemies look past.</summary>
    public static GameObject PlayerPrefab()
    {
        // The layers must exist before the zones below look them up by name.
        Layers();
        // Marked as an asset. The copies Join makes are plain scene objects, because cloning
        // builds new GameObjects and never copies the asset flag.
        var p = Loop.MarkAsset(new GameObject("Player"));
        p.tag = "Player";
        p.AddComponent<BoxCollider>(); p.AddComponent<MeshRenderer>(); p.AddComponent<MeshFilter>();
        // Child order is Aim 0, DodgeZone 1, Dead 2, InteractableZone 3, BulletEat 4, TurnOffSign
        // 5, Body 6, Eye 7, Audio 8; adding a child earlier shifts every later index.
        Make("Aim", p.transform);
        GameObject Zone(string name, Type script, float size, string layer)
        {
            var zone = Make(name, p.transform, typeof(BoxCollider), script);
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = Vector3.one * size;
            zone.layer = LayerMask.NameToLayer(layer);
            return zone;
        }
        Zone("DodgeZone", typeof(DodgeZone), 1f, "IgnoreLaser");
        var dead = Zone("Dead", typeof(Dead), 1.1f, "IgnorePlayer");   // the casts stop at the body, inside this zone
        Zone("InteractableZone", typeof(InteractableZone), 1f, "IgnoreInteractable");
        // At 3 units the BulletEat box is the widest zone, reaching 1.5 units from the player's
        // centre on each axis.
        Zone("BulletEat", typeof(BulletEat), 3f, "IgnoreLaserAndRotationCube");
        Make("Sign", Make("TurnOffSign", p.transform).transform).SetActive(false);
        var body = Make("Body", p.transform, typeof(MeshRenderer));
        var eye = Make("Eye", p.transform);
        Make("BaseCornea", eye.transform, typeof(MeshRenderer));
        var faces = Make("Expressions", eye.transform);
        foreach (var e in new[] { "Normal", "Happy", "TurnOff" }) Make(e, faces.transform);
        var audio = Make("Audio", p.transform, typeof(PlayerAudioManager));
        // Sixteen audio children, each given a half-second clip named after it.
        foreach (var s in new[] { "Disparo", "PickUp", "Throw", "Error", "Jump", "Salto", "Dash", "Boost", "Charge", "Laser", "Death", "Respawn", "Crack", "Correcto", "Incorrecto", "LaserSoundDoor" })
            Make(s, audio.transform, typeof(DefaultAudioChild)).GetComponent<DefaultAudioChild>().defaultClip = new AudioClip(s, 0.5f);
        p.AddComponent<PlayerInput>().defaultControlScheme = "Keyboard";
        var rb = p.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        p.AddComponent<Info>().numero = 1;
        // These references point at components inside the prefab; when it is cloned, the copied
        // fields that refer to objects in the prefab are remapped to their copies, so a clone's
        // BlockActions uses the clone's own components.
        var blocks = p.AddComponent<BlockActions>();
        blocks.movimiento = p.AddComponent<Movimiento>();
        blocks.eyemov = p.AddComponent<EyeMov>(); blocks.eyemov.rs = 720f;
        blocks.jump = p.AddComponent<Jump>(); blocks.jump.blockAction = blocks;
        blocks.giro = p.AddComponent<Giro>(); blocks.giro.blockAction = blocks; blocks.giro.timeGiro = 0.5f;
        blocks.shoot = p.AddComponent<Shoot>();
        blocks.laserShoot = p.AddComponent<LaserShoot>();
        blocks.dodge = p.AddComponent<Dodge>();
        blocks.dodge.blockActions = blocks; blocks.dodge.jump = blocks.jump;
        blocks.dodge.maxDodgeSlow = 2;
        blocks.dodge.materialOriginal = new Material("Player"); blocks.dodge.materialDodge = new Material("Dodge");
        blocks.change = p.AddComponent<Change>();
        blocks.turnOff = p.AddComponent<TurnOff>();
        p.AddComponent<Expressions>().expressions = faces.transform;
        p.AddComponent<Asociar>();
        p.AddComponent<CustomGravity>();
        // Dead gets the body renderer and the eye from inside the prefab, and a separate asset for
        // the explosion.
        var d = dead.GetComponent<Dead>();
        d.body = body.GetComponent<MeshRenderer>(); d.eye = eye;
        d.deadExplosion = Loop.MarkAsset(new GameObject("ExplosionDead"));
        return p;
    }

    /// <summary>Joins a player from the prefab the way CreatePlayersInGame does (PlayerInput.Instantiate).</summary>
    public static GameObject Join(GameObject prefab, int number, Vector3 position)
    {
        // Written on the prefab before cloning, so the copy already carries the number when it
        // wakes.
        prefab.GetComponent<Info>().numero = number;
        // Once enabled, the clone's PlayerInput sends OnPlayerJoined to the object holding the
        // active PlayerInputManager, which Managers made as PlayerManager's object.
        var input = PlayerInput.Instantiate(prefab, number, "Keyboard", -1, Keyboard.current);
        input.name = "Player" + number;
        // The clone is moved only after it has woken, so its Awake and OnEnable see the prefab's
        // position.
        input.transform.position = position;
        GameManager.Instance.playersList.Add(input);
        return input.gameObject;
    }

    public static GameObject Floor(Vector3 center, Vector3 size, params Type[] components)
    {
        var floor = Make("Floor", null, components);
        floor.transform.position = center;
        // The size is in world units because the object keeps scale 1; for example, a centre at y
        // -0.5 with height 1 puts the top face at y 0.
        floor.AddComponent<BoxCollider>().size = size;
        return floor;
    }

    /// <summary>
    /// name is set to the type, and the constants become constantes, so Function("addition",
    /// "x+c1", "", 2) carries [2].
    /// </summary>
    public static BulletData Function(string type, string name, string domain, params int[] constants) =>
        new BulletData { bulletType = type, nameFunction = name, domain = domain, constantes = constants, name = type };

    /// <summary>A pedestal holding a PickableBullet (its child 0 is the "BulletC" trigger the player's BulletEat feels).</summary>
    public static PickableBullet Pedestal(Vector3 position, BulletData function, BulletColor color = BulletColor.AZUL)
    {
        var pedestal = Root("Pedestal", typeof(Pedestal));
        pedestal.transform.position = position;
        var bullet = Make("Function", pedestal.transform, typeof(SphereCollider), typeof(MeshRenderer), typeof(Rigidbody), typeof(PickableBullet));
        // Kinematic, so the sphere stays one unit above the pedestal instead of falling.
        bullet.GetComponent<Rigidbody>().isKinematic = true;
        bullet.transform.localPosition = Vector3.up;
        var zone = Make("Zone", bullet.transform, typeof(SphereCollider));
        zone.tag = "BulletC";
        zone.GetComponent<SphereCollider>().isTrigger = true;
        var pick = bullet.GetComponent<PickableBullet>();
        pick.function = function; pick.bulletColor = color;
        pedestal.SetActive(true);
        return pick;
    }

    /// <summary>A numbered cube: root → holder → cube (HPManager with its FigureData) → faces → six faces → centre → TMP_Text.</summary>
    public static HPManager NumberedCube(string figureType, float number, Vector3 position)
    {
        var root = Root("NumberedCube");
        root.transform.position = position;
        var cube = Make("Cube", Make("Holder", root.transform).transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(HPManager));
        var faces = Make("Faces", cube.transform);
        // Each face is Face i, then Centre, then Text; Face() reads Faces/Face i/Centre/Text, with
        // Faces as the cube's child 0.
        for (int i = 0; i < 6; i++) Make("Text", Make("Centre", Make("Face" + i, faces.transform).transform).transform, typeof(TextMeshProUGUI));
        var hp = cube.GetComponent<HPManager>();
        // The private fields are set through reflection: figure, and _health as the starting
        // number, which is 4 for the example's cube.
        hp.Set("figure", new FigureData { figureType = figureType }).Set("_health", number);
        // OnValidate runs while the root is still inactive, before any of the cube's scripts wake.
        Validate(hp);
        root.SetActive(true);
        return hp;
    }

    /// <summary>The editor's OnValidate, called once on an object the host authored (never by the loop).</summary>
    public static void Validate(Component c) =>
        c.GetType().GetMethod("OnValidate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(c, null);

    public static string Face(HPManager cube, int face = 0) => cube.transform.GetChild(0).GetChild(face).GetChild(0).GetChild(0).GetComponent<TMP_Text>().text;
    /// <summary>
    /// Find sees active objects only, so the Managers root must already be active; player 1 reads
    /// the Function text of Panel1.
    /// </summary>
    public static string HudFunction(int player) => GameObject.Find("FunctionManager").transform.GetChild(player - 1).GetChild(4).GetComponent<TMP_Text>().text;
}
