// The stage scenes: one for every stage build index of courses 0..2 (course*60 + 1 + stage easy, + 11 normal, + 36 hard,
// stages 0..2), each built from one of four small layouts, layout = (course + level*3 + stage) % 4:
//   course 0: easy A B C, normal D A B, hard C D A;  course 1: easy B C D, normal A B C, hard D A B;  course 2: easy C D A, ...
// Each scene holds "Stage" (tag STAGE) with "Frame" (PazzleFrame, tag PAZZLEFRAME: Cells = frame cells tagged FRAME,
// Guide = hint images Hint0..HintN-1 with their blocks, Pallets = PazzlePallets), "Pieces" (tag PIECEPARENT: pieces "0".."n-1",
// PazzlePiece, tag PIECE) and "Moved" (tag MOVEPARENT). The tray slots (SELECT) are the Game scene's World/Pazzle/Root/Select/0..5
// (Areas.cs). Pazzle.PazzleSetting moves Stage by 0.5 on an even side, so every frame cell sits on whole world coordinates,
// as listed below.
//
// Layers and Z (world; Pazzle.PazzleDown takes the lowest Z of all layers, PazzleUp the lowest Z >= -3 on the piece mask):
//   layer 8 (PIECE_LAYER): piece colliders (a BoxCollider2D per block on the piece object) and the tray slots; this is the
//     pieceLayerMask of Pazzle, PazzleFrame and PazzlePallet. Layer 9 (FRAME_LAYER): frame cells (PazzlePiece.frameLayerMask).
//     The ring (Circumference, X, Y) is on layer 0, in no mask.
//   Z: a handle X/Y -3 < a tray slot (between -3 and 0) < a piece 0 < the ring's Circumference 0.5 < a frame cell 1; a dragged
//     piece -5 (so PazzleUp finds the slot under it, not itself). So a tap on a handle flips, on a slot takes the tray piece, on a
//     piece over a cell takes the piece, elsewhere inside a selected piece's ring (6 x 6 around its first block) turns it.
//   Tray pieces are shown at 0.4 (within the slot box); on the frame at 1. Handles: X at (3, 0), Y at (0, 3) from the first
//     block, times the piece's scale (so (1.2, 0) and (0, 1.2) in the tray). Pieces turn and flip about their first block.
//
// Layouts (world cells; pieces by tray slot; blocks as offsets from the first block). Tray slots s0, s1, s2 are at
// (-1.6, -3.5), (0, -3.5), (1.6, -3.5); a placed piece leaves the tray and the ones after it move up one slot.
//   A placing: 2x2 frame (0,0) (1,0) (0,1) (1,1). Pieces 0, 1: domino (0,0) (1,0), no ring handles.
//     touch -1.6 -3.5, drag 0 0, release; touch -1.6 -3.5, drag 0 1, release -> clear.
//   B turning: 3x2 L frame (-1,0) (0,0) (1,0) (-1,1) (0,1). Piece 0: L (0,0) (0,-1) (1,0), piece 1: domino (0,0) (0,1); both turn.
//     touch -1.6 -3.5, drag -1 1, release (L on (-1,1) (-1,0) (0,1)); touch -1.6 -3.5, drag 0 0, release (domino on (0,0) (0,1));
//     touch 0 0, release (select the domino); touch 1 1, drag 1 -1, release (turn it -90: (0,0) (1,0)) -> clear.
//   C flipping: 4-cell frame (-1,0) (0,0) (1,0) (1,1) (x 3, y 2). Piece 0: L (0,0) (-1,0) (1,0) (-1,1), flips only (X and Y).
//     touch -1.6 -3.5, release (select); touch -0.4 -3.5, drag 0.4 -3.5, release (X flip: (1,1) in place of (-1,1));
//     touch -1.6 -3.5, drag 0 0, release -> clear.
//   D colours: 2x2 frame (0,0) (1,0) (0,1) (1,1), star pallet at (1,0) wanting VIOLET. Piece 0: RED L (0,0) (1,0) (0,1),
//     piece 1: BLUE domino (0,0) (0,1), piece 2: YELLOW domino (0,0) (0,1); no handles.
//     touch -1.6 -3.5, drag 0 0, release; touch -1.6 -3.5, drag 1 0, release (BLUE over the star); touch -1.6 -3.5, drag 0 0,
//     release -> clear. Wrong colour: after RED, touch 0 -3.5, drag 1 0, release (YELLOW over the star: ORANGE); touch -1.6 -3.5,
//     drag 0 0, release -> the board is full, PazzleTalk.showNoClearTalk.
//   Hints: HintN shows where piece N lies in the solution above.
using UnityEngine;
using static SceneKit;

