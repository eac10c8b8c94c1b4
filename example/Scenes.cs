/*
 * Builds every scene of the game in code. Register stores the layer pairs that must not collide,
 * then puts one builder per scene name into Engine.scenes. When a builder runs, it prints the
 * scene name and creates the objects, components and cross-links the game scripts read. The
 * helpers share one pattern. Make creates a named, tagged, layered object under an optional
 * parent, Add attaches a component and fills its empty art fields, and Box, Ground, Trigger and
 * Button combine the two. The ingame builder also creates ten stage objects, from the last to the
 * first, so that each stage can point to the next.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The ignored layer pairs live in Physics2D, outside any scene, so they are set once here
        // rather than by each builder.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Fist"), LayerMask.NameToLayer("Object"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("DeadMonster"), LayerMask.NameToLayer("Player"));
        Add("StartScene", Title);
        Add("FlashBackScene", FlashBack);
        Add("StageScene", StageSelect);
        Add("IngameScene", Ingame);
    }

    static void Add(string name, System.Action build)
    {
        // Loading a scene first prints "scene" and its name, then runs the builder.
        Engine.scenes[name] = () =>
        {
            System.Console.WriteLine("scene " + name);
            build();
        };
    }

    static void Title()
    {
        MainCamera();
        // The title script's fadeOut is a hidden, fully transparent black image on a new Canvas.
        Add<TitleScene>(Make("TitleScene")).fadeOut = FadeOut(Make("Canvas"));
        Add<Android_Escape>(Make("Android_Escape"));
    }

    static void FlashBack()
    {
        Action action = Add<Action>(MainCamera());
        action.goblin = Make("Goblin", null, -8, -3);
        Add<Animator>(action.goblin);
        action.braveman = Make("Braveman", null, 30, -1);
        action.novice = Make("Novice", null, 12, -1);
        action.flash = Hide(Make("Flash"));
        action.dark = Make("Dark");
        Add<SpriteRenderer>(action.dark).color = new Color(0, 0, 0, 0);
    }

    static void StageSelect()
    {
        MainCamera();
        GameObject canvas = Make("Canvas");
        GameObject face = Make("Face");
        Box(face, 3, 3, 0);
        // The popup starts hidden; GetChild(0) is the Panel just made under it, so the close
        // button sits inside the panel.
        GameObject popup = Hide(Make("Popup", canvas));
        Add<Image>(Make("Panel", popup));
        Button<CloseButton>("CloseButton", popup.transform.GetChild(0).gameObject);
        Add<StageScene>(face).UI = popup;
        GameObject fade = FadeOut(canvas);
        // Ten buttons, Stage1 to Stage10, carry zero-based stage numbers 0 to 9 and share one fade
        // image.
        for (int i = 0; i < 10; i++)
        {
            StageButton button = Button<StageButton>("Stage" + (i + 1), canvas);
            button.stage = i;
            button.fadeOut = fade;
        }
    }

    static void Ingame()
    {
        GameObject camera = MainCamera();
        Add<AudioSource>(camera);
        GamaManager game = Add<GamaManager>(camera);
        CameraMove view = Add<CameraMove>(camera);

        GameObject player = Make("Player", null, -7.5f, -2, "Player", "Player");
        PlayerManager manager = Add<PlayerManager>(player);
        manager.hp = 1;
        manager.damage = 1;
        // A 0.8 by 1.5 box lifted by 0.75 has its bottom at the player's origin, y = -2, which is
        // 0.2 above the ground top at -2.2.
        Box(player, 0.8f, 1.5f, 0.75f);
        Add<Rigidbody2D>(player);
        Add<Animator>(player);
        Add<SpriteRenderer>(player);

        DrawLine draw = Add<DrawLine>(Make("DrawingManager"));
        draw.enabled = false;
        draw.pointObject = Engine.Prefab(Make("Point"));
        draw.materials = new[] { new Material { name = "Line" }, new Material { name = "Drawing" }, new Material { name = "Failed" } };
        draw.lineWidth = 0.8f;

        // All the ingame UI hangs under one Canvas, which CameraMove also references.
        GameObject canvas = view.Canvas = Make("Canvas");
        UIManager ui = Add<UIManager>(Make("UIManager", canvas));
        GameObject buttons = ui.buttons = Make("Buttons", canvas);
        Button<LeftmoveButton>("LeftmoveButton", buttons);
        Button<RightmoveButton>("RightmoveButton", buttons);
        Button<AttackButton>("AttackButton", buttons);
        JumpButton jump = Button<JumpButton>("JumpButton", buttons);
        jump.minPower = 6;
        jump.maxPower = 9;
        GameObject group = Make("Drawing", buttons);
        Add<Image>(Make("Background", group));
        Button<DrawingButtonCover>("Cover", group);
        DrawingButton drawing = Button<DrawingButton>("DrawingButton", group);

        GameObject fade = FadeOut(canvas);
        // Stop and continue both hold the play buttons group, continue also holds the stop button,
        // and the popup is shared by StopButton and UIManager.
        StopButton stop = Button<StopButton>("StopButton", canvas);
        stop.buttons = buttons;
        ui.stopButton = stop.gameObject;
        ui.stopButtonPopUp = stop.stopUI = Hide(Make("StopPopUp", canvas));
        ContinueButton resume = Button<ContinueButton>("ContinueButton", ui.stopButtonPopUp);
        resume.buttons = buttons;
        resume.stopButton = stop.gameObject;
        Button<RestartButton>("RestartButton", ui.stopButtonPopUp).UIManager = ui.gameObject;
        Button<ExitButton>("ExitButton", ui.stopButtonPopUp).fadeOut = fade;

        // The clear, dead and last-stage panels start hidden; both exit button kinds share the one
        // fade image.
        ui.clearUI = Hide(Make("ClearUI", canvas));
        GameObject[] stars = new GameObject[3];
        // Star1 to Star3 are Image objects under the clear panel and also the array that
        // Clear_Star reads.
        for (int i = 0; i < 3; i++) Add<Image>(stars[i] = Make("Star" + (i + 1), ui.clearUI));
        Add<Clear_Star>(ui.clearUI).stars = stars;
        Button<NextButton>("NextButton", ui.clearUI);
        Button<Clear_Restart>("Clear_Restart", ui.clearUI).UIManager = ui.gameObject;
        Button<Clear_Exit>("Clear_Exit", ui.clearUI).fadeOut = fade;
        ui.deadUI = Hide(Make("DeadUI", canvas));
        Button<RestartButton>("RestartButton", ui.deadUI).UIManager = ui.gameObject;
        ui.LastUI = Hide(Make("LastUI", canvas));
        Button<Clear_Exit>("Clear_Exit", ui.LastUI).fadeOut = fade;
        // The tutorial image starts visible and is shared by UIManager and DrawingButton.
        ui.tutorialUI = drawing.tutorialUI = Make("TutorialUI", canvas);
        Add<Image>(ui.tutorialUI);

        GameObject shard = Engine.Prefab(Make("Shard"));
        Add<ParticleSystem>(shard);
        game.stages = new GameObject[10];
        // Building downward means game.stages[i + 1] already exists when stage i links to it as
        // nextStage; the last stage gets null.
        for (int i = 9; i >= 0; i--)
        {
            GameObject stage = game.stages[i] = Make("Stage1-" + (i + 1));
            StageManager stageManager = Add<StageManager>(stage);
            // Cost is 40 for the final stage (i = 9), 10 for i = 0 and i = 5, and 20 otherwise;
            // for example, i = 3 gives 20.
            stageManager.cost = i == 9 ? 40 : i == 5 || i == 0 ? 10 : 20;
            stageManager.nextStage = i < 9 ? game.stages[i + 1] : null;
            Stage(i, stage, shard);
            // Passed to Engine.Prefab only after Stage has added all of its children.
            Engine.Prefab(stage);
        }
    }

    static void Stage(int index, GameObject stage, GameObject shard)
    {
        if (index == 0)
        {
            // This leaves a pit from x = 6 to 9; the 4-wide Deathline box centered at 7.5 spans
            // 5.5 to 9.5, lower down at y = -8.5.
            Ground(stage, -14, 6);
            Ground(stage, 9, 40);
            Box(Make("Deathline", stage, 7.5f, -8.5f, "Deathline"), 4, 1, 0);
            GameObject chicken = Make("Chicken", stage, -11, -1.7f);
            Add<SpriteRenderer>(chicken);
            Add<Chicken>(chicken);
            Monster(stage, -4.5f, 2, false);
            Monster(stage, -9.2f, 1, false);
        }
        else if (index == 2)
        {
            // Pits from 0 to 2.5 and from 16 to 18.5; the Deathline below them is 54 wide at x =
            // 13, so it spans the whole stage from -14 to 40.
            Ground(stage, -14, 0);
            Ground(stage, 2.5f, 16);
            Ground(stage, 18.5f, 40);
            // Ground returns its object, so raised pieces can be renamed: Step is 0.35 high from x
            // 11 to 13, and Wall reaches up to 1.2 from 14.5 to 15.5.
            Ground(stage, 11, 13, -1.85f, -2.2f).name = "Step";
            Ground(stage, 14.5f, 15.5f, 1.2f, -2.2f).name = "Wall";
            Box(Make("Deathline", stage, 13, -9, "Deathline"), 54, 1, 0);
            Monster(stage, 9, 1, true);
            GameObject stone = Engine.Prefab(Make("Stone", null, 0, 0, "Rock"));
            Add<Deathline>(stone);
            Add<Rigidbody2D>(stone);
            Box(stone, 0.6f, 0.6f, 0);
            // x = 17.25 is the middle of the pit from 16 to 18.5, six units up; its obstacle is
            // the falling stone template.
            Drop drop = Add<Drop>(Make("Drop", stage, 17.25f, 6));
            drop.obstacle = stone;
            drop.cycle = 1;
        }
        else if (index == 4)
        {
            // A ledge from -14 to -4 with its top at -2.2, then a floor whose top is 16 units
            // lower at -18.2; this is why the Clear trigger for this stage uses y = -15.
            Ground(stage, -14, -4, -2.2f, -22);
            Ground(stage, -4, 40, -18.2f, -22);
        }
        else if (index == 9)
        {
            Boss(stage, shard);
            // Returns early, so the boss stage skips the shared Clear trigger and ends with its
            // own LastClear trigger.
            return;
        }
        else
        {
            Ground(stage, -14, 40);
        }
        // Stages 1 and 3 add extras on top of the plain ground from the else branch.
        if (index == 1)
        {
            TutorialFairy fairy = Trigger<TutorialFairy>(stage, "TutorialFairy", -5.5f, -1.2f, 0.5f, 2);
            fairy.Fairy = Engine.Prefab(Make("Fairy"));
            Monster(stage, -2, 1, false);
        }
        if (index == 3)
        {
            // The boulder's box is 1 by 1, lifted by 0.5, so its bottom rests at -2.2 on the
            // ground top.
            GameObject boulder = Make("Boulder", stage, -2, -2.2f, "Rock", "Object");
            Add<Rock>(boulder).particles = new[] { shard };
            Add<Rigidbody2D>(boulder).mass = 3;
            Box(boulder, 1, 1, 0.5f);
        }
        // goal holds the Clear trigger x for indexes 0 to 8, index 9 having returned; for example,
        // stage 3 gets x = 10, with a trigger 1 wide and 6 tall.
        float[] goal = { 20, 30, 30, 10, 10, 0, 10, 10, 10 };
        Trigger<Clear>(stage, "Clear", goal[index], index == 4 ? -15 : 0, 1, 6);
    }

    static void Boss(GameObject stage, GameObject shard)
    {
        Ground(stage, -14, 40);
        HiddenGround hidden = Add<HiddenGround>(Make("HiddenGround", stage));
        // Ground(stage, 5, 15, 0.9f, 0.4f) is a 10 by 0.5 platform centered at (10, 0.65).
        hidden.children = new[] { Ground(stage, 5, 15, 0.9f, 0.4f) };
        // Ground parented it to the stage, so it is moved under HiddenGround, and it starts
        // invisible and with its collider disabled.
        hidden.children[0].transform.parent = hidden.transform;
        Add<SpriteRenderer>(hidden.children[0]).enabled = false;
        hidden.children[0].GetComponent<BoxCollider2D>().enabled = false;
        Trigger<ViewChange>(stage, "ViewChange", 8, 0, 1, 6);

        GameObject boss = Make("Boss", stage, 25.2f, -2.2f);
        boss.transform.localScale = new Vector3(4, 4, 1);
        BossManager manager = Add<BossManager>(boss);
        manager.defaultScale = boss.transform.localScale;
        manager.patternRelax = 1;
        Add<SpriteRenderer>(manager.criticalHit = Make("CriticalHit", boss, 0, 1));
        Add<AudioSource>(boss);
        Add<Animator>(boss);
        Rigidbody2D body = Add<Rigidbody2D>(boss);
        body.mass = 10;
        body.gravityScale = 1.5f;
        // The collider size is scaled by the boss's scale of 4, so the box covers 4 by 10 world
        // units.
        Box(boss, 1, 2.5f, 1.26f);

        manager.rock = Engine.Prefab(Make("BossRock"));
        Add<BossRock>(manager.rock).particles = new[] { shard };
        Add<Rigidbody2D>(manager.rock).mass = 2;
        manager.rock.GetComponent<Rigidbody2D>().gravityScale = 0;
        Box(manager.rock, 0.5f, 0.5f, 0);

        // The fist and its Fist and Knuckle children sit on the Fist layer, which Register set to
        // ignore Object, the layer of every Ground and RockWall piece.
        GameObject fist = Make("BossFist", null, 0, 0, "Untagged", "Fist");
        Add<SpriteRenderer>(fist);
        Rigidbody2D fistBody = Add<Rigidbody2D>(fist);
        fistBody.mass = 50;
        fistBody.gravityScale = 0;
        BossFist bossFist = Add<BossFist>(fist);
        bossFist.particles = new[] { shard };
        bossFist.delay = 1;
        // The Fist box hangs 1.6 below the template's origin, with a Knuckle circle of radius 0.4
        // placed 1.2 above the Fist.
        bossFist.fist = Make("Fist", fist, 0, -1.6f, "Untagged", "Fist");
        Box(bossFist.fist, 1, 1.5f, 0.75f);
        Make("Knuckle", bossFist.fist, 0, 1.2f, "Untagged", "Fist").AddComponent<CircleCollider2D>().radius = 0.4f;
        manager.fist = Engine.Prefab(fist);

        GameObject wall = Make("Rock", stage, 30, 0);
        // Four 2 by 2 pieces at local y -1.2, 0.8, 2.8 and 4.8 stack into a wall from -2.2 to 5.8
        // at x = 30.
        for (int i = 0; i < 4; i++)
        {
            GameObject piece = Make("RockWall", wall, 0, i * 2 - 1.2f, "Ground", "Object");
            Box(piece, 2, 2, 0);
            Add<RockWall>(piece).particles = new[] { shard };
        }
        Trigger<LastClear>(stage, "LastClear", 34, 0, 1, 6);
    }

    static GameObject Ground(GameObject stage, float left, float right, float top = -2.2f, float bottom = -6)
    {
        // The object is placed at the span's midpoint and the box is as large as the span; for
        // example, Ground(stage, -14, 6) gives a 20 by 3.8 box centered at (-4, -4.1).
        GameObject ground = Make("Ground", stage, (left + right) / 2, (top + bottom) / 2, "Ground", "Object");
        Box(ground, right - left, top - bottom, 0);
        return ground;
    }

    static void Monster(GameObject stage, float x, int hp, bool patrol)
    {
        // With its 1-high box lifted by 0.5, the monster's bottom sits on the ground top at -2.2.
        GameObject monster = Make("Monster", stage, x, -2.2f, "Monster", "Monster");
        MonsterManager manager = Add<MonsterManager>(monster);
        manager.hp = hp;
        manager.isPatrol = patrol;
        manager.moveSpeed = 1.5f;
        manager.patrolDistance = 5;
        manager.patrolRelax = 1;
        Add<Rigidbody2D>(monster).mass = 0.5f;
        Add<Animator>(monster);
        Add<SpriteRenderer>(monster);
        Box(monster, 0.8f, 1, 0.5f);
    }

    static T Trigger<T>(GameObject stage, string name, float x, float y, float width, float height) where T : Component, new()
    {
        GameObject o = Make(name, stage, x, y);
        // The box is centered on the object and marked as a trigger, so it reports entry but is
        // never pushed apart from anything.
        Box(o, width, height, 0).isTrigger = true;
        return Add<T>(o);
    }

    static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
        // Make always sets z to 0, so the camera is moved to z = -10 afterwards.
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        return camera;
    }

    static GameObject FadeOut(GameObject canvas)
    {
        GameObject fade = Hide(Make("FadeOut", canvas));
        Add<Image>(fade).color = new Color(0, 0, 0, 0);
        return fade;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", string layer = "Default")
    {
        GameObject o = new GameObject { name = name, tag = tag, layer = LayerMask.NameToLayer(layer) };
        // The parent is set before the position, so x and y are local to the parent.
        if (parent) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Hide(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    static T Button<T>(string name, GameObject parent) where T : Component, new()
    {
        GameObject o = Make(name, parent);
        // Every button gets an Image first; the host's ui command only targets objects that have
        // an enabled Image.
        Add<Image>(o);
        return Add<T>(o);
    }

    static T Add<T>(GameObject o) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        // Only T's public fields are scanned; a null field of exactly Sprite, AudioClip or
        // Material type gets a new object named after the field, so a null Sprite field named jump
        // gets a Sprite named jump.
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.GetValue(c) == null && (f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Material)))
            {
                UnityEngine.Object art = (UnityEngine.Object)System.Activator.CreateInstance(f.FieldType);
                art.name = f.Name;
                f.SetValue(c, art);
            }
        }
        return c;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, float offsetY)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        // offsetY lifts the box, so a box of height h with offset h/2 rests its bottom on the
        // object's origin.
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, offsetY);
        return box;
    }
}
