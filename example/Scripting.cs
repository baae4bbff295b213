// Map 1's scripted corner, as a room holds its event components: people who take and check items,
// a lever and other LocalBooks with the components that change them, a shrine of gates whose sources
// write their verdict into a result book, and a firefly moved by a looping parallel bus.
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static class Scripting
{
    public static void Add(Transform room)
    {
        Items(room);
        Books(room);
        Gates(room);
        Firefly(room);
    }

    static GameObject Give(string name, Transform parent, ModifyMode mode, string item) =>
        Source(name, parent, g => g.Add<ChangeKeyItems>(c => { c.keyItemToChange = Scenes.Items[item]; c.promptTextMessage = true; c.modifyMode = mode; }));

    static void Items(Transform room)
    {
        GameObject basket = Interactable("AppleBasket", 4, 8, room);
        basket.Add<ChangeKeyItems>(c => { c.keyItemToChange = Scenes.Items["Apple"]; c.promptTextMessage = true; c.modifyMode = ModifyMode.Add; });

        GameObject merchant = Interactable("Merchant", 2, 8, room);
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
            g.items.Add(new KeyItemGateContainer
            {
                itemExpecting = Scenes.Items["RustyKey"],
                resultsSourceObject = Source("GateOpens", keeper.transform, Say("The gate creaks open."), s => s.Add<RemoveItemInHand>())
            });
            g.defaultSourceObject = Source("WrongItem", keeper.transform, Say("That doesn't fit."));
            g.noItemSource = Source("NoItem", keeper.transform, Say("You have nothing to offer."));
        });

        GameObject scale = Interactable("Scale", 0, 8, room);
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
    }

    static void Books(Transform room)
    {
        GameObject lever = Obj("Lever", -6, 8, room);
        GameObject up = Interactable("LeverUp", 0, 0, lever.transform);
        up.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = true; });
        GameObject down = Interactable("LeverDown", 0, 0, lever.transform);
        down.Add<ChangeLogic>(c => { c.booleanChange = "a"; c.value = false; });
        Source("LeverOnlyB", lever.transform, g => g.Add<ChangeLogic>(c => { c.booleanChange = "b"; c.onlyOn = true; }));
        LocalBook book = Book(lever, (up, false), (down, true));
        book.SyncPagePositions = true;
        LocalBook copy = Book("LeverCopy", lever.transform);
        Source("CopyLever", lever.transform, g => g.Add<CopyBook>(c => { c.from = book; c.to = copy; c.booleans = true; c.strings = true; }));

        GameObject counter = Obj("Counter", -8, 8, room);
        LocalBook count = Book(counter);
        Source("CounterUp", counter.transform, g => g.Add<ChangeInteger>(c => { c.changeFirst = true; c.value = 1; c.additive = true; c.clampMax = true; c.maxVal = 3; }));
        Source("CounterDown", counter.transform, g => g.Add<ChangeInteger>(c => { c.changeFirst = false; c.value = -2; c.additive = true; }));
        Source("CounterReset", counter.transform, g => g.Add<ChangeInteger>(c => { c.changeFirst = true; c.value = 0; c.nonEvent = true; }));
        Source("CounterAppend", counter.transform, g => g.Add<ChangeString>(c => { c.value = "ab"; c.additive = true; c.localBook = count; }));
        Source("CounterName", counter.transform, g => g.Add<ChangeString>(c => { c.value = "zz"; c.localBook = count; }));

        Source("FarChange", room, g => g.Add<GlobalBookChange>(c => { c.bookId = "FarBook"; c.bookLogical = new BookLogical { boolean_A = true, integer_1 = 5, string_1 = "far" }; }));
        Source("FarChangeBooleans", room, g => g.Add<GlobalBookChange>(c => { c.bookId = "FarBook"; c.useRestriction = true; c.booleans = true; c.bookLogical = new BookLogical { boolean_B = true, integer_1 = 9 }; }));
    }

    static void Gates(Transform room)
    {
        GameObject shrine = Obj("Shrine", -10, 8, room);
        LocalBook result = Book("ShrineResult", shrine.transform);
        LocalBook a = Book("ShrineBookA", shrine.transform);
        LocalBook b = Book("ShrineBookB", shrine.transform);
        GameObject yes = Source("Yes", shrine.transform, g => g.Add<ChangeString>(c => { c.value = "yes"; c.localBook = result; }));
        GameObject no = Source("No", shrine.transform, g => g.Add<ChangeString>(c => { c.value = "no"; c.localBook = result; }));
        var books = new List<LocalBook> { a, b };
        Transform s = shrine.transform;

        Source("BooleanGate", s, g => g.Add<BooleanLogicGate>(c =>
        {
            c.booleanConditions.Add(new BooleanGateContainer { checkBook = a, bookLogical = new BookLogical { boolean_A = true } });
            c.allSourceObject = yes;
            c.defaultSourceObject = no;
        }));
        foreach (bool post in new[] { false, true })
            Source(post ? "IntegerGatePost" : "IntegerGate", s, g => g.Add<IntegerLogicGate>(c =>
            {
                c.useFirst = true;
                c.localBook = a;
                c.isPostEvent = post;
                c.results.Add(new IntegerLogicGroup { number = 3, attachedObject = yes });
                c.results.Add(new IntegerLogicGroup { number = 0, attachedObject = no });
            }));
        foreach (bool any in new[] { false, true })
            Source(any ? "MatchAnyInteger" : "MatchAllIntegers", s, g => g.Add<MatchIntegerGate>(c =>
            {
                c.localBooks = books;
                c.ifAny = any;
                c.integerExpecting = 3;
                c.correctSource = yes;
                c.failMatchSource = no;
            }));
        foreach (bool contain in new[] { false, true })
            Source(contain ? "MatchStringContains" : "MatchString", s, g => g.Add<MatchStringGate>(c =>
            {
                c.localBook = a;
                c.expectedString = "key";
                c.containOnly = contain;
                c.correctSource = yes;
                c.failMatchSource = no;
            }));
        Source("MatchAnyString", s, g => g.Add<MatchAnyStringGate>(c =>
        {
            c.localBook = a;
            c.expectedString.AddRange(new[] { "key", "apple" });
            c.correctSource = yes;
            c.failMatchSource = no;
        }));
        Source("CombineStrings", s, g => g.Add<CombineMatchStringGate>(c =>
        {
            c.localBooks = books;
            c.expectedString = "keyapple";
            c.correctSource = yes;
            c.failMatchSource = no;
        }));
        Source("GlobalInteger", s, g => g.Add<GlobalIntegerGate>(c =>
        {
            c.useFirst = true;
            c.localBook = "ShrineBookB";
            c.expected = 3;
            c.matchSourceObject = yes;
            c.incorrectSourceObject = no;
        }));
        foreach (string book in new[] { "ShrineBookB", "NeverWritten" })
            Source("GlobalBool" + book, s, g => g.Add<GlobalSingleBoolGate>(c =>
            {
                c.bookToCheck = book;
                c.bookLogical = new BookLogical { boolean_A = true };
                c.allSourceObject = yes;
                c.defaultSourceObject = no;
            }));
        foreach (bool onPlay in new[] { false, true })
        {
            Source(onPlay ? "CallEventOnPlay" : "CallEventNow", s, g => g.Add<CallEvent>(c => { c.isOnPlay = onPlay; Wire(c.onEventCall, onPlay ? result.SwitchOnC : result.SwitchOnB); }));
            Source(onPlay ? "CallSourceOnPlay" : "CallSourceNow", s, g => g.Add<CallSource>(c => { c.isOnPlay = onPlay; c.gameSource = onPlay ? yes : no; }));
        }
    }

    static void Firefly(Transform room)
    {
        GameObject fly = Obj("Firefly", 8, 8, room);
        fly.Add<SpriteRenderer>(r => r.sprite = Blank("firefly"));
        GameObject path = Source("FireflyPath", fly.transform);
        foreach (TopDownMovement.Facing way in new[] { TopDownMovement.Facing.Right, TopDownMovement.Facing.Left })
            path.Add<MoveRelative>(m => { m.transformToMove = fly.transform; m.moveDirection = way; m.maxDisplace = 1f; m.duration = 0.5f; });
        fly.Add<AutoRunner>(r => { r.logicSource = path; r.parallel = true; r.loop = true; r.playOnStart = true; });
    }
}
