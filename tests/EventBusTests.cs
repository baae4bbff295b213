/*
 * Checks that derived events made through EventCreator run one at a time on the event bus, and
 * that the player stays still and input stops running until the last event is cleared.
 */
using UnityEngine;
using Xunit;

public class EventBusTests : GameTest
{
    [Fact]
    public void EventsRunOneAtATimeByProcessTypeAndPauseThePlayer()
    {
        NewGame();
        Vector3 start = Player.transform.position;
        int held = 0, instant = 0, each = 0;
        // The second argument picks how each event runs. 1 runs once and holds the bus until
        // EnableClearFlag. 0 then runs once and passes straight on. 2 repeats over frames until it
        // is cleared.
        EventCreator.CreateDerivedEvent(() => held++, 1);
        EventCreator.CreateDerivedEvent(() => instant++, 0);
        EventCreator.CreateDerivedEvent(() => each++, 2);
        Frames(1);
        Hold("RightArrow", 10);
        Assert.Equal((1, 0, 0), (held, instant, each));
        Assert.Equal(start, Player.transform.position);
        Assert.False(CoreM.coreInput.topDownInput.isRunning);

        CoreM.eventBus.EnableClearFlag();
        Frames(5);
        Assert.Equal((1, 1), (held, instant));
        Assert.InRange(each, 3, 4);

        CoreM.eventBus.EnableClearFlag();
        Frames(2);
        int ran = each;
        Hold("RightArrow", 10);
        Assert.Equal(ran, each);
        Assert.True(CoreM.coreInput.topDownInput.isRunning);
        Assert.True(Player.transform.position.x > start.x + 0.3f);
    }
}
