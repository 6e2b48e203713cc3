// The scenes of the later games, built like those in Scenes.cs.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void A_ElementGame()
    {
        var go = Obj("A_ElementGame");
        var group = Obj("capsules");
        var capsules = Enumerable.Range(1, 3).Select(i =>
        {
            var capsule = Button("capsule" + i, group, -4 + 2.5f * i, 0);
            Seq("colour", capsule, 0, 0, "blue", "green");
            Seq("letter", capsule, 0, 0, "B", "C", "D", "E", "F", "A");
            return capsule;
        }).ToArray();
        var sequence = group.AddComponent<A_ElementSequence>();
        sequence.capsuleElements = capsules;
        sequence.END_Y = -8;
        sequence.moveDuration = 6;
        var game = Game<A_ElementGame>(go);
        game.elementSequencePrefab = Prefab(sequence);
        game.splashEffects = new[] { Fx("splashBlue"), Fx("splashGreen") };
        game.SPAWN_Y = 6;
        game.X_LIMITS = 3;
        game._time = 5;
        game.repeatTime = 5;
        game.toAsk = 3;
    }

    static readonly string[] SpotColors = { "red", "yellow", "blue", "orange", "green", "violet" };

    static T ColorSpot<T>(string name, float x, float y) where T : Spot
    {
        var go = Obj(name, null, x, y);
        var blob = Obj("blob", go);
        foreach (var color in SpotColors) Sprite(color, blob);
        blob.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        blob.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        blob.AddComponent<ObjectSequence>().setCurrentChildIndex(0);
        var spot = go.AddComponent<T>();
        spot.setCurrentChildIndex(0);
        spot.moveDuration = 0.5f;
        return spot;
    }

    static void ColorCombination()
    {
        var go = Obj("ColorCombination");
        var visual = new[] { ColorSpot<VisualSpot>("color1", -12, 2), ColorSpot<VisualSpot>("color2", 12, 2) };
        visual[0].screen_x = -4;
        visual[1].screen_x = 0;
        var clickable = Enumerable.Range(1, 3).Select(i => ColorSpot<ClickableSpot>("spot" + i, -8 + 4 * i, -8)).ToArray();
        foreach (var spot in clickable) spot.screen_y = -3;
        var game = Game<ColorCombination>(go);
        game.spots = visual.Cast<Spot>().Concat(clickable).ToArray();
        game.arrows = new[] { Prefab(Sprite("arrow1")), Prefab(Sprite("arrow2")) };
        game.questionMarkPrefab = Prefab(Sprite("questionMark", null, 4, 2));
        game.point = Obj("point", null, 4, 2).transform;
        game.muffin = Seq("muffin", null, 12.67f, -1, SpotColors);
        game.starsFX = Fx("stars");
        game.spotFX = new ParticleSystemCleaner[0];
        game.colorCombinationDefinition = new List<ColorCombinationSetup>
        {
            new ColorCombinationSetup { index_1 = 0, index_2 = 1, resultIndex = 3 },
            new ColorCombinationSetup { index_1 = 1, index_2 = 2, resultIndex = 4 },
            new ColorCombinationSetup { index_1 = 0, index_2 = 2, resultIndex = 5 },
        };
        game.toAsk = 2;
    }

    static void ElectricCarRace()
    {
        var go = Obj("ElectricCarRace");
        var colors = new[] { "red", "green", "blue" };
        var cars = Enumerable.Range(1, 5).Select(i =>
        {
            var car = Seq<ElectricCar>("car" + i, null, -12, 4 - 1.3f * i, colors);
            car.startX = -5;
            car.endX = 12;
            car.moveToStartDuration = 0.5f;
            return car;
        }).ToArray();
        var panels = Enumerable.Range(1, 3).Select(i =>
        {
            var panel = Obj("panel" + i, null, -10 + 5 * i, -3.5f);
            for (int k = 1; k <= 4; k++)
            {
                var layout = Obj(k + (k == 1 ? " car" : " cars"), panel);
                for (int j = 0; j < k; j++) Seq("mini" + (j + 1), layout, -1.5f + j, 0, colors);
            }
            panel.AddComponent<BoxCollider2D>().size = new Vector2(4, 1.5f);
            var sequence = panel.AddComponent<ObjectSequence>();
            sequence.setCurrentChildIndex(0);
            return sequence;
        }).ToArray();
        var game = Game<ElectricCarRace>(go);
        game.starsFX = Fx("stars");
        game.electricCars = cars;
        game.carPanels = panels;
        game.toAsk = 2;
    }

    static void EnvironmentallyFriendlyImagesGame()
    {
        var go = Obj("EnvironmentallyFriendlyImagesGame");
        var pictures = new[] { "bike_good", "tree_good", "bin_good", "smoke", "litter", "car", "plastic", "spray" };
        var sequences = Enumerable.Range(0, 4).Select(i =>
        {
            float x = -6 + 4 * i;
            var picture = Seq("picture" + (i + 1), null, x, -8, pictures);
            picture.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
            Tween(picture.gameObject, DOTweenAnimation.AnimationType.Move, new Vector3(x, 0.5f, 0), 0.5f, "MOVE");
            Tween(picture.gameObject, DOTweenAnimation.AnimationType.Scale, new Vector3(1.2f, 1.2f, 1), 0.3f, "PUNCH");
            return picture;
        }).ToArray();
        var game = Game<EnvironmentallyFriendlyImagesGame>(go);
        game.stuffSequences = sequences;
        game.masks = Enumerable.Range(0, 4).Select(i => Sprite("mask" + (i + 1), null, -6 + 4 * i, 0.5f)).ToArray();
        game.trash = Sprite("trash", null, 7, -4).transform;
        game.starsFX = Fx("stars");
        game.trashFX = Fx("trashFX", 0.3f);
        game.toAsk = 2;
    }

    static void SpoiltStuffGame()
    {
        var go = Obj("SpoiltStuffGame");
        var items = new[] { "ball", "cup", "toy" };
        var definitions = items.Select(item => new SpoiltWordsDefinitions
        {
            goodStuff = "broken " + item, pluralStuff = item + "s", normalStuff = item,
        }).ToList();
        foreach (var definition in definitions) definition.Init();
        var game = Game<SpoiltStuffGame>(go);
        game.spoiltStuffDefinition = definitions;
        game.clips = Clips(1f, definitions.SelectMany(d => d.stuff).ToArray());
        game.stuffPrefab = Prefab(Seq("stuff", null, 0, 1, items));
        game.buttons = Enumerable.Range(1, 3).Select(i => Button("button" + i, null, -8 + 4 * i, -3.2f)).ToArray();
        game.buttonsLights = Enumerable.Range(1, 3).Select(i => Sprite("light" + i, null, -8 + 4 * i, -2.2f)).ToArray();
        foreach (var light in game.buttonsLights) light.SetActive(false);
        game.relistenButtons = Enumerable.Range(1, 3).Select(i => Button("relisten" + i, null, -8 + 4 * i, -4.5f, 0.8f)).ToArray();
        game.starsFX = Fx("stars");
        game.shoesPluralSprite = game.socksPluralSprite = game.shoesNormalSprite = game.socksNormalSprite = new Sprite("pair");
        game.blinkDelay = 0.2f;
        game.toAsk = 2;
    }

    static void StuffManager()
    {
        var go = Obj("StuffManager");
        var members = new[]
        {
            ("fruits", 0, new[] { "carrot", "potato" }, new[] { "apple", "pear", "plum" }),
            ("vegetables", 0, new[] { "apple", "cherry" }, new[] { "carrot", "potato", "onion" }),
            ("animals", 1, new[] { "car", "ball" }, new[] { "cat", "dog", "cow" }),
            ("toys", 1, new[] { "dog", "cow" }, new[] { "ball", "doll", "car" }),
        };
        var pieces = Enumerable.Range(0, 4).Select(i =>
        {
            var piece = Button("piece" + (i + 1), null, -6 + 4 * i, -8, 3);
            foreach (var m in members)
            {
                var member = Obj(m.Item1, piece);
                member.AddComponent<ElementsGroup>().groupIndex = m.Item2;
                Seq("odd", member, 0, 0, m.Item3);
                Seq("normal", member, 0, 0, m.Item4);
                member.AddComponent<ObjectSequence>().setCurrentChildIndex(0);
            }
            var stuff = piece.AddComponent<ClickableStuffSequence>();
            stuff.setCurrentChildIndex(0);
            stuff.defaultSprite = piece.GetComponent<SpriteRenderer>().sprite;
            stuff.hoverSprite = new Sprite("piece hover");
            return stuff;
        }).ToArray();
        var game = Game<StuffManager>(go);
        game.confettiFX = Fx("confetti");
        game.clickableStuffs = pieces;
        game.listenButton = Button("listen", null, 7, 3);
        game.stuffClips = Clips(1f, members.Select(m => m.Item1).ToArray());
        game.toAsk = 3;
    }

    static void TableShapesGame()
    {
        var go = Obj("TableShapesGame");
        var colors = new[] { "blue", "yellow", "purple", "orange", "red", "pink", "green" };
        var forms = new[] { "triangle", "square", "rectangle", "circle" };
        var shapes = Obj("shapes");
        foreach (var color in colors)
        {
            var holder = Obj(color, shapes);
            foreach (var form in forms) Button(form, holder, 0, 0, 1.2f);
            holder.AddComponent<ObjectSequence>().setCurrentChildIndex(0);
        }
        var prefab = shapes.AddComponent<ShapeSequence>();
        prefab.setCurrentChildIndex(0);
        var composition = Obj("soundComposition").AddComponent<ShapesSoundComposition>();
        var game = Game<TableShapesGame>(go);
        game.shapeSequencePrefab = Prefab(prefab);
        game.soundComposition = composition;
        game.clips = Clips(1f, composition.shapesColors.Concat(composition.shapeForms).ToArray());
        game.tablePoints = Enumerable.Range(0, 8).Select(i => Obj("point" + (i + 1), null, -4.5f + 3 * (i % 4), i < 4 ? 1.5f : -1.5f).transform).ToArray();
        game.destroyFX = Fx("destroyFX", 0.5f);
        game.relistenButton = Button("relisten", null, 7, -4);
        game.minGood = 2;
        game.maxGood = 4;
    }
}
