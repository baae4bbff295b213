using UnityEngine;
using Xunit;

public class ScriptingTests : GameTest
{
    static ItemScriptable Apple => Scenes.Items["Apple"];
    static ItemScriptable Key => Scenes.Items["RustyKey"];

    static void Run(string source)
    {
        PlayComp.ExecuteChain(Named(source));
        Frames(3);
        Dismiss();
    }

    static string Talk(float x, params string[] keys)
    {
        StandAt(x, 6.8f, TopDownMovement.Facing.Up);
        Press("Z");
        Press(keys);
        for (int i = 0; i < 120 && !MessageShown; i++) Frames(1);
        Press("Z");
        string said = Shown("MessageBoxText");
        Dismiss();
        return said;
    }

    [Fact]
    public void ParallelBusLoopsBesideTheCoreBusPausesResumesStopsAndReloadEmptiesIt()
    {
        NewGame();
        Transform fly = Named("Firefly").transform;
        AutoRunner runner = fly.GetComponent<AutoRunner>();
        float max = 0, min = 99;
        for (int i = 0; i < 90; i++) { Frames(1); max = Mathf.Max(max, fly.position.x); if (i > 40) min = Mathf.Min(min, fly.position.x); }
        Assert.InRange(max, 8.9f, 9.05f);
        Assert.InRange(min, 7.95f, 8.1f);
        Assert.True(fly.position.x > min + 0.2f);

        EventCreator.CreateWaitForEvent();
        Frames(2);
        float x = fly.position.x;
        Frames(10);
        Assert.Equal(x, fly.position.x);
        CoreM.eventBus.EnableClearFlag();
        Frames(10);
        Assert.NotEqual(x, fly.position.x);

        runner.PauseBus();
        x = fly.position.x;
        Frames(10);
        Assert.Equal(x, fly.position.x);
        runner.ResumeBus();
        Frames(2);
        Assert.NotEqual(x, fly.position.x);
        runner.StopBus();
        x = fly.position.x;
        Frames(40);
        Assert.Equal(x, fly.position.x);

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
        Assert.Equal("Bring me an apple.", Talk(2));
        Assert.Contains("Got <color=yellow>'Apple'</color>!", Talk(4));
        Assert.Equal(1, CoreM.keyItemInv.inventory.CountOf(Apple));
        Assert.Contains("<color=yellow>'Apple'</color> was removed from Inventory.", Talk(2));
        Assert.False(CoreM.keyItemInv.HasKeyItem(Apple));

        CoreM.keyItemInv.inventory.Append(Apple, 99);
        Assert.Contains("Bag is full! Item Destroyed!", Talk(4));
        Assert.Equal(99, CoreM.keyItemInv.inventory.CountOf(Apple));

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
        StandAt(-2, 6.8f, TopDownMovement.Facing.Up);
        Press("Z");
        Assert.StartsWith("01.<color=yellow>Rusty Key</color>", Shown("ItemList"));
        Press("Z");
        Assert.Equal("<color=yellow>Pick</color>", Shown("ItemOptionsText").Trim());
        Press("Z");
        Frames(60);
        Assert.Contains("The gate creaks open.", Shown("MessageBoxText"));
        Dismiss();
        Assert.False(CoreM.keyItemInv.HasKeyItem(Key));

        Assert.Contains("That doesn't fit.", Talk(-2, "Z", "Z"));
        Assert.Contains("You have nothing to offer.", Talk(-2, "X"));
        Assert.Contains("The scale records it.", Talk(0, "Z", "Z"));
        Assert.Equal("Apple", Book("ScaleBook").string_1);
        Assert.Contains("You put nothing down.", Talk(0, "X"));
    }

