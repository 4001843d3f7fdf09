/*
 * Builds each level script's scene by hand, assigns the pieces to the script's public fields,
 * activates it, and steps the loop to check Moni's hints and position, respawner moves and objects
 * the script turns on. The pieces include players, Moni with her points, condition zones and
 * inactive placeholders. Input goes through the players' own handlers with Host.Press and
 * Host.Release, and Walk moves a player for a given time. The helpers at the end build the shared
 * pieces: two players on a floor, Moni, an ice cube hierarchy, end portals and inactive
 * placeholders.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Steps;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    [Fact]
    public void TutorialAdvancesOnThePlayersActionsWithVoiceLinesAndMonisHints()
    {
        // The bullet prefab is registered under its resource path before anything shoots, with its
        // collider set as a trigger.
        var shot = Loop.MarkAsset(new GameObject("Bullet", typeof(BoxCollider), typeof(MeshRenderer), typeof(Rigidbody), typeof(BulletCollider)));
        shot.GetComponent<BoxCollider>().isTrigger = true;
        Resources.Register("Bullets/Data/Bullet", shot);
        var (p1, _) = TwoPlayers();
        // The camera looks straight down from y 20 and is tagged MainCamera.
        var cam = Host.Root("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 20, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.SetActive(true);
        // Moni starts at z 4, and her six points lie at z 5 through 10.
        var moni = Moni(new Vector3(0, 0, 4), 1, 2, 3, 4, 5, 6);
        var voices = Host.Root("Voices", typeof(AudioSource), typeof(VoiceManager)).GetComponent<VoiceManager>();
        voices.audioSource = voices.GetComponent<AudioSource>();
        voices.dialogos = new AudioClip[14];
        // Fourteen half-second clips are named Gabriel1 to Gabriel14, so the names of the heard
        // lines show their order.
        for (int i = 0; i < 14; i++) voices.dialogos[i] = new AudioClip("Gabriel" + (i + 1), 0.5f);
        voices.gameObject.SetActive(true);
        // The pedestals and the jump cube start off, and later checks expect the tutorial to turn
        // them on.
        var pedestal = Host.Pedestal(new Vector3(3, 0, 1.5f), Host.Function("addition", "x+c1", "", 2)).transform.parent.gameObject;
        pedestal.SetActive(false);
        var second = Host.Pedestal(new Vector3(3, 0, -1), Host.Function("subtraction", "x-c1", "", 5)).transform.parent.gameObject;
        second.SetActive(false);
        var jumpCube = Host.NumberedCube("StaticCube", 5, new Vector3(9, 0.5f, 0)).transform.root.gameObject;
        jumpCube.SetActive(false);
        var cubitos = Host.Root("Cubitos", typeof(ConditionMuerteCubitos)).GetComponent<ConditionMuerteCubitos>();
        cubitos.enemies = new[] { Host.Make("Cubito", null), Host.Make("Cubito", null) };
        cubitos.gameObject.SetActive(true);
        var tutorial = Host.Root("Tutorial", typeof(Tutorial)).GetComponent<Tutorial>();
        tutorial.moni = moni; tutorial.voiceManager = voices;
        tutorial.firstBullet = pedestal; tutorial.secondBullet = second; tutorial.InitialJumpCube = jumpCube;
        tutorial.baseCondition1 = Zone(new Vector3(3, 0.5f, -3.5f), new Vector3(4, 2, 1)); tutorial.baseConditionSalto = cubitos;
        tutorial.gameObject.SetActive(true);
        var heard = new List<string>();
        AudioClip last = null;
        // Until runs the loop while recording each new clip once, when a dialogue is playing and
        // the clip has changed. Heard therefore lists the voice lines in the order they started.
        bool Until(Func<bool> done, float max) => Loop.RunUntil(() =>
        {
            var clip = voices.audioSource.clip;
            if (voices.DialogueInProgress() && clip != last) { heard.Add(clip.name); last = clip; }
            return done();
        }, max);
        string Hint() => moni.texto.text;

        Assert.True(Until(() => Hint() == "Puedes moverte con A,W,S,D", 3f));
        var move = p1.GetComponent<Movimiento>();
        move.OnMove(Host.Press(new Vector2(1, 0)));
        Loop.Run(0.5f);
        move.OnMove(Host.Press(Vector2.zero));
        Assert.True(Until(() => Hint() == "Mueve el mouse para rotar", 5f));

        // A rotate input of (1260, 540) must leave player 1 facing 90 degrees about y.
        p1.GetComponent<EyeMov>().OnRotate(Host.Press(new Vector2(1260, 540)));
        Assert.True(Until(() => Hint() == "Presiona E para abosorber la función", 6f));
        Assert.Equal(90f, p1.transform.eulerAngles.y, 1);
        Assert.True(pedestal.activeSelf);

        p1.GetComponentInChildren<BulletEat>().OnThrowFunctionPress(Host.Press());
        Assert.True(Until(() => Hint() == "¡Puedes disparar con el click izquierdo!", 2f));
        Assert.Equal("x+2", Host.HudFunction(1));
        Assert.Equal(new Vector3(0, 0, 4), moni.transform.position);

        Assert.True(Until(() => jumpCube.activeSelf, 7f));
        Assert.Equal("", Hint());
        Until(() => false, 1f);
        // Moni ends at z 7, her start of 4 plus the third point's offset of 3.
        Assert.Equal(new Vector3(0, 0, 7), moni.transform.position);
        Assert.Equal(new[] { "Gabriel1", "Gabriel2", "Gabriel3", "Gabriel4", "Gabriel5", "Gabriel6" }, heard);

        Assert.True(Until(() => Hint() == "Presiona \"E\" para tirar la función", 10f));
        var eat = p1.GetComponentInChildren<BulletEat>();
        // Holding and then releasing E throws the held function, after which pressing E again
        // absorbs x-5 from the second pedestal.
        eat.OnThrowFunctionHold(Host.Press());
        eat.OnThrowFunctionPress(Host.Release());
        Assert.True(Until(() => Hint() == "Presiona \"E\" para abosorber la función", 3f));
        Assert.True(second.activeSelf);
        eat.OnThrowFunctionPress(Host.Press());
        Assert.True(Until(() => Host.HudFunction(1) == "x-5", 2f));
        Until(() => false, 1.5f);
        p1.GetComponent<Shoot>().ShootBullet(Host.Press());
        Assert.True(Until(() => Hint() == "¡Las funciones son geniales!", 3f));
        // The shot destroys the jump cube, and a destroyed Unity object converts to false.
        Assert.False(jumpCube);

        Assert.True(Until(() => moni.transform.position.z == 10f, 3f));
        move.OnMove(Host.Press(new Vector2(0, -1)));
        Assert.True(Until(() => tutorial.baseCondition1.GetCondition(), 1f));
        move.OnMove(Host.Press(Vector2.zero));
        // Destroying one of the two placeholder enemies is not enough; the final hint appears only
        // after both are gone.
        Object.Destroy(cubitos.enemies[0]);
        Until(() => false, 1f);
        Assert.NotEqual("Yo también quiero intentarlo", Hint());
        Object.Destroy(cubitos.enemies[1]);
        Assert.True(Until(() => Hint() == "Yo también quiero intentarlo", 1f));
        // The range [..13] takes clips 0 to 12, so exactly Gabriel1 to Gabriel13 must have played,
        // in order, and Gabriel14 never.
        Assert.Equal(Array.ConvertAll(voices.dialogos[..13], c => c.name), heard);
    }

    [Fact]
    public void Nivel1ShowsItsOpeningLinesMovesTheRespawnerAndTurnsOnTheBossOnceItsCubesAreDead()
    {
        var (p1, p2) = TwoPlayers();
        var moni = Moni(new Vector3(0, 0, 10), 1, 2);
        var zone1 = Zone(new Vector3(3, 0.5f, 0), new Vector3(1, 2, 4));
        var zone2 = Zone(new Vector3(7, 0.5f, 0), new Vector3(1, 2, 4));
        var level = Host.Root("Nivel1", typeof(Nivel1)).GetComponent<Nivel1>();
        level.moni = moni; level.conditionZone1 = zone1; level.conditionZone2 = zone2;
        level.respawner = GameObject.Find("Respawner");
        level.totemTree = Host.Make("TotemTree", null);
        level.upper1 = Inactive("Upper"); level.boss = Inactive("Boss");
        level.portal1 = Inactive("Portal1"); level.portal2 = Inactive("Portal2");
        level.cubitosSection1 = new[] { Host.Make("Cubito", null) };
        level.cubitos = new[] { Host.Make("Cubito", null), Host.Make("Cubito", null) };
        level.gameObject.SetActive(true);

        Loop.Run(0.1f);
        Assert.Equal("¡Hola!, bienvenido al primer nivel", moni.texto.text);
        // At the start, player 2's Dead component is set to respawn at player 2's position.
        Assert.True(p2.GetComponentInChildren<Dead>().respawnInP2position);
        Loop.Run(7f);
        Assert.Equal("En frente hay una puerta que bloquea el camino", moni.texto.text);

        // Destroying the only section-1 placeholder clears the hint and moves Moni from z 10 to z
        // 12, the second point.
        Object.Destroy(level.cubitosSection1[0]);
        Loop.Run(0.5f);
        Assert.Equal("", moni.texto.text);
        Assert.Equal(new Vector3(0, 0, 12), moni.transform.position);
        Object.Destroy(level.totemTree);
        Loop.Run(0.1f);
        Assert.True(level.upper1.activeSelf);
        Assert.Equal("¡Que divertido!", moni.texto.text);

        // Walking right crosses zone 1 at x 3 and then zone 2 at x 7. Each crossing moves the
        // respawner to the fixed spot asserted after it.
        Walk(p1, new Vector2(1, 0), 0.5f);
        Assert.Equal("¡Buen salto!", moni.texto.text);
        Assert.Equal(new Vector3(25.657f, 20.25f, 21.224f), level.respawner.transform.position);
        Walk(p1, new Vector2(1, 0), 0.75f);
        Assert.Equal(new Vector3(115.2089f, 30.86f, 110.7541f), level.respawner.transform.position);
        Assert.False(p1.GetComponentInChildren<Dead>().respawnInP2position);

        Object.Destroy(level.cubitos[0]);
        Loop.Run(0.1f);
        // The boss turns on only after both placeholders are destroyed, and the portals turn on
        // once the boss is gone.
        Assert.False(level.boss.activeSelf);
        Object.Destroy(level.cubitos[1]);
        Loop.Run(0.1f);
        Assert.True(level.boss.activeSelf);
        Object.Destroy(level.boss);
        Loop.Run(0.1f);
        Assert.True(level.portal1.activeSelf && level.portal2.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)] // a one-player session: no Player2 in the scene
    public void Nivel2LowersItsPedestalAndReactsToItsConditionZones(bool alone)
    {
        var errors = new System.IO.StringWriter();
        // Standard error is captured so the last assertion can require that nothing was written to
        // it.
        Console.SetError(errors);
        // With alone set, the second slot is null and no player 2 exists.
        var (p1, _) = TwoPlayers(alone);
        var moni = Moni(new Vector3(0, 0, 10), 1, 2, 3);
        var pedestal = Host.Pedestal(new Vector3(-1.5f, 0, 0), Host.Function("addition", "x+c1", "", 1)).GetComponentInParent<Pedestal>();
        // The pedestal starts 3 high, and the level lowers it to 1 over the following seconds.
        pedestal.transform.localScale = new Vector3(1, 3, 1);
        var graphic = Host.Make("CubesGraphic", null);
        Host.Make("Cube", Host.Make("Holder", graphic.transform).transform);
        var level = Host.Root("Nivel2", typeof(Nivel2)).GetComponent<Nivel2>();
        level.moni = moni; level.pedestal = pedestal; level.cubesGraphic1 = graphic;
        level.b1 = Inactive("B1"); level.boss = Inactive("Boss");
        level.portal1 = Inactive("Portal1"); level.portal2 = Inactive("Portal2");
        level.respawner = GameObject.Find("Respawner");
        level.respawnerFirstReach1 = Host.Make("FirstReach1", null); level.respawnerFirstReach2 = Host.Make("FirstReach2", null);
        level.conditionZone1 = Zone(new Vector3(3, 0.5f, 0), new Vector3(1, 2, 4));
        level.conditionZone2 = Zone(new Vector3(7, 0.5f, 0), new Vector3(1, 2, 4));
        level.conditionZonePendienteNegativa = Zone(new Vector3(11, 0.5f, 0), new Vector3(1, 2, 4));
        level.conditionZone5 = Zone(new Vector3(15, 0.5f, 0), new Vector3(1, 2, 4));
        // The ice cube waits on the same negative-slope zone the level holds.
        var ice = IceCube(new Vector3(0, 0.5f, -10), level.conditionZonePendienteNegativa);
        level.gameObject.SetActive(true);

        Loop.Run(1.1f);
        Assert.Equal("¡Hola!", moni.texto.text);
        Loop.Run(9f);
        // About 10 s in, the pedestal is partway down, between 1.1 and 2.9. By 11.3 s it is at 1,
        // B1 is on and Moni is at z 11.
        Assert.InRange(pedestal.transform.localScale.y, 1.1f, 2.9f);
        Loop.Run(1.2f);
        Assert.Equal(1f, pedestal.transform.localScale.y);
        Assert.True(level.b1.activeSelf);
        Assert.Equal(new Vector3(0, 0, 11), moni.transform.position);
        Loop.Run(2f);
        Assert.Equal("Toma la función con E", moni.texto.text);
        p1.GetComponentInChildren<BulletEat>().OnThrowFunctionPress(Host.Press());
        Loop.Run(1.2f);
        Assert.Equal("", moni.texto.text); // the tutorial goes on once a player holds the function

        // The zones lie at x 3, 7, 11 and 15 on player 1's path. Each Walk moves the player past
        // the next one.
        Walk(p1, new Vector2(1, 0), 0.5f);
        Assert.Equal(new Vector3(8.959044f, 17, -30.99249f), level.respawner.transform.position);
        Walk(p1, new Vector2(1, 0), 0.75f);
        Assert.Equal("Este botón debe activar algo...", moni.texto.text);
        Assert.Equal(new Vector3(62.07478f, 16.81f, -1.612916f), level.respawner.transform.position);
        // The ice cube has not moved before the player reaches the x 11 zone.
        Assert.Equal(new Vector3(0, 0.5f, -10), ice.position);
        Walk(p1, new Vector2(1, 0), 0.5f);
        Assert.Equal("", moni.texto.text);
        Loop.Run(4f);
        Assert.Equal("ahora veamos una PENDIENTE negativa", moni.texto.text);
        // The slide ends at z -5.2, from -10 plus 4.8.
        Assert.Equal(-10f + 4.8f, ice.position.z, 1); // 4 ahead + its overshoot

        Walk(p1, new Vector2(1, 0), 0.75f);
        Assert.True(level.boss.activeSelf);
        // Reaching zone 5 turns on the boss and switches off both first-reach respawner objects.
        Assert.False(level.respawnerFirstReach1.activeSelf || level.respawnerFirstReach2.activeSelf);
        Assert.Equal(new Vector3(138.5187f, 37.651f, 94.58331f), level.respawner.transform.position);
        Object.Destroy(level.boss);
        Loop.Run(0.1f);
        Assert.True(level.portal1.activeSelf && level.portal2.activeSelf);
        Assert.Equal("", errors.ToString()); // no script stopped on an exception
    }

    [Fact]
    public void BothPlayersOnTheirPortalsEndTheLevelAndFinAsksItsQuestion()
    {
        var (p1, p2) = TwoPlayers();
        // NewPortal.contador is static, so it is reset here before any portal counts players.
        NewPortal.contador = 0;
        var time = Host.Root("TimeManager", typeof(TimeManager)).GetComponent<TimeManager>();
        time.gameObject.SetActive(true);
        var fin = Host.Root("FinNivel", typeof(Fin)).GetComponent<Fin>();
        fin.confeti = Inactive("Confeti"); fin.texto1 = Inactive("Texto1"); fin.texto2 = Inactive("Texto2");
        fin.texto3 = Inactive("Texto3"); fin.pregunta = Inactive("Pregunta");
        fin.panelFinal = Inactive("PanelFinal");
        var panel = fin.panelFinal.AddComponent<Image>();
        panel.color = new Color(0.2f, 0.2f, 0.2f, 1f);
        fin.audioManager = p1.GetComponentInChildren<PlayerAudioManager>();
        var portal1 = EndPortal(new Vector3(3, 0.5f, 0), false, fin.gameObject);
        // Player 2's portal is 3 units along -z from player 2's start at (-3, 0.5, -3), where the
        // walk down takes it.
        EndPortal(new Vector3(-3, 0.5f, -6), true, fin.gameObject);

        Walk(p1, new Vector2(1, 0), 0.5f);
        Assert.Equal(Color.cyan, portal1.GetChild(0).GetChild(1).GetComponent<ParticleSystem>().main.startColor.color);
        // With only player 1 on a portal, the portal turns cyan but the end screen stays off.
        Assert.False(fin.gameObject.activeSelf);
        Object.Destroy(portal1.gameObject); // unloaded with Player1 on it: the next load counts nobody on a portal
        Loop.Run(0.1f);
        Assert.Equal(0, NewPortal.contador);
        portal1 = EndPortal(new Vector3(3, 0.5f, 0), false, fin.gameObject);
        p2.GetComponent<Movimiento>().OnMove(Host.Press(new Vector2(0, -1)));
        // Once player 2 reaches its portal too, the end screen turns on within 1 s and the level
        // time reads 0.
        Assert.True(Loop.RunUntil(() => fin.gameObject.activeSelf, 1f));
        p2.GetComponent<Movimiento>().OnMove(Host.Press(Vector2.zero));
        Assert.Equal(0f, time.timeLevel);
        Walk(p1, new Vector2(-1, 0), 0.3f); // both step off their portals: the next level starts from none on
        Walk(p2, new Vector2(0, 1), 0.3f);
        Assert.Equal(0, NewPortal.contador);
        Loop.Run(0.5f);
        Assert.True(fin.confeti.activeSelf);
        // After the end, player 2 can no longer rotate.
        Assert.False(p2.GetComponent<BlockActions>().Get<EyeMov>("eyemov").Get<bool>("canRotate"));
        Loop.Run(6.4f);
        // The end screen's timeline runs from the confetti to texts 1 and 2, then text 3 alone,
        // then the question, with the panel still fully opaque.
        Assert.True(fin.texto1.activeSelf && fin.texto2.activeSelf && !fin.panelFinal.activeSelf);
        Loop.Run(9.5f);
        Assert.True(fin.texto3.activeSelf && !fin.texto1.activeSelf && !fin.pregunta.activeSelf);
        Loop.Run(4f);
        Assert.True(fin.pregunta.activeSelf && !fin.texto3.activeSelf);
        Assert.Equal(1f, panel.color.a);

        fin.Incorrecto();
        Loop.Run(0.45f);
        // A wrong answer turns the panel red and plays the "Incorrecto" one-shot. About 1.45 s
        // after the call, the panel is back to its dark grey.
        Assert.Equal(Color.red, panel.color);
        Assert.Equal("Incorrecto", fin.audioManager.transform.Find("Incorrecto").GetComponent<AudioSource>().lastOneShot.name);
        Loop.Run(1f);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1f), panel.color);

        fin.Correcto();
        Loop.Run(6.4f);
        Assert.Equal(Color.green, panel.color);
        // A right answer turns the panel green. Shortly afterwards the active scene changes from
        // SampleScene to Inicio.
        Assert.Equal("SampleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Loop.Run(0.2f);
        Assert.Equal("Inicio", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // ---- scene pieces the level scripts hold ----
    static (GameObject, GameObject) TwoPlayers(bool alone = false)
    {
        Host.Managers();
        // The 80 by 80 floor is centred at y -0.5 with a height of 1, so its top lies at y 0.
        // Player 1 starts at the origin and player 2 at (-3, 0.5, -3).
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(80, 1, 80));
        var prefab = Host.PlayerPrefab();
        return (Host.Join(prefab, 1, new Vector3(0, 0.5f, 0)), alone ? null : Host.Join(prefab, 2, new Vector3(-3, 0.5f, -3)));
    }

    /// <summary>Moni at start with her text and her points ahead on Z.</summary>
    static MoniBehaviour Moni(Vector3 start, params float[] stepsZ)
    {
        var moni = Host.Root("Moni", typeof(MoniBehaviour)).GetComponent<MoniBehaviour>();
        moni.transform.position = start;
        moni.texto = Host.Make("Texto", moni.transform, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        // Each point is made with no parent and placed at the start plus its z offset. For
        // example, a start of (0, 0, 10) with steps 1 and 2 gives points at z 11 and z 12.
        moni.puntos = Array.ConvertAll(stepsZ, z => Host.Make("Punto", null).transform);
        for (int i = 0; i < stepsZ.Length; i++) moni.puntos[i].position = start + new Vector3(0, 0, stepsZ[i]);
        moni.gameObject.SetActive(true);
        return moni;
    }

    /// <summary>IceCubeN2: root → 0 the sliding cube (CubeIceMovement, its body collider) → 1 attack → laser, 2 radius. Returns the sliding cube.</summary>
    static Transform IceCube(Vector3 position, ConditionZone zone)
    {
        var root = Host.Root("IceCube");
        root.transform.position = position;
        var cube = Host.Make("Cube", root.transform, typeof(CubeIceMovement));
        Host.Make("Body", cube.transform, typeof(BoxCollider));
        // The cube is set to roll once per second toward Front with a strength of 4. Nivel2's test
        // expects it to end 4 units ahead plus some overshoot.
        cube.GetComponent<CubeIceMovement>().Set("rotationDuration", 1f)
            .Set("directionIceCube", CubeIceMovement.DirectionIceCube.Front).Set("directionStrength", 4f);
        Host.Make("Laser", Host.Make("Attack", root.transform).transform);
        Host.Make("Radius", root.transform);
        // The behaviour is added after its children exist, and the whole hierarchy is then
        // activated at once.
        root.AddComponent<IceCubeN2>().conditionZone1 = zone;
        root.SetActive(true);
        return cube.transform;
    }

    /// <summary>NewPortal: a trigger with child 0 (Player1's look) and child 1 (Player2's), each with its particles as child 1.</summary>
    static Transform EndPortal(Vector3 position, bool player2, GameObject fin)
    {
        var portal = Host.Root("NewPortal", typeof(BoxCollider));
        portal.transform.position = position;
        portal.GetComponent<BoxCollider>().isTrigger = true;
        foreach (var look in new[] { "P1", "P2" })
        {
            var side = Host.Make(look, portal.transform);
            // Ring is made before Particles, so Particles is child 1 of each look. The Fin test
            // reads that child to check the portal's colour.
            Host.Make("Ring", side.transform);
            Host.Make("Particles", side.transform, typeof(ParticleSystem));
        }
        // NewPortal is added after both looks exist. Player2 selects which player this portal
        // counts, and fin is the object it turns on.
        var np = portal.AddComponent<NewPortal>();
        np.player2 = player2; np.finNivelObject = fin;
        portal.SetActive(true);
        return portal.transform;
    }

    static GameObject Inactive(string name)
    {
        // These placeholders are made with no parent and switched off, so the tests can check that
        // a level script turns them on.
        var go = Host.Make(name, null);
        go.SetActive(false);
        return go;
    }
}
