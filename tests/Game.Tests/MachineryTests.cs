/*
 * Exercises the shared runtime helpers through TestEnv: a keyed timer manager, a named coroutine
 * manager with frame and second delays, a fixed-size GameObject pool, and a finite state machine.
 * Each test first resets or boots TestEnv, then moves time forward with Tick for frames or Run for
 * seconds, and checks counters that the callbacks capture in closures. Three of the tests end by
 * asserting that TestEnv.Errors is empty, so any logged error fails them. The FSM test instead
 * counts the errors that its refused calls log.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class MachineryTests
{
    [Fact]
    public void TimerRunsOnceAndARepeatedKeyReplacesIt()
    {
        TestEnv.Reset();
        int first = 0, second = 0, again = 0;
        // The second AddTimer with key "k" replaces this one, so first stays 0 even after 2.4 s of
        // run time.
        TimerManager.Instance.AddTimer("k", 1f, () => first++);
        TimerManager.Instance.AddTimer("k", 0.5f, () => second++);
        // A callback may put its own key back.
        TimerManager.Instance.AddTimer("r", 0.2f, () => { if (++again == 1) TimerManager.Instance.AddTimer("r", 0.2f, () => again += 10); });

        // At 0.4 s the 0.5 s timer under "k" has not fired yet.
        TestEnv.Run(0.4f);
        Assert.Equal(0, second);
        TestEnv.Run(2f);
        // Trace: "r" fires at 0.2 s and raises again to 1, and its callback re-adds "r"; that
        // timer fires 0.2 s later and adds 10, giving 11. second is 1, so each timer ran once and
        // did not repeat.
        Assert.Equal((0, 1, 11), (first, second, again));
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void NamedCoroutinesReplaceStopAndDelay()
    {
        TestEnv.Boot();
        ICoroutineManager manager = CoroutineManager.Instance;
        int a = 0, b = 0, frames = 0, seconds = 0, keyed = 0;
        IEnumerator Count(Action step) { while (true) { step(); yield return null; } }

        // Re-adding under "loop" replaces this coroutine. Since a ends at 1, its first step ran
        // before the replacement.
        manager.AddCoroutine("loop", Count(() => a++));
        manager.AddCoroutine("loop", Count(() => b++));
        TestEnv.Tick(3);
        manager.RemoveCoroutine("loop");
        TestEnv.Tick(3);
        // b is 4 after three ticks: one step when the coroutine started plus one per tick.
        // RemoveCoroutine stopped it, so the next three ticks add nothing.
        Assert.Equal((1, 4), (a, b));

        // The int overload counts frames and the float overload counts seconds, so these two calls
        // wait differently.
        manager.DelayStart(3, () => frames++);
        manager.DelayStart(0.5f, () => seconds++);
        // The callback re-adds "key" from inside its own run. The pending entry has finished by
        // then, so this second add is accepted.
        manager.DelayStart("key", 0.5f, () => { if (++keyed == 1) manager.DelayStart("key", 0.5f, () => keyed += 10); });
        Assert.Throws<ArgumentException>(() => manager.DelayStart("key", 0.1f, () => keyed += 100));
        TestEnv.Tick(2);
        Assert.Equal(0, frames);
        TestEnv.Tick(1);
        // The three-frame delay fires on the third tick. The 0.5 s delay has not fired after three
        // short ticks.
        Assert.Equal((1, 0), (frames, seconds));
        TestEnv.Run(0.5f);
        // The refused call left the running key alone.
        Assert.Equal((1, 1), (seconds, keyed));
        TestEnv.Run(0.6f);
        // The delay re-added at 0.5 s fires 0.5 s later and adds 10, giving 11.
        Assert.Equal(11, keyed);
        Assert.Empty(TestEnv.Errors);
    }

    [Fact]
    public void PoolReusesFirstInFirstOutUpToItsLimit()
    {
        TestEnv.Reset();
        // The second argument caps the pool at two live objects.
        var pool = new GameObjectPool("p", 2, new GameObject("Prefab"));

        GameObject a = pool.Spawn(), b = pool.Spawn();
        Assert.True(a.activeSelf && b.activeSelf);
        pool.UnSpawn(a);
        pool.UnSpawn(b);
        // UnSpawn deactivates an object rather than destroying it, so the same instances come
        // back.
        Assert.False(a.activeSelf || b.activeSelf);

        // Objects come back in the order they were returned, a first, and the third Spawn beyond
        // the cap of 2 gives null.
        Assert.Equal(new[] { a, b, null }, new[] { pool.Spawn(), pool.Spawn(), pool.Spawn() });
        Assert.True(a.activeSelf && b.activeSelf);
    }

    /// <summary>
    /// Counts its enter and leave hooks so the test can see which states a transition touched.
    /// </summary>
    class State : FSMState
    {
        public int entered, left;
        public State(int id) : base((StateID)id) { }
        public override void DoBeforeEntering() => entered++;
        public override void DoBeforeLeaving() => left++;
    }

    [Fact]
    public void FsmFollowsEachStatesOwnMap()
    {
        TestEnv.Reset();
        // Transitions are cast from plain ints, since each state's own map is all that matters
        // here.
        Transition go = (Transition)1, back = (Transition)2;
        var idle = new State(1);
        var run = new State(2);
        idle.AddTransition(go, run.ID);
        run.AddTransition(back, idle.ID);
        run.AddTransition(Transition.NullTransition, idle.ID);
        var fsm = new FSMSystem(idle.ID, idle);
        fsm.AddState(idle);
        fsm.AddState(run);

        Assert.False(fsm.PerformTransition(Transition.NullTransition));
        Assert.False(fsm.PerformTransition(back));
        Assert.True(fsm.PerformTransition(go));
        Assert.Same(run, fsm.CurrentState);
        // Going from idle to run called idle's leave hook and run's enter hook once each. run.left
        // is still 0.
        Assert.Equal((1, 1, 1, 0), (idle.entered, idle.left, run.entered, run.left));
        Assert.True(fsm.PerformTransition(back));
        Assert.Same(idle, fsm.CurrentState);
        Assert.Equal(2, TestEnv.Errors.Count);

        fsm.DeleteState(run.ID);
        fsm.DeleteState(run.ID);
        // With run deleted, idle's go transition has nowhere to land and is refused. The state
        // stays idle.
        Assert.False(fsm.PerformTransition(go));
        Assert.Same(idle, fsm.CurrentState);
        Assert.Equal(idle.ID, fsm.CurrentStateID);
        // The repeated delete and the refused transition together log exactly one more error.
        Assert.Equal(3, TestEnv.Errors.Count);
    }
}
