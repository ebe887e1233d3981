/*
 * Each fact drives one UI widget by hand and asserts on its visible state, after TestEnv.Reset or
 * TestEnv.Boot has cleared shared state. Widgets are built through Make, which sets fields and
 * listeners before the component's first Awake and OnEnable. Time moves only through TestEnv.Tick
 * and Run, each tick being 1/30 s, so every duration below is a whole number of ticks. Pointer
 * callbacks are called directly with one shared PointerEventData, not dispatched by an event
 * system.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// The drag fact checks that each listener receives this very object, so every pointer call
    /// passes the same instance.
    /// </summary>
    static readonly PointerEventData Press = new PointerEventData(null);

    // Components are added on an inactive object and wired before Awake, as a scene holds them.
    static T Make<T>(string name, System.Action<T> wire = null) where T : Component
    {
        var go = new GameObject(name);
        // Unity defers Awake and OnEnable while the object is inactive, so the wire callback's
        // fields and listeners are already in place when SetActive(true) runs them.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        wire?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void PressShrinkShrinksOnDownRestoresOnUpAndPlaysTheClickSound()
    {
        // This is the only fact that boots the full scene rather than just resetting, and it is
        // the one that looks for the click sound on SoundManager.Instance.
        TestEnv.Boot();
        var events = new List<string>();
        UIButton button = Make<UIButton>("Button", b =>
        {
            b.onDown.AddListener(() => events.Add("down"));
            b.onUp.AddListener(() => events.Add("up"));
            b.onClick.AddListener(() => events.Add("click"));
        });
        // The appear effect starts the button at zero scale; 0.6 s is 18 ticks, after which it is
        // at full size.
        Assert.Equal(Vector3.zero, button.transform.localScale);
        TestEnv.Run(0.6f);
        Assert.Equal(Vector3.one, button.transform.localScale);

        button.OnPointerDown(Press);
        // OnPointerDown has not raised onDown yet, although the click sound has already been
        // played; the final check shows down still comes before up.
        Assert.Empty(events);
        Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), s => s.lastOneShot != null && s.lastOneShot.name == "click");
        // Run(0.15f) is ceil(4.5) = 5 ticks, enough for the press to reach 95%.
        TestEnv.Run(0.15f);
        Assert.Equal(Vector3.one * 0.95f, button.transform.localScale);
        button.OnPointerUp(Press);
        TestEnv.Run(0.15f);
        Assert.Equal(Vector3.one, button.transform.localScale);
        button.OnPointerClick(Press);

        Assert.Equal(new[] { "down", "up", "click" }, events);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void PingpongClickStandbyEffectsAndAppearOnEnable()
    {
        TestEnv.Reset();
        int clicks = 0;
        UIButton ping = Make<UIButton>("Ping", b =>
        {
            b.uiClickTweenType = UIClickTweenType.ScalePingpong;
            b.onClick.AddListener(() => clicks++);
        });
        UIButton breath = Make<UIButton>("Breath", b => { b.standbyEffect = UIStandby.Breath; b.clickSound = ""; });
        UIButton shake = Make<UIButton>("Shake", b => b.standbyEffect = UIStandby.ShakeRotate);
        // As in the first fact, 0.6 s lets each appear effect reach full scale before clicks are
        // tested.
        TestEnv.Run(0.6f);

        // The click grows by 5% and back; a second click while it plays is ignored.
        ping.OnPointerClick(Press);
        // Three ticks in, the pingpong is at its 105% peak, and the second click lands while it
        // plays.
        TestEnv.Run(0.1f);
        ping.OnPointerClick(Press);
        Assert.Equal(Vector3.one * 1.05f, ping.transform.localScale);
        // onClick is held until the pingpong finishes; five more ticks bring the scale back to one
        // and exactly one click is counted.
        Assert.Equal(0, clicks);
        TestEnv.Run(0.15f);
        Assert.Equal(Vector3.one, ping.transform.localScale);
        Assert.Equal(1, clicks);

        // Standby loops: breath scales up to 110%, the shake swings to -30 degrees every 2.5 s.
        var scales = new List<float>();
        var angles = new List<float>();
        // 90 ticks cover 3 s, more than one 2.5 s shake period.
        for (int i = 0; i < 90; i++)
        {
            TestEnv.Tick();
            scales.Add(breath.transform.localScale.x);
            // eulerAngles.z lies in [0, 360); shifting by 180 and back maps it to a signed angle,
            // e.g. 330 becomes 510 % 360 - 180 = -30.
            angles.Add((shake.transform.eulerAngles.z + 180) % 360 - 180);
        }
        Assert.Equal(1.1f, scales.Max(), 3);
        // The spread check proves the scale is actually moving rather than sitting at 110%.
        Assert.True(scales.Max() - scales.Min() > 0.05f);
        Assert.All(angles.Take(45).Concat(angles.Skip(70)), a => Assert.Equal(0, a, 3));
        Assert.Equal(-30, angles.Min(), 3);

        // A press pauses the breath until the release tween is done.
        breath.OnPointerDown(Press);
        // 15 ticks of holding leave the scale at exactly 95%, so the breath is not changing it
        // during the press.
        TestEnv.Run(0.5f);
        Assert.Equal(Vector3.one * 0.95f, breath.transform.localScale);
        breath.OnPointerUp(Press);
        TestEnv.Run(0.2f);
        Assert.NotEqual(Vector3.one, breath.transform.localScale);

        // The appear effect grows the button from nothing each time it is enabled.
        ping.gameObject.SetActive(false);
        ping.gameObject.SetActive(true);
        // One tick after re-enabling, the scale is still below half, showing the appear effect
        // restarted from nothing.
        TestEnv.Tick();
        Assert.True(ping.transform.localScale.x < 0.5f);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void ToggleAloneAndInGroupsWithAndWithoutSwitchOff()
    {
        TestEnv.Reset();
        var log = new List<string>();
        var shown = new GameObject("Shown").transform;
        var hidden = new GameObject("Hidden").transform;
        UIToggle Toggle(string name, UIToggleGroup group) => Make<UIToggle>(name, t =>
        {
            t.togglGroup = group;
            t.onValueChanged.AddListener(on => log.Add(name + (on ? "+" : "-")));
            t.onToggleTrue.AddListener(() => log.Add(name + "T"));
            t.onToggleFalse.AddListener(() => log.Add(name + "F"));
        });
        // Clicks reach the toggle through the UIButton on its object, not through a UIToggle
        // method.
        void Click(UIToggle t) => t.GetComponent<UIButton>().OnPointerClick(Press);

        UIToggle alone = Toggle("a", null);
        alone.syncVisible = new[] { shown };
        alone.syncInVisible = new[] { hidden };
        // This tick runs Start: the toggle is off, so shown is hidden and hidden is shown, and
        // Start logs aF without a+.
        TestEnv.Tick();
        Assert.Equal((false, true), (shown.gameObject.activeSelf, hidden.gameObject.activeSelf));
        Click(alone);
        // Toggle(true) on a toggle already on logs only aT, with no a+, because the value does not
        // change.
        alone.Toggle(true);
        // Start matches the callbacks to isOn; onValueChanged only on a change.
        Assert.Equal("aF a+ aT aT", string.Join(" ", log));
        Assert.Equal((true, false), (shown.gameObject.activeSelf, hidden.gameObject.activeSelf));

        // The same sequence runs with allowSwitchOff both false and true, each time with a fresh
        // group.
        foreach (bool switchOff in new[] { false, true })
        {
            var group = Make<UIToggleGroup>("Group", g => g.allowSwitchOff = switchOff);
            UIToggle x = Toggle("x", group), y = Toggle("y", group);
            TestEnv.Tick();
            // Clearing after the Start tick keeps only the click callbacks in the log.
            log.Clear();
            Click(x);
            Click(y);
            Assert.Equal((false, true), (x.isOn, y.isOn));
            Click(y);
            Assert.Equal((false, !switchOff), (x.isOn, y.isOn));
            // Trace: clicking x logs x+ xT and tells y it is off (yF without y-, as y was already
            // off); clicking y logs x- xF y+ yT; clicking y again logs xF, then y- yF if switching
            // off is allowed, else only yT because y stays on.
            Assert.Equal("x+ xT yF x- xF y+ yT xF " + (switchOff ? "y- yF" : "yT"), string.Join(" ", log));
        }
    }

    [Fact]
    public void DragForwardsEachPointerEvent()
    {
        TestEnv.Reset();
        var got = new List<(int, PointerEventData)>();
        UIDrag drag = Make<UIDrag>("Drag", d =>
        {
            var events = new[] { d.onBeginDrag, d.onDrag, d.onDrop, d.onEndDrag };
            // n is a fresh copy per iteration; capturing the loop's single i would record 4 for
            // every event.
            for (int i = 0; i < 4; i++) { int n = i; events[i].AddListener(e => got.Add((n, e))); }
        });

        drag.OnBeginDrag(Press);
        drag.OnDrag(Press);
        drag.OnDrop(Press);
        ((IEndDragHandler)drag).OnEndDrag(Press);

        Assert.Equal(new[] { (0, Press), (1, Press), (2, Press), (3, Press) }, got);
    }

    [Fact]
    public void FramesPlayOnImageAndSpriteRendererLoopStopPauseAndClamp()
    {
        TestEnv.Reset();
        var sprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
        UIFrame once = Make<UIFrame>("Once", f => { f.gameObject.AddComponent<Image>(); f.SpriteList = sprites; f.perTime = 0.05f; });
        UIFrame loop = Make<UIFrame>("Loop", f =>
        {
            f.gameObject.AddComponent<SpriteRenderer>();
            (f.SpriteList, f.perTime, f.isLoop, f.playType) = (sprites, 0.05f, true, UIFrame.Type.SpriteRenderer);
        });
        Image image = once.GetComponent<Image>();
        SpriteRenderer renderer = loop.GetComponent<SpriteRenderer>();
        var seen = new List<int>();
        // One frame every two ticks of 1/30 s.
        for (int i = 0; i < 6; i++)
        {
            TestEnv.Tick(2);
            // Each entry packs two indices as image*10 + renderer: the one-shot image stops at 2
            // (20, 21, 22) while the looping renderer wraps from 2 to 0.
            seen.Add(sprites.IndexOf(image.sprite) * 10 + sprites.IndexOf(renderer.sprite));
        }
        Assert.Equal(new[] { 0, 11, 22, 20, 21, 22 }, seen);

        loop.SetPause(true);
        // Ten paused ticks leave the renderer on its last sprite; two ticks after resuming it
        // wraps to the first.
        TestEnv.Tick(10);
        Assert.Same(sprites[2], renderer.sprite);
        loop.SetPause(false);
        TestEnv.Tick(2);
        Assert.Same(sprites[0], renderer.sprite);

        // SetFrame clamps out-of-range indices: -4 shows the first sprite and 9 shows the last.
        once.SetFrame(-4);
        Assert.Same(sprites[0], image.sprite);
        once.SetFrame(9);
        Assert.Same(sprites[2], image.sprite);
    }

    [Fact]
    public void ProgressBarShowsClampedCurOverMaxAndFill()
    {
        TestEnv.Reset();
        UIProgressBar bar = Make<UIProgressBar>("Bar", b =>
        {
            b._Text = new GameObject("Text").AddComponent<Text>();
            b._FillImage = new GameObject("Fill").AddComponent<Image>();
        });

        // The text drops the fraction (3.7 shows as 3) while the fill keeps it: 3.7 / 10 = 0.37.
        bar.SetProgress(3.7f, 10);
        Assert.Equal(("3/10", 0.37f), (bar._Text.text, bar._FillImage.fillAmount));
        // A current above the maximum is clamped, giving 10/10 and a full fill.
        bar.SetProgress(12, 10);
        Assert.Equal(("10/10", 1f), (bar._Text.text, bar._FillImage.fillAmount));
    }

    [Fact]
    public void TypewriterKeepsTagsWholeAcceleratesKeepsHistoryAndClears()
    {
        TestEnv.Reset();
        int completed = 0;
        UGUITypeWritter writer = Make<UGUITypeWritter>("Writer", w =>
        {
            w._text = w.gameObject.AddComponent<Text>();
            w._writeSpeed = 10;
            w._perTextDelay = 0.2f;
            w.onComplete.AddListener(() => completed++);
            w._writterMessage = new[] { new MessageForWritter("<b>Hi</b>!"), new MessageForWritter("<b><i>ab</i></b>cdefgh") };
        });
        writer.Play();

        // Starting with an empty entry lets the first change be compared and recorded; only
        // distinct texts are kept.
        var shown = new List<string> { "" };
        int accelFrames = 0;
        for (int f = 0; f < 200 && !writer._isComplete; f++)
        {
            TestEnv.Tick();
            string t = writer._text.text;
            if (shown[^1] != t) shown.Add(t);
            // Faster once the first message has gone to the history.
            if (t.Contains("\n")) { writer.TextAccel(4); accelFrames++; }
        }

        // Rich-text tags appear whole, opened and closed around the revealed characters, never cut
        // part-way.
        Assert.Equal(new[] { "<b>H</b>", "<b>Hi</b>", "<b>Hi</b>!" }, shown.Skip(1).Take(3));
        // Every tag shown is closed: as many "<" as twice the closing "</".
        Assert.All(shown, t => Assert.Equal(t.Split('<').Length - 1, 2 * (t.Split("</").Length - 1)));
        Assert.Contains("<b>Hi</b>!\n<b><i>a</i></b>", shown);
        Assert.Equal("<b>Hi</b>!\n<b><i>ab</i></b>cdefgh", writer._text.text);
        // Fewer than 12 accelerated ticks write all eight characters of the second message.
        Assert.True(accelFrames < 12);
        Assert.Equal(1, completed);

        writer.Clear();
        writer.Play();
        // The text is checked right after Play, before any tick, so Clear has removed the history
        // too.
        Assert.Equal("", writer._text.text);
    }

    [Fact]
    public void UnderlinesFollowTheTextLines()
    {
        TestEnv.Reset();
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        UnderLineImage underline = Make<UnderLineImage>("Label", u => u.gameObject.AddComponent<Text>().text = "ab\ncd");
        underline.transform.SetParent(canvas.transform, false);
        Text text = underline.GetComponent<Text>();
        RectTransform[] Lines() => underline.GetComponentsInChildren<Image>().Select(i => i.rectTransform).ToArray();

        TestEnv.Tick();
        RectTransform[] lines = Lines();
        Assert.Equal(2, lines.Length);
        // Two characters of 7 units (font size 14) under each line, one line height apart.
        Assert.All(lines, l => Assert.Equal(14, l.sizeDelta.x, 3));
        Assert.Equal(14, lines[0].anchoredPosition.y - lines[1].anchoredPosition.y, 3);

        text.text = "abc";
        TestEnv.Tick();
        // One underline per text line: a single line gives one, and empty text gives none.
        Assert.Single(Lines());
        text.text = "";
        TestEnv.Tick();
        Assert.Empty(Lines());
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void MouseEffectShowsAfterEnoughDragPointsAndRotateSpins()
    {
        TestEnv.Reset();
        new GameObject("Main Camera").AddComponent<Camera>();
        var node = new GameObject("Effect");
        new GameObject("Trail").AddComponent<TrailRenderer>().transform.SetParent(node.transform, false);
        node.SetActive(false);
        var effect = new MouseEffect(node.transform, 10, 3);

        // Moves under 10 units do not count; the fourth kept point (press included) shows the effect.
        var shown = new List<bool>();
        // Trace: the press at 100 is kept; 105 is only 5 away and is dropped; 115, 130 and 145 are
        // each at least 10 from the last kept point, and the fourth kept point, 145, shows the
        // effect there.
        foreach (float x in new[] { 100f, 105f, 115f, 130f, 145f })
        {
            Input.mousePosition = new Vector2(x, 100);
            if (x == 100) effect.MouseDown(); else effect.Update();
            shown.Add(node.activeSelf);
        }
        Assert.Equal(new[] { false, false, false, false, true }, shown);
        Assert.Equal<Vector3>(new Vector2(145, 100), node.transform.position);
        effect.MouseUp();
        // Releasing hides the effect node again.
        Assert.False(node.activeSelf);

        var spinner = new GameObject("Spinner").AddComponent<Rotate>();
        // 0.9 s is 27 ticks; reaching 90 degrees means the spinner turns about 100 degrees per
        // second.
        TestEnv.Run(0.9f);
        Assert.Equal(90, spinner.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void EffectAreasAspectAndDemo()
    {
        TestEnv.Reset();
        var graphic = new GameObject("Graphic").AddComponent<Image>();
        graphic.rectTransform.sizeDelta = new Vector2(100, 50);
        var vh = new VertexHelper();
        // The three vertices span x from -10 to 30 and y from -20 to 40; Fit's result starts at
        // that lower-left corner.
        foreach (var p in new[] { new Vector2(-10, 5), new Vector2(30, -20), new Vector2(0, 40) })
            vh.AddVert(new UIVertex { position = p });

        Assert.Equal(new Rect(-50, -25, 100, 100), EffectArea.RectTransform.GetEffectArea(vh, graphic, 1));
        Assert.Equal(new Rect(0, 0, 1, 1), EffectArea.Character.GetEffectArea(vh, graphic));
        Assert.Equal(new Rect(-10, -20, 120, 60), EffectArea.Fit.GetEffectArea(vh, graphic, 2));

        var demo = new GameObject("Demo").AddComponent<UIEffect_Demo>();
        var anim = new GameObject("Anim").AddComponent<Animator>();
        var captured = new GameObject("Captured").AddComponent<UIEffectCapturedImage>();
        captured.transform.SetParent(anim.transform, false);
        // SetTimeScale writes straight into Time.timeScale, checked below as 0.5.
        demo.SetTimeScale(0.5f);
        demo.Open(anim);
        demo.Close(anim);
        demo.Capture(anim);
        // captureCount is read on the captured image parented under the animator that Capture was
        // given.
        Assert.Equal(2, captured.captureCount);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(anim.GetBool("Open") && anim.GetBool("Close") && anim.GetBool("Capture"));
    }
}