public static class StageScenes
{
    public const int PIECE_LAYER = 8, FRAME_LAYER = 9;

    class PieceDef
    {
        public int color; public bool rotate, reverse;
        public int[] blocks, hint;   // x, y pairs: tray blocks from the first block; world cells of the solution
    }

    class Layout
    {
        public int x, y;
        public int[] cells;          // x, y pairs (world)
        public int[] pallets;        // x, y, answer triples (world)
        public PieceDef[] pieces;
    }

    static PieceDef P(int color, bool rotate, bool reverse, int[] blocks, int[] hint)
    {
        return new PieceDef { color = color, rotate = rotate, reverse = reverse, blocks = blocks, hint = hint };
    }

    static readonly int[] Square = { 0, 0, 1, 0, 0, 1, 1, 1 };
    const int RED = (int)AppValue.Color.RED, BLUE = (int)AppValue.Color.BLUE, YELLOW = (int)AppValue.Color.YELLOW;

    static readonly Layout[] Layouts = {
        new Layout { x = 2, y = 2, cells = Square, pallets = new int[0], pieces = new[] {
            P(0, false, false, new[] { 0, 0, 1, 0 }, new[] { 0, 0, 1, 0 }),
            P(0, false, false, new[] { 0, 0, 1, 0 }, new[] { 0, 1, 1, 1 }) } },
        new Layout { x = 3, y = 2, cells = new[] { -1, 0, 0, 0, 1, 0, -1, 1, 0, 1 }, pallets = new int[0], pieces = new[] {
            P(0, true, false, new[] { 0, 0, 0, -1, 1, 0 }, new[] { -1, 1, -1, 0, 0, 1 }),
            P(0, true, false, new[] { 0, 0, 0, 1 }, new[] { 0, 0, 1, 0 }) } },
        new Layout { x = 3, y = 2, cells = new[] { -1, 0, 0, 0, 1, 0, 1, 1 }, pallets = new int[0], pieces = new[] {
            P(0, false, true, new[] { 0, 0, -1, 0, 1, 0, -1, 1 }, new[] { -1, 0, 0, 0, 1, 0, 1, 1 }) } },
        new Layout { x = 2, y = 2, cells = Square, pallets = new[] { 1, 0, (int)AppValue.Color.VIOLET }, pieces = new[] {
            P(RED, false, false, new[] { 0, 0, 1, 0, 0, 1 }, new[] { 0, 0, 1, 0, 0, 1 }),
            P(BLUE, false, false, new[] { 0, 0, 0, 1 }, new[] { 1, 0, 1, 1 }),
            P(YELLOW, false, false, new[] { 0, 0, 0, 1 }, new[] { 0, 0, 0, 1 }) } },
    };

    public static void Register()
    {
        int[] levelStart = { 1, 11, 36 };
        for (int course = 0; course < 3; course++)
            for (int lv = 0; lv < 3; lv++)
                for (int stage = 0; stage < 3; stage++)
                {
                    int index = course * 60 + levelStart[lv] + stage;
                    var layout = Layouts[(course + lv * 3 + stage) % 4];
                    Host.RegisterScene("Stage" + index, index, () => Build(layout));
                }
    }

    static Color Paint(int color)
    {
        switch (color)
        {
            case RED: return Color.red;
            case BLUE: return Color.blue;
            case YELLOW: return Color.yellow;
            default: return new Color(0.5f, 0.8f, 0.3f);
        }
    }

