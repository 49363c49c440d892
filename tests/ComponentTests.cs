/*
 * Puts single components on fresh GameObjects and runs the player loop to see what each does to
 * its objects. Covered are snapshots, render queues, billboards, camera drag and pinch, text
 * effects, a scrolling map, a fading sprite, persistence, and AppMain's level load and delayed
 * call. New records every object it creates, children included, so that Dispose can destroy them
 * after each fact. Facts that touch shared state put it back themselves: the game camera's
 * rotation, input and the current scene, some of them in finally blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The components that prefabs carry, each on its own objects, run by the player loop.
public class ComponentTests : IDisposable
{
    readonly List<GameObject> made = new List<GameObject>();

    public ComponentTests()
    {
        TestEnv.StartGame();
    }

    GameObject New(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // With parent left as null, SetParent keeps the object at the root.
        go.transform.SetParent(parent);
        made.Add(go);
        return go;
    }

    public void Dispose()
    {
        foreach (GameObject go in made)
            UnityEngine.Object.DestroyImmediate(go);
    }

    [Fact]
    public void BlurHelperShowsASnapshotRestoresTheCamerasAndFreesIt()
    {
        // One camera has a set aspect and mask, and a second already draws into its own texture.
        // After the snapshot, both must be as they were.
        Camera cam = New("ct_cam").AddComponent<Camera>();
        cam.aspect = 1.5f;
        cam.cullingMask = 7;
        Camera busy = New("ct_rtcam").AddComponent<Camera>();
        RenderTexture own = new RenderTexture(8, 8, 0);
        busy.targetTexture = own;
        GameObject go = New("ct_blur");
        // The object stays inactive while fields are set, so the helper sees width 64 and height
        // 32 when it is activated. The snapshot exists without any frame being run.
        go.SetActive(false);
        UITexture tex = go.AddComponent<UITexture>();
        H3DUIBlurHelper blur = go.AddComponent<H3DUIBlurHelper>();
        blur.width = 64;
        blur.height = 32;
        go.SetActive(true);

        RenderTexture shot = Assert.IsType<RenderTexture>(tex.mainTexture);
        Assert.Equal(new[] { 64, 32 }, new[] { shot.width, shot.height });
        Assert.True(cam.targetTexture == null && cam.aspect == 1.5f && cam.cullingMask == 7);
        Assert.Same(own, busy.targetTexture);
        // A capture over an array holding null and cam is released at once, which shows a null
        // camera entry is passed over.
        H3DUIBlur.ReleaseRenderTexture(H3DUIBlur.CaptureScreenshot(new[] { null, cam }));
        go.SetActive(false);
        // One frame after disabling, the snapshot is destroyed; Unity's == null reports true.
        // Re-enabling makes a new one.
        PlayerLoop.RunFrame();
        Assert.True(shot == null);
        go.SetActive(true);
        Assert.True(tex.mainTexture != null && tex.mainTexture != shot);
    }

    [Fact]
    public void RenderQueueSetsLayerQueueAndSortingOrderOnceOverTheSubtree()
    {
        GameObject parent = New("ct_rq");
        parent.layer = 5;
        GameObject node = New("node", parent.transform);
        GameObject leaf = New("leaf", node.transform);
        // leaf is inactive yet still gets the layer, queue and order, and its null material slot
        // beside m2 causes no error.
        leaf.SetActive(false);
        Material m1 = new Material(Shader.Find("a"));
        Material m2 = new Material(Shader.Find("b"));
        node.AddComponent<Renderer>().sharedMaterials = new[] { m1 };
        leaf.AddComponent<Renderer>().sharedMaterials = new[] { null, m2 };
        SZUIRenderQueue queue = node.AddComponent<SZUIRenderQueue>();
        queue.sortingOrder = 4;
        PlayerLoop.RunFrame();

        Assert.Equal(new[] { 5, 5 }, new[] { node.layer, leaf.layer });
        Assert.Equal(new[] { 2999, 2999 }, new[] { m1.renderQueue, m2.renderQueue });
        Assert.Equal(new[] { 4, 4 }, new[] { node.GetComponent<Renderer>().sortingOrder, leaf.GetComponent<Renderer>().sortingOrder });
        // The component turns itself off after its frame, so it applies these values once.
        Assert.False(queue.enabled);
    }

    [Fact]
    public void BillboardsTurnWithTheGameCamera()
    {
        Transform camera = GlobalScripts.Instance.mGameCamera.transform;
        Quaternion saved = camera.rotation;
        camera.rotation = Quaternion.Euler(30, 60, 0);
        GameObject full = New("ct_look");
        full.AddComponent<LookAtCamera>();
        GameObject yaw = New("ct_looky");
        yaw.transform.rotation = Quaternion.Euler(10, 0, 20);
        yaw.AddComponent<LookAtCameraY>();
        PlayerLoop.RunFrame();
        // The camera's rotation is restored right after the frame, before the asserts.
        camera.rotation = saved;

        // LookAtCamera copies the whole rotation (30, 60, 0). LookAtCameraY takes only the
        // camera's y and keeps its own x of 10 and z of 20.
        Assert.InRange(Vector3.Distance(new Vector3(30, 60, 0), full.transform.eulerAngles), 0f, 0.01f);
        Assert.InRange(Vector3.Distance(new Vector3(10, 60, 20), yaw.transform.eulerAngles), 0f, 0.01f);
    }

    [Fact]
    public void CameraMovePansAgainstTheDragWithinBoundsAndPinchZooms()
    {
        Camera cam = GameCamera.Instance.GetCamera();
        float savedSize = cam.orthographicSize;
        Transform t = New("ct_cammove").transform;
        t.localPosition = new Vector3(500, 300, 0);
        t.gameObject.AddComponent<CameraMove>();
        try
        {
            Input.mousePosition = new Vector3(100, 100, 0);
            Input.SetMouseButton(0, true);
            PlayerLoop.RunFrame();
            // The mouse moves from (100, 100) to (40, 120), that is -60 in x and +20 in y. The
            // object moves the other way, +60 and -20, each scaled by deltaTime × 0.1.
            Input.mousePosition = new Vector3(40, 120, 0);
            PlayerLoop.RunFrame();
            float step = Time.deltaTime * 0.1f;
            Assert.Equal(500 + 60 * step, t.localPosition.x, 3);
            Assert.Equal(300 - 20 * step, t.localPosition.y, 3);

            // From (1715, 110), a further drag to (0, 140) leaves the position unchanged, so
            // movement stops at this point.
            t.localPosition = new Vector3(1715, 110, 0);
            Input.mousePosition = new Vector3(0, 140, 0);
            PlayerLoop.RunFrame();
            Assert.Equal(new Vector3(1715, 110, 0), t.localPosition);

            // While UI is selected, a mouse move does not pan.
            UICamera.isUISelected = true;
            Input.mousePosition = new Vector3(500, 500, 0);
            PlayerLoop.RunFrame();
            UICamera.isUISelected = false;
            Assert.Equal(new Vector3(1715, 110, 0), t.localPosition);

            // Two fingers spreading from 100 to 300 apart zoom in.
            Input.SetMouseButton(0, false);
            cam.orthographicSize = 1f;
            Input.SetTouches(new Touch { position = new Vector2(100, 0) }, new Touch { position = new Vector2(200, 0) });
            PlayerLoop.RunFrame();
            // The finger distance goes from 100 to 300, a change of +200. The orthographic size
            // drops from 1 by 200 × deltaTime × 0.01.
            Input.SetTouches(new Touch { position = new Vector2(0, 0), phase = TouchPhase.Moved }, new Touch { position = new Vector2(300, 0), phase = TouchPhase.Moved });
            PlayerLoop.RunFrame();
            Assert.Equal(1f - 200 * Time.deltaTime * 0.01f, cam.orthographicSize, 4);
        }
        finally
        {
            Input.SetTouches();
            Input.SetMouseButton(0, false);
            UICamera.isUISelected = false;
            cam.orthographicSize = savedSize;
        }
    }

    [Fact]
    public void WaveLabelLaysOutOneLabelPerLetterAndMovesThemOnASine()
    {
        UILabel letter = New("ct_letter").AddComponent<UILabel>();
        letter.width = 20;
        GameObject go = New("ct_wave");
        go.SetActive(false);
        LabelWaveEffectMono wave = go.AddComponent<LabelWaveEffectMono>();
        wave.label = letter;
        wave.amplitude = 10;
        wave.freq = 0.1f;
        go.SetActive(true);
        // Activating with no text gives 11 child labels. SetText("ab") rebuilds them to two after
        // one frame.
        Assert.Equal(11, go.transform.childCount);

        wave.SetText("ab");
        float phase = wave.phase;
        PlayerLoop.RunFrame();
        Assert.Equal(2, go.transform.childCount);
        Transform b = go.transform.GetChild(1);
        Assert.Equal("b", b.GetComponent<UILabel>().text);
        // Letter b sits one label width (20) along. Its y is sin(2 + phase + deltaTime) ×
        // amplitude 10, plus 1.
        Assert.Equal(20f, b.localPosition.x);
        Assert.Equal(Mathf.Sin(2f + phase + Time.deltaTime) * 10 + 1, b.localPosition.y, 3);
    }

    [Fact]
    public void ShadowLabelCopiesTheLabelBelowAndBehindAndFollowsItsText()
    {
        GameObject go = New("ct_shadow");
        UILabel label = go.AddComponent<UILabel>();
        label.text = "abc";
        label.depth = 5;
        label.fontSize = 30;
        go.AddComponent<ShadowLabelEffect>();
        PlayerLoop.RunFrame();

        UILabel shadow = go.transform.GetChild(0).GetComponent<UILabel>();
        // The shadow copies text and font size, sits one depth below (4), is gray, and is 3 units
        // lower.
        Assert.Equal(("abc", 4, 30, Color.gray, -3f), (shadow.text, shadow.depth, shadow.fontSize, shadow.color, shadow.transform.localPosition.y));
        label.text = "xyz";
        // The shadow's text follows a change in the label without any frame being run.
        Assert.Equal("xyz", shadow.text);
    }

    [Fact]
    public void LoopMapScrollsBothPiecesAndPutsAPieceThatLeftBehindTheOther()
    {
        GameObject go = New("ct_loopmap");
        Transform s1 = New("s1", go.transform).transform;
        Transform s2 = New("s2", go.transform).transform;
        s2.localPosition = new Vector3(408, 0, 0);
        LoopMapMono map = go.AddComponent<LoopMapMono>();
        map.trans1 = s1;
        map.trans2 = s2;
        // Nothing moves until bUpdate is set.
        PlayerLoop.RunFrame();
        Assert.Equal(0f, s1.localPosition.x);

        map.bUpdate = true;
        PlayerLoop.RunFrame();
        // Both pieces move left by 35 times Battlelogic's frame time each frame.
        float step = 35 * Singleton<Battlelogic>.Instance.GetDTime();
        Assert.Equal(-step, s1.localPosition.x, 3);
        Assert.Equal(408 - step, s2.localPosition.x, 3);
        // Placed at -407.9, s1 passes -408 on the next step and is moved 408 behind s2. s2 is at
        // 408 - 2 × step by then, so s1 ends at 816 - 2 × step.
        s1.localPosition = new Vector3(-407.9f, 0, 0);
        PlayerLoop.RunFrame();
        Assert.Equal(408 - 2 * step + 408, s1.localPosition.x, 3);
    }

    [Fact]
    public void RandomMonsterFadesInSomewhereAfterAWhileAndHidesAgain()
    {
        GameObject go = New("ct_monster");
        UISprite sprite = go.AddComponent<UISprite>();
        go.AddComponent<TweenAlpha>();
        go.AddComponent<RandomMonster>();
        PlayerLoop.RunFrame();
        float start = Time.time;
        // The sprite first shows between 5 and 30 s after start, and the loop stops at 31 s in
        // case it never does.
        while (sprite.alpha == 0 && Time.time - start < 31)
            PlayerLoop.RunFrame();
        float shown = Time.time;
        Assert.InRange(shown - start, 5f, 30.1f);

        TestEnv.Run(0.6f);
        // About 0.6 s after showing, the alpha has reached 0.15, and the position lies within ±380
        // by ±700.
        Assert.Equal(0.15f, sprite.alpha, 3);
        Assert.InRange(go.transform.localPosition.x, -380, 380);
        Assert.InRange(go.transform.localPosition.y, -700, 700);
        while (sprite.alpha > 0 && Time.time - shown < 6)
            PlayerLoop.RunFrame();
        Assert.Equal(0f, sprite.alpha);
        // It hides again between 0.9 and 5.1 s after showing.
        Assert.InRange(Time.time - shown, 0.9f, 5.1f);
    }

    [Fact]
    public void DoNotDestoryKeepsItsObjectThroughLevelLoads()
    {
        GameObject go = New("ct_keep");
        go.AddComponent<DoNotDestory>();
        // Before any frame the object has no scene name. After one frame it is in
        // DontDestroyOnLoad.
        Assert.Equal("", go.scene.name);
        PlayerLoop.RunFrame();
        Assert.Equal("DontDestroyOnLoad", go.scene.name);
    }

    sealed class LevelLog : GameManager.IScene
    {
        public readonly List<int> Loaded = new List<int>();
        /// <summary>
        /// Records every level number that the load reports.
        /// </summary>
        public void OnLevelLoadEnd(int level) { Loaded.Add(level); }
    }

    [Fact]
    public void AppMainLoadsALevelAndRunsADelayedCall()
    {
        LevelLog scene = new LevelLog();
        GameManager.Instance.CurScene = scene;
        try
        {
            AppMain.Singleton.LoadLevelAsync("ct_level");
            PlayerLoop.RunFrame();
            // One frame completes the load, and the scene is told exactly one positive level
            // number.
            Assert.True(Assert.Single(scene.Loaded) > 0);

            int calls = 0;
            // The call is due 0.5 s later, so it has not run at 0.4 s and has run once by 0.6 s.
            AppMain.Singleton.Invoketmp(() => calls++, 0.5f);
            TestEnv.Run(0.4f);
            Assert.Equal(0, calls);
            TestEnv.Run(0.2f);
            Assert.Equal(1, calls);
        }
        finally
        {
            GameManager.Instance.CurScene = null;
        }
    }
}
