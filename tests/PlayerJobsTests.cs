// Player jobs: each run through the game's own scripts in a small scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerJobsTests : GameTest
{
    /// <summary>
    /// The slab is centred at y −0.5 with a height of 1, so its top is at y 0. Extra component
    /// types, such as WalkableButton, go onto it.
    /// </summary>
    static GameObject Ground(params Type[] components) => Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40), components);

    /// <summary>
    /// Sets up player 1 on the ground at (0, 0.5, 0) and gives it 0.1 s to settle before the test
    /// acts.
    /// </summary>
    static GameObject OnePlayer()
    {
        Host.Managers();
        Ground();
        var p = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
        Loop.Run(0.1f);
        return p;
    }

    /// <summary>Both players spawned by CreatePlayersInGame (player 1 at x −2, player 2 at x +2, its input off).</summary>
    static PlayerManager Spawn(GameObject prefab)
    {
        // With the prefab at x 0, the spawned pair lands at x −2 and x +2, as the joining test
        // checks.
        prefab.transform.position = new Vector3(0, 0.5f, 0);
        var spawner = Host.Root("CreatePlayers", typeof(CreatePlayersInGame));
        spawner.GetComponent<CreatePlayersInGame>().playerPrefab = prefab;
        spawner.SetActive(true);
        Loop.Run(0.1f);
        // The manager is found by object name once the spawner has had 0.1 s to run.
        return GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
    }

    /// <summary>
    /// Builds a trigger box with the given edge length at the given position. The caller activates
    /// it once it is set up, and a null tag leaves the tag unchanged.
    /// </summary>
    static GameObject Zone(string name, Vector3 position, float size, string tag, params Type[] components)
    {
        var zone = Host.Root(name, components);
        zone.transform.position = position;
        var box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        if (tag != null) zone.tag = tag;
        return zone;
    }

    static string Scheme(GameObject p) => p.GetComponent<PlayerInput>().currentControlScheme;
    /// <summary>
    /// Energy objects are found by name per player, so player 1 maps to "EnergyManager1".
    /// </summary>
    static EnergyController Energy(int player) => GameObject.Find("EnergyManager" + player).GetComponent<EnergyController>();

    /// <summary>
    /// Holds the move input until the condition is met, failing after 5 s. The release runs only if
    /// the condition was reached.
    /// </summary>
    static void WalkUntil(GameObject p, Vector2 direction, Func<bool> reached)
    {
        var move = p.GetComponent<Movimiento>();
        move.OnMove(Host.Press(direction));
        Assert.True(Loop.RunUntil(reached, 5f));
        move.OnMove(Host.Release(Vector2.zero));
    }

    [Fact]
    public void TwoPlayersJoinTheHudAndSeventeenEnergyBars()
    {
        Host.Managers();
        Ground();
        var prefab = Host.PlayerPrefab();
        // Setting the function on the prefab gives both spawned players "x+c1" with constant 3,
        // which the HUD shows as "x+3".
        prefab.GetComponent<Info>().Set("f1", Host.Function("addition", "x+c1", "", 3));
        var pm = Spawn(prefab);

        Assert.Equal(2, pm.GetActivePlayersCount());
        Assert.Equal("Player1", pm.GetPlayerOne().name);
        Assert.Equal("Player2", pm.GetPlayerTwo().name);
        Assert.Equal(-2f, pm.GetPlayerOne().transform.position.x, 3);
        Assert.Equal(2f, pm.GetPlayerTwo().transform.position.x, 3);
        Assert.Same(pm.GetPlayerOne(), pm.GetMainPlayer());
        // Only the first player takes input at the start; the second one's PlayerInput is
        // disabled.
        Assert.False(pm.GetPlayerTwo().GetComponent<PlayerInput>().enabled);
        for (int p = 1; p <= 2; p++)
        {
            Assert.Equal("x+3", Host.HudFunction(p));
            Assert.Equal(17, Energy(p).GetEnergyBars());
            int shown = 0;
            // Every one of the 17 bar children must be active, not just counted.
            foreach (Transform bar in Energy(p).transform) if (bar.gameObject.activeSelf) shown++;
            Assert.Equal(17, shown);
        }
    }

    [Fact] // CreatePlayersTest, the test scenes' spawner: both on the first device, 2 units apart, respawning at (0, 0.75, 0)
    public void CreatePlayersTestSpawnsTwoKeyboardPlayersAtItsStart()
    {
        Host.Managers();
        Ground();
        var spawner = Host.Root("CreatePlayers", typeof(CreatePlayersTest)).GetComponent<CreatePlayersTest>();
        spawner.playerPrefab = Host.PlayerPrefab();
        spawner.posInicio = new Vector3(1, 0.5f, 0);
        spawner.gameObject.SetActive(true);
        Loop.Run(0.1f);

        var players = new[] { GameObject.Find("Player1"), GameObject.Find("Player2") };
        Assert.Equal(new Vector3(1, 0.5f, 0), players[0].transform.position);
        // The second player is offset by 2 on z from posInicio, while both respawn at (0, 0.75, 0)
        // no matter what the start position is.
        Assert.Equal(new Vector3(1, 0.5f, 2), players[1].transform.position);
        Assert.All(players, p => Assert.Equal("Keyboard", Scheme(p)));
        Assert.All(players, p => Assert.Equal(new Vector3(0, 0.75f, 0), p.GetComponentInChildren<Dead>().respawnPosition));
        var pm = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        Assert.Equal(new[] { 1, 2 }, players.Select(p => p.GetComponent<Info>().numero));
        Assert.Equal(players, pm.GetPlayersGameobject());
        Assert.All(new[] { 1, 2 }, n => Assert.Equal(17, Energy(n).GetEnergyBars()));
        // Once player 1 is marked dead, Alive returns the other player.
        players[0].GetComponent<Info>().estado = EstadoJugador.Muerto;
        Assert.Same(players[1], pm.Alive());
    }

    [Fact]
    public void TheLastDeviceUsedSwitchesEveryPlayersControlScheme()
    {
        Host.Managers();
        var prefab = Host.PlayerPrefab();
        var players = new[] { Host.Join(prefab, 1, Vector3.zero), Host.Join(prefab, 2, Vector3.right * 3) };
        var pad = InputSystem.AddDevice<Gamepad>();

        // Pressing a gamepad button switches every player to Gamepad, including each player's
        // default scheme.
        pad.buttonSouth.Press();
        Loop.Frame(Loop.FrameTime);
        Assert.All(players, p => Assert.Equal("Gamepad", Scheme(p)));
        Assert.All(players, p => Assert.Equal("Gamepad", p.GetComponent<PlayerInput>().defaultControlScheme));

        pad.buttonSouth.Release();
        // Releasing the pad and pressing a key switches every player back to Keyboard.
        Keyboard.current.anyKey.Press();
        Loop.Frame(Loop.FrameTime);
        Assert.All(players, p => Assert.Equal("Keyboard", Scheme(p)));
    }

    [Fact] // GameManager.OnSceneLoaded joined to SceneManager.sceneLoaded
    public void AfterASceneLoadTheLastDevicesSchemeIsAppliedAgain()
    {
        Host.Managers();
        var pad = InputSystem.AddDevice<Gamepad>();
        // The gamepad is the last device used before the player exists.
        pad.buttonSouth.Press();
        Loop.Frame(Loop.FrameTime);
        pad.buttonSouth.Release();
        var p = Host.Join(Host.PlayerPrefab(), 1, Vector3.zero); // joins on the keyboard, carried to the next scene
        Object.DontDestroyOnLoad(p);
        Loop.Frame(Loop.FrameTime);
        // One frame after joining, the scheme is still Keyboard; it changes only with the scene
        // load below.
        Assert.Equal("Keyboard", Scheme(p));

        SceneManager.LoadScene("00 Scenes/NIVEL 1");
        Loop.Frame(Loop.FrameTime);
        Assert.Equal("00 Scenes/NIVEL 1", SceneManager.GetActiveScene().name);
        Assert.Equal("Gamepad", Scheme(p));
    }

    [Fact]
    public void MovingRightForHalfASecondGoesThreeUnits()
    {
        var p = OnePlayer();
        p.GetComponent<Movimiento>().OnMove(Host.Press(new Vector2(1, 0)));
        // Worked example: 3 units in 0.5 s is 6 units per second. The extra 0.2 s after the
        // release lets the player come to a stop before the position is read.
        Loop.Run(0.5f);
        p.GetComponent<Movimiento>().OnMove(Host.Release(Vector2.zero));
        Loop.Run(0.2f);
        Assert.Equal(3f, p.transform.position.x, 2);
        Assert.Equal(0f, p.transform.position.z, 3);
    }

    [Fact]
    public void KeyboardAimLooksAtTheMousesGroundPointAndTheStickTurnsThePlayer()
    {
        var p = OnePlayer();
        var cam = Host.Root("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        // The camera looks straight down from y 10.5, so a mouse point to the right of the screen
        // centre maps to a ground point toward +x, which means facing 90°.
        cam.transform.position = new Vector3(0, 10.5f, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.SetActive(true);
        var eye = p.GetComponent<EyeMov>();

        eye.OnRotate(Host.Press(new Vector2(Screen.width / 2f + Screen.height / 2f, Screen.height / 2f))); // mouse right of centre
        Loop.Run(0.1f);
        Assert.Equal(90f, p.transform.eulerAngles.y, 1);

        // A gamepad press switches the scheme, so OnRotate then reads its value as a stick
        // direction.
        InputSystem.AddDevice<Gamepad>().buttonSouth.Press();
        eye.OnRotate(Host.Press(new Vector2(0, -1))); // stick down: face −Z at 720°/s
        Loop.Run(0.06f);
        // Worked example: in 0.06 s a 720°/s turn covers about 43°, from 90° to about 133°, which
        // is inside the allowed range.
        Assert.InRange(p.transform.eulerAngles.y, 100f, 170f);
        Loop.Run(0.3f);
        Assert.Equal(180f, p.transform.eulerAngles.y, 1);
        Time.timeScale = 0f; // time stood still: the stick turns the player in real time, as in slow motion
        eye.OnRotate(Host.Press(new Vector2(1, 0)));
        // Turning 90° at 720°/s takes 0.125 s, so 0.2 s of real time is enough even with the time
        // scale at 0.
        Loop.Run(0.2f);
        Assert.Equal(90f, p.transform.eulerAngles.y, 1);
    }

    [Theory] // only an IWalkable carries a jump
    [InlineData(true, 2f)]
    [InlineData(false, 0f)]
    public void AJumpRisesTwoUnitsOnlyFromAWalkableFloor(bool walkable, float rise)
    {
        Host.Managers();
        // The WalkableButton on the floor is what makes it walkable.
        if (walkable) Ground(typeof(WalkableButton)); else Ground();
        var p = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
        Loop.Run(0.2f);
        float start = p.transform.position.y, top = start;

        p.GetComponent<Jump>().OnJump(Host.Press());
        // Across 75 frames the highest y is tracked; the jump must peak at the expected rise and
        // then land back at the start height.
        for (int i = 0; i < 75; i++) { Loop.Frame(Loop.FrameTime); top = Mathf.Max(top, p.transform.position.y); }

        Assert.Equal(start + rise, top, 2);
        Assert.Equal(start, p.transform.position.y, 2);
    }

    [Fact]
    public void ASpinTurnsAroundAndEndsAtTheStartRotation()
    {
        var p = OnePlayer();
        p.transform.rotation = Quaternion.Euler(0, 30, 0);
        p.GetComponent<Giro>().DoGiro();
        Loop.Run(0.25f);
        // Halfway through, the player must face more than 150° away from its start. By 0.75 s in
        // total it is back at 30°.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(30f, p.transform.eulerAngles.y)) > 150f);
        Loop.Run(0.5f);
        Assert.Equal(30f, p.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void AbsorbingAFunctionFillsTheHudAndThrowingItClearsIt()
    {
        // The blue pedestal carries "x+c1+c0" with constant 2 and the domain "0, 10", which is
        // shown as "x+2+0" with domain boxes of 0 and 10.
        var pick = Host.Pedestal(new Vector3(0, 0, 1.5f), Host.Function("addition", "x+c1+c0", "0, 10", 2), BulletColor.AZUL);
        var gone = Host.Pedestal(new Vector3(1.2f, 0, 0), Host.Function("addition", "x+c1", "", 1));   // nearer, destroyed inside the zone
        // The hologram sits inside a canvas under the pedestal.
        var hologram = Host.Make("Hologram", Host.Make("Canvas", pick.transform).transform, typeof(Image), typeof(TMPro.TextMeshProUGUI), typeof(Hologram));
        var cam = Host.Make("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(60, 0, 0);
        var p = OnePlayer();
        Assert.Equal("x+2+0", hologram.GetComponent<TMPro.TMP_Text>().text);
        // The pedestal's blue shows at alpha 0.75 on the hologram and at 0.9 on the HUD panel.
        Assert.Equal(new Color(0, 0, 1, 0.75f), hologram.GetComponent<Image>().color);
        Assert.Equal(pick.transform.position + Vector3.up * 2, hologram.transform.position); // floats 2 above, facing the camera
        Assert.Equal(cam.transform.forward, hologram.transform.forward);
        var eat = p.GetComponentInChildren<BulletEat>();
        var panel = GameObject.Find("FunctionManager").transform.GetChild(0);
        // Removing the nearer pedestal's parent leaves only the blue function to absorb.
        Object.Destroy(gone.transform.parent.gameObject);
        Loop.Run(0.1f);

        // Pressing absorbs the function within 1 s and fills player 1's HUD: panel child 5 is
        // shown, along with the domain and the colour.
        eat.OnThrowFunctionPress(Host.Press());
        Loop.Run(1f);
        Assert.True(pick.isInsidePlayer);
        Assert.Equal("x+2+0", Host.HudFunction(1));
        Assert.True(panel.GetChild(5).gameObject.activeSelf);
        Assert.Equal("0", panel.Find("Domain/LeftBox/Left").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("10", panel.Find("Domain/RightBox/Right").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(new Color(0, 0, 1, 0.9f), panel.GetChild(0).GetComponent<Image>().color);

        // Releasing the press and then holding throws the function, which leaves it with no parent
        // and empties the HUD.
        eat.OnThrowFunctionPress(Host.Release());
        eat.OnThrowFunctionHold(Host.Press());
        Loop.Run(0.5f);
        Assert.False(pick.isInsidePlayer);
        Assert.Null(pick.transform.parent);
        Assert.Equal("", Host.HudFunction(1));
        Assert.False(panel.GetChild(5).gameObject.activeSelf);
    }

    [Fact]
    public void EnergyRegeneratesAndAChargerZoneSpeedsItUp()
    {
        var p = OnePlayer();
        var energy = Energy(1);
        // Taking 6 from 17 leaves 11, and 2.1 s of regeneration adds two bars.
        energy.ModifyEnergy(-6);
        Assert.Equal(11, energy.GetEnergyBars());
        Loop.Run(2.1f);
        Assert.Equal(13, energy.GetEnergyBars());

        var charger = Zone("EnergyCharger", new Vector3(3, 0.5f, 0), 2f, null, typeof(EnergyCharger));
        Host.Make("Particles", charger.transform, typeof(ParticleSystem));
        charger.SetActive(true);
        // Walking into the charger is judged by its effect, a regeneration time below 1 s. After
        // that, four bars are back within 0.6 s.
        WalkUntil(p, new Vector2(1, 0), () => energy.regenerationTime < 1f);
        Loop.Run(0.6f);
        Assert.Equal(17, energy.GetEnergyBars());
    }

    [Fact]
    public void AtZeroEnergyThePlayerShutsDownAndComesBackWithTenBars()
    {
        var p = OnePlayer();
        Loop.Run(1f);
        var energy = Energy(1);
        // The shutdown sign is the first child of the player's sixth child.
        var sign = p.transform.GetChild(5).GetChild(0).gameObject;
        energy.ModifyEnergy(-17);
        Loop.Frame(Loop.FrameTime);

        // The move is held the whole time but ignored for 2.5 s while energy is at zero.
        p.GetComponent<Movimiento>().OnMove(Host.Press(new Vector2(1, 0)));
        Loop.Run(2.5f);
        Assert.Equal(0f, p.transform.position.x, 3);
        Assert.True(sign.activeSelf);
        Assert.Equal(0, energy.GetEnergyBars());

        // Waits up to 5 s for the restart, which comes with exactly 10 bars and hides the sign.
        Assert.True(Loop.RunUntil(() => energy.GetEnergyBars() > 0, 5f));
        Assert.Equal(10, energy.GetEnergyBars());
        Assert.False(sign.activeSelf);
        Loop.Run(0.5f);
        // The move input was never released, so once the player is back it covers 3 units in 0.5
        // s, the same 6 units per second.
        Assert.Equal(3f, p.transform.position.x, 1);
    }

    [Fact]
    public void SwitchingFufuMovesInputAndTheLastSchemeToThePartner()
    {
        Host.Managers();
        Ground();
        var pm = Spawn(Host.PlayerPrefab());
        GameObject p1 = pm.GetPlayerOne(), p2 = pm.GetPlayerTwo();
        // The press comes while player 2's input is off, so player 2 keeps Keyboard until it takes
        // control.
        InputSystem.AddDevice<Gamepad>().buttonSouth.Press();
        Loop.Frame(Loop.FrameTime);
        Assert.Equal("Keyboard", Scheme(p2)); // its input was off

        // Changing hands the input over, makes the partner the main player and gives it the last
        // scheme used. Changing again from the partner hands everything back.
        p1.GetComponent<Change>().OnChange(Host.Press());
        Assert.False(p1.GetComponent<PlayerInput>().enabled);
        Assert.True(p2.GetComponent<PlayerInput>().enabled);
        Assert.Same(p2, pm.GetMainPlayer());
        Assert.Equal("Gamepad", Scheme(p2));

        p2.GetComponent<Change>().OnChange(Host.Press());
        Assert.True(p1.GetComponent<PlayerInput>().enabled);
        Assert.Same(p1, pm.GetMainPlayer());
    }

    [Fact]
    public void DeadFloorKillsAndThePlayerRespawnsAtTheCheckpointAfterFiveSeconds()
    {
        Host.Managers();
        Ground();
        var pm = Spawn(Host.PlayerPrefab());
        var p1 = pm.GetPlayerOne();
        // The 2-unit checkpoint box spans x −3 to −1, so player 1, spawned at x −2, starts inside
        // it.
        var checkpoint = Zone("Checkpoint", new Vector3(-2, 1, 0), 2f, null, typeof(RespawnerFirstReach));
        checkpoint.SetActive(true);
        // The dead floor box spans z 3 to 9, so walking forward along +z from z 0 reaches it.
        Zone("DeadFloor", new Vector3(0, 0.5f, 6), 6f, "DeadFloor").SetActive(true);
        var info = p1.GetComponent<Info>();

        WalkUntil(p1, new Vector2(0, 1), () => info.estado == EstadoJugador.Muerto);
        float died = Time.time;
        // Death hides the body, shows the HUD's death image and plays the Death clip once.
        Assert.False(p1.transform.Find("Body").GetComponent<MeshRenderer>().enabled);
        Assert.True(GameObject.Find("FunctionManager").transform.GetChild(0).Find("Death/DeathImage").gameObject.activeSelf);
        Assert.Equal("Death", p1.transform.Find("Audio/Death").GetComponent<AudioSource>().lastOneShot.name);
        Loop.Run(0.5f);
        Assert.Same(pm.GetPlayerTwo(), pm.GetMainPlayer()); // control passes to the partner

        // Respawn comes about 5 s after death, checked to one decimal, at the checkpoint's
        // position.
        Assert.True(Loop.RunUntil(() => info.estado != EstadoJugador.Muerto, 6f));
        Assert.Equal(5f, Time.time - died, 1);
        Assert.Equal(checkpoint.transform.position, p1.transform.position);
    }

    [Fact]
    public void BothDeadSpawnsGameOverAndRestartReloadsTheLevel()
    {
        // Loading the level first means a restart reloads this same scene.
        SceneManager.LoadScene("00 Scenes/NIVEL 1");
        Loop.Frame(Loop.FrameTime);
        Host.Managers();
        var floor = Ground();
        // The GameOver object is marked as an asset and set on the GameManager for it to
        // instantiate.
        var gameOver = Loop.MarkAsset(new GameObject("GameOver"));
        gameOver.AddComponent<GameOver>();
        GameManager.Instance.Set("gameover", gameOver);
        var pm = Spawn(Host.PlayerPrefab());
        Zone("DeadFloor", new Vector3(0, 0.5f, 6), 6f, "DeadFloor").SetActive(true);

        WalkUntil(pm.GetPlayerOne(), new Vector2(0, 1), () => !pm.isAlive(pm.GetPlayerOne()));
        Loop.Run(0.5f);
        // With one player dead there is no game over yet. It appears only once the second player
        // dies.
        Assert.Null(Object.FindObjectOfType<GameOver>());
        WalkUntil(pm.GetPlayerTwo(), new Vector2(0, 1), () => !pm.isAlive(pm.GetPlayerTwo()));
        var shown = Object.FindObjectOfType<GameOver>();
        Assert.NotNull(shown);

        var game = GameManager.Instance;
        shown.RestartLevel(Host.Press());
        Loop.Frame(Loop.FrameTime);
        Assert.Equal("00 Scenes/NIVEL 1", SceneManager.GetActiveScene().name);
        // The reload destroys the scene's floor, player manager and function manager, while the
        // GameManager singleton survives.
        Assert.True(floor == null && pm == null && GameObject.Find("FunctionManager") == null);
        Assert.Same(game, GameManager.Instance);

        Host.Managers();   // the reloaded scene's own objects
        Ground();
        var again = Spawn(Host.PlayerPrefab());
        Assert.Same(game, GameManager.Instance);
        Assert.Equal(2, again.GetActivePlayersCount());
        Zone("DeadFloor", new Vector3(0, 0.5f, 6), 6f, "DeadFloor").SetActive(true);
        WalkUntil(again.GetPlayerOne(), new Vector2(0, 1), () => !again.isAlive(again.GetPlayerOne()));
        // After the reload, death handling works again: with player 1 dead, Alive returns player
        // 2.
        Assert.Same(again.GetPlayerTwo(), again.Alive());
    }

    [Fact]
    public void PlayerAudioManagerPlaysTheNamedChildsClip()
    {
        var p = OnePlayer();
        var audio = p.transform.Find("Audio");
        audio.GetComponent<PlayerAudioManager>().PlayCommonAudio("PickUp");
        // An unknown name must not throw, and it plays nothing on the other children, as the Throw
        // check shows.
        audio.GetComponent<PlayerAudioManager>().PlayCommonAudio("NoSuchSound");
        Assert.Equal("PickUp", audio.Find("PickUp").GetComponent<AudioSource>().lastOneShot.name);
        Assert.Null(audio.Find("Throw").GetComponent<AudioSource>().lastOneShot);
    }
}