    static void Build(Layout l)
    {
        // local = world - the offset PazzleSetting gives Stage
        float ox = l.x % 2 == 0 ? 0.5f : 0, oy = l.y % 2 == 0 ? 0.5f : 0;
        var pieceMask = (LayerMask)(1 << PIECE_LAYER);
        var stage = Obj("Stage");
        stage.tag = "STAGE";
        var frame = Obj("Frame", stage.transform);
        frame.tag = "PAZZLEFRAME";
        var cells = Obj("Cells", frame.transform).transform;
        for (int i = 0; i < l.cells.Length; i += 2)
        {
            var c = Obj("Cell", cells);
            c.transform.localPosition = new Vector3(l.cells[i] - ox, l.cells[i + 1] - oy, 1);
            c.tag = "FRAME";
            c.layer = FRAME_LAYER;
            c.AddComponent<BoxCollider2D>().size = Vector2.one;
            c.AddComponent<SpriteRenderer>();
        }
        // hint images: names start with "Hint", so their parent must not
        var guide = Obj("Guide", frame.transform).transform;
        for (int p = 0; p < l.pieces.Length; p++)
        {
            var hint = Obj("Hint" + p, guide).transform;
            var color = Paint(l.pieces[p].color);
            color.a = 0.5f;
            for (int i = 0; i < l.pieces[p].hint.Length; i += 2)
                Obj("Block", hint, l.pieces[p].hint[i] - ox, l.pieces[p].hint[i + 1] - oy).AddComponent<SpriteRenderer>().color = color;
        }
        var pallets = Obj("Pallets", frame.transform).transform;
        for (int i = 0; i < l.pallets.Length; i += 3)
        {
            var p = Obj("Pallet", pallets, l.pallets[i] - ox, l.pallets[i + 1] - oy);
            var sr = p.AddComponent<SpriteRenderer>();
            sr.color = Color.clear;
            Add<PazzlePallet>(p, "answerNum", l.pallets[i + 2], "pallet", sr,
                "star", Obj("Star", p.transform).AddComponent<SpriteRenderer>(), "pieceLayerMask", pieceMask);
        }
        Add<PazzleFrame>(frame, "x", l.x, "y", l.y, "frameParent", cells, "hintParent", guide, "paretParent", pallets,
            "pieceLayerMask", pieceMask);

        var tray = Obj("Pieces");
        tray.tag = "PIECEPARENT";
        for (int p = 0; p < l.pieces.Length; p++) BuildPiece(tray.transform, p, l.pieces[p]);
        Obj("Moved").tag = "MOVEPARENT";
    }

    static void BuildPiece(Transform tray, int index, PieceDef d)
    {
        var go = Obj(index.ToString(), tray);
        go.tag = "PIECE";
        go.layer = PIECE_LAYER;
        go.transform.localScale = new Vector3(0, 0, 1);   // ShowPiece brings it in
        var blocks = Obj("Blocks", go.transform).transform;
        for (int i = 0; i < d.blocks.Length; i += 2)
        {
            Obj("Block", blocks, d.blocks[i], d.blocks[i + 1]).AddComponent<SpriteRenderer>().color = Paint(d.color);
            var box = go.AddComponent<BoxCollider2D>();
            box.size = Vector2.one;
            box.offset = new Vector2(d.blocks[i], d.blocks[i + 1]);
        }
        var ring = Obj("Ring", go.transform, active: false);
        var circumference = Handle("Circumference", ring.transform, 0, 0, 0.5f, 6);
        var reverse = Obj("Reverse", ring.transform);
        reverse.transform.localPosition = new Vector3(0, 0, -3);
        Handle("X", reverse.transform, 3, 0, 0, 1);
        Handle("Y", reverse.transform, 0, 3, 0, 1);
        Add<PazzlePiece>(go, "colorNum", d.color, "blockTrans", blocks, "rotateFlag", d.rotate, "reverseFlag", d.reverse,
            "ring", ring, "circumference", circumference, "reverse", reverse, "choicesScale", 0.4f,
            "frameLayerMask", (LayerMask)(1 << FRAME_LAYER));
    }

    /// <summary>A ring part: a square collider tagged with its name.</summary>
    static GameObject Handle(string tag, Transform parent, float x, float y, float z, float size)
    {
        var h = Obj(tag, parent);
        h.transform.localPosition = new Vector3(x, y, z);
        h.tag = tag;
        h.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        h.AddComponent<SpriteRenderer>();
        return h;
    }
}
