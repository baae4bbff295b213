/*
 * Exercises the event scripting layer through scene objects: a looping parallel bus beside the
 * core event bus, key item commands, local books and the gates that read them. Most steps call Use
 * on a named object and check the text it returns, then inspect CoreM state such as keyItemInv,
 * the bookContainer in saveSystem.runtimeData or the event buses. Where persistence matters, a
 * test saves, calls Boot and waits 100 frames before reading the restored state.
 */
using UnityEngine;
using Xunit;

public class ScriptingTests : GameTest
{
    static ItemScriptable Apple => Scenes.Items["Apple"];
    static ItemScriptable Key => Scenes.Items["RustyKey"];

    [Fact]
    public void ParallelBusLoopsBesideTheCoreBusPausesResumesStopsAndReloadEmptiesIt()
    {
        NewGame();
        Transform fly = Named("Firefly").transform;
        AutoRunner runner = fly.GetComponent<AutoRunner>();
        float max = 0, min = 99;
        // The largest x is tracked from the start but the smallest only after frame 40, so the
        // lower turn near 8 is measured once the movement has settled; the last check shows the
        // firefly has moved on from that low point.
        for (int i = 0; i < 90; i++) { Frames(1); max = Mathf.Max(max, fly.position.x); if (i > 40) min = Mathf.Min(min, fly.position.x); }
        Assert.InRange(max, 8.9f, 9.05f);
        Assert.InRange(min, 7.95f, 8.1f);
        Assert.True(fly.position.x > min + 0.2f);

        // A wait-for event on the core bus halts the parallel loop: two frames let it take effect,
        // after which x holds for 10 frames until EnableClearFlag releases the wait.
        EventCreator.CreateWaitForEvent();
        Frames(2);
        float x = fly.position.x;
        Frames(10);
        Assert.Equal(x, fly.position.x);
        CoreM.eventBus.EnableClearFlag();
        Frames(10);
        Assert.NotEqual(x, fly.position.x);

        // Pause, resume and stop act on the loop through ordinary events; stopping also removes
        // FireflyControls and keeps x fixed for 40 frames.
        Assert.Contains("The firefly settles.", Use("FireflyPause"));
        x = fly.position.x;
        Frames(10);
        Assert.Equal(x, fly.position.x);
        Assert.Contains("The firefly flies again.", Use("FireflyResume"));
        Frames(2);
        Assert.NotEqual(x, fly.position.x);
        Assert.Contains("The firefly stops for good.", Use("FireflyStop"));
        Assert.Null(Named("FireflyControls"));
        x = fly.position.x;
        Frames(40);
        Assert.Equal(x, fly.position.x);

        // With the loop restarted and a core event queued, GameReload must empty both the parallel
        // bus list and the core bus queue.
        runner.Restart();
        EventCreator.CreateWaitForEvent();
        CoreM.eventBus.GameReload();
        Assert.Empty(CoreM.eventBus.parallelEventBusess);
        Assert.Equal(0, CoreM.eventBus.coreEventBus.EventCount());
    }

    [Fact]
    public void ItemsAreGivenTakenCheckedCappedAndKeptThroughASave()
    {
        NewGame();
        Assert.Equal("Bring me an apple.", Use("Merchant"));
        // Without an apple the merchant only asks; the basket gives one and a second merchant
        // visit takes it, leaving none.
        Assert.Contains("Got <color=yellow>'Apple'</color>!", Use("AppleBasket"));
        Assert.Equal(1, CoreM.keyItemInv.inventory.CountOf(Apple));
        Assert.Contains("<color=yellow>'Apple'</color> was removed from Inventory.", Use("Merchant"));
        Assert.False(CoreM.keyItemInv.HasKeyItem(Apple));

        // Topping up to 99 reaches the cap: the basket reports the bag full and the count stays
        // 99.
        CoreM.keyItemInv.inventory.Append(Apple, 99);
        Assert.Contains("Bag is full! Item Destroyed!", Use("AppleBasket"));
        Assert.Equal(99, CoreM.keyItemInv.inventory.CountOf(Apple));

        // The key is added, then a save and Boot show both counts restored.
        CoreM.keyItemInv.AddItem(Key);
        CoreM.saveSystem.SaveGame();
        Boot();
        Frames(100);
        Assert.Equal(99, CoreM.keyItemInv.inventory.CountOf(Apple));
        Assert.Equal(1, CoreM.keyItemInv.inventory.CountOf(Key));
    }

