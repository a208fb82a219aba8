/*
 * Exercises the post-processing buffers, the camera rig tool, orbiting and switched cameras, menu
 * widgets, scene and URL loaders, quitting, a cash counter and small helper scripts. Each test
 * builds objects, steps frames through EngineHost and reads back transforms, shader globals,
 * animator flags and stored keys. Near compares vectors within 0.001, and Global reads a
 * shader-global render texture by name. The constructor puts the screen at 1920x1080 before each
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

/// <summary>Receives PlaceTargetWithMouse's SetTarget, as the game's target mover does.</summary>
public class TargetReceiver : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// Private, so it is reached by message; the placer hands over its own transform, as the helper
    /// test checks.
    /// </summary>
    void SetTarget(Transform t) { target = t; }
}

public class ToolTests : GameTest
{
    // The screen is one global of the stand-in; each test here starts at 1920x1080.
    public ToolTests() { Screen.SetResolution(1920, 1080, true, 30); }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A distance under 1e-3 instead of exact equality, since the positions come from matrix
        // and rotation math; the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
    }

    static RenderTexture Global(string name) { return (RenderTexture)Shader.GetGlobalTexture(name); }

    [Fact]
    public void PostProcessingSizesBuffersFromTheScreenAlternatesThemAndStoresTheLoweredViewProjection()
    {
        EngineHost.LoadScene(1);
        IOGFXPostProcessing pp = Find<IOGFXPostProcessing>();
        Camera cam = pp.GetComponent<Camera>();
        pp.antialiasing = true;
        // Clearing both globals first means any non-null value later must have been published in
        // these frames.
        Shader.SetGlobalTexture("_bluredTex", null);
        Shader.SetGlobalTexture("_LastFrameDownsampledTex", null);
        Run(3 * Frame);
        // Without bloom only the two frame targets take turns; the blur is not published.
        RenderTexture first = Global("_LastFrameTex");
        // The next frame gives a different buffer and the one after brings back the first, so
        // exactly two take turns.
        EngineHost.Frame(Frame);
        Assert.NotSame(first, Global("_LastFrameTex"));
        EngineHost.Frame(Frame);
        Assert.Same(first, Global("_LastFrameTex"));
        Assert.Null(Global("_bluredTex"));
        // 96 DPI is below the 200 and 100 entries that are on, so 2^3 samples.
        Assert.Equal(new[] { 1920, 1080, 8 }, new[] { first.width, first.height, first.antiAliasing });
        // The camera renders straight to the screen, not into a target texture.
        Assert.Null(cam.targetTexture);

        pp.bloom = true;
        GameObject vignette = new GameObject("Vignette", typeof(MeshRenderer));
        MeshRenderer renderer = vignette.GetComponent<MeshRenderer>();
        // The renderer starts disabled, so the frame must turn it on; UpdateVignette copies the
        // upscale into the material.
        renderer.enabled = false;
        renderer.sharedMaterial = new Material(Shader.Find("Vignette"));
        pp.vignetteObject = vignette;
        pp.vignette = true;
        pp.vignetteUpScale = 2f;
        pp.UpdateVignette();
        EngineHost.Frame(Frame);
        Assert.True(renderer.enabled);
        Assert.Equal(2f, renderer.sharedMaterial.GetFloat("_VignetteUpScale"));
        // With bloom the blur buffer is an eighth of the screen: 1920 / 8 = 240 and 1080 / 8 =
        // 135.
        Assert.Equal(new[] { 240, 135 }, new[] { Global("_bluredTex").width, Global("_bluredTex").height });
        Assert.NotNull(Global("_LastFrameDownsampledTex"));

        // _lastVP sees from 1.5 below the camera: a point 1.5 lower lands where the camera sees the point.
        Vector3 p = cam.transform.position + cam.transform.forward * 10f + cam.transform.right;
        Near((cam.projectionMatrix * cam.worldToCameraMatrix).MultiplyPoint(p), Shader.GetGlobalMatrix("_lastVP").MultiplyPoint(p - new Vector3(0f, 1.5f, 0f)));
        // The camera's local offset is (0, 0.7, 0).
        Near(new Vector3(0f, 0.7f, 0f), cam.transform.localPosition);
    }

    [Theory]
    [InlineData(1280, 720)]
    [InlineData(1920, 720)]
    [InlineData(1280, 1080)]
    public void PostProcessingReallocatesSmallBloomBuffersWhenTheScreenIsNotAbove1280x720(int width, int height)
    {
        Load();
        IOGFXPostProcessing pp = Find<IOGFXPostProcessing>();
        pp.bloom = true;
        // With antialiasing off the frame buffers use 1 sample.
        pp.antialiasing = false;
        Screen.SetResolution(width, height, true, 30);
        Run(2 * Frame);
        RenderTexture frame = Global("_LastFrameTex");
        Assert.Equal(new[] { width, height, 1 }, new[] { frame.width, frame.height, frame.antiAliasing });
        // All three cases give 160x90; for 1920x720 that is not width / 8 (240), so a fixed small
        // size is used once either side is not above 1280x720.
        Assert.Equal(new[] { 160, 90 }, new[] { Global("_bluredTex").width, Global("_bluredTex").height });
        Screen.SetResolution(1920, 1080, true, 30);
    }

    [Fact]
    public void CameraRigToolBuildsTheRigAppliesItsSettingsAndPresetsInTheEditor()
    {
        // Edit mode is on before Load, so the tool acts on editor frames.
        EngineHost.editMode = true;
        Load();
        GameObject cam = new GameObject("RigCamera", typeof(Camera));
        cam.transform.position = new Vector3(1f, 2f, 3f);
        CameraProdusser tool = cam.AddComponent<CameraProdusser>();
        // create_structure makes the tool build its hierarchy around the camera.
        tool._my_prefs.create_structure = true;
        CameraProdusser.CamProdPref values = tool._cameraPropertys;
        values._height = 2f;
        values._rot_around = 90f;
        values._angle = 30f;
        values._distance = 10f;
        values._cam_fov = 45f;
        Run(2 * Frame);

        // The tool component on the camera is destroyed once the rig is built, so the Unity object
        // reads as false.
        Assert.False(tool);
        // The camera ends up under rotatorXY, which is under hight, which is under the new root.
        Transform rotator = cam.transform.parent, height = rotator.parent, root = height.parent;
        Assert.Equal(new[] { "rotatorXY", "hight", "CameraProdusser" }, new[] { rotator.name, height.name, root.name });
        CameraProdusser rig = root.GetComponent<CameraProdusser>();
        Assert.True(rig._active);
        // The build flag is cleared so the rig is not rebuilt on later frames.
        Assert.False(rig._my_prefs.create_structure);
        // The root takes the camera's old position, hight sits at (0, _height, 0), the rotator at
        // (angle, turn, 0), the camera at (0, 0, -distance), and the field of view is applied.
        Near(new Vector3(1f, 2f, 3f), root.position);
        Near(new Vector3(0f, 2f, 0f), height.localPosition);
        Near(new Vector3(30f, 90f, 0f), rotator.localEulerAngles);
        Near(new Vector3(0f, 0f, -10f), cam.transform.localPosition);
        Assert.Equal(45f, cam.GetComponent<Camera>().fieldOfView);
        // A new tilt keeps the turn.
        rig._cameraPropertys._angle = -20f;
        EngineHost.Frame(Frame);
        // The -20 tilt reads 340 once the Euler angles are put in 0 to 360; the 90 turn is kept.
        Near(new Vector3(340f, 90f, 0f), rotator.localEulerAngles);

        // _newPreset stores one preset from the current values.
        rig._newPreset = true;
        EngineHost.Frame(Frame);
        Assert.Single(rig.presets._presets);
        rig._cameraPropertys._height = 5f;
        rig._cameraPropertys._cam_fov = 80f;
        root.position = new Vector3(7f, 0f, 7f);
        // Live edits apply on the next frame: hight moves to 5.
        EngineHost.Frame(Frame);
        Near(new Vector3(0f, 5f, 0f), height.localPosition);
        // Using preset 0 restores the root position (1, 2, 3), height 2 and field of view 45, so a
        // preset carries the root position and field of view too.
        rig.presets._presets[0].use_this = true;
        Run(2 * Frame);
        Near(new Vector3(1f, 2f, 3f), root.position);
        Near(new Vector3(0f, 2f, 0f), height.localPosition);
        Assert.Equal(45f, cam.GetComponent<Camera>().fieldOfView);

        // A preset with no turn or tilt, then the first one again: each applies all its values.
        rig.presets.SetNew(new CameraProdusser.CamProdPref { _height = 3f, _distance = 8f, _cam_fov = 90f }, Vector3.zero);
        rig.presets._presets[1].use_this = true;
        Run(2 * Frame);
        Near(new Vector3(0f, 3f, 0f), height.localPosition);
        // Zero turn and tilt are applied rather than skipped.
        Near(Vector3.zero, rotator.localEulerAngles);
        Near(new Vector3(0f, 0f, -8f), cam.transform.localPosition);
        rig.presets._presets[0].use_this = true;
        Run(2 * Frame);
        Near(new Vector3(0f, 2f, 0f), height.localPosition);
        // Preset 0 still holds the 340 tilt it was taken with.
        Near(new Vector3(340f, 90f, 0f), rotator.localEulerAngles);
        Near(new Vector3(0f, 0f, -10f), cam.transform.localPosition);
        Assert.Equal(45f, cam.GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void CamerasOrbitSwitchOneAtATimeAndCullWithHalvedRows()
    {
        Load();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(4f, 0f, -3f);
        GameObject holder = new GameObject("Cameras");
        // Inactive while its components are wired, so they start with the target, speed and views
        // already set.
        holder.SetActive(false);
        // Tilted 30 down, it turns about the world up axis, so the tilt stays as it turns.
        holder.transform.eulerAngles = new Vector3(30f, 0f, 0f);
        CameraOrbit orbit = holder.AddComponent<CameraOrbit>();
        orbit.lookAtPoint = target.transform;
        orbit.speed = 3f;
        CameraSwitch cameraSwitch = holder.AddComponent<CameraSwitch>();
        GameObject[] views = { new GameObject("Front"), new GameObject("Side"), new GameObject("Top") };
        cameraSwitch.objects = views;
        cameraSwitch.text = new GameObject("Label").AddComponent<Text>();
        holder.SetActive(true);
        // On activation the holder moves 2 above the target.
        Near(new Vector3(4f, 2f, -3f), holder.transform.position);
        Assert.Equal("Front", cameraSwitch.text.text);
        Run(1f);
        // After one second at speed 3 the yaw reads 90 and the 30° tilt is kept.
        Near(new Vector3(30f, 90f, 0f), holder.transform.eulerAngles);

        cameraSwitch.NextCamera();
        // Only the current view is active and the label shows its name.
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(views, v => v.activeSelf));
        Assert.Equal("Side", cameraSwitch.text.text);
        cameraSwitch.NextCamera();
        // Two more steps wrap from Top back to Front.
        cameraSwitch.NextCamera();
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(views, v => v.activeSelf));
        Assert.Equal("Front", cameraSwitch.text.text);

        // Many frames later the rows are still halved once, not again each frame.
        Camera cam = Camera.main;
        Matrix4x4 full = cam.projectionMatrix * cam.worldToCameraMatrix;
        for (int row = 0; row < 4; row++)
        {
            // Rows 0 and 1 are the full matrix's rows times 0.5; rows 2 and 3 are unchanged.
            Assert.True(full.GetRow(row) * (row < 2 ? 0.5f : 1f) == cam.cullingMatrix.GetRow(row), "row " + row);
        }
    }

    [Fact]
    public void MenuWidgetsFollowTheInspectorInTheEditorAndInvokeTheirEvents()
    {
        EngineHost.editMode = true;
        Load();
        MainMenuButton_Type1 button = GameObject.Find("Continue").GetComponent<MainMenuButton_Type1>();
        Assert.Equal("Continue", button.myRefs.Texts[0].text);
        // In edit mode a frame reads the inspector fields: the name becomes the label and
        // interactable false switches to the inactive skin.
        button.name = "Resume";
        button.interactable = false;
        SettingsMenuToggle toggle = Find<SettingsMenuToggle>();
        toggle.toggleRefs.toggleValue = false;
        EngineHost.Frame(Frame);
        Assert.Equal("Resume", button.myRefs.Texts[0].text);
        Assert.False(button.myRefs.ActiveObj.activeSelf);
        Assert.True(button.myRefs.DeactiveObj.activeSelf);
        bool clicked = false;
        button.DoOnClick.AddListener(() => clicked = true);
        // DoMyEvent invokes the listeners on DoOnClick.
        button.DoMyEvent();
        Assert.True(clicked);

        // Off shows the off part; the editor's frames invoke no event, so Do_Off (LangRu) stores nothing.
        ToggleRefsShow(toggle, false);
        // No Lang key exists after the editor frame.
        Assert.False(ES2.Exists("Lang"));
    }

    static void ToggleRefsShow(SettingsMenuToggle toggle, bool on)
    {
        SettingsMenuToggle.ToggleRefs refs = toggle.toggleRefs;
        // On shows onPart's active and offPart's passive objects and hides the other two; off is
        // the mirror.
        Assert.Equal(new[] { on, !on, !on, on }, new[] { refs.onPart.active.activeSelf, refs.onPart.passive.activeSelf, refs.offPart.active.activeSelf, refs.offPart.passive.activeSelf });
    }

    [Fact]
    public void InPlayWidgetsChangeOnlyThroughTheirCallsAndSetToggleValueAlwaysInvokes()
    {
        // Lang 1 makes the toggle start on.
        ES2.Save(1, "Lang");
        Load();
        MainMenuButton_Type1 button = Slm.newGameWOC.GetComponent<MainMenuButton_Type1>();
        SettingsMenuToggle toggle = Slm.langToggle;
        // In play mode, writing the fields alone changes neither skin over 0.2 s.
        button.interactable = false;
        toggle.toggleRefs.toggleValue = false;
        Run(0.2f);
        Assert.True(button.myRefs.ActiveObj.activeSelf);
        ToggleRefsShow(toggle, true);

        // Skins change only when the value differs from the last one applied, which starts false.
        button.SetActive(false);
        Assert.True(button.myRefs.ActiveObj.activeSelf);
        button.SetActive(true);
        button.SetActive(false);
        Assert.True(button.myRefs.DeactiveObj.activeSelf);
        // RefreshSkinToggle applies the current false value to the skin without touching the
        // stored language, which is still 1.
        toggle.RefreshSkinToggle();
        ToggleRefsShow(toggle, false);
        Assert.Equal(1, ES2.Load<int>("Lang"));
        // SetToggleValue(false) stores 2 even though the value was already false.
        toggle.SetToggleValue(false);
        Assert.Equal(2, ES2.Load<int>("Lang"));
    }

    [Fact]
    public void MenuLoaderSpawnsItsUiLinksCloseThePauseMenuLoadScenesAndUrlsAndResetReloads()
    {
        Load();
        SaveLoadManager before = Slm;
        // A click on LevelReset reloads the scene after one frame: a new manager, with
        // creativeToggle false.
        new GameObject("Reset").AddComponent<LevelReset>().OnPointerClick(new PointerEventData());
        EngineHost.Frame(Frame);
        Assert.NotSame(before, Slm);
        Assert.False(Slm.creativeToggle);

        GameObject menuUI = new GameObject("MenuUI");
        // Turned into a prefab so the loader makes a "(Clone)" instance of it.
        EngineHost.MakePrefab(menuUI);
        GameObject loaders = new GameObject("Loaders");
        // Kept inactive until all three components are wired.
        loaders.SetActive(false);
        loaders.AddComponent<MenuSceneLoader>().menuUI = menuUI;
        PauseMenu pause = loaders.AddComponent<PauseMenu>();
        SceneAndURLLoader links = loaders.AddComponent<SceneAndURLLoader>();
        loaders.SetActive(true);
        // MenuSceneLoader instantiated the menu UI on activation.
        Assert.NotNull(GameObject.Find("MenuUI(Clone)"));

        // Console.Out is swapped to catch the address LoadURL opens and is restored in finally, so
        // later output is not lost.
        TextWriter console = Console.Out;
        StringWriter opened = new StringWriter();
        Console.SetOut(opened);
        try { links.LoadURL("https://example.org/privacy"); }
        finally { Console.SetOut(console); }
        Assert.Contains("https://example.org/privacy", opened.ToString());

        // SceneLoad closes the pause menu and sets time back to 1 at once.
        pause.menuOn = true;
        Time.timeScale = 0f;
        links.SceneLoad("Creative");
        Assert.False(pause.menuOn);
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Frame(Frame);
        // A frame later the loaders are destroyed with the old scene and the creative scene is
        // running.
        Assert.False(loaders);
        Assert.True(Slm.creativeToggle);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void SwitchSceneLoadsTheModesSceneAtTheEndOfTheFrame(int scene)
    {
        Load(scene);
        SaveLoadManager before = Slm;
        // SwitchScene defers the load: the same manager remains until the frame ends.
        before.SwitchScene();
        Assert.Same(before, Slm);
        EngineHost.Frame(Frame);
        Assert.NotSame(before, Slm);
        Assert.Equal(scene == 0, Slm.creativeToggle);
    }

    [Fact]
    public void QuitSavesEverythingBeforeQuitting()
    {
        Load();
        Slm.character.position = new Vector3(3f, 2f, 4f);
        Slm.statsScript.currentHealth = 42f;
        // Quit asks the host to quit only after writing the spawn point and health.
        Slm.Quit();
        Assert.True(EngineHost.quitRequested);
        Near(new Vector3(3f, 2f, 4f), ES2.Load<Vector3>("PlayerSpawnPoint"));
        // Health is stored as given, 42, although the game's stats here run 0 to 1.
        Assert.Equal(42f, ES2.Load<float>("Health"));
    }

    [Fact]
    public void CashCounterCountsSixHundredInStepsOfNineWithTriggers()
    {
        Load();
        GameObject go = new GameObject("Cash", typeof(Text), typeof(Animator), typeof(AddTextTest));
        AddTextTest counter = go.GetComponent<AddTextTest>();
        Text text = go.GetComponent<Text>();
        Animator anim = go.GetComponent<Animator>();
        counter.cash = 100;
        counter.add = true;
        // The first frame adds 9, from 100 to 109, and sets the Add flag.
        EngineHost.Frame(Frame);
        Assert.Equal("109", text.text);
        Assert.True(anim.GetBool("Add"));
        // After 3 s the full 600 has been added (700) and the Norm flag is set.
        Run(3f);
        Assert.Equal("700", text.text);
        Assert.True(anim.GetBool("Norm"));
        // Subtracting brings the count back to 100 and sets the Subtract flag.
        counter.sub = true;
        Run(3f);
        Assert.Equal("100", text.text);
        Assert.True(anim.GetBool("Subtract"));
    }

    [Fact]
    public void SmallHelpersEnableHideDrawLinesPlaceTheTargetAndDrawNoMesh()
    {
        Load();
        GameObject a = new GameObject("A"), b = new GameObject("B");
        // A and B start hidden, so the enabler must turn them on.
        a.SetActive(false);
        b.SetActive(false);
        new GameObject("Enabler").AddComponent<OnStartEnableAllInList>().gameobjects_enabled_in_start = new List<GameObject> { a, b };
        // On a desktop player an object hidden on Android and iPhone stays shown.
        GameObject shown = new GameObject("MobileHidden");
        HideIfPlatform hide = shown.AddComponent<HideIfPlatform>();
        hide.hideOnAndroid = hide.hideOnIphone = true;
        GameObject line = new GameObject("Line", typeof(LineRenderer));
        Liner liner = line.AddComponent<Liner>();
        liner.positions_tr = new List<Transform> { a.transform, b.transform };
        liner.do_do = true;

        Transform cam = Camera.main.transform;
        GameObject wall = new GameObject("Wall");
        wall.transform.position = cam.position + cam.forward * 20f;
        wall.transform.rotation = cam.rotation;
        // A 20x20 box, 1 thick, 20 units ahead and facing the camera, for the click ray to hit.
        wall.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 1f);
        TargetReceiver receiver = new GameObject("Target").AddComponent<TargetReceiver>();
        PlaceTargetWithMouse placer = new GameObject("Placer").AddComponent<PlaceTargetWithMouse>();
        placer.setTargetOn = receiver.gameObject;
        // The mouse is pressed at the screen centre for one frame, then released.
        EngineHost.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), true);
        EngineHost.Frame(Frame);
        EngineHost.SetMouse(Vector3.zero, false);

        Assert.True(a.activeSelf && b.activeSelf);
        Assert.True(shown.activeSelf);
        // The hit is on the wall's near face; the target stands 1.5 off it along the normal.
        Near(cam.position + cam.forward * 18f, placer.transform.position);
        // Near face 20 − 0.5 = 19.5 ahead, then 1.5 back toward the camera, gives 18; the receiver
        // got the placer's transform.
        Assert.Same(placer.transform, receiver.target);
        b.transform.position = new Vector3(1f, 2f, 3f);
        EngineHost.Frame(Frame);
        LineRenderer lineRenderer = line.GetComponent<LineRenderer>();
        Assert.Equal(2, lineRenderer.positionCount);
        // After B moves, the line's second point follows it on the next frame.
        Near(new Vector3(1f, 2f, 3f), lineRenderer.GetPosition(1));
        // Once the platform reads Android, a new object hidden on Android turns off within a
        // frame.
        EngineHost.platform = RuntimePlatform.Android;
        GameObject hidden = new GameObject("AndroidHidden");
        hidden.AddComponent<HideIfPlatform>().hideOnAndroid = true;
        EngineHost.Frame(Frame);
        Assert.False(hidden.activeSelf);

        NonDrawingGraphic graphic = new GameObject("Blocker").AddComponent<NonDrawingGraphic>();
        VertexHelper mesh = new VertexHelper();
        mesh.AddVert(Vector3.one, Color.white, new Vector2(0f, 0f));
        // OnPopulateMesh is non-public, so it is invoked by reflection; it leaves none of the one
        // vertex added.
        typeof(NonDrawingGraphic).GetMethod("OnPopulateMesh", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(graphic, new object[] { mesh });
        Assert.Equal(0, mesh.currentVertCount);
    }
}
