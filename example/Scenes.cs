// The scenes, built in code from the fields each script reads, with the names, child orders, ids
// and counts its code expects; sprites are blank placeholders and clips are silent.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        ["Menu"] = Menu, ["Chapter"] = Chapter,
        ["AnatomyGame"] = AnatomyGame, ["EmotionsGame"] = EmotionsGame, ["StuffCountGame"] = StuffCountGame,
        ["SyllableCount"] = SyllableCount, ["BalanceSpawner"] = BalanceSpawner,
        ["ComplementaryClothesColorGame"] = ComplementaryClothesColorGame, ["AppleBoxMain"] = AppleBoxMain,
        ["A_ElementGame"] = A_ElementGame, ["ColorCombination"] = ColorCombination, ["ElectricCarRace"] = ElectricCarRace,
        ["EnvironmentallyFriendlyImagesGame"] = EnvironmentallyFriendlyImagesGame, ["SpoiltStuffGame"] = SpoiltStuffGame,
        ["StuffManager"] = StuffManager, ["TableShapesGame"] = TableShapesGame, ["M_LetterRaceGame"] = M_LetterRaceGame,
        ["ProduceSortMain"] = ProduceSortMain, ["ProductCorrectSelectionManager"] = ProductCorrectSelectionManager,
        ["SequenceSpawner"] = SequenceSpawner, ["TruckGame"] = TruckGame,
    };

    public static ICollection<string> Names { get { return builders.Keys; } }

    static Camera mainCamera;

    public static void Build(string name)
    {
        mainCamera = MainCamera();
        builders[name]();
    }

    static T Game<T>(GameObject go, LifeHUD lifes = null) where T : Component
    {
        var game = go.AddComponent<T>();
        Set(game, "lifeHud", lifes ?? Lifes());
        foreach (var clip in new[] { "goodFXClip", "goodSound", "goodClickFXClip" }) Set(game, clip, Clip("good"));
        foreach (var clip in new[] { "badFXClip", "badSound", "badClickFXClip" }) Set(game, clip, Clip("bad"));
        return game;
    }

    // ---- the menu and the chapter it opens

    static void Menu()
    {
        var hand = new Texture2D(64, 64) { name = "hand" };
        var buttons = new[] { "cap1", "cap2", "cap3", "cap4", "intro" }.Select((name, i) =>
        {
            var go = Button(name, null, -6 + 3 * i, 0, 2);
            Sprite("border", go).SetActive(false);
            go.AddComponent<_2dxFX_Shiny_Reflect>().enabled = false;
            var button = go.AddComponent<InterfacceRoboLisaButton>();
            button.handCursor = hand;
            button.mouseOverClip = Clip("hover " + name);
            return go;
        }).ToArray();
        Obj("capitolGroup").AddComponent<InterfaceCapitolGroup>().capButtons = buttons.Take(4).ToArray();
        var main = Obj("mainInterface");
        main.AddComponent<MainInterface>().buyBox = Sprite("buyBox", main, 0, -3);
        main.GetComponent<MainInterface>().buyBox.SetActive(false);
        Obj("ui", null, 0, 4).AddComponent<RoboLisaUI_Controller>().handCursor = hand;
    }

    static void Chapter()
    {
        Seq<RoboLisa_Indicator>("indicator", null, 0, 3, "chapter1", "chapter2", "chapter3", "chapter4");
    }

    // ---- the games

    static void AnatomyGame()
    {
        var go = Obj("AnatomyGame");
        var levels = new[] { Level("level1", "head", "hand", "foot"), Level("level2", "eye", "ear", "nose") };
        levels[1].gameObject.SetActive(false);
        var game = Game<AnatomyGame>(go);
        game.levels = levels;
        game.replayButton = Button("replay", null, 7, -4);
    }

    static AnatomyLevel Level(string name, params string[] parts)
    {
        var go = Obj(name);
        var body = Sprite("body", go, 0, 1);
        var level = go.AddComponent<AnatomyLevel>();
        level.buttons = parts.Select((p, i) => Button(p, go, -4 + 4 * i, -3)).ToArray();
        level.anatomyPart = parts.Select((p, i) => Sprite("part " + p, body, i - 1, 0)).ToArray();
        foreach (var part in level.anatomyPart) part.SetActive(false);
        level.sounds = Clips(1f, parts);
        level.toAsk = parts.Length;
        return level;
    }

    static readonly string[] Emotions = { "happy", "sad", "angry", "scared" };

    static void EmotionsGame()
    {
        var go = Obj("EmotionsGame");
        var characters = Obj("characters", null, 0, 1.5f);
        foreach (var who in new[] { "boy", "girl" })
        {
            var faces = Seq(who, characters, 0, 0, Emotions);
            foreach (var r in faces.GetComponentsInChildren<SpriteRenderer>(true)) r.color = new Color(1, 1, 1, 0);
        }
        var charSequence = characters.AddComponent<ObjectSequence>();
        charSequence.setCurrentChildIndex(0);
        var game = Game<EmotionsGame>(go);
        game.shootFXClip = Clip("shoot");
        game.starsFX = Fx("stars");
        game.charSequence = charSequence;
        game.emotions = Emotions.Select((e, i) =>
        {
            var button = Seq("button" + (i + 1), null, -4.5f + 3 * i, -3, Emotions);
            button.setCurrentChildIndex(i);
            button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            return button;
        }).ToArray();
    }

    static readonly string[] Fruits = { "apple", "pear", "plum" };

    static void StuffCountGame()
    {
        var go = Obj("StuffCountGame");
        var table = Sprite("table", null, 0, 2);
        var slots = Enumerable.Range(1, 4).Select(i => Seq("slot" + i, table, -4.5f + 1.8f * i, 0, Fruits)).ToArray();
        var game = Game<StuffCountGame>(go);
        game.stuffOnTableSequences = slots;
        game.groups = new[] { StuffGroup("leftGroup", -4), StuffGroup("rightGroup", 4) };
        game.toAsk = 3;
    }

    static ClickableStuffGroup StuffGroup(string name, float x)
    {
        var go = Obj(name, null, x, -2.5f);
        go.transform.localScale = Vector3.zero;
        var border = Sprite("border", go);
        border.SetActive(false);
        var elements = Enumerable.Range(0, 5).Select(i => Seq("item" + (i + 1), go, -1.6f + 0.8f * i, 0, Fruits)).ToArray();
        go.AddComponent<BoxCollider2D>().size = new Vector2(4.5f, 2.5f);
        var group = go.AddComponent<ClickableStuffGroup>();
        group.groupElements = elements;
        group.groupBorder = border;
        group.stuffTween = Tween(go, DOTweenAnimation.AnimationType.Scale, Vector3.one, 0.4f);
        return group;
    }

    static void SyllableCount()
    {
        var go = Obj("SyllableCount");
        var words = new Dictionary<string, int> { ["minge"] = 2, ["pisica"] = 3, ["elicopter"] = 4, ["masina"] = 3 };
        var labels = new[] { "highlight", "two", "three", "four" };
        var word = Seq("word", null, 0, 0, words.Keys.ToArray());
        foreach (var child in word.children) Set(child.AddComponent<ElementSyllableCount>(), "syllableCount", words[child.name]);
        var game = Game<SyllableCount>(go);
        game.clips = Clips(1f, words.Keys.ToArray());
        game.stuffSequencePrefab = Prefab(word);
        game.lineSequencePrefab = Prefab(Seq("lines", null, 0, 0, "none", "two lines", "three lines", "four lines"));
        game.countNumberButtons = Enumerable.Range(2, 3).Select(n =>
        {
            var button = Seq("count" + n, null, -3 + 3 * (n - 2), -3.5f, labels);
            button.setCurrentChildIndex(n - 1);
            button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 1.5f);
            return button;
        }).ToArray();
        game.codeCountSequence = Enumerable.Range(1, 3).Select(i =>
        {
            var slot = Seq("code" + i, null, 4 + i, 4, labels);
            slot.gameObject.SetActive(false);
            return slot;
        }).ToArray();
        game.relistenButton = Button("relisten", null, 7, -4);
        game.conffettiFX = Fx("confetti");
        game.spawn_Y = 7;
        game.screen_Y = 1;
        game.moveDuration = 0.6f;
    }

    static void BalanceSpawner()
    {
        var go = Obj("BalanceSpawner");
        var arrangements = new[] { "highlight", "apples", "pears", "plums" };
        var balance = Obj("balance");
        var plates = new[] { "leftPlate", "rightPlate" }.Select((name, side) =>
        {
            var plate = Obj(name, balance, side == 0 ? -2.5f : 2.5f, 0);
            foreach (var arrangement in arrangements)
            {
                var holder = Sprite(arrangement, plate);
                if (arrangement != "highlight")
                    for (int i = 1; i <= 5; i++) Sprite(arrangement + i, holder, -1 + 0.5f * (i - 1), 0.5f);
            }
            plate.AddComponent<Rigidbody2D>();
            plate.AddComponent<BoxCollider2D>().size = new Vector2(3, 2);
            var sequence = plate.AddComponent<ObjectSequence>();
            sequence.setCurrentChildIndex(1);
            return sequence;
        }).ToArray();
        balance.AddComponent<Balance>().plates = plates;
        var reference = Seq("referencePlate", null, 0, 0, arrangements);
        reference.gameObject.SetActive(false);
        var game = Game<BalanceSpawner>(go);
        game.balancePrefab = Prefab(balance.GetComponent<Balance>());
        game.referencePlateSequence = reference;
        game.conffettiFX = Fx("confetti");
        game.camTransform = mainCamera.transform;
        game.stepX = 20;
        game.toAsk = 2;
        game.awaitDelay = 1;
    }

    static readonly string[] ClotheColors = { "plain", "red", "orange", "yellow", "green", "blue", "violet" };

    static void ComplementaryClothesColorGame()
    {
        var go = Obj("ComplementaryClothesColorGame");
        var clothes = new[] { ("leftClothes", -1), ("rightClothes", 1) }.Select(side =>
        {
            var holder = Obj(side.Item1, null, 10 * side.Item2, 1);
            foreach (var garment in new[] { "shirt", "dress" }) Seq(garment, holder, 0, 0, ClotheColors);
            var sequence = holder.AddComponent<ObjectSequence>();
            sequence.setCurrentChildIndex(0);
            Tween(holder, DOTweenAnimation.AnimationType.Move, new Vector3(3 * side.Item2, 1, 0), 0.5f, "CLOTHE");
            return sequence;
        }).ToArray();
        var game = Game<ComplementaryClothesColorGame>(go);
        game.clothes = clothes;
        game.clickableColorShapes = ClotheColors.Skip(1).Select((color, i) =>
        {
            var shape = Button(color, null, -5 + 2 * i, -3).AddComponent<ClickableColorShape>();
            shape.y = -2.5f;
            return shape;
        }).ToArray();
        game.starsFX = Fx("stars");
        game.toAsk = 3;
    }

    static void AppleBoxMain()
    {
        var go = Obj("AppleBoxMain");
        var box = Sprite("box", null, -12, 0);
        var apples = Enumerable.Range(0, 10).Select(i => Button("marble" + (i + 1), box, -2 + i % 5, i < 5 ? 0 : -1, 0.8f)).ToArray();
        foreach (var apple in apples) apple.SetActive(false);
        var controller = box.AddComponent<AppleBoxController>();
        controller.apples = apples;
        controller.countNumberSequence = Seq("number", box, 0, 2, "2", "4", "6");
        controller.moveDuration = 0.5f;
        var game = Game<AppleBoxMain>(go);
        game.clickFXClip = Clip("click");
        game.starsFXParticles = Fx("stars");
        game.appleBox = controller;
        game.appleButton = Button("appleButton", null, -6, -4);
        game.nextButton = Button("next", null, 6, -4);
        game.toAsk = 2;
    }
}