    [Fact]
    public void PickedItemChoosesTheSourceAndRemoveItemInHandTakesIt()
    {
        NewGame();
        CoreM.keyItemInv.AddItem(Key);
        CoreM.keyItemInv.AddItem(Apple);
        Approach("Gatekeeper");
        Press("Z");
        // The key was added before the apple, so it is entry 01; Pick hands it over, the gate
        // opens and the key leaves the inventory.
        Assert.StartsWith("01.<color=yellow>Rusty Key</color>", Shown("ItemList"));
        Press("Z");
        Assert.Equal("<color=yellow>Pick</color>", Shown("ItemOptionsText").Trim());
        Press("Z");
        Frames(60);
        Assert.Contains("The gate creaks open.", Shown("MessageBoxText"));
        Dismiss();
        Assert.False(CoreM.keyItemInv.HasKeyItem(Key));

        // With only the apple left, picking it gives the wrong-item reply and cancelling with X
        // the nothing-offered one; the scale and the well show the same two branches, the scale
        // writing the item's name into ScaleBook and the well removing it.
        Assert.Contains("That doesn't fit.", Use("Gatekeeper", "Z", "Z"));
        Assert.Contains("You have nothing to offer.", Use("Gatekeeper", "X"));
        Assert.Contains("The scale records it.", Use("Scale", "Z", "Z"));
        Assert.Equal("Apple", Book("ScaleBook").string_1);
        Assert.Contains("You put nothing down.", Use("Scale", "X"));

        Assert.Contains("Nothing happens.", Use("Well", "X"));
        Assert.Contains("The well swallows the apple.", Use("Well", "Z", "Z"));
        Assert.False(CoreM.keyItemInv.HasKeyItem(Apple));
    }

    [Fact]
    public void LocalBooksChangeShowTheirPageRegisterAndRestore()
    {
        NewGame();
        LocalBook lever = Book("Lever");
        Assert.NotNull(Named("LeverUp"));
        Assert.Null(Named("LeverDown"));
        // LeverUp is moved before use so the check shows that the LeverDown page appears at the
        // position the object had, (-5, 8).
        Named("LeverUp").transform.position = new Vector3(-5, 8, 0);
        Use("LeverUp");
        Assert.True(lever.boolean_A);
        Assert.Null(Named("LeverUp"));
        Assert.Equal(new Vector3(-5, 8, 0), Named("LeverDown").transform.position);
        // The change is registered in the runtime book container, where MatchWithLogical finds
        // boolean_A set.
        Assert.True(CoreM.saveSystem.runtimeData.bookContainer.MatchWithLogical("Lever", new BookLogical { boolean_A = true }));

        Use("LeverOnlyB");
        // After LeverOnlyB, A is false and B true, and the LeverDown page no longer shows.
        Assert.Equal((false, true), (lever.boolean_A, lever.boolean_B));
        Assert.Null(Named("LeverDown"));
        Use("CopyLever");
        Assert.True(Book("LeverCopy").boolean_B);

        LocalBook counter = Book("Counter");
        // Four CounterUp uses and one CounterDown leave integer_1 at 3 and integer_2 at -2;
        // CounterReset zeroes integer_1 only, each CounterAppend adds "ab" and CounterName
        // replaces the string with "zz".
        for (int i = 0; i < 4; i++) Use("CounterUp");
        Use("CounterDown");
        Assert.Equal((3, -2), (counter.integer_1, counter.integer_2));
        Use("CounterReset");
        Assert.Equal(0, counter.integer_1);
        Use("CounterAppend");
        Use("CounterAppend");
        Assert.Equal("abab", counter.string_1);
        Use("CounterName");
        Assert.Equal("zz", counter.string_1);

        // FarBook is read straight from the container through GetBookBox rather than through Book.
        Use("FarChange");
        Use("FarChangeBooleans");
        CoreM.saveSystem.runtimeData.bookContainer.GetBookBox("FarBook", out BookBox far);
        Assert.Equal((false, true, 5, "far"), (far.boolean_A, far.boolean_B, far.integer_1, far.string_1));

        CoreM.saveSystem.SaveGame();
        // After saving and Boot, Lever and Counter hold the values they had when saved.
        Boot();
        Frames(100);
        Assert.True(Book("Lever").boolean_B);
        Assert.Equal((0, -2, "zz"), (Book("Counter").integer_1, Book("Counter").integer_2, Book("Counter").string_1));
    }

