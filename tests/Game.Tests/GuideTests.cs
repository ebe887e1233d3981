/*
 * Drives the guide system in a booted game built from bare UI objects. It covers GuidePoint steps
 * that raise a target above a GuideMask, move the hand tip and advance on clicks, a typewriter
 * dialogue guide, and the teacher-office guide, which reacts to pop windows and bulb events. Boot
 * adds the mask and records into _Events each completed step as "group:order" and each finished
 * group as "all" plus its id; the tests compare against that list. UI creates a RectTransform
 * under the root or a given parent, and Click presses a UIButton and then ticks.
 */
using System.Collections.Generic;
using System.Reflection;
using GuideSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests
{
    static Transform HandTip => UIRoot.Instance.m_HandTip;
    static GuideMask _Mask;
    static List<string> _Events;

    static RectTransform UI(string name, Transform parent = null)
    {
        var t = new GameObject(name).AddComponent<RectTransform>();
        // Passing false keeps the local layout instead of preserving the world position.
        t.SetParent(parent ?? UIRoot.Instance.transform, false);
        return t;
    }

    static void Click(UIButton button)
    {
        button.OnPointerClick(null);
        TestEnv.Tick(2);
    }

    // Boots with a guide mask; steps ("group:order") and ends ("allgroup") go to _Events.
    static void Boot()
    {
        TestEnv.Boot();
        _Mask = UI("GuideMask").gameObject.AddComponent<GuideMask>();
        _Mask.mask = _Mask.gameObject.AddComponent<Image>();
        _Mask.maskColor = new Color(0, 0, 0, 0.5f);
        var events = _Events = new List<string>();
        EventCentre.AddListener<GuideCompleteStepArgs>(GameEventType.GuideCompleteStep, a => events.Add(a._GuideID + ":" + a._GuideOrder));
        EventCentre.AddListener<GuideCompleteAllArgs>(GameEventType.GuideCompleteAll, a => events.Add("all" + a._GuideID));
    }

    [Fact]
    public void GroupRunsItsPointsInOrderRaisingHighlightsAndGoingOnByClicks()
    {
        Boot();
        var panel = UI("Panel");
        var target = UI("Target", panel);
        var btn1 = UI("Btn1", panel).gameObject.AddComponent<UIButton>();
        var btn2 = UI("Btn2", panel).gameObject.AddComponent<UIButton>();
        int starts = 0, completes = 0;
        GuidePoint Point(int order)
        {
            var p = UI("Point" + order, panel).gameObject.AddComponent<GuidePoint>();
            p._order = order;
            p.handtipPos = p.transform;
            // Each point sits at x equal to its order, so the hand tip's x shows which step is
            // live.
            p.transform.position = new Vector3(order, order, 0);
            p.onStart = () => starts++;
            p.onComplete = () => completes++;
            return p;
        }
        // Point 2 completes only on btn2; point 1 gets btn1 and the highlight target from SetGuide
        // below.
        Point(2).clickRange = btn2;
        Point(1).autoCheckGuide = true;
        GuidePoint.SetGuide((GuideGroupID)0, 1, btn1, target);
        TestEnv.Tick();

        // Starting step 1 turns on the mask's raycast blocking, reparents the target under the
        // mask and shows the hand tip at point 1.
        Assert.True(_Mask.mask.raycastTarget);
        Assert.Same(_Mask.transform, target.parent);
        Assert.True(HandTip.gameObject.activeSelf);
        Assert.Equal(1f, HandTip.position.x);
        TestEnv.Run(0.3f);
        // The mask colour fades to its configured alpha of 0.5 during the 0.3 s run.
        Assert.Equal(0.5f, _Mask.mask.color.a, 3);

        Click(btn2);
        // btn2 belongs to step 2, so clicking it during step 1 does nothing.
        Assert.Empty(_Events);
        Click(btn1);
        Assert.Equal(new[] { "0:1" }, _Events);
        Assert.Same(panel, target.parent);
        // Completing step 1 puts the target back under the panel at its former index 0 and moves
        // the hand tip to point 2 at x = 2.
        Assert.Equal(0, target.GetSiblingIndex());
        Assert.Equal(2f, HandTip.position.x);
        // starts is 2 because point 2 has now started; only point 1 has completed.
        Assert.Equal((2, 1), (starts, completes));

        // btn1 is ignored once its step is done; btn2 then completes step 2 and the whole group.
        Click(btn1);
        Click(btn2);
        Assert.Equal(new[] { "0:1", "0:2", "all0" }, _Events);
        Assert.False(HandTip.gameObject.activeSelf);
        Assert.False(_Mask.mask.raycastTarget);
        TestEnv.Run(0.3f);
        Assert.Equal(0f, _Mask.mask.color.a, 3);
        // Starting a finished group again starts no point, so starts stays 2.
        MonoSingleton<GuideManager>.Instance.StartGuide((GuideGroupID)0);
        Assert.Equal(2, starts);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void DialogueTypesEachMessageAndAClickCompletesTheLineOrGoesOn()
    {
        Boot();
        var node = UI("Dialogue");
        var writer = node.gameObject.AddComponent<UGUITypeWritter>();
        writer._text = UI("Text", node).gameObject.AddComponent<Text>();
        writer._writeSpeed = 10;
        writer._perTextDelay = 0.5f;
        var setting = new GuideDialogueAnimSetting
        {
            _MainAnimNode = node, _Writter = writer, _Animator = node.gameObject.AddComponent<Animator>(),
            _Animator_EnterClip = "Start", _Animator_FinishClip = "Finish", _Messages = new[] { "Hello world", "Bye" },
        };
        node.gameObject.SetActive(false);
        var point = new GameObject("Dialogue").AddComponent<GuideDialogueAnimatorBetter>();
        point._guideGroupID = (GuideGroupID)1;
        // The settings field is private, so reflection puts the single setting on the dialogue
        // guide.
        typeof(GuideDialogueAnimatorBetter).GetField("_DialogueSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(point, new[] { setting });

        MonoSingleton<GuideManager>.Instance.StartGuide((GuideGroupID)1);
        // The text starts once the 1 s enter clip has played.
        TestEnv.Run(1.4f);
        Assert.Same(_Mask.transform, node.parent);
        // At 1.4 s the enter clip is over and typing has only begun, so just the start of the
        // first message shows.
        Assert.Equal("Hel", writer._text.text);

        // A click while typing shows the whole line; the next click goes on.
        Input.SetMouseButtonUp(0);
        TestEnv.Tick(3);
        Assert.Equal("Hello world", writer._text.text);
        TestEnv.Run(1f);
        Input.SetMouseButtonUp(0);
        // Once the full line is shown, a click moves on to the second message, whose typing has
        // begun after four ticks.
        TestEnv.Tick(4);
        Assert.Equal("B", writer._text.text);
        TestEnv.Run(2f);
        Assert.Equal("Bye", writer._text.text);
        Assert.Empty(_Events);

        // A click on the finished last message plays the finish clip; after it the node is hidden
        // and back under the UI root, and the group reports step 0 and its completion.
        Input.SetMouseButtonUp(0);
        TestEnv.Run(1.2f);
        Assert.False(node.gameObject.activeSelf);
        Assert.Same(UIRoot.Instance.transform, node.parent);
        Assert.Equal(new[] { "1:0", "all1" }, _Events);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void TeacherOfficePointsFollowTheTeacherPopUpsAndTheBulbs()
    {
        Boot();
        var office = UI("Office");
        // The level-up point is order 1 and the prepare point is order 2 of group 0.
        new GameObject("LevelUp").AddComponent<GuidePoint_TeacherOfficeLevelUp>()._order = 1;
        var prepare = UI("Prepare", office).gameObject.AddComponent<GuidePoint_TeacherOfficePrepare>();
        prepare._order = 2;
        prepare._PrepareNode = UI("PrepareNode", office);
        prepare._BulbNode = UI("BulbNode", office);
        prepare._HintPickText = UI("HintPick", office);
        var creator = prepare._BulbCreator_1001 = prepare._BulbNode.gameObject.AddComponent<Teacher.PreparePointBulbCreator>();
        creator._TeacherID = "1001";
        creator._BulbPrefab = UI("Bulb", office).gameObject;
        creator._BulbPrefab.SetActive(false);
        MonoSingleton<GuideManager>.Instance.StartGuide((GuideGroupID)0);
        TestEnv.Tick(3);

        var pops = MonoSingleton<PopWindowManager>.Instance;
        var info = pops.OpenWindow<Teacher.Pop_TeacherInfo>(PopWindowName.Pop_TeacherInfo);
        var levelUp = ((Teacher.TeacherInfo_Button)info._PagesGroup[0])._LevelUpBtn;
        levelUp.transform.position = new Vector3(3, 4, 0);
        TestEnv.Tick(3);
        // While the teacher info window is open for step 1, the mask lets clicks through, the
        // window's close button is hidden and the hand tip sits on the level-up button.
        Assert.False(_Mask.mask.raycastTarget);
        Assert.False(info.defaultCloseButton.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, 4, 0), HandTip.position);
        Click(levelUp);
        // After the level-up click the button is disabled and the hand tip moves to the close
        // button; closing the window ends step 1.
        Assert.False(levelUp.enabled);
        Assert.Equal(info.defaultCloseButton.transform.position, HandTip.position);
        Click(info.defaultCloseButton);
        TestEnv.Run(1f);
        // A second after closing, the button is enabled again and the mask blocks clicks once
        // more, with only "0:1" recorded.
        Assert.True(levelUp.enabled);
        Assert.True(_Mask.mask.raycastTarget);
        Assert.Single(_Events);

        var lessons = pops.OpenWindow<Pop_PrepareLessons>(PopWindowName.Pop_PrepareLessons);
        TestEnv.Tick(3);
        // The prepare-lessons window likewise hides its close button and lets clicks through;
        // closing it restores both and raises the prepare node under the mask.
        Assert.False(lessons.defaultCloseButton.gameObject.activeSelf);
        Assert.False(_Mask.mask.raycastTarget);
        pops.CloseWindow(PopWindowName.Pop_PrepareLessons);
        TestEnv.Run(1f);
        Assert.True(lessons.defaultCloseButton.gameObject.activeSelf);
        Assert.Same(_Mask.transform, prepare._PrepareNode.parent);

        // Only teacher 1001's completed preparation makes a bulb; picking it up ends the guide.
        EventCentre.Broadcast(GameEventType.OnPrepareComplete, new OnPrepareCompleteArgs("1002"));
        TestEnv.Tick();
        // An event for teacher 1002 makes no bulb, because the creator watches teacher 1001 only.
        Assert.Equal(0, creator._Count);
        EventCentre.Broadcast(GameEventType.OnPrepareComplete, new OnPrepareCompleteArgs("1001"));
        TestEnv.Tick(2);
        Assert.Equal(1, creator._Count);
        Assert.Same(office, prepare._PrepareNode.parent);
        // The 1001 bulb returns the prepare node to the office and raises the pick-up hint
        // instead.
        Assert.Same(_Mask.transform, prepare._HintPickText.parent);
        EventCentre.Broadcast(GameEventType.OnPlayerPickUpBulb, new OnPlayerPickUpBulbArgs("1001"));
        TestEnv.Tick(2);
        // Picking up the bulb puts the bulb node back and completes step 2 and the group.
        Assert.Same(office, prepare._BulbNode.parent);
        Assert.Equal(new[] { "0:1", "0:2", "all0" }, _Events);
        Assert.Empty(TestEnv.Errors);
    }
}
