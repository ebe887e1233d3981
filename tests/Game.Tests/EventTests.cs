/*
 * Checks the EventCentre broadcast rules on a reset environment. A listener added twice is called
 * only once and is gone after one removal. Listeners are matched by payload type as well as by
 * event type. A listener can remove itself mid-broadcast without making the next listener miss the
 * call.
 */
using Xunit;

public class EventTests
{
    [Fact]
    public void BroadcastWithArgsReachesListenerUntilRemoved()
    {
        TestEnv.Reset();
        int calls = 0;
        GameEventSystem.CallBack<OnAppPauseArgs> listener = args => calls += args.isPause ? 1 : 10;
        EventCentre.AddListener(GameEventType.OnAppPause, listener);
        // Adding the same delegate again must not register it twice, otherwise the first broadcast
        // would add 2.
        EventCentre.AddListener(GameEventType.OnAppPause, listener);

        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs { isPause = true });
        EventCentre.RemoveListener(GameEventType.OnAppPause, listener);
        // After removal the false payload, worth 10, must not arrive, so calls stays 1.
        EventCentre.Broadcast(GameEventType.OnAppPause, new OnAppPauseArgs { isPause = false });

        Assert.Equal(1, calls);
    }

    [Fact]
    public void NoArgsAndOtherPayloadTypesAreKeptApart()
    {
        TestEnv.Reset();
        int noArgs = 0, unlock = 0;
        EventCentre.AddListener(GameEventType.OnUnlockCharacter, () => noArgs++);
        EventCentre.AddListener<OnUnlockCharacterArgs>(GameEventType.OnUnlockCharacter, a => unlock++);
        // Same event but a different payload type: the OnUnlockCharacterArgs broadcast must not
        // reach it, or unlock would end at 101.
        EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnUnlockCharacter, a => unlock += 100);

        EventCentre.Broadcast(GameEventType.OnUnlockCharacter, new OnUnlockCharacterArgs { characterID = "1010" });
        EventCentre.Broadcast(GameEventType.OnUnlockCharacter);

        Assert.Equal(1, noArgs);
        Assert.Equal(1, unlock);
    }

    [Fact]
    public void ListenerRemovingItselfDuringBroadcastIsSafe()
    {
        TestEnv.Reset();
        int first = 0, second = 0;
        GameEventSystem.CallBack self = null;
        self = () => { first++; EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, self); };
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, self);
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs, () => second++);

        // If the self-removal shifted the list and skipped a listener, second would be 1 instead
        // of 2.
        EventCentre.Broadcast(GameEventType.PerSecond_NoArgs);
        EventCentre.Broadcast(GameEventType.PerSecond_NoArgs);

        Assert.Equal(1, first);
        Assert.Equal(2, second);
    }
}