    [Fact]
    public void LocalBooksChangeShowTheirPageRegisterAndRestore()
    {
        NewGame();
        LocalBook lever = Book("Lever");
        Assert.NotNull(Named("LeverUp"));
        Assert.Null(Named("LeverDown"));
        Named("LeverUp").transform.position = new Vector3(-5, 8, 0);
        StandAt(-5, 6.8f, TopDownMovement.Facing.Up);
        Press("Z");
        Frames(3);
        Assert.True(lever.boolean_A);
        Assert.Null(Named("LeverUp"));
        Assert.Equal(new Vector3(-5, 8, 0), Named("LeverDown").transform.position);
        Assert.True(CoreM.saveSystem.runtimeData.bookContainer.MatchWithLogical("Lever", new BookLogical { boolean_A = true }));

        Run("LeverOnlyB");
        Assert.Equal((false, true), (lever.boolean_A, lever.boolean_B));
        Assert.Null(Named("LeverDown"));
        Run("CopyLever");
        Assert.True(Book("LeverCopy").boolean_B);

        LocalBook counter = Book("Counter");
        for (int i = 0; i < 4; i++) Run("CounterUp");
        Run("CounterDown");
        Assert.Equal((3, -2), (counter.integer_1, counter.integer_2));
        PlayComp.ExecuteChain(Named("CounterReset"));
        Assert.Equal(0, counter.integer_1);
        Run("CounterAppend");
        Run("CounterAppend");
        Assert.Equal("abab", counter.string_1);
        Run("CounterName");
        Assert.Equal("zz", counter.string_1);

        Run("FarChange");
        Run("FarChangeBooleans");
        CoreM.saveSystem.runtimeData.bookContainer.GetBookBox("FarBook", out BookBox far);
        Assert.Equal((false, true, 5, "far"), (far.boolean_A, far.boolean_B, far.integer_1, far.string_1));

        CoreM.saveSystem.SaveGame();
        Boot();
        Frames(100);
        Assert.True(Book("Lever").boolean_B);
        Assert.Equal((0, -2, "zz"), (Book("Counter").integer_1, Book("Counter").integer_2, Book("Counter").string_1));
    }

    [Fact]
    public void GatesRunTheirMatchingSourceOrTheOther()
    {
        NewGame();
        LocalBook a = Book("ShrineBookA"), b = Book("ShrineBookB"), result = Book("ShrineResult");
        string Verdict(string gate)
        {
            result.ChangeString_1("");
            Run(gate);
            return result.string_1;
        }

        Assert.Equal("no", Verdict("BooleanGate"));
        a.TurnOn("a");
        Assert.Equal("yes", Verdict("BooleanGate"));

        Assert.Equal(("no", "no"), (Verdict("IntegerGate"), Verdict("IntegerGatePost")));
        a.ChangeInteger_1(3);
        Assert.Equal(("yes", "yes"), (Verdict("IntegerGate"), Verdict("IntegerGatePost")));
        a.ChangeInteger_1(5);
        Assert.Equal("", Verdict("IntegerGate"));

        a.ChangeInteger_1(3);
        Assert.Equal(("no", "yes"), (Verdict("MatchAllIntegers"), Verdict("MatchAnyInteger")));
        b.ChangeInteger_1(3);
        Assert.Equal("yes", Verdict("MatchAllIntegers"));
        Assert.Equal("yes", Verdict("GlobalInteger"));
        b.ChangeInteger_1(4);
        Assert.Equal("no", Verdict("GlobalInteger"));

        a.ChangeString_1("keyring");
        Assert.Equal(("no", "yes", "no"), (Verdict("MatchString"), Verdict("MatchStringContains"), Verdict("MatchAnyString")));
        a.ChangeString_1("key");
        b.ChangeString_1("apple");
        Assert.Equal(("yes", "yes", "yes"), (Verdict("MatchString"), Verdict("MatchAnyString"), Verdict("CombineStrings")));
        b.ChangeString_1("pear");
        Assert.Equal("no", Verdict("CombineStrings"));

        Assert.Equal("no", Verdict("GlobalBoolShrineBookB"));
        b.TurnOn("a");
        Assert.Equal(("yes", "no"), (Verdict("GlobalBoolShrineBookB"), Verdict("GlobalBoolNeverWritten")));

        Assert.Equal(("no", "yes"), (Verdict("CallSourceNow"), Verdict("CallSourceOnPlay")));
        Run("CallEventNow");
        Run("CallEventOnPlay");
        Assert.Equal((true, true), (result.boolean_B, result.boolean_C));
    }
}
