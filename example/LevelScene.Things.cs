// Level: the things the player uses and meets: the bear, the RC car on its field, the put-place,
// the TNT grate, the telephone, the attic door, the garage's trap and security camera, the bowling
// pins, the music zone, and the annex (x 12..28, z -8..8, safe from the bots) with the ladder,
// lights, level-part zones, scares, bulb socket, nail and the smaller parts.
// Static things hang under World (at the origin, so local places are world places); pick-ups,
// the bear, the car and TrailsManager are roots, as the scripts read transform.root.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    internal static partial class LevelScene
    {
        static void Things()
        {
            Transform world = GameObject.Find("World").transform;

            ThingBear();
            ThingCar();
            ThingSafeZone(world);
            ThingGarage();
            ThingYard(world);
            ThingAnnex(world);
        }

        // ---- G8: the little bear; a dart that hits it puts it to sleep (its Animator's "Die").

        static void ThingBear()
        {
            GameObject bear = Make.Go("Bear", null, -7, 0, 7).Tagged("Bear");
            bear.Add<CapsuleCollider>(c =>
            {
                c.center = new Vector3(0, 0.6f, 0);
                c.radius = 0.5f;
                c.height = 1.2f;
            });
            bear.Add<LittleBear>();
            // The model at chest height: the place to aim at. The die clip's end calls AnimHelper.
            GameObject model = Make.Go("BearModel", bear.transform, 0, 0.6f, 0);
            model.Add<Animator>(a => a.AddStateClip("Die", true, Make.Anim("BearDie", 2f, (2f, "ChangeAnimBear"))));
            model.Add<AnimHelper>();
        }

        // ---- G9: the RC car, parked on a field beside a tree, a road and a terrain beyond.

        static void ThingCar()
        {
            Make.Go("Ground_Field", null, 40, -0.1f, 0).Tagged("Fields").Box(20, 0.2f, 20);
            Make.Go("Ground_Road", null, 40, -0.1f, -20).Tagged("Road").Box(20, 0.2f, 20);
            GameObject terrain = Make.Go("Ground_Terrain", null, 55, -0.1f, 0).Tagged("Terrain");
            terrain.Box(10, 0.2f, 20);
            terrain.Add<Terrain>(t => t.terrainData = new TerrainData());
            terrain.Add<NavMeshSourceTag>();
            // Beside the parked car's right side: its sensor flags it at once.
            Make.Go("Tree_1", null, 38.6f, 0.5f, -2).Tagged("Tree").Box(1, 1, 4);

            // The car faces -z; it moves only by its velocity (no gravity, no collisions).
            GameObject car = Make.Go("RCCar", null, 40, 0.35f, 0);
            car.transform.rotation = Quaternion.Euler(0, 180, 0);
            car.Box(1, 0.4f, 1.6f);
            car.Body(false).useGravity = false;
            car.Add<AudioSource>();

            Transform wheels = Make.Go("Wheels", car.transform).transform;
            ThingWheel(wheels, "WheelFL", -0.45f, 0.6f);
            ThingWheel(wheels, "WheelFR", 0.45f, 0.6f);
            ThingWheel(wheels, "WheelRL", -0.45f, -0.6f);
            ThingWheel(wheels, "WheelRR", 0.45f, -0.6f);

            Transform sensors = Make.Go("Sensors", car.transform).transform;
            ThingSensor(sensors, "SensorLeft", -0.8f, true);
            ThingSensor(sensors, "SensorRight", 0.8f, false);

            // The camera behind and above; tagged MainCamera, it is the main one while driving.
            GameObject cameraObject = Make.Go("CarCamera", car.transform, 0, 5, -9).Tagged("MainCamera").OnLayer(2);
            Camera carCamera = cameraObject.Add<Camera>();
            CarCameraControl cameraControl = cameraObject.Add<CarCameraControl>();
            cameraObject.Off();

            CarController controller = car.Add<CarController>(c =>
            {
                c.SteeringType = SteeringType.WheelCollider;
                c.DashBoard = true;
                c.camOnRoof = carCamera;
                c.maxEngineRPM = 6000;
                // CarGUI switches it on when the RC controller is first taken.
                c.enabled = false;
            });

            // The tracks the wheels lay.
            Make.Go("TrailsManager", null).Add<Trails>();

            // The car HUD (the canvas builder's) drives this car: its sliders turn the camera
            // aside while held, and the brake button's click stops the car.
            Transform canvas = GameObject.Find("Canvas").transform;
            canvas.Find("GameManager").GetComponent<CarGUI>().selectedVehicleController = controller;
            Transform carHud = canvas.Find("pnlHud/pnlHudSlickpooCar");
            carHud.Find("sldSteering").GetComponent<PointerEvents>().camControl = cameraControl;
            carHud.Find("sldGasBrake").GetComponent<PointerEvents>().camControl = cameraControl;
            Button brake = carHud.Find("btnBrake").GetComponent<Button>();
            brake.onClick.AddPersistentListener(controller, "Brake");
        }

        static void ThingWheel(Transform wheels, string name, float x, float z)
        {
            GameObject wheel = Make.Go(name, wheels, x, -0.15f, z).OnLayer(2);
            // The track's width is this scale minus 0.2.
            wheel.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            wheel.Add<WheelCollider>(w =>
            {
                w.radius = 0.3f;
                w.suspensionDistance = 0.2f;
            });
            wheel.Add<Wheels>();
        }

        static void ThingSensor(Transform sensors, string name, float x, bool left)
        {
            GameObject sensor = Make.Go(name, sensors, x, 0.2f, 0).OnLayer(2);
            sensor.Box(0.6f, 0.4f, 1.2f, true);
            sensor.Add<Sensor>(s => s.left = left);
        }

        // ---- the safe zone: the put-place (G16), the TNT grate (G17), the telephone (G18), the
        // attic door that needs the second floor key (it dresses the clown up, G46 Outfit).

        static void ThingSafeZone(Transform world)
        {
            // The generator opens once the wire is put in its socket.
            GameObject generator = Make.Go("Generator", world, 6, 0, 4);
            generator.Box(1, 1, 1).center = new Vector3(0, 0.5f, 0);
            generator.Add<Animator>(a => a.AddStateClip("isOpen", true, Make.Anim("GeneratorOpen", 1f)));
            InteractableItem socket = ThingUsable("GeneratorSocket", generator.transform, 0, 1.2f, 0, 0.4f, 0.4f, 0.4f, InteractableItemType.Put);
            socket.requiredID = 6;
            socket.unityEvent.AddPersistentListener(socket, "PutObjectFromHandToPlace");

            // The grate: with the TNT it blows up 2 s later and lies broken a second after.
            GameObject broken = Make.Go("Grate_Broken", world, -6, 0.3f, 4);
            broken.Add<MeshRenderer>();
            broken.Off();
            Transform holder = Make.Go("ExplosionHolder", Make.Go("TNT", world).transform, -6, 0.5f, 4).transform;
            holder.gameObject.Body(true);
            GameObject explosion = Make.Go("Explosion", holder);
            explosion.Add<ParticleSystem>();
            explosion.Off();
            InteractableItem grate = ThingUsable("Grate", world, -6, 0.3f, 4, 1.5f, 0.1f, 1.5f, InteractableItemType.Boom);
            grate.requiredID = 16;
            grate.soundOnInteract = new AudioClip("GrateKnock", 1f);
            grate.gameObject.Add<MeshRenderer>();
            grate.gameObject.Add<Tnt>(t =>
            {
                t.Explosion = explosion;
                t.Resetka = grate.gameObject;
                t.RazvaljenaResetka = broken;
            });

            // The telephone: one message each time its light is on (again after each restart).
            InteractableItem phone = ThingUsable("Telephone", world, -7, 1, -9, 0.4f, 0.2f, 0.3f, InteractableItemType.Show);
            phone.unityEvent.AddPersistentListener(phone, "PlayTelephoneSound");
            Make.Go("TelephoneLight", phone.transform, 0, 0.15f, 0).Add<MeshRenderer>();
            phone.gameObject.Add<Telephone>(t => t.telephoneAudioNames.AddRange(Assets.TelephoneMessages));

            ThingDoor(world, "Door_Attic", new Vector3(6, 1.1f, 7.9f), new Vector3(1.2f, 2.2f, 0.1f), 10);
        }

        // An object the Use ray finds (layer 0), with its InteractableItem and its sound source.
        static InteractableItem ThingUsable(string name, Transform parent, float x, float y, float z, float sx, float sy, float sz, InteractableItemType type)
        {
            GameObject go = Make.Go(name, parent, x, y, z);
            go.Box(sx, sy, sz);
            go.Add<AudioSource>();
            return go.Add<InteractableItem>(i =>
            {
                i.interactableItemType = type;
                i.unityEvent = new UnityEvent();
            });
        }

        // A door that swings open with the needed item, and shut on the next use.
        static void ThingDoor(Transform parent, string name, Vector3 place, Vector3 size, int requiredID)
        {
            InteractableItem door = ThingUsable(name, parent, place.x, place.y, place.z, size.x, size.y, size.z, InteractableItemType.Toggle);
            door.hasCondition = true;
            door.requiredID = requiredID;
            door.soundOnInteract = new AudioClip("DoorOpen", 1f);
            door.unityEvent.AddPersistentListener(door, "ToggleMovingInteractableItem");
            door.gameObject.Add<MovingInteractableItems>(m =>
            {
                m.movingObjectType = MovingObjectType.Rotation;
                m.startPosition = place;
                m.endPosition = place;
                m.endRotation = new Vector3(0, 90, 0);
            });
        }

        // ---- the garage: a security camera and a bear trap, the sector's first two levels
        // (level 2 at start, so both are out); the world's barricade is its third.

        static void ThingGarage()
        {
            Sektor garage = GameObject.Find("Sektor_Garage").GetComponent<Sektor>();

            // The camera looks along -x, a little down; what hits its box breaks it.
            GameObject securityCam = Make.Go("SecurityCam_Garage", garage.transform);
            securityCam.transform.position = new Vector3(27.5f, 2.5f, -38);
            securityCam.transform.rotation = Quaternion.Euler(10, -90, 0);
            Obstacle camObstacle = securityCam.Add<Obstacle>(o => o.connInluence = new Connector[0]);
            securityCam.Add<CameraFoundEffect>();
            GameObject lens = Make.Go("SecurityCam", securityCam.transform).OnLayer(2);
            lens.Box(1.5f, 1.5f, 1.5f, true);
            lens.Add<Animator>(a => a.AddStateClip("isBroken", true, Make.Anim("CamBroken", 0.5f)));
            lens.Add<SecurityCamera>();
            Make.Go("Sparks Subtle", securityCam.transform, 0, -0.3f, 0.3f).Add<ParticleSystem>();

            // The trap in the middle of the garage: it holds the player 5 s and calls the clown.
            GameObject trap = Make.Go("BearTrap_Garage", garage.transform).OnLayer(2);
            trap.transform.position = new Vector3(20, 0, -39);
            trap.Box(1, 0.4f, 1, true).center = new Vector3(0, 0.2f, 0);
            trap.Add<Animator>(a => a.AddStateClip("BearTrap", true, Make.Anim("TrapClose", 0.3f)));
            Obstacle trapObstacle = trap.Add<Obstacle>(o => o.connInluence = new Connector[0]);
            trap.Add<BearTrap>();

            garage.levelObstacless = new[] { camObstacle, trapObstacle }.Concat(garage.levelObstacless).ToArray();
        }

        // ---- the yard: the bowling pins (G24) and the music zone (G37) between street and house.

        static void ThingYard(Transform world)
        {
            GameObject pins = Make.Go("BowlingPins", world, -6, 0, -44);
            GameObject pinsTrigger = Make.Go("PinsTrigger", pins.transform, 0, 0.5f, 0).OnLayer(2);
            pinsTrigger.Box(1.5f, 1, 1.5f, true);
            pinsTrigger.Add<Cunj>(c => c.myRoom = Room.Outside_All);

            // Leaving it towards the house (zone one) plays the MUSIC folder, towards the street
            // (zone two) the outdoor theme.
            ThingZones(world, "MusicZone", 0, -38, 16, 5, t =>
            {
                t.isMusicTrigger = true;
                t.trigger1Music = "MUSIC";
                t.isTrigger1Folder = true;
                t.trigger2Music = "HELLO IT Level theme (outdoors)";
                t.isTrigger2Folder = false;
            });
        }

        // A middle zone with zone one on its -z side and zone two on its +z side, overlapping it
        // by 0.5 m; depth is the middle zone's, each side zone is 2 m deep.
        static void ThingZones(Transform parent, string name, float x, float z, float width, float depth, System.Action<TriggerTerenParts> set)
        {
            GameObject zone = ThingZone(parent, name, x, z, width, depth);
            zone.Add<TriggerTerenParts>(t =>
            {
                t.defaultPartsOffInts = new int[0];
                t.partsInts = new int[0];
                t.partsOffInts = new int[0];
                set(t);
            });
            ThingZone(zone.transform, "ZoneOne", x, z - depth / 2 - 0.5f, width, 2).Add<TrigerOne>();
            ThingZone(zone.transform, "ZoneTwo", x, z + depth / 2 + 0.5f, width, 2).Add<TriggerTwo>();
        }

        // A trigger zone at a world place, 3 m high from the floor, on layer 2.
        static GameObject ThingZone(Transform parent, string name, float x, float z, float sx, float sz)
        {
            GameObject zone = Make.Go(name, parent).OnLayer(2);
            zone.transform.position = new Vector3(x, 1.5f, z);
            zone.Box(sx, 3, sz, true);
            return zone;
        }

        // ---- the annex (x 12..28, z -8..8): the ladder (G40), lights and level parts (G37),
        // scares (G41), the bulb and the nail (G25, G26) and the smaller parts (G46).

        static void ThingAnnex(Transform world)
        {
            // Marks the commands look at.
            Make.Go("LadderTop", world, 14, 10, -7);
            Make.Go("ShadowMark", world, 18, 1, -0.5f);
            Make.Go("ClickTarget", world, 25, 0.05f, -7.5f);

            GameObject ladder = Make.Go("Ladder", world, 14, 0, -4).OnLayer(2);
            ladder.Box(3.5f, 12, 7.5f, true).center = new Vector3(0, 5, 0);
            ladder.Add<Ladder>(l => l.speed = 5);

            ThingAnnexLights(world);
            ThingAnnexParts(world);
            ThingAnnexScares(world);
            ThingAnnexBulbAndNail(world);
            ThingAnnexSmallParts(world);
        }

        static void ThingAnnexLights(Transform world)
        {
            // The room's light is on while the player is in the room.
            GameObject roomLight = Make.Go("RoomLight", world, 14, 2.8f, 6);
            roomLight.Add<Light>();
            roomLight.Off();
            ThingZone(world, "RoomLightZone", 14, 6, 3, 3).Add<LightsOnOffControl>(l => l.Light = roomLight);

            GameObject flicker = Make.Go("FlickerLamp", world, 15.5f, 2.8f, 7.5f);
            Light lamp = flicker.Add<Light>();
            flicker.Add<FlickeringLights>(f => f.flashingLight = lamp);
        }

        static void ThingAnnexParts(Transform world)
        {
            // AllModels' parts: 0 Deco_Yard, 1 Deco_Kitchen, 2 Deco_Living, 3 Deco_Attic. The living
            // room's and the attic's are off at start; walking on through zone one turns the yard's
            // off and the attic's on, walking back does the reverse.
            ThingZones(world, "PartsZone", 18, -1.5f, 3.5f, 5, t =>
            {
                t.defaultPartsOffInts = new[] { 2, 3 };
                t.partsInts = new[] { 3 };
                t.partsOffInts = new[] { 0 };
            });
            // Walking in shows the living room's part again.
            ThingZone(world, "AtticReveal", 22, 2, 2, 2).Add<TurnObjectOnCathMe>(t => t.partsInts = new[] { 2 });

            // Two sets of props and lamps, swapped by the two switch zones.
            GameObject propsA = Make.Go("PropsA", world, 20.5f, 0, -4);
            propsA.Add<MeshRenderer>();
            propsA.Off();
            GameObject propsB = Make.Go("PropsB", world, 23.5f, 0, -4);
            propsB.Add<MeshRenderer>();
            LightParent lightsA = ThingLightParent(world, "LightParent_A", "Lamp_A1", 21);
            lightsA.gameObject.Off();
            LightParent lightsB = ThingLightParent(world, "LightParent_B", "Lamp_B1", 23);
            ThingZone(world, "SwitchZone", 22, -2, 2, 2).Add<PartsSwitcher>(p =>
            {
                p.PartsON = new[] { propsA };
                p.PartsOFF = new[] { propsB };
                p.lParentsON = new[] { lightsA };
                p.lParentsOff = new[] { lightsB };
            });
            ThingZone(world, "SwitchZoneBack", 22, -6, 2, 2).Add<PartsSwitcher>(p =>
            {
                p.PartsON = new[] { propsB };
                p.PartsOFF = new[] { propsA };
                p.lParentsON = new[] { lightsB };
                p.lParentsOff = new[] { lightsA };
            });
        }

        static LightParent ThingLightParent(Transform world, string name, string lampName, float x)
        {
            GameObject parent = Make.Go(name, world, x, 2.8f, -2);
            LightParent lights = parent.Add<LightParent>(l => l.canTurnOff = true);
            GameObject lamp = Make.Go(lampName, parent.transform);
            lamp.Add<Light>();
            lamp.Add<LightChild>(c => c.visible = true);
            return lights;
        }

        static void ThingAnnexScares(Transform world)
        {
            // The ghost: looking towards its place from inside the trigger whispers, and 1.2 s
            // later the shadow stands there, screams, rushes the player and vanishes.
            GameObject ghostZone = ThingZone(world, "GhostTrigger", 18, 6, 3.5f, 3.5f);
            AudioSource ghostSource = ghostZone.Add<AudioSource>();
            GameObject shadow = Make.Go("Shadow", world, 18, 1, -0.5f);
            Transform shadowEyes = Make.Go("Eyes", shadow.transform, 0, 0.6f, 0).transform;
            shadow.Add<AudioSource>();
            Animator shadowAnimator = shadow.Add<Animator>(a => a.AddStateClip("Attack", true, Make.Anim("ShadowAttack", 1f)));
            shadow.Add<ShadowPeople>(s =>
            {
                s.eyes = shadowEyes;
                s.anim = shadowAnimator;
                // Its own source is used from its first appearance on.
                s.aSource = ghostSource;
                s.sapat = new AudioClip("Whisper", 1f);
                s.vrisak = new AudioClip("Scream", 1f);
                s.delayVanish = 3.2f;
            });
            shadow.Off();
            ghostZone.Add<GhostsTrigger>(g =>
            {
                g.angleVisible = 50;
                g.ghost = shadow;
                g.pData = PlayerPrefsData.lastPlayed;
                g.hasTurnOffDelay = true;
                g.turnOffDelay = 2.5f;
                g.stepsShow = new[] { 0 };
                g.aSource = ghostSource;
            });

            // The picture on the north wall whose eyes follow the player standing before it.
            GameObject picture = Make.Go("EyePicture", world, 22, 1.6f, 7.9f).OnLayer(2);
            picture.transform.rotation = Quaternion.Euler(0, 180, 0);
            picture.Box(3.5f, 3, 3.5f, true).center = new Vector3(0, -0.6f, 2.4f);
            Transform eyes = Make.Go("PictureEyes", picture.transform).transform;
            picture.Add<EyesFromWallPicture>(e =>
            {
                e.Eyes = eyes;
                e.speed = 1;
                e.leftLookBound = new Vector3(-0.05f, 0, 0);
                e.rightLookBound = new Vector3(0.05f, 0, 0);
            });
        }

        static void ThingAnnexBulbAndNail(Transform world)
        {
            // The socket unscrews its bulb into the hand on a click, and screws it back in.
            GameObject socket = Make.Go("Grlo", world, 26, 2.2f, 2);
            socket.Box(0.2f, 0.1f, 0.2f);
            socket.Add<Animation>(a =>
            {
                a.AddClip(Make.Anim("UnscrewBulb", 1f, (1f, "PutInHand")), "UnscrewBulb");
                a.AddClip(Make.Anim("ScreewBulb", 1f, (1f, "Mounted")), "ScreewBulb");
            });
            GameObject bulb = Make.Go("Bulb", socket.transform, 0, -0.12f, 0);
            bulb.Add<CapsuleCollider>(c =>
            {
                c.radius = 0.05f;
                c.height = 0.15f;
            });
            // Held, it is the item in hand.
            bulb.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Show;
                i.item = Assets.ItemAsset(22);
                i.unityEvent = new UnityEvent();
            });
            socket.Add<BulbChanging>(b =>
            {
                b.Bulb = bulb.transform;
                b.BulbMounted = 1;
            });

            // A nail in the east wall, pulled out by a click.
            GameObject nail = Make.Go("Nail", world, 27.9f, 1.5f, 6).Tagged("Nail");
            nail.Box(0.2f, 0.2f, 0.2f);
            nail.Add<Nails>();
        }

        static void ThingAnnexSmallParts(Transform world)
        {
            // A key that says whether it fits the lock it is carried into.
            GameObject key = Make.Go("DemoKey", null, 13, 0.5f, 2);
            key.Box(0.2f, 0.2f, 0.2f, true);
            key.Body(true);
            key.Add<MeshRenderer>();
            key.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Pickup;
                i.item = Assets.ItemAsset(9);
                i.unityEvent = new UnityEvent();
            });
            key.Add<Key>(k => k.KeyValue = 3);
            ThingLock(world, "DemoLock", 3.2f, 3);
            ThingLock(world, "DemoLockWrong", 0.8f, 5);

            // An agent sent by a click to the floor beyond a hurdle, which it jumps by its link.
            GameObject agent = Make.Go("ClickAgent", world, 25, 0, -3);
            agent.Add<NavMeshAgent>(a => a.speed = 3.5f);
            agent.Add<ClickToMove>();
            agent.Add<AgentLinkMover>(m => m.m_Method = OffMeshLinkMoveMethod.Parabola);
            Make.Go("DemoLink", world, 25, 0, -5).Add<NavMeshLink>(l =>
            {
                l.startPoint = Vector3.zero;
                l.endPoint = new Vector3(0, 0, -2);
            });
            Make.Go("LinkHurdle", world, 25, 0.1f, -6).Box(2, 0.2f, 0.2f);

            // An old door that swings on its leaf through Interactable.
            InteractableItem oldDoor = ThingUsable("OldDoor", world, 27.2f, 1.1f, -6, 1.2f, 2.2f, 0.2f, InteractableItemType.Toggle);
            Transform leaf = Make.Go("OldDoor_Leaf", oldDoor.transform).transform;
            Animation doorAnimation = oldDoor.gameObject.Add<Animation>(a =>
            {
                a.AddClip(Make.Anim("Open", 0.5f), "Open");
                a.AddClip(Make.Anim("Close", 0.5f), "Close");
            });
            Interactable interactable = oldDoor.gameObject.Add<Interactable>(i =>
            {
                i.myType = Interactable.MyEnumType.door;
                i.door = leaf;
                i.anim = doorAnimation;
                i.doorAnimSpeed = 3;
            });
            oldDoor.unityEvent.AddPersistentListener(interactable, "Interact");

            // A camera that shakes for a second, then rests at its place.
            GameObject shakeCam = Make.Go("ShakeCam", world, 24.5f, 2.8f, -7.5f);
            shakeCam.Add<Camera>(c => c.enabled = false);
            shakeCam.Add<CameraShake>(c =>
            {
                c.Shake_It = true;
                c.shakeDuration = 1;
                c.shakeAmount = 0.05f;
            });

            // A matchbox whose light is on only while its body rests.
            GameObject box = Make.Go("SleepBox", null, 27.5f, 0.25f, -7.5f);
            box.Box(0.4f, 0.4f, 0.4f);
            box.Body(false).useGravity = false;
            box.Add<MeshRenderer>();
            box.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Pickup;
                i.item = Assets.ItemAsset(18);
                i.unityEvent = new UnityEvent();
            });
            Light sleepLight = Make.Go("SleepLight", box.transform, 0, 0.3f, 0).Add<Light>();
            box.Add<EnableIffSleeping>(e => e.m_Behaviour = sleepLight);

            // A mesh for the runtime navmesh build (NavMeshSourceTag.Collect; Ground_Terrain too).
            GameObject navSource = Make.Go("NavSource_Mesh", world, 20, -0.1f, -6);
            navSource.Add<MeshFilter>(m => m.sharedMesh = new Mesh());
            navSource.Add<NavMeshSourceTag>();
        }

        static void ThingLock(Transform world, string name, float z, int value)
        {
            GameObject lockBox = Make.Go(name, world, 15, 1.2f, z).OnLayer(2);
            lockBox.Box(1.5f, 1.5f, 1.5f);
            lockBox.Add<Lock>(l => l.LockValue = value);
        }
    }
}
