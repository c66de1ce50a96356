// Resources: the Clown, Triceratops, Rex and Crow prefabs.
// The bots are on layer 2, so that their own bodies neither block their eyes' rays nor the
// player's Use ray; their kinematic Rigidbody makes them a party to the zones' trigger messages.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace Example
{
    internal static partial class Assets
    {
        static void Bots()
        {
            Make.Asset("Clown", Clown());
            Make.Asset("Triceratops", Dino("Triceratops", 0.6f, 1.8f, new Vector3(0, 1.5f, 1.2f), Room.Outside_All, Room.Zero_Garadge));
            Make.Asset("Rex", Dino("Rex", 0.8f, 3f, new Vector3(0, 2.8f, 1.5f), Room.Zero_Kitchen, Room.Zero_LivingRoom));
            Make.Asset("Crow", Crow());
        }

        // The body every bot shares: agent, capsule, kinematic body, the model with its Animator
        // ("AnimState"), the eyes, the target point (its Awake detaches it) and the camera that
        // shows the catch.
        static GameObject BotBody(string name, float radius, float height, Vector3 eyes)
        {
            GameObject bot = new GameObject(name).OnLayer(2);
            bot.Add<NavMeshAgent>(a => a.autoTraverseOffMeshLink = true);
            bot.Add<CapsuleCollider>(c =>
            {
                c.center = new Vector3(0, height / 2, 0);
                c.radius = radius;
                c.height = height;
            });
            bot.Body(true);
            Make.Go("Model", bot.transform).OnLayer(2).Add<Animator>();
            Make.Go("Eyes", bot.transform, eyes.x, eyes.y, eyes.z).OnLayer(2);
            Make.Go("TargetPoint", bot.transform).OnLayer(2);
            GameObject camForEnd = Make.Go("CamForEnd", bot.transform, 0, eyes.y + 0.1f, eyes.z + 0.7f).OnLayer(2);
            camForEnd.transform.localRotation = Quaternion.Euler(0, 180, 0);
            camForEnd.Add<Camera>();
            camForEnd.Off();
            return bot;
        }

        static GameObject Clown()
        {
            GameObject clown = BotBody("Clown", 0.3f, 1.8f, new Vector3(0, 1.6f, 0.1f)).Tagged("Clown");
            Transform model = clown.transform.Find("Model");
            model.gameObject.Add<AnimatorConnector>();
            model.gameObject.Add<AnimHelper>();
            // The outfit: the second floor key swaps hair for a hat and the body's materials.
            SkinnedMeshRenderer body = Make.Go("Body", model).OnLayer(2).Add<SkinnedMeshRenderer>(r => r.materials = new[] { new Material(), new Material(), new Material(), new Material() });
            GameObject hat = Make.Go("Hat", model).OnLayer(2).Off();
            GameObject hair = Make.Go("Hair", model).OnLayer(2);
            GameObject broom = Make.Go("Broom", model).OnLayer(2).Off();
            GameObject baton = Make.Go("Pendrek", model).OnLayer(2).Off();

            // Chest-high sides: what they touch tells where a thrown item hit it.
            ClownSideCollider front = BotSide(clown.transform, "SideFront", 0.45f, ClownSideCollides.front);
            ClownSideCollider back = BotSide(clown.transform, "SideBack", -0.45f, ClownSideCollides.back);
            // The feet: a step sound on each new floor tile, of the ground the clown walks on. The
            // trigger reaches 1 m below the feet: the agent is placed 1 m above its first point and
            // comes down to the floor only along its way.
            GameObject foot = Make.Go("FootL", clown.transform, 0, 0.1f, 0).OnLayer(2);
            foot.Box(0.2f, 1.2f, 0.3f, true).center = new Vector3(0, -0.5f, 0);
            foot.Add<AudioSource>();
            foot.Add<FootSound>(f =>
            {
                f.footstepsWood = new[] { new AudioClip("wood1", 0.3f), new AudioClip("wood2", 0.3f) };
                f.footstepsStone = new[] { new AudioClip("stone1", 0.3f), new AudioClip("stone2", 0.3f) };
                f.footstepsGrass = new[] { new AudioClip("grass1", 0.3f), new AudioClip("grass2", 0.3f) };
            });

            clown.Add<BotClown>(b =>
            {
                b.targetPoint = clown.transform.Find("TargetPoint").gameObject;
                b.anim = model.GetComponent<Animator>();
                b.eyes = clown.transform.Find("Eyes");
                b.camForEnd = clown.transform.Find("CamForEnd").GetComponent<Camera>();
                b.broom = broom;
                b.pendrek = baton;
                b.distancePlayer = 50;
                b.lookSmoother = 3;
                b.groundLevel = 0;
                b.ground = Ground.stone;
            });
            clown.Add<ClownSlideManager>(s => s.allSides = new[] { front, back });
            clown.Add<Outfit>(o =>
            {
                o.hat = hat;
                o.hair = hair;
                o.outfit = body;
                o.outfit1 = new Material { name = "outfit1" };
                o.outfit2 = new Material { name = "outfit2" };
                o.feet1 = new Material { name = "feet1" };
                o.feet2 = new Material { name = "feet2" };
            });
            return clown;
        }

        static ClownSideCollider BotSide(Transform clown, string name, float z, ClownSideCollides side)
        {
            GameObject go = Make.Go(name, clown, 0, 1.2f, z).OnLayer(2);
            go.Box(0.5f, 0.6f, 0.3f, true);
            return go.Add<ClownSideCollider>(c =>
            {
                c.sideCollider = side;
                c.canTrigger = true;
            });
        }

        // A dino walks the routines of its two sectors (in the level's sector order).
        static GameObject Dino(string name, float radius, float height, Vector3 eyes, params Room[] sectors)
        {
            GameObject dino = BotBody(name, radius, height, eyes);
            dino.Add<BotDino>(b =>
            {
                b.targetPoint = dino.transform.Find("TargetPoint").gameObject;
                b.anim = dino.transform.Find("Model").GetComponent<Animator>();
                b.eyes = dino.transform.Find("Eyes");
                b.camForEnd = dino.transform.Find("CamForEnd").GetComponent<Camera>();
                b.distancePlayer = 50;
                b.mySectorKeys = sectors;
                b.ground = Ground.stone;
            });
            return dino;
        }

        // The crow: sit near it and it calls the clown 15 s later; feed it a cookie and it leaves a
        // gift on the floor below GiftSpawn.
        static GameObject Crow()
        {
            GameObject crow = new GameObject("Crow");
            crow.Box(0.5f, 0.5f, 0.5f);
            crow.Add<Animator>();
            crow.Add<AudioSource>();
            Transform gift = Make.Go("GiftSpawn", crow.transform, 0, -1, 1).transform;
            Crow script = crow.Add<Crow>(c =>
            {
                c.spawnPosition = gift;
                c.alarmSound = new AudioClip("CrowAlarm", 3f);
                c.giftSound = new AudioClip("CrowGift", 1f);
            });
            InteractableItem item = crow.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Crow;
                i.requiredID = 19;
                i.unityEvent = new UnityEvent();
            });
            item.unityEvent.AddPersistentListener(script, "InteractCrow");
            GameObject trigger = Make.Go("CrowTrigger", crow.transform).OnLayer(2);
            trigger.Add<SphereCollider>(s =>
            {
                s.radius = 3;
                s.isTrigger = true;
            });
            trigger.Add<CrowTrigger>();
            return crow;
        }
    }
}
