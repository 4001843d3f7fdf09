/*
 * Drives the menu, pause, time-scale and camera scripts in a small hosted scene and checks what
 * each one does frame by frame. Each test builds its objects inactive through Host, fills their
 * fields, and only then activates them, so their startup code runs with the fields already set.
 * Loop.Frame and Loop.Run advance the frame loop so that deferred work such as scene loads, timed
 * effects and fixed steps happens before the asserts. Scene changes are checked by the active
 * scene's name, and destroyed objects by Unity's false boolean conversion.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuCameraTests : GameTest
{
    [Fact]
    public void StageButtonsLoadTheirSceneAtFrameEnd()
    {
        var buttons = Host.Root("Buttons", typeof(ButtonsStages));
        buttons.SetActive(true);
        buttons.GetComponent<ButtonsStages>().Nivel1();
        // The load is deferred, so right after the call the starting scene is still the active
        // one.
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Loop.Frame(Loop.FrameTime);
        Assert.Equal("00 Scenes/NIVEL 1", SceneManager.GetActiveScene().name);
        // A destroyed UnityEngine.Object converts to false, so this checks that the buttons object
        // went away with the old scene.
        Assert.False(buttons);
    }

    [Fact]
    public void TwoPlayerShowsTheConnectPanelAndLoadsTheLobbyOnceTheDevicesAreRegistered()
    {
        // Two real gamepads supply the device ids that the register map below pairs with player
        // numbers.
        var pad1 = InputSystem.AddDevice<Gamepad>(); var pad2 = InputSystem.AddDevice<Gamepad>();
        var gm = Host.Root("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        // MarkAsset lets the panel stand as a prefab, so what shows up under the canvas is an
        // instantiated "(Clone)".
        gm.PanelConnectControl = Loop.MarkAsset(new GameObject("PanelConnectControl", typeof(RectTransform)));
        gm.gameObject.SetActive(true);
        var pm = Host.Root("PlayerManager", typeof(PlayerManager), typeof(PlayerInputManager));
        var canvas = Host.Root("CanvasConnect");
        var menu = Host.Root("Menu", typeof(ButtonsPlayer));
        foreach (var go in new[] { pm, canvas, menu }) go.SetActive(true);
        Assert.False(gm.connectedPlayers);

        menu.GetComponent<ButtonsPlayer>().TwoPlayer();
        Loop.Run(0.5f);
        // The panel is expected as the canvas's first child.
        var panel = canvas.transform.GetChild(0).gameObject;
        Assert.Equal("PanelConnectControl(Clone)", panel.name);
        // Joining stays off while the connect panel is shown, and the scene does not change yet.
        Assert.False(pm.GetComponent<PlayerInputManager>().enabled);
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);

        // The map goes from device id to player number. Registering it turns joining on at once,
        // while the panel removal and the lobby load only show up after the next frame.
        gm.ConnectControlRegister(new Dictionary<int, int> { { pad1.deviceId, 1 }, { pad2.deviceId, 2 } });
        Assert.True(pm.GetComponent<PlayerInputManager>().enabled);
        Loop.Frame(Loop.FrameTime);
        Assert.False(panel);
        Assert.Equal("MainLobby", SceneManager.GetActiveScene().name);
        // The same GameManager survives the load as the singleton, and it keeps the map: pad2 is
        // still player 2.
        Assert.Same(gm, GameManager.Instance);
        Assert.Equal(2, GameManager.Instance.jugadores[pad2.deviceId]);
    }

    [Fact]
    public void PauseStopsTimeSwapsPanelsBlocksPlayersAndSlidersSetTheMixerInDecibels()
    {
        Host.Managers();
        var player = Host.Join(Host.PlayerPrefab(), 1, new Vector3(0, 0.5f, 0));
        var mixer = new AudioMixer("Mixer");
        var keeper = Host.Root("Mixer", typeof(MixerSetInitialValue));
        keeper.GetComponent<MixerSetInitialValue>().mixer = mixer;
        keeper.SetActive(true);
        // Activating the keeper is enough for musicVolume to hold a value, which is checked to two
        // decimals.
        Assert.True(mixer.GetFloat("musicVolume", out var db));
        Assert.Equal(-9.12f, db, 2);
        var pause = new InputAction("Pause");
        var canvas = Host.Root("Canvas");
        var hud = Host.Make("Hud", canvas.transform);
        var menu = Host.Make("PauseMenu", canvas.transform);
        menu.SetActive(false);
        var sliders = new Slider[3];
        // The three sliders are wired below as master, sfx and music, in that order.
        for (int i = 0; i < 3; i++) sliders[i] = Host.Make("Slider", menu.transform, typeof(Slider)).GetComponent<Slider>();
        // Set assigns the behaviour's fields by name, so the field names in these strings must
        // match the script.
        canvas.AddComponent<MenuPausaBehaviour>().Set("pauseAction", InputActionReference.Create(pause)).Set("audioMixer", mixer)
            .Set("masterSlider", sliders[0]).Set("sfxSlider", sliders[1]).Set("musicSlider", sliders[2]);
        canvas.SetActive(true);
        // One frame lets the behaviour's startup put the music slider at 0.45 and write the master
        // level into the mixer.
        Loop.Frame(Loop.FrameTime);
        Assert.Equal(0.45f, sliders[2].value);
        Assert.True(mixer.GetFloat("masterVolume", out db));
        Assert.Equal(-6.94f, db, 2);

        // The first press pauses: time stops, the pause menu replaces the HUD and the player's
        // EyeMov stops rotating.
        pause.Raise(Host.Press());
        Assert.Equal(0f, Time.timeScale);
        Assert.True(menu.activeSelf && !hud.activeSelf);
        var eye = player.GetComponent<EyeMov>();
        Assert.False(eye.Get<bool>("canRotate"));
        var voices = Host.Make("Voices", null, typeof(AudioSource), typeof(VoiceManager)).GetComponent<VoiceManager>();
        // The 0.5-second clip brackets the check: it is still playing after 0.4 s and finished
        // after 0.6 s.
        voices.audioSource = voices.GetComponent<AudioSource>(); voices.dialogos = new[] { new AudioClip("Voz", 0.5f) };
        voices.PlayNext();
        Loop.Run(0.4f);
        Assert.True(voices.DialogueInProgress());
        Loop.Run(0.2f);
        Assert.False(voices.DialogueInProgress());   // a clip plays out in real time while the game is paused
        // A second press on the same action undoes every effect of the first one.
        pause.Raise(Host.Press());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(hud.activeSelf && !menu.activeSelf);
        Assert.True(eye.Get<bool>("canRotate"));

        // Worked example: 0.1 is expected to give −20 dB, which is 20·log10(0.1).
        canvas.GetComponent<MenuPausaBehaviour>().SetMusicVolume(0.1f);
        Assert.True(mixer.GetFloat("musicVolume", out db));
        Assert.Equal(-20f, db, 3);
    }

    [Fact]
    public void TimeManagerButtonCyclesTheTimeScaleAndShowsIt()
    {
        var time = Host.Root("TimeManager", typeof(TimeManager)).GetComponent<TimeManager>();
        var button = Host.Root("TimeButton", typeof(TimeManagerButton));
        var label = Host.Make("Label", button.transform, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        time.gameObject.SetActive(true); button.SetActive(true);
        // One frame after activation the label already shows the current scale, "1x".
        Loop.Frame(Loop.FrameTime);
        Assert.Equal("1x", label.text);

        var timeButton = button.GetComponent<TimeManagerButton>();
        timeButton.ChangeTime();
        Assert.Equal(0.75f, Time.timeScale);
        Assert.Equal("0.75x", label.text);
        // Five presses in all bring the scale back to 1x, so the cycle has five steps, the first
        // one being 0.75.
        for (int i = 0; i < 4; i++) timeButton.ChangeTime();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("1x", label.text);

        time.SlowTime(0.1f); // as a slow-motion dodge does: the label follows on the next fixed step
        Loop.Run(0.1f);
        Assert.Equal("0.1x", label.text);
        // From 0.1, a value outside the cycle, a press goes straight back to 1.
        timeButton.ChangeTime();
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CameraFollowsThePlayersShakesZoomsAndOutlinesTurn()
    {
        Host.Managers();
        Host.Floor(new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
        var prefab = Host.PlayerPrefab();
        var p1 = Host.Join(prefab, 1, new Vector3(0, 0.5f, 0));
        var p2 = Host.Join(prefab, 2, new Vector3(4, 0.5f, 2));
        var point = Host.Root("CameraPoint", typeof(CameraPoint)).GetComponent<CameraPoint>();
        // These offsets are added to the players' midpoint.
        point.offsetx = -10; point.posy = 12; point.offsetz = -10;
        var rig = Host.Root("CameraRig");
        var cam = Host.Make("Main Camera", rig.transform, typeof(Camera), typeof(Follow), typeof(CameraEffects));
        cam.tag = "MainCamera";
        cam.GetComponent<Follow>().objectToFollow = point.gameObject;
        // Home, at (1, 2, 3), is the point the zoom later heads back toward.
        Host.Make("Home", rig.transform).transform.position = new Vector3(1, 2, 3);
        point.gameObject.SetActive(true); rig.SetActive(true);

        Loop.Frame(Loop.FrameTime);
        // Worked example: the players stand at (0, 0.5, 0) and (4, 0.5, 2), so their midpoint is
        // (2, 0.5, 1), and adding the offsets gives (−8, 12.5, −9).
        Assert.Equal(new Vector3(-8, 12.5f, -9), point.transform.position);
        Assert.Equal(point.transform.position, cam.transform.position);
        // In Principal mode the camera sits at the bare offsets instead of following the players.
        point.currentMode = CameraPoint.CameraMode.Principal;
        Loop.Frame(Loop.FrameTime);
        Assert.Equal(new Vector3(-10, 12, -10), cam.transform.position);

        var effects = cam.GetComponent<CameraEffects>();
        // The shake moves the rig, not the camera, and keeps its offset under 0.43. The rig is
        // back at zero once the shake's duration has run out.
        effects.ShakeCamera(0.5f, 0.3f);
        Loop.Frame(Loop.FrameTime);
        Assert.NotEqual(Vector3.zero, rig.transform.localPosition);
        Assert.InRange(rig.transform.localPosition.magnitude, 0f, 0.43f);
        Loop.Run(0.6f);
        Assert.Equal(Vector3.zero, rig.transform.localPosition);

        var target = new Vector3(0, 5, -5);
        // Timeline: the camera reaches the target within 1 s with Follow off, is roughly halfway
        // to Home 0.75 s later, and 0.3 s after that Follow is back on and the camera sits at the
        // Principal position again.
        effects.ZoomEffect(target, 0.5f, 1f);
        Loop.Run(1f);
        Assert.Equal(target, cam.transform.position);
        Assert.False(cam.GetComponent<Follow>().enabled);
        Loop.Run(0.75f);
        Assert.InRange(Vector3.Distance(cam.transform.position, Vector3.Lerp(target, new Vector3(1, 2, 3), 0.5f)), 0f, 0.3f);
        Assert.False(cam.GetComponent<Follow>().enabled);
        Loop.Run(0.3f);
        Assert.True(cam.GetComponent<Follow>().enabled);
        Assert.Equal(new Vector3(-10, 12, -10), cam.transform.position);
        effects.ZoomEffect(target, 0.5f, 1f);
        Loop.Run(0.3f);
        effects.ShakeCamera(0.2f, 0.1f); // a shake cuts the zoom short: the camera follows again
        Loop.Run(0.5f);
        Assert.True(cam.GetComponent<Follow>().enabled);
        Assert.Equal(new Vector3(-10, 12, -10), cam.transform.position);

        var outline = Host.Root("Outline", typeof(RotOnly));
        outline.transform.SetParent(Host.Make("Holder").transform);   // a turned parent: the outline still turns in world space
        // The parent is turned 30° about y, so the outline starts at 30° in world space.
        outline.transform.parent.rotation = Quaternion.Euler(0, 30, 0);
        outline.GetComponent<RotOnly>().targetVector = Vector3.right;
        outline.GetComponent<RotOnly>().rotationSpeed = 90f;
        outline.SetActive(true);
        // Worked example: turning from 30° toward 90° at 90°/s covers 45° in 0.5 s, which gives
        // 75°. The next 0.6 s is more than the 0.17 s still needed, so it settles at 90°.
        Loop.Run(0.5f);
        Assert.Equal(75f, outline.transform.eulerAngles.y, 0);
        Loop.Run(0.6f);
        Assert.Equal(90f, outline.transform.eulerAngles.y, 1);
        var turn = Host.Root("Turn", typeof(ToRot)).GetComponent<ToRot>();
        turn.timeRot = 0.5f;
        turn.gameObject.SetActive(true);
        turn.StartInterpolation(Quaternion.Euler(0, 180, 0));
        Loop.Run(0.6f);
        // The 0.5-second turn has already ended when the rotation is reset here. Seeing 180° again
        // one frame later shows that ToRot keeps applying its target after the turn.
        turn.transform.rotation = Quaternion.identity;
        Loop.Frame(Loop.FrameTime);
        Assert.Equal(180f, turn.transform.eulerAngles.y, 1);
    }
}
