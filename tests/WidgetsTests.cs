/*
 * Tests single UI widgets and effect components by building small object trees and pumping
 * EngineLoop time. Reset gives each test a new persistent folder and, unless told otherwise,
 * points the asset root at tests/data/widgets/Assets, whose prefabs the loaders read. It also
 * clears the static flags and the current touch that tests change. xUnit disposes the class after
 * each test, so Dispose clears the two flags again. Callbacks are C# delegates or Lua functions
 * from a fresh LuaState, whose numbers come back as long or double.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Garvavik.Threading;
using Garvavik.Threading.Internal;
using UnityEngine;
using Xunit;

public class WidgetsTests : System.IDisposable
{
    public void Dispose()
    {
        GameApp.IsResourceLoad = false;
        Debuger.EnableLog = false;
    }

    static readonly string Data = Path.Combine(TestHost.Root, "tests", "data", "widgets", "Assets");

    /// <summary>
    /// With ownAssets false, the checkout's Assets folder set by TestHost.Reset stays in place.
    /// </summary>
    static void Reset(bool ownAssets = true)
    {
        TestHost.Reset();
        if (ownAssets) EngineLoop.Setup(Data, TestHost.Persistent);
        GameApp.IsResourceLoad = false;
        Debuger.EnableLog = false;
        // A fresh touch object means a current target left by an earlier test cannot decide
        // whether a release counts as over a widget.
        UICamera.currentTouch = new UICamera.MouseOrTouch();
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    // A hold toggles once, release over the object reports release.
    [Fact]
    public void LongPress_HoldTogglesOnceThenReleaseOnSelf()
    {
        Reset();
        var lp = Add<LongPressListener>("Btn");
        var got = new List<int>();
        // A 1 s hold passes the 0.5 s given to Init, so TOGGLE_LONG_PRESS arrives once. Releasing
        // with the touch over the button then reports RELEASE_LONG_PRESS.
        lp.Init(new LongPressListener.ToggleLongPress((g, s) => got.Add(s)), 0.5f);
        EngineLoop.RunFrame();
        UIEventListener.Get(lp.gameObject).onPress(lp.gameObject, true);
        EngineLoop.RunSeconds(1f);
        UICamera.currentTouch.current = lp.gameObject;
        UIEventListener.Get(lp.gameObject).onPress(lp.gameObject, false);
        Assert.Equal(new[] { LongPressListener.TOGGLE_LONG_PRESS, LongPressListener.RELEASE_LONG_PRESS }, got);
    }

    [Fact]
    public void LongPress_ShortTapIsSilentAndReleaseElsewhereCancels()
    {
        Reset();
        var lp = Add<LongPressListener>("Btn");
        var lua = new LuaInterface.LuaState();
        lua.DoString("got = {} function f(go, s) got[#got + 1] = s end");
        lp.Init(lua.GetFunction("f"), 0.5f);
        EngineLoop.RunFrame();
        var listener = UIEventListener.Get(lp.gameObject);
        listener.onPress(lp.gameObject, true);
        EngineLoop.RunSeconds(0.2f);
        // A 0.2 s press stays under 0.5 s, so nothing reaches Lua even a second later. Lua's #
        // yields a long, hence 0L.
        listener.onPress(lp.gameObject, false);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(0L, lua.DoString("return #got")[0]);
        listener.onPress(lp.gameObject, true);
        EngineLoop.RunSeconds(0.6f);
        // After a 0.6 s hold, releasing over another object reports CANCEL_LONG_PRESS after the
        // toggle.
        UICamera.currentTouch.current = new GameObject("Other");
        listener.onPress(lp.gameObject, false);
        Assert.Equal(new object[] { (long)LongPressListener.TOGGLE_LONG_PRESS, (long)LongPressListener.CANCEL_LONG_PRESS }, lua.DoString("return got[1], got[2]"));
    }

    [Theory]
    [InlineData(10f, 30f, SlideScreenListener.SLIDE_2_TOP)]
    [InlineData(20f, 30f, SlideScreenListener.SLIDE_2_TOP_RIGHT)]
    [InlineData(-80f, 5f, SlideScreenListener.SLIDE_2_LEFT)]
    [InlineData(-40f, -60f, SlideScreenListener.SLIDE_2_BOTTOM_LEFT)]
    [InlineData(50f, -60f, SlideScreenListener.SLIDE_2_BOTTOM_RIGHT)]
    [InlineData(-60f, 50f, SlideScreenListener.SLIDE_2_TOP_LEFT)]
    public void SlideScreen_DirectionFromDragSum_OncePerPress(float x, float y, int expected)
    {
        Reset();
        var sl = Add<SlideScreenListener>("Screen");
        var lua = new LuaInterface.LuaState();
        lua.DoString("n = 0 function f(e) n = n + 1 dir = e end");
        sl.BindSlideScreenEvent(lua.GetFunction("f"), 30f, 0.5f, 2f);
        var l = UIEventListener.Get(sl.gameObject);
        l.onPress(sl.gameObject, true);
        // Four drags of half the vector sum to twice it, so (10, 30) becomes (20, 60), and the
        // direction follows that sum.
        for (int i = 0; i < 4; i++) l.onDrag(sl.gameObject, new Vector2(x / 2, y / 2));
        Assert.Equal((double)expected, lua["dir"]);
        // A second press followed 0.6 s later by a drag raises no further event, so n stays 1.
        l.onPress(sl.gameObject, true);
        EngineLoop.RunSeconds(0.6f);
        l.onDrag(sl.gameObject, new Vector2(x * 2, y * 2));
        Assert.Equal(1L, System.Convert.ToInt64(lua["n"]));
    }

    // Digit after digit, each settles on its sprite; extra children hidden; callback at the end.
    [Fact]
    public void NumberRoll_SettlesEachDigitThenCallsBack()
    {
        Reset();
        var roll = Add<NumberRollComponent>("Roll");
        var sprites = new List<UISprite>();
        for (int i = 0; i < 4; i++) sprites.Add(Add<UISprite>("D" + i, roll.transform));
        var res = new Dictionary<int, int>();
        for (int d = 0; d < 10; d++) res[d] = 100 + d;
        int calls = 0;
        // 405 on four children: three digits show 4, 0 and 5 through res, which maps digit d to
        // sprite 100 + d, and the fourth child is hidden. After 0.5 s only the first digit has
        // settled, on "104". After 2 s in all, every digit has settled and the callback has run
        // once.
        roll.PlayRollEffect(405, null, res, new UIEventListener.VoidDelegate(g => calls++));
        Assert.False(sprites[3].gameObject.activeSelf);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal("104", sprites[0].spriteName);
        Assert.Equal(0, calls);
        EngineLoop.RunSeconds(1.5f);
        Assert.Equal(new[] { "104", "100", "105" }, sprites.GetRange(0, 3).ConvertAll(s => s.spriteName));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void NumberRoll_NewCallRestartsFromLuaTableWithLuaCallback()
    {
        Reset();
        var roll = Add<NumberRollComponent>("Roll");
        var sprites = new List<UISprite>();
        for (int i = 0; i < 2; i++) sprites.Add(Add<UISprite>("D" + i, roll.transform));
        var res = new Dictionary<int, int>();
        for (int d = 0; d < 10; d++) res[d] = 100 + d;
        int calls = 0;
        roll.PlayRollEffect(12, null, res, new UIEventListener.VoidDelegate(g => calls++));
        EngineLoop.RunSeconds(0.2f);
        var lua = new LuaInterface.LuaState();
        lua.DoString("t = {} for d = 0, 9 do t[d] = 'n' .. d end done = 0 function f() done = done + 1 end");
        // A second call after 0.2 s restarts with 73. Its digits take names from Lua's t ("n7",
        // "n3"), the first call's C# callback never runs, and the Lua function runs once.
        roll.PlayRollEffect(73, (LuaInterface.LuaTable)lua["t"], null, lua.GetFunction("f"));
        EngineLoop.RunSeconds(2f);
        Assert.Equal(new[] { "n7", "n3" }, sprites.ConvertAll(s => s.spriteName));
        Assert.Equal(0, calls);
        Assert.Equal(1L, System.Convert.ToInt64(lua["done"]));
    }

    // View plus two tiles one cell apart; the first tile is recycled to the end once scrolled out.
    [Fact]
    public void ScrollItems_FillViewAndRecycleFirstTile()
    {
        Reset();
        GameApp.IsResourceLoad = true;
        var panel = Add<UIPanel>("Scroll");
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(0, 0, 500, 100);
        var view = panel.gameObject.AddComponent<UIScrollView>();
        var mgr = panel.gameObject.AddComponent<ScrollItemManager>();
        // The view is 500 wide and tiles sit 200 apart, so five tiles at 0 to 800 cover it. Moving
        // 150 left keeps the first tile. Another 100, 250 in all, moves it to 1000, one step past
        // the last tile, and the count stays 5.
        mgr.initScrollItemManager("ScrollTile");
        mgr.loadScrollItemManager();
        var tiles = new List<Transform>();
        foreach (Transform t in view.transform) tiles.Add(t);
        Assert.Equal(new[] { 0f, 200f, 400f, 600f, 800f }, tiles.ConvertAll(t => t.localPosition.x));
        view.MoveRelative(new Vector3(-150, 0, 0));
        Assert.Equal(0f, tiles[0].localPosition.x);
        view.MoveRelative(new Vector3(-100, 0, 0));
        Assert.Equal(1000f, tiles[0].localPosition.x);
        Assert.Equal(5, view.transform.childCount);
    }

    // A portrait cloned with its stars, level, avatar and quality; its button adds the hero while there is room.
    [Fact]
    public void Avatar_ClonedPortraitAndButtonAddsHeroWhileRoom()
    {
        Reset();
        var template = Resources.LoadAssetAtPath<GameObject>("Assets/RawRes/ui/layout2/AvatarItem.prefab").transform;
        var list = new GameObject("List").transform;
        var lineup = Add<LineupActivityHandler>("Lineup");
        // With room for two heroes, clicking all three portraits adds only two.
        lineup.m_MaxHeroOnFieldNum = 2;
        var avatars = new List<Avatar>();
        for (int i = 0; i < 3; i++)
        {
            // The arguments 3, 12 and 4 show up as three stars (Sprite_Star2 on, Sprite_Star3
            // off), the level label "12" and the quality sprite "4".
            var a = new Avatar(template, list, 3, 12, 4, "hero" + i, "", 7 + i, i);
            a.bindButton(i, lineup.gameObject);
            avatars.Add(a);
        }
        Transform go = avatars[0].go;
        Assert.Same(list, go.parent);
        Assert.Equal(30f, go.Find("Panel_StarX5").position.x);
        Assert.True(go.Find("Panel_StarX5/Sprite_Star2").GetComponent<UISprite>().enabled);
        Assert.False(go.Find("Panel_StarX5/Sprite_Star3").GetComponent<UISprite>().enabled);
        Assert.Equal("12", go.Find("Sprite_LVBorder/Label").GetComponent<UILabel>().text);
        Assert.Equal("hero0", go.Find("Sprite_Avatar").GetComponent<UISprite>().spriteName);
        Assert.Equal("4", go.Find("Sprite_Quality_purple").GetComponent<UISprite>().spriteName);
        Assert.Equal(UIDragDropItem.Restriction.Horizontal, go.GetComponent<AvatarDragDrop>().restriction);
        foreach (var a in avatars) UICamera.Notify(a.go.gameObject, "OnClick", null);
        Assert.Equal(2, lineup.getCurHeroOnFieldNum());
    }

    [Fact]
    public void PrefabCard_StarsClampedAndCentred_MapTextureById()
    {
        Reset(false);
        var card = Add<PrefabCard>("Card");
        card.tStarRoot = new GameObject("Stars").transform;
        card.spStars = new UISprite[5];
        for (int i = 0; i < 5; i++) card.spStars[i] = Add<UISprite>("S" + i, card.tStarRoot);
        card.spCardFrame = card.spFrame1 = card.spTypeIcon = card.spAvatar = Add<UISprite>("Sp");
        card.lbLevel = Add<UILabel>("Lv");
        card.lbGrade = Add<UILabel>("Gr");
        card.centerX = 100; card.deltaX = 20;
        // Stars are clamped to 1–5 and centred on centerX. Nine stars clamp to five, which puts
        // the root at 100 − (5 − 1) × 20 / 2 = 60. Zero clamps to one star, at 100. The first call
        // leaves the level label empty, and grade 2 shows as "+2".
        card.SetCard(0, 9, 1, 2, 3, 4, 0);
        Assert.Equal("", card.lbLevel.text);
        Assert.Equal(60f, card.tStarRoot.localPosition.x);
        card.SetCard(3, 0, 1, 2, 3, 4, 2);
        Assert.Equal(new[] { true, false, false, false, false }, System.Array.ConvertAll(card.spStars, s => s.enabled));
        Assert.Equal(100f, card.tStarRoot.localPosition.x);
        Assert.Equal("+2", card.lbGrade.text);

        // Map 1 comes from the uiTex bundle with the mask material. After a texture is registered
        // under "0", map 0 ends with no main texture.
        ResManager.GetInstance().RegisterUITexAB(Startup.Bundle("uiTex"));
        var map = Add<UITexture>("Map").gameObject.AddComponent<MapMaterialComponent>();
        map.SetMapId(1);
        Assert.NotNull(map.GetComponent<UITexture>().mainTexture);
        Assert.Equal("MapMask", map.GetComponent<UITexture>().material.name);   // the shipped mask
        ResManager.GetInstance().RegisterUiTexture("0", new Texture2D(1, 1));
        map.SetMapId(0);
        Assert.Null(map.GetComponent<UITexture>().mainTexture);
    }

    // A shake jitters the target and restores its pose once the intensity has decayed.
    [Fact]
    public void ShakeEffect_JitterDecaysAndPoseRestored()
    {
        Reset();
        var shaker = Add<ShakeEffect>("Shaker");
        var target = new GameObject("Target").transform;
        target.localPosition = new Vector3(1, 2, 3);
        EngineLoop.RunFrame();
        // The target moves within one frame, and ten frames later its position and rotation are
        // back.
        ShakeEffect.Instance.Shake(target, 0.5f, 0.1f);
        EngineLoop.RunFrame();
        Assert.NotEqual(new Vector3(1, 2, 3), target.localPosition);
        EngineLoop.RunFrames(10);
        Assert.Equal(new Vector3(1, 2, 3), target.localPosition);
        Assert.Equal(Quaternion.identity, target.localRotation);
    }

    [Fact]
    public void SkinColor_OneChangePerTargetThenColoursRestored()
    {
        Reset();
        Add<SkinColorAnimation>("Skin");
        var body = Add<MeshRenderer>("Body");
        body.material.color = Color.blue;
        EngineLoop.RunFrame();
        SkinColorAnimation.Instance.SetSkinColorAnimation(body.transform, Color.red, 2f);
        // The second call on the same target is ignored. One second into two, red is about half
        // way from blue and green stays 0. After 2.1 s, blue returns and the target is no longer
        // tracked.
        SkinColorAnimation.Instance.SetSkinColorAnimation(body.transform, Color.green, 2f);
        EngineLoop.RunSeconds(1);
        Color mid = body.material.color;
        Assert.True(mid.r > 0.4f && mid.r < 0.6f && mid.g == 0f);   // half way through the two seconds
        EngineLoop.RunSeconds(1.1f);
        Assert.Equal(Color.blue, body.material.color);
        Assert.False(SkinColorAnimation.Instance.CheckExist(body.transform));
    }

    // Particles scaled and queued in front of the parent panel (or above the parent sprite's draw call); gone after LifeTime.
    [Fact]
    public void ModelEffect_ScaledAndQueuedOverParent_DestroyedAfterLifeTime()
    {
        Reset();
        var panel = Add<UIPanel>("Panel");
        Add<UISprite>("Back", panel.transform).depth = 3;
        var icon = Add<UISprite>("Icon", panel.transform);
        ModelEffect Effect(GameObject parent)
        {
            var fx = Add<ModelEffect>("Fx", parent.transform);
            var ps = Add<ParticleSystem>("P", fx.transform);
            ps.gameObject.AddComponent<ParticleSystemRenderer>();
            ps.startSize = 2f;
            // Particles get startSize 2 × ScaleW 1.5 = 3. The panel one is queued at 3002 and the
            // icon one at 3001. With LifeTime 0.5, the panel effect still exists at 0.4 s, and
            // both compare equal to null by 0.6 s.
            fx.Init(new EffectEditorConfigItem { ScaleW = 1.5f, LifeTime = 0.5f }, parent);
            return fx;
        }
        var onPanel = Effect(panel.gameObject);
        var onIcon = Effect(icon.gameObject);
        var particles = onPanel.GetComponentInChildren<ParticleSystem>();
        Assert.Equal(3f, particles.startSize);
        Assert.True(particles.isPlaying);
        Assert.Equal(3002, particles.renderer.material.renderQueue);
        Assert.Equal(3001, onIcon.GetComponentInChildren<ParticleSystem>().renderer.material.renderQueue);
        EngineLoop.RunSeconds(0.4f);
        Assert.True(onPanel != null);
        EngineLoop.RunSeconds(0.2f);
        Assert.True(onPanel == null && onIcon == null);
    }

    [Fact]
    public void ParticleAndAnimation_PlaysOnceOnEnableThenLoops_NodeList()
    {
        Reset();
        var root = new GameObject("Fx");
        var ps = Add<ParticleSystem>("P", root.transform);
        ps.startDelay = 0.3f;
        var anim = Add<Animation>("A", root.transform);
        anim.clip = new AnimationClip { name = "hit", length = 1f };
        var animator = Add<Animator>("B", root.transform);
        // Adding the component starts one play at once, with loop off, wrap mode Once and the
        // Animator disabled. PlayLoop makes all three loop. updatePars lists the particle system
        // with its 0.3 s delay first and the Animator second.
        var pa = root.AddComponent<ParticleAndAnimation>();
        Assert.False(ps.loop);
        Assert.True(ps.isPlaying && anim.isPlaying);
        Assert.Equal(WrapMode.Once, anim.wrapMode);
        Assert.False(animator.enabled);
        pa.PlayLoop();
        Assert.True(ps.loop && animator.enabled);
        Assert.Equal(WrapMode.Loop, anim.wrapMode);
        pa.updatePars();
        Assert.Same(ps, pa.mNodeAry[0].par);
        Assert.Equal(0.3f, pa.mNodeAry[0].delay);
        Assert.Same(animator, pa.mNodeAry[1].Ani);
    }

    [Fact]
    public void Delay_HidesItsTreeAtStartAndShowsItAfterTheDelay()
    {
        Reset();
        var delay = Add<Delay>("Fx");
        delay.delayTime = 0.5f;
        GameObject glow = Add<Transform>("Glow", delay.transform).gameObject;
        // After one frame the Delay hides itself and its child. It shows them only once the full
        // 0.5 s have passed, not at 0.4 s.
        EngineLoop.RunFrame();
        Assert.False(delay.gameObject.activeSelf || glow.activeSelf);
        EngineLoop.RunSeconds(0.4f);
        Assert.False(delay.gameObject.activeSelf);
        EngineLoop.RunSeconds(0.1f);
        Assert.True(glow.activeInHierarchy);
    }

    // UV frames by time, an upright billboard, the sort order and queue, the viewport camera fitted to its markers.
    [Fact]
    public void EffectComponents_UvFramesBillboardSortOrderAndViewport()
    {
        Reset();
        var uv = Add<MeshRenderer>("Uv");
        var anim = uv.gameObject.AddComponent<UvAnimator>();
        // A 4 × 2 sheet gives each frame a scale of (1/4, 1/2) = (0.25, 0.5).
        anim.tileX = 4; anim.tileY = 2;
        var main = Add<Camera>("Main");
        main.tag = "MainCamera";
        main.orthographic = true;
        main.orthographicSize = 1f;
        main.transform.position = new Vector3(0, 5, -10);
        var board = Add<Billboard>("Board");
        var sorted = Add<MeshRenderer>("Sorted");
        var spine = sorted.gameObject.AddComponent<Spine.Unity.SkeletonRenderer>();
        var order = sorted.gameObject.AddComponent<ChangeSortOrder>();
        // ChangeSortOrder applies order 5 and queue 3100 to both the renderer and the skeleton
        // renderer.
        order.m_Order = 5; order.m_RenderQ = 3100;
        var view = Add<UIViewport>("View");
        view.sourceCamera = main;
        view.fullSize = 4f;
        // The markers sit at the camera's centre x and top edge (y = 5 + size 1), and at its right
        // edge (x = aspect × 1) and centre height. That is the top-right quarter, rect (0.5, 0.5,
        // 0.5, 0.5), with size fullSize 4 × 0.5 = 2.
        view.topLeft = new GameObject("TL").transform;
        view.topLeft.position = new Vector3(0, 6, -10);
        view.bottomRight = new GameObject("BR").transform;
        view.bottomRight.position = new Vector3(main.aspect, 5, -10);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(new Vector2(0.25f, 0.5f), uv.material.GetTextureOffset("_MainTex"));
        Assert.Equal(new Vector2(0.25f, 0.5f), uv.material.GetTextureScale("_MainTex"));
        Assert.Equal(new Vector3(0, 0, -1), board.transform.forward);
        Assert.Equal(5, sorted.sortingOrder);
        Assert.Equal(3100, sorted.material.renderQueue);
        Assert.Equal(3100, spine.RenderQ);
        Camera cam = view.GetComponent<Camera>();
        Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), cam.rect);
        Assert.Equal(2f, cam.orthographicSize);
    }

    // Spine effects and models from the pool under the spine camera on layer 8, placed by their data, gone after LastTime.
    [Fact]
    public void Spine_ShownUnderSpineCameraThenDespawned()
    {
        Reset();
        var mgr = Add<SpinePlayManager>("Spine");
        var data = new SpineEffectData { EffectResName = "SpineFx", LastTime = 1f, X = 1, Y = 2, Z = 3, RotationY = 90, ScaleX = 2, ScaleY = 2, ScaleZ = 2 };
        // The effect appears under ShowCamera at its data's position, scale and Y rotation, with
        // Body on layer 8. With LastTime 1, it is active at 0.5 s and inactive at 1.1 s.
        mgr.Play(new SpineEffect(data));
        Transform shown = mgr.ShowCamera.transform.Find("SpineFx");
        Assert.True(shown.gameObject.activeInHierarchy);
        Assert.Equal(8, shown.Find("Body").gameObject.layer);
        Assert.Equal(new Vector3(1, 2, 3), shown.position);
        Assert.Equal(new Vector3(2, 2, 2), shown.localScale);
        Assert.Equal(90f, shown.eulerAngles.y, 3);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(shown.gameObject.activeSelf);
        EngineLoop.RunSeconds(0.6f);
        Assert.False(shown.gameObject.activeSelf);
        // A model taken again from the pool plays its animation from the start.
        var modelData = new SpineModelData { EffectResName = "SpineHero", LastTime = 1f };
        mgr.Play(new SpineModel(modelData));
        var anim = mgr.ShowCamera.transform.Find("SpineHero").GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        anim.AnimationName = "idle";
        EngineLoop.RunSeconds(1.1f);
        Assert.False(anim.gameObject.activeInHierarchy);
        // A new SpineModel from the same data takes the pooled object again, reactivating it with
        // the time at 0.
        new SpineModel(modelData);
        Assert.True(anim.gameObject.activeInHierarchy);
        Assert.Equal(0f, anim.time);
    }

    // The atlas pieces named in the XML for this texture are cut out, rows kept the right way up.
    [Fact]
    public void SpreateTexture_CutsNamedPiecesOfTheAtlas()
    {
        Reset(false);
        string assets = Path.Combine(TestHost.Persistent, "Assets");
        Directory.CreateDirectory(Path.Combine(assets, "Resources"));
        File.WriteAllText(Path.Combine(assets, "Resources", "img.xml"),
            "<MyGUI><Resource name=\"a\"><Group texture=\"atlas.png\" size=\"2 2\"><Index><Frame point=\"1 1\"/></Index></Group></Resource>" +
            "<Resource name=\"b\"><Group texture=\"other.png\" size=\"3 3\"><Index><Frame point=\"0 0\"/></Index></Group></Resource></MyGUI>");
        EngineLoop.Setup(assets, TestHost.Persistent);
        var atlas = new Texture2D(4, 4);
        for (int y = 0; y < 4; y++) for (int x = 0; x < 4; x++) atlas.SetPixel(x, y, new Color(x / 4f, y / 4f, 0));
        var sp = Add<spreateTexture>("Cutter");
        sp.resTexture = atlas;
        sp.pngFile = "atlas.png";
        sp.outName = "piece_";
        typeof(spreateTexture).GetMethod("Separate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(sp, null);
        // Only resource a uses atlas.png, so outp.txt gets its size "2 2" and only piece_a.png is
        // written.
        Assert.Equal(new[] { "2 2" }, File.ReadAllLines(Path.Combine(assets, "outp.txt")));
        Assert.True(File.Exists(Path.Combine(assets, "piece_a.png")) && !File.Exists(Path.Combine(assets, "piece_b.png")));
        var piece = (Texture2D)typeof(spreateTexture).GetField("newTexture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sp);
        // Top-left piece at (1,1) from the top of a 4-high atlas: its top row is atlas row 2 from the bottom.
        Assert.Equal(atlas.GetPixel(1, 2), piece.GetPixel(0, 1));
        // The piece's bottom row is atlas row 1, and piece column 1 is atlas column 1 + 1 = 2.
        Assert.Equal(atlas.GetPixel(2, 1), piece.GetPixel(1, 0));
    }

    // GameTools' loaders through the editor path and the bundle path, with the components they add.
    [Fact]
    public void GameTools_LoadersThroughBothPathsAndComponents()
    {
        Reset();
        GameApp.IsResourceLoad = true;
        // With IsResourceLoad true, LoadUI reads the asset folder; with it false, it reads the
        // uiPrefab package. Once the object is cached as UI, the same object is returned.
        GameObject tile = GameTools.LoadUI("ScrollTile");
        Assert.Equal("ScrollTile", tile.name);
        Assert.Equal(200, tile.GetComponent<UITexture>().width);
        GameApp.IsResourceLoad = false;
        ResManager.GetInstance().RegisteResourcesPackage("uiPrefab", AssetBundle.CreateFromFile(Path.Combine(Data, "RawRes", "ui", "layout2")));
        GameObject item = GameTools.LoadUI("AvatarItem");
        Assert.NotNull(item.transform.Find("Sprite_Avatar").GetComponent<UISprite>());
        CacheManager.Instance.AddCache(CacheType.CACHE_UI, "AvatarItem", item);
        Assert.Same(item, GameTools.LoadUI("AvatarItem"));
        var model = (GameObject)GameTools.LoadModel("Card");
        Assert.Equal("Card", model.name);
        // The model's default clip replays while idle and after an action; RenderQManager puts its renderers at m_RenderQ.
        Animation anim = model.GetComponent<Animation>();
        anim.clip = new AnimationClip { name = "idle", length = 0.5f };
        anim.animations = new[] { new AnimationClip { name = "attack", length = 0.2f } };
        model.GetComponent<RenderQManager>().m_RenderQ = 3200;
        EngineLoop.RunSeconds(1f);
        Assert.True(anim.IsPlaying("idle"));
        Assert.Equal(3200, model.GetComponent<MeshRenderer>().material.renderQueue);
        // Attack plays once at 24 fps. It is 0.2 s long, so 0.3 s later idle is playing again.
        GameTools.SetAnimation(model, "attack", false, 24);
        Assert.Equal(WrapMode.Once, anim.wrapMode);
        Assert.Equal(24f, anim.clip.frameRate);
        EngineLoop.RunSeconds(0.3f);
        Assert.True(anim.IsPlaying("idle"));
        // A UI effect draws in front of the panel it is put under.
        var panel = Add<UIPanel>("Panel");
        GameObject glow = GameTools.LoadUIEffect("Glow");
        glow.transform.parent = panel.transform;
        EngineLoop.RunFrame();
        // After a frame, an effect under a panel takes that panel's CurMaxRenderQ.
        Assert.Equal(panel.CurMaxRenderQ, glow.GetComponent<MeshRenderer>().material.renderQueue);
        Assert.True(glow.GetComponent<ParticleSystem>().isPlaying);
        // Without a UIRoot camera the result is zero. With an orthographic root camera of size 1,
        // the point maps to x = aspect × 1, which the assertion gives as 1280/720.
        Assert.Equal(Vector3.zero, GameTools.ScreenPositionToWorldPosition(1280, 360, 0));
        var cam = new GameObject("UIRoot").AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1;
        CPanelManager.Instance.setRoot(cam.gameObject);
        Assert.Equal(new Vector3(1280f / 720f, 0, 0), GameTools.ScreenPositionToWorldPosition(1280, 360, 0));
        Assert.Equal(Vector3.zero, GameTools.GetScreenCenterPosition());
        Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), GameTools.CreateQuaternion(0, 0.6f, 0, 0.8f));
        Assert.IsType<UISprite>(GameTools.CreateGameObject("Made", "UISprite"));
        Assert.IsType<SpineEffectData>(GameTools.NewClass("SpineEffectData"));
    }

    [Fact]
    public void GameTools_CipherRoundTripsAndTimeFormats()
    {
        // DES takes two 8-character strings, DES3 a 24-character key, and the CBC variant a Base64
        // 24-byte key. The 300-character text ending in ü spans many blocks and includes a
        // non-ASCII character.
        Assert.Equal("héllo", GameTools.Base64Decrypt(GameTools.Base64Encrypt("héllo")));
        Assert.Equal("secret text", GameTools.DESDecrypt(GameTools.DESEncrypt("secret text", "12345678", "abcdefgh"), "12345678", "abcdefgh"));
        Assert.Equal("secret text", GameTools.DES3Decrypt(GameTools.DES3Encrypt("secret text", "123456789012345678901234"), "123456789012345678901234"));
        string key = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("abcdefghijklmnopqrstuvwx"));
        string longText = new string('x', 300) + "ü";
        Assert.Equal(longText, GameTools.Des3DecodeCBC(GameTools.Des3EncodeCBC(longText, key), key));
        // The expected value is the standard MD5 of "abc" in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", GameTools.MD5Encrypt("abc"));
        // Negative input shows 00:00, and hours appear from 3600 s (3601 → 01:00:01). 93,600,000
        // ms = 26 h shows as 26:00:00, without wrapping at 24.
        Assert.Equal("00:00", GameTools.GetFormatTimeBySecond(-5));
        Assert.Equal("59:59", GameTools.GetFormatTimeBySecond(3599));
        Assert.Equal("01:00:01", GameTools.GetFormatTimeBySecond(3601));
        Assert.Equal("26:00:00", GameTools.GetFormatTimeByMilliSecond(93600000));
        Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 3, 4 } }, GameTools.SplitStringToDic("1=2;3=4"));
        Assert.Equal(new List<object> { 2, 4 }, GameTools.DictionaryConvertList(GameTools.SplitStringToDic("1=2;3=4")));
        // 97,445,000 ms is 97,445 s = 86,400 + 3 × 3,600 + 4 × 60 + 5, which is 1970-01-02
        // 03:04:05 UTC. It is shown in local time with three spaces before the time.
        Assert.Equal(new System.DateTime(1970, 1, 2, 3, 4, 5, System.DateTimeKind.Utc).ToLocalTime().ToString("yyyy-MM-dd   HH:mm:ss"),
            GameTools.ConvertTimeStamp("97445000"));
    }

    // Work queued from another thread runs on the main thread through the helper's pump.
    [Fact]
    public void MainThreadHelper_PumpsDispatcherAndKeepsFrameCount()
    {
        Reset();
        new GameObject("Dispatch").AddComponent<MainThreadDispatchHelper>();
        int ranOn = -1;
        // The worker is joined first, so the work runs only once frames are pumped, and then it
        // runs on the test thread.
        var worker = new Thread(() => MainThreadDispatcher.DispatchToMainThread(() => ranOn = Thread.CurrentThread.ManagedThreadId));
        worker.Start();
        worker.Join();
        Assert.Equal(-1, ranOn);
        EngineLoop.RunFrames(3);
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, ranOn);
        Assert.Equal(Time.frameCount, MainThreadDispatcher.currentFrame);
    }

    [Fact]
    public void Debuger_AndAndroidBridge_ReachTheirTargets()
    {
        Reset(false);
        var log = new StringWriter();
        TextWriter old = System.Console.Out;
        System.Console.SetOut(log);
        // Log output is dropped while EnableLog is false; once enabled, LogWarning prints
        // "[Warning] shown".
        Debuger.Log("hidden");
        Debuger.EnableLog = true;
        Debuger.LogWarning("shown");
        System.Console.SetOut(old);
        Assert.Equal("[Warning] shown", log.ToString().Trim());

        AndroidJavaObject.Calls.Clear();
        // Pay and Call are both recorded as AndroidJavaObject calls, with Call's name and
        // arguments passed through unchanged.
        AndroidBridge.Pay("1;2", ";");
        AndroidBridge.Call("Share", "a", 3);
        var last = AndroidJavaObject.Calls[AndroidJavaObject.Calls.Count - 1];
        Assert.Equal("Share", last.Method);
        Assert.Equal(new object[] { "a", 3 }, last.Args);
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "Pay" && (string)c.Args[0] == "1;2");
    }
}