    [Fact]
    public void GatesReadTheBooksThePlayerChangesAndSayTheirVerdict()
    {
        NewGame();
        // Verdict turns a gate's reply into "yes" or "no" by its ": yes." or ": no." text, into an
        // empty string when Use returns null, and otherwise keeps the raw reply so an unexpected
        // one shows in the failure.
        string Verdict(string gate) => Use(gate) switch { null => "", string said when said.Contains(": yes.") => "yes", string said when said.Contains(": no.") => "no", string said => said };

        Assert.Equal("no", Verdict("BooleanGate"));
        Use("LeverUp");
        Use("CopyLever");
        Assert.Equal("yes", Verdict("BooleanGate"));

        Assert.Equal(("no", "no"), (Verdict("IntegerGate"), Verdict("IntegerGatePost")));
        Use("CounterUp");
        // After one CounterUp the integer gate returns no reply, which Verdict maps to an empty
        // string; two more make both integer gates say yes.
        Assert.Equal("", Verdict("IntegerGate"));
        Use("CounterUp");
        Use("CounterUp");
        Assert.Equal(("yes", "yes"), (Verdict("IntegerGate"), Verdict("IntegerGatePost")));

        Assert.Equal(("no", "yes"), (Verdict("MatchAllIntegers"), Verdict("MatchAnyInteger")));
        Use("ShrineDial");
        Assert.Equal("yes", Verdict("MatchAllIntegers"));

        Assert.Equal("no", Verdict("GlobalInteger"));
        Use("CounterDown");
        Assert.Equal("yes", Verdict("GlobalInteger"));

        Assert.Equal(("no", "no", "no"), (Verdict("MatchString"), Verdict("MatchStringContains"), Verdict("MatchAnyString")));
        Use("CounterAppend");
        Assert.Equal(("yes", "yes", "yes"), (Verdict("MatchString"), Verdict("MatchStringContains"), Verdict("MatchAnyString")));
        Use("CounterAppend");
        // The second append makes the string "abab", so the exact match and the any-of match fail
        // while the contains match still passes.
        Assert.Equal(("no", "yes", "no"), (Verdict("MatchString"), Verdict("MatchStringContains"), Verdict("MatchAnyString")));
        Use("CounterName");
        Assert.Equal(("yes", "no"), (Verdict("MatchAnyString"), Verdict("CombineStrings")));
        Use("AppleBasket");
        Use("Scale", "Z", "Z");
        Assert.Equal("yes", Verdict("CombineStrings"));

        Assert.Equal("no", Verdict("GlobalBoolShrineBookB"));
        // The shrine gate passes after CallEventNow and fails again after CallEventOnPlay.
        Use("CallEventNow");
        Assert.Equal("yes", Verdict("GlobalBoolShrineBookB"));
        Use("CallEventOnPlay");
        Assert.Equal("no", Verdict("GlobalBoolShrineBookB"));

        Assert.Equal("no", Verdict("GlobalBoolFarBook"));
        Use("FarChange");
        Assert.Equal("yes", Verdict("GlobalBoolFarBook"));
        Use("FarChangeBooleans");
        Assert.Equal("no", Verdict("GlobalBoolFarBook"));

        Assert.Equal(("no", "yes"), (Verdict("CallSourceNow"), Verdict("CallSourceOnPlay")));
    }
}
