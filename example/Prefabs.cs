// The example's prefabs, registered as Resources under the paths the scripts load: the pickup item,
// the worm puzzle's pieces and the laser puzzle's mirrors. Blank placeholder art.
using UnityEngine;
using static Build;

public static class Prefabs
{
    /// <summary>
    /// Each prefab is built once inside Engine.Asset, so its objects belong to no scene and the
    /// asset's own behaviours are never woken or updated.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterResource("worldobjects/instance_pickup_item", Engine.Asset(Pickup));
        Engine.RegisterResource("puzzlepieces/wormgrid/movablepiece", Engine.Asset(Worm));
        string[] mirrors = { "ld_leftdown", "ld_leftup", "ld_rightdown", "ld_rightup" };
        for (int i = 0; i < mirrors.Length; i++)
        {
            // The mirrors take grid ids 11 to 14 in array order, after the worm's 10: ld_leftdown
            // gets 11 and ld_rightup gets 14, so mirrors[gridId - 11] is mirrors[i] for that pass.
            int gridId = 11 + i;
            Engine.RegisterResource("puzzlepieces/saplaser/" + mirrors[i], Engine.Asset(() => Piece(mirrors[gridId - 11], gridId)));
        }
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
        // The event calls DestroyNow on the DestroySelf of the Pickup child; the root object
        // carries no DestroySelf of its own.
        pickup.Add<CallEvent>(c => Wire(c.onEventCall, destroy.DestroyNow));
        return root;
    }

    static GameObject Worm()
    {
        GameObject g = Piece("movablepiece", 10);
        // WormPuzzleComp.CheckIfPuzzleCleared runs each time the worm's MoveInGrid raises onP_1.
        Wire(g.GetComponent<MoveInGrid>().onP_1, g.Add<WormPuzzleComp>().CheckIfPuzzleCleared);
        return g;
    }

    /// <summary>
    /// The worm and all four mirrors are built here; only the name and grid id differ, and every
    /// piece gets maxDisplace 1 and duration 0.2.
    /// </summary>
    static GameObject Piece(string name, int gridId)
    {
        GameObject g = Interactable(name, 0, 0);
        g.Add<MoveInGrid>(m =>
        {
            m.gridId = gridId;
            m.usePlayerOrientation = true;
            m.duration = 0.2f;
            m.maxDisplace = 1f;
        });
        return g;
    }
}
