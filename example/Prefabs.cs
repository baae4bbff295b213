// The example's prefabs, registered as Resources under the paths the scripts load: the pickup item
// and the worm puzzle's pieces. Blank placeholder art.
using UnityEngine;
using static Build;

public static class Prefabs
{
    public static void Register()
    {
        Engine.RegisterResource("worldobjects/instance_pickup_item", Engine.Asset(Pickup));
        Engine.RegisterResource("puzzlepieces/wormgrid/movablepiece", Engine.Asset(() => Piece("movablepiece", 10)));
        foreach (string image in new[] { "holepiece", "holefilledpiece", "scoredpiece", "image_hole" })
            Engine.RegisterResource("puzzlepieces/wormgrid/" + image, Engine.Asset(() => Image(image)));
    }

    static GameObject Image(string name)
    {
        GameObject g = Obj(name);
        g.Add<SpriteRenderer>(r => r.sprite = Blank(name));
        return g;
    }

    static GameObject Pickup()
    {
        GameObject root = Image("PickupItem");
        GameObject pickup = Interactable("Pickup", 0, 0, root.transform);
        pickup.Add<ChangeKeyItems>(c => { c.promptTextMessage = true; c.modifyMode = ModifyMode.Add; });
        DestroySelf destroy = pickup.Add<DestroySelf>();
        pickup.Add<CallEvent>(c => Wire(c.onEventCall, destroy.DestroyNow));
        return root;
    }

    public static GameObject Piece(string name, int gridId)
    {
        GameObject g = Interactable(name, 0, 0);
        WormPuzzleComp check = g.Add<WormPuzzleComp>();
        g.Add<MoveInGrid>(m =>
        {
            m.gridId = gridId;
            m.usePlayerOrientation = true;
            m.duration = 0.2f;
            m.maxDisplace = 1f;
            Wire(m.onP_1, check.CheckIfPuzzleCleared);
        });
        return g;
    }
}
