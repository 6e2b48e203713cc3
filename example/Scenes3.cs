// The scenes of the moving games, built like those in Scenes.cs.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// Everything below configures one car object and then passes it to Prefab for carPrefab, so
    /// values set here are the ones the game starts from.
    /// </summary>
    static void M_LetterRaceGame()
    {
        var go = Obj("M_LetterRaceGame");
        var car = Obj("car");
        foreach (var body in new[] { "red car", "blue car" })
        {
            var bodyGo = Button(body, car, 0, 0, 2);
            Seq("letter", bodyGo, 0, 0.5f, "A", "B", "C", "D", "E", "M");
            // The stored percentage starts at 100, but ScalingBar changes the scale only when
            // precentage is assigned, so the bar keeps its scale until then.
            Obj("battery", bodyGo, 0, -0.8f).AddComponent<ScalingBar>();
        }
        var raceCar = car.AddComponent<RaceCar>();
        raceCar.setCurrentChildIndex(0);
        raceCar.endX = 10;
        raceCar.speed = 1.5f;
        raceCar.maxSpeed = 12;
        raceCar.growthRate = 8;
        raceCar.fillSpeed = 0.5f;
        var game = Game<M_LetterRaceGame>(go);
        game.goodFX = Fx("goodFX");
        game.badFX = Fx("badFX");
        game.carPrefab = Prefab(raceCar);
        // Range(0, 3) gives i = 0, 1, 2, so the tracks are named track1 to track3 with y arguments
        // 2.5, 0 and -2.5, 2.5 apart, all with x -10, the negative of endX.
        game.tracks = Enumerable.Range(0, 3).Select(i => Obj("track" + (i + 1), null, -10, 2.5f - 2.5f * i).AddComponent<Track>()).ToArray();
        game.time = 0.5f;
        game.spawnRate = 3;
        game.toAsk = 2;
    }

    static void ProduceSortMain()
    {
        var go = Obj("ProduceSortMain");
        var produceGo = Obj("produce");
        Seq("vegetables", produceGo, 0, 0, "carrot", "potato");
        Seq("fruits", produceGo, 0, 0, "apple", "pear");
        var produce = produceGo.AddComponent<Produce>();
        // Produce is an ObjectSequence, so index 0 shows its first child and hides the others on
        // the template.
        produce.setCurrentChildIndex(0);
        // Init moves each produce linearly through these two points over pathDuration, 1.5 s; only
        // then does its 8 s wait start, after which it is disabled again.
        produce.pathPoints = new[] { new Vector3(-5, 2, 0), new Vector3(0, 1.5f, 0) };
        produce.pathDuration = 1.5f;
        produce.waitTime = 8;
        var spawner = Obj("spawner").AddComponent<ProduceSpawner>();
        spawner.producePrefab = Prefab(produce);
        spawner.spawnPoint = Obj("spawnPoint", null, -10, 2).transform;
        var game = Game<ProduceSortMain>(go);
        game.clickFXClip = Clip("click");
        game.starsFXParticleSystem = Fx("stars");
        game.spawner = spawner;
        // Item2 is a side sign: -1 gives the vegetable box an x argument of -12 and X_POSITION -4,
        // and 1 gives the fruit box 12 and 4. The array keeps the vegetable box first, the same
        // order as the Seq calls above.
        game.boxes = new[] { ("vegetableBox", -1), ("fruitBox", 1) }.Select(b =>
        {
            var boxGo = Button(b.Item1, null, 12 * b.Item2, -3, 3);
            var box = boxGo.AddComponent<ProduceBox>();
            box.atachedPathPoints = new[] { Obj("into", boxGo, 0, 0.5f).transform };
            box.X_POSITION = 4 * b.Item2;
            box.duration = 0.6f;
            return box;
        }).ToArray();
        game.toAsk = 2;
    }

    static void ProductCorrectSelectionManager()
    {
        var go = Obj("ProductCorrectSelectionManager");
        var products = new[] { "milk", "bread", "fish" };
        var productGo = Obj("product");
        foreach (var name in products)
        {
            var item = Sprite(name, productGo);
            item.AddComponent<SimpleProduct>();
            item.AddComponent<_2dxFX_DesintegrationFX>();
            item.AddComponent<BoxCollider2D>();
        }
        var product = productGo.AddComponent<SequenceProductController>();
        product.setCurrentChildIndex(0);
        product.jumpPower = 1;
        product.numJumps = 1;
        product.jumpDuration = 0.6f;
        product.frequency = 0.5f;
        product.magnitude = 5;
        product.speed = 0.4f;
        var game = Game<ProductCorrectSelectionManager>(go);
        game.sequenceProductPrefab = Prefab(product);
        // The index places the bowls at x arguments -4 + 4i: milk -4, bread 0, fish 4. Their
        // 2.5-wide colliders leave 1.5 units between neighbours.
        game.clickableBowls = products.Select((name, i) =>
        {
            var bowlGo = Obj(name + "Bowl", null, -4 + 4 * i, -3);
            bowlGo.AddComponent<SpriteRenderer>();
            bowlGo.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 1.5f);
            var bowl = bowlGo.AddComponent<Bowl>();
            bowl.edges = new[] { Obj("leftEdge", bowlGo).transform, Obj("rightEdge", bowlGo).transform };
            bowl.offset = 0.2f;
            return bowl;
        }).ToArray();
        var barrier = Obj("barrier", null, 0, -6);
        // Unity throws when a tag that is not defined in the project's tag list is assigned. The
        // 30-wide collider gets a y argument of -6, below the bowls at -3.
        barrier.tag = "barrier";
        barrier.AddComponent<BoxCollider2D>().size = new Vector2(30, 1);
        game.toAsk = 2;
    }

    static void SequenceSpawner()
    {
        var go = Obj("SequenceSpawner");
        var controller = mainCamera.gameObject.AddComponent<CameraController>();
        controller.duration = 0.6f;
        var pair = Obj("pair");
        // The two sides get x arguments -3 and 3; each side gets its good sequence before its bad
        // one, then a 2.5 by 2.5 collider.
        foreach (var side in new[] { ("left", -3f), ("right", 3f) })
        {
            var sideGo = Sprite(side.Item1, pair, side.Item2, 0);
            Seq("good", sideGo, 0, 0, "apple", "pear", "plum");
            Seq("bad", sideGo, 0, 0, "rock", "shoe", "cup");
            sideGo.AddComponent<BoxCollider2D>().size = new Vector2(2.5f, 2.5f);
            sideGo.AddComponent<ElementSequence>().setCurrentChildIndex(0);
        }
        var game = Game<SequenceSpawner>(go);
        game.sequencePrefab = Prefab(pair);
        game.stepY = 12;
        game.xOffset = 2;
        game.toAsk = 3;
    }

    /// <summary>
    /// Each point becomes an object named after the path plus a 1-based index, in argument order,
    /// so Path("road", (-8, 0), (-4, 0)) makes road point1 from (-8, 0) and road point2 from (-4,
    /// 0).
    /// </summary>
    static TruckPath Path(string name, params Vector2[] points)
    {
        var go = Obj(name);
        var path = go.AddComponent<TruckPath>();
        path.points = points.Select((p, i) => Obj(name + " point" + (i + 1), go, p.x, p.y).transform).ToArray();
        return path;
    }

    static void TruckGame()
    {
        var go = Obj("TruckGame");
        var start = Path("road", new Vector2(-8, 0), new Vector2(-4, 0));
        var up = Path("upperRoad", new Vector2(-2, 2), new Vector2(2, 2));
        var down = Path("lowerRoad", new Vector2(-2, -2), new Vector2(2, -2));
        var end = Path("lastRoad", new Vector2(4, 0), new Vector2(8, 0));
        // The roads form a fork: road connects to upperRoad and lowerRoad, and both connect to
        // lastRoad.
        start.connectedPaths = new[] { up, down };
        up.connectedPaths = new[] { end };
        down.connectedPaths = new[] { end };
        // Stop1 at x -5 falls within road (-8 to -4), StopUp and StopDown sit at the midpoints of
        // the upper and lower roads, and Stop2 at x 6 falls within lastRoad (4 to 8).
        foreach (var stop in new[] { ("Stop1", -5f, 0f), ("StopUp", 0f, 2f), ("StopDown", 0f, -2f), ("Stop2", 6f, 0f) })
            Obj(stop.Item1, null, stop.Item2, stop.Item3).AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        var question = Obj("question", null, 0, 4);
        var variants = new[] { new[] { "stone", "shoe", "cloud" }, new[] { "rose", "tulip", "daisy" } };
        var cards = Enumerable.Range(1, 2).Select(i =>
        {
            // card1 gets x -2.5 and card2 gets 2.5; the sound buttons below sit outside them, at
            // -4.5 and 4.5.
            var card = Obj("card" + i, question, i == 1 ? -2.5f : 2.5f, 0);
            Seq("bad", card, 0, 0, variants[0]);
            Seq("good", card, 0, 0, variants[1]);
            card.AddComponent<BoxCollider2D>().size = new Vector2(2, 1.5f);
            var sequence = card.AddComponent<ObjectSequence>();
            sequence.setCurrentChildIndex(0);
            return sequence;
        }).ToArray();
        var quiz = Game<TruckQuestion>(question);
        quiz.cards = cards;
        quiz.soundButtons = Enumerable.Range(1, 2).Select(i => Button("sound" + i, question, i == 1 ? -4.5f : 4.5f, 0, 1)).ToArray();
        // SelectMany flattens both rows in order, so Clips receives stone, shoe, cloud, rose,
        // tulip, daisy: the bad names first, then the good ones.
        quiz.flowerSounds = Clips(0.6f, variants.SelectMany(v => v).ToArray());
        // After setup the question is hidden, and its components get no Update until it is
        // activated again.
        question.SetActive(false);
        var game = go.AddComponent<TruckGame>();
        game.tQuestion = quiz;
        game.startingPath = start;
        game.truck = Button("truck", null, -8, 0, 1).transform;
        game.pathDuration = 20;
    }
}
