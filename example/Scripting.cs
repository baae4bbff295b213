// Map 1's scripted corner, as a room holds its event components: people who take and check items,
// a lever and other LocalBooks with the components that change them, a shrine of gates that read those
// books and say their verdict, and a firefly moved by a looping parallel bus that the player can pause.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class Scripting
{
    /// <summary>
    /// The order matters: Gates reads the books that Items and Books return, so those two must run
    /// first.
    /// </summary>
    public static void Add(Transform room)
    {
        LocalBook weighed = Items(room);
        (LocalBook copy, LocalBook count) = Books(room);
        Gates(room, copy, count, weighed);
        Firefly(room);
    }

    /// <summary>
    /// This builds a child source that adds or removes the named item with a prompt. The name must
    /// be a key of Scenes.Items, or the lookup throws.
    /// </summary>
    static GameObject Give(string name, Transform parent, ModifyMode mode, string item) =>
        Source(name, parent, g => g.Add<ChangeKeyItems>(c => { c.keyItemToChange = Scenes.Items[item]; c.promptTextMessage = true; c.modifyMode = mode; }));

    /// <summary>
    /// The five item interactables stand along y = 8: the well at 6, the basket at 4, the merchant
    /// at 2, the scale at 0 and the gatekeeper at -2. The scale's book is returned for the shrine's
    /// CombineStrings gate.
    /// </summary>
    static LocalBook Items(Transform room)
    {
        GameObject basket = Interactable("AppleBasket", 4, 8, room);
        basket.Add<ChangeKeyItems>(c => { c.keyItemToChange = Scenes.Items["Apple"]; c.promptTextMessage = true; c.modifyMode = ModifyMode.Add; });

        GameObject merchant = Interactable("Merchant", 2, 8, room);
        // The merchant branches on whether an apple is in the inventory. If it is, MerchantTakes
        // removes it; if not, MerchantAsks speaks.
        merchant.Add<ItemInventoryLogicGate>(g =>
        {
            g.item = Scenes.Items["Apple"];
            g.inInvetorySource = Give("MerchantTakes", merchant.transform, ModifyMode.Remove, "Apple");
            g.notInInvetorySource = Source("MerchantAsks", merchant.transform, Say("Bring me an apple.", "Merchant"));
        });

        GameObject keeper = Interactable("Gatekeeper", -2, 8, room);
        keeper.Add<KeyItemLogicGate>(g =>
        {
            g.promptItemPick = true;
            // Only RustyKey matches. That result speaks and adds RemoveItemInHand to its source;
            // any other item goes to WrongItem, and no item goes to NoItem.
            g.items.Add(new KeyItemGateContainer
            {
                itemExpecting = Scenes.Items["RustyKey"],
                resultsSourceObject = Source("GateOpens", keeper.transform, Say("The gate creaks open."), s => s.Add<RemoveItemInHand>())
            });
            g.defaultSourceObject = Source("WrongItem", keeper.transform, Say("That doesn't fit."));
            g.noItemSource = Source("NoItem", keeper.transform, Say("You have nothing to offer."));
        });

        GameObject scale = Interactable("Scale", 0, 8, room);
        // ScaleBook is given to StampStringItem as its localBook and is also returned, so the
        // shrine can read what the scale stamps.
        LocalBook weighed = Book("ScaleBook", scale.transform);
        scale.Add<StampStringItem>(s =>
        {
            s.promptItemPick = true;
            s.localBook = weighed;
            s.items.Add(Scenes.Items["Apple"]);
            s.hasTheItem = Source("Weighed", scale.transform, Say("The scale records it."));
            s.defaultSourceObject = Source("NotWeighed", scale.transform, Say("The scale ignores it."));
            s.noItemSource = Source("NothingWeighed", scale.transform, Say("You put nothing down."));
        });

        // The well gets a PickItemSlot when it is created. The wrong-item and no-item cases share
        // the one WellRefuses source.
        GameObject well = Interactable("Well", 6, 8, room, g => g.Add<PickItemSlot>());
        GameObject refused = Source("WellRefuses", well.transform, Say("Nothing happens."));
        well.Add<KeyItemLogicGate>(g =>
        {
            g.items.Add(new KeyItemGateContainer
            {
                itemExpecting = Scenes.Items["Apple"],
                resultsSourceObject = Source("WellTakes", well.transform, Say("The well swallows the apple."), s => s.Add<RemoveItemInHand>())
            });
            g.defaultSourceObject = refused;
            g.noItemSource = refused;
        });
        return weighed;
    }

    static (LocalBook, LocalBook) Books(Transform room)
    {
        GameObject lever = Obj("Lever", -6, 8, room);
        GameObject up = Interactable("LeverUp", 0, 0, lever.transform);
        // LeverUp and LeverDown are sibling interactables that set the same boolean a to true and
        // to false.
        up.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = true; });
        GameObject down = Interactable("LeverDown", 0, 0, lever.transform);
        down.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = false; });
        Interactable("LeverOnlyB", 2, 0, lever.transform, g => g.Add<ChangeLogic>(c => { c.booleanChange = "b"; c.onlyOn = true; }));
        LocalBook book = Book(lever, (up, false), (down, true));
        book.SyncPagePositions = true;
        LocalBook copy = Book("LeverCopy", lever.transform);
        // The shrine's BooleanGate reads LeverCopy, not the lever's own book, so its verdict
        // follows the lever only as of the last CopyLever use.
        Interactable("CopyLever", -2, 0, lever.transform, g => g.Add<CopyBook>(c => { c.from = book; c.to = copy; c.booleans = true; c.strings = true; }));

        GameObject counter = Obj("Counter", -8, 5, room);
        LocalBook count = Book(counter);
        // The four counter controls share one book. CounterUp changes the first integer by 1 with
        // maxVal 3, the number that IntegerGate and the integer match gates compare against.
        Interactable("CounterUp", -4, 0, counter.transform, g => g.Add<ChangeInteger>(c => { c.changeFirst = true; c.value = 1; c.additive = true; c.clampMax = true; c.maxVal = 3; }));
        // changeFirst is false, so this targets the second integer, the one GlobalInteger checks
        // against -2, the step used here.
        Interactable("CounterDown", -2, 0, counter.transform, g => g.Add<ChangeInteger>(c => { c.changeFirst = false; c.value = -2; c.additive = true; }));
        Interactable("CounterReset", 0, 0, counter.transform, g => g.Add<ChangeInteger>(c => { c.changeFirst = true; c.value = 0; c.nonEvent = true; }));
        // CounterAppend and CounterName both write the counter book's string. CombineStrings
        // expects zzApple, which is CounterName's zz followed by Apple, the only item the scale
        // lists.
        Interactable("CounterAppend", 2, 0, counter.transform, g => g.Add<ChangeString>(c => { c.value = "ab"; c.additive = true; c.localBook = count; }));
        Interactable("CounterName", 4, 0, counter.transform, g => g.Add<ChangeString>(c => { c.value = "zz"; c.localBook = count; }));

        // Both far changes address the global book FarBook by its id string. The second sets
        // useRestriction with booleans and carries boolean_B and integer_1 = 9.
        Interactable("FarChange", -12, 8, room, g => g.Add<GlobalBookChange>(c => { c.bookId = "FarBook"; c.bookLogical = new BookLogical { boolean_A = true, integer_1 = 5, string_1 = "far" }; }));
        Interactable("FarChangeBooleans", -10, 8, room, g => g.Add<GlobalBookChange>(c => { c.bookId = "FarBook"; c.useRestriction = true; c.booleans = true; c.bookLogical = new BookLogical { boolean_B = true, integer_1 = 9 }; }));
        return (copy, count);
    }

    /// <summary>The shrine: a 4 by 4 grid of gates that read the lever's copy, the counter, the scale and the shrine's own book,
    /// each saying its verdict through the yes and no sources, and a dial that sets the shrine's book.</summary>
    static void Gates(Transform room, LocalBook copy, LocalBook count, LocalBook weighed)
    {
        Transform s = Obj("Shrine", -13, -3, room).transform;
        LocalBook b = Book("ShrineBookB", s);
        GameObject yes = Source("Yes", s, Say("The shrine glows: yes."));
        GameObject no = Source("No", s, Say("The shrine stays dark: no."));
        // The dial stands right of the gate grid and sets ShrineBookB's first integer to 3, the
        // value MatchAllIntegers needs in both books.
        Interactable("ShrineDial", 8, -2, s, g => g.Add<ChangeInteger>(c => { c.changeFirst = true; c.value = 3; c.localBook = b; }));
        int slot = 0;
        // Each call takes the next slot of a 4-wide grid spaced two units apart, filling rows
        // downward; slot 5 sits at x = 2, y = -2. The 16 gates below fill slots 0 to 15.
        void Gate(string name, Action<GameObject> comp) { Interactable(name, slot % 4 * 2, slot / 4 * -2, s, comp); slot++; }

        Gate("BooleanGate", g => g.Add<BooleanLogicGate>(c =>
        {
            // This reads boolean_A of LeverCopy: yes when the condition holds, no otherwise.
            c.booleanConditions.Add(new BooleanGateContainer { checkBook = copy, bookLogical = new BookLogical { boolean_A = true } });
            c.allSourceObject = yes;
            c.defaultSourceObject = no;
        }));
        // The two integer gates differ only in isPostEvent; both send 3 to yes and 0 to no.
        foreach (bool post in new[] { false, true })
            Gate(post ? "IntegerGatePost" : "IntegerGate", g => g.Add<IntegerLogicGate>(c =>
            {
                c.useFirst = true;
                c.localBook = count;
                c.isPostEvent = post;
                c.results.Add(new IntegerLogicGroup { number = 3, attachedObject = yes });
                c.results.Add(new IntegerLogicGroup { number = 0, attachedObject = no });
            }));
        foreach (bool any in new[] { false, true })
            Gate(any ? "MatchAnyInteger" : "MatchAllIntegers", g => g.Add<MatchIntegerGate>(c =>
            {
                // Both integer match gates read the counter and ShrineBookB against 3; ifAny is
                // false for the first and true for the second.
                c.localBooks = new List<LocalBook> { count, b };
                c.ifAny = any;
                c.integerExpecting = 3;
                c.correctSource = yes;
                c.failMatchSource = no;
            }));
        // The two string gates compare the counter string with ab, once exactly and once with
        // containOnly.
        foreach (bool contain in new[] { false, true })
            Gate(contain ? "MatchStringContains" : "MatchString", g => g.Add<MatchStringGate>(c =>
            {
                c.localBook = count;
                c.expectedString = "ab";
                c.containOnly = contain;
                c.correctSource = yes;
                c.failMatchSource = no;
            }));
        Gate("MatchAnyString", g => g.Add<MatchAnyStringGate>(c =>
        {
            c.localBook = count;
            c.expectedString.AddRange(new[] { "ab", "zz" });
            c.correctSource = yes;
            c.failMatchSource = no;
        }));
        Gate("CombineStrings", g => g.Add<CombineMatchStringGate>(c =>
        {
            c.localBooks = new List<LocalBook> { count, weighed };
            c.expectedString = "zzApple";
            c.correctSource = yes;
            c.failMatchSource = no;
        }));
        Gate("GlobalInteger", g => g.Add<GlobalIntegerGate>(c =>
        {
            c.useFirst = false;
            // This gate names its book by the string Counter, the name given to the counter object
            // in Books, rather than holding a reference.
            c.localBook = "Counter";
            c.expected = -2;
            c.matchSourceObject = yes;
            c.incorrectSourceObject = no;
        }));
        // One gate checks boolean_A of ShrineBookB and the other of FarBook; in the shown code,
        // only the two far changes set FarBook's values.
        foreach (string book in new[] { "ShrineBookB", "FarBook" })
            Gate("GlobalBool" + book, g => g.Add<GlobalSingleBoolGate>(c =>
            {
                c.bookToCheck = book;
                c.bookLogical = new BookLogical { boolean_A = true };
                c.allSourceObject = yes;
                c.defaultSourceObject = no;
            }));
        foreach (bool onPlay in new[] { false, true })
        {
            // The pair acts on ShrineBookB's A: CallEventNow switches it on and CallEventOnPlay
            // switches it off. CallSourceNow plays no and CallSourceOnPlay plays yes.
            Gate(onPlay ? "CallEventOnPlay" : "CallEventNow", g => g.Add<CallEvent>(c => { c.isOnPlay = onPlay; Wire(c.onEventCall, onPlay ? b.SwitchOffA : b.SwitchOnA); }));
            Gate(onPlay ? "CallSourceOnPlay" : "CallSourceNow", g => g.Add<CallSource>(c => { c.isOnPlay = onPlay; c.gameSource = onPlay ? yes : no; }));
        }
    }

    /// <summary>
    /// The firefly's path holds two MoveRelative steps, right then left, each 1 unit over 0.5
    /// seconds. An AutoRunner set to parallel, loop and play on start runs the path, and three
    /// controls in the jar pause, resume and stop that runner.
    /// </summary>
    static void Firefly(Transform room)
    {
        GameObject fly = Obj("Firefly", 8, 8, room);
        fly.Add<SpriteRenderer>(r => r.sprite = Blank("firefly"));
        GameObject path = Source("FireflyPath", fly.transform);
        foreach (TopDownMovement.Facing way in new[] { TopDownMovement.Facing.Right, TopDownMovement.Facing.Left })
            path.Add<MoveRelative>(m => { m.transformToMove = fly.transform; m.moveDirection = way; m.maxDisplace = 1f; m.duration = 0.5f; });
        AutoRunner runner = fly.Add<AutoRunner>(r => { r.logicSource = path; r.parallel = true; r.loop = true; r.playOnStart = true; });

        GameObject jar = Obj("FireflyJar", 8, 5, room);
        GameObject controls = Obj("FireflyControls", 0, 0, jar.transform);
        Interactable("FireflyPause", -2, 0, controls.transform, Call(runner.PauseBus), Say("The firefly settles."));
        Interactable("FireflyResume", 0, 0, controls.transform, Call(runner.ResumeBus), Say("The firefly flies again."));
        // Stop also sets boolean a to true through ChangeLogic, on top of calling StopBus and
        // speaking.
        Interactable("FireflyStop", 2, 0, controls.transform, Call(runner.StopBus), g => g.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = true; }), Say("The firefly stops for good."));
        // The jar's book pairs the controls object with false and is marked skipRegister.
        Book(jar, (controls, false)).skipRegister = true;
    }
}
