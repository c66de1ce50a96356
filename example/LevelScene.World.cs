// Level: the sectors with their routines and points, the connectors and windows, the zones the bots and the player walk through.
// The walls, sectors, doors and zones hang under one root, World, at the origin, so local places
// are world places; the floors and the bots' spawn places are roots.
// The safe zone is z > -10 (the bots never hunt there), the street -30..-10, the yard -46..-30,
// the kitchen -62..-48, the living room -78..-64 (all x -8..8) and the garage x 12..28, z -46..-32.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Example
{
    internal static partial class LevelScene
    {
        static void World()
        {
            Transform world = Make.Go("World", null).transform;

            // The bots' spawn places (the clown then goes to its first routine point).
            Make.Go("ClownSpawnPosition", null, 0, 0, -76);
            Make.Go("TriceratopsSpawnPosition", null, -4, 0, -40);
            Make.Go("RexSpawnPosition", null, 4, 0, -55);

            WorldModels(world);
            WorldFloors();
            WorldWalls(world);

            // The sectors, in this order: GameManager lists them as they wake.
            Sektor yard = WorldSector(world, "Yard", Room.Outside_All, 0, -38, new Vector3(-4, 0, -34), new Vector3(4, 0, -34), new Vector3(4, 0, -42), new Vector3(-4, 0, -42));
            Sektor kitchen = WorldSector(world, "Kitchen", Room.Zero_Kitchen, 0, -55, new Vector3(-4, 0, -51), new Vector3(4, 0, -51), new Vector3(4, 0, -59), new Vector3(-4, 0, -59));
            WorldSector(world, "Living", Room.Zero_LivingRoom, 0, -71, new Vector3(-4, 0, -67), new Vector3(4, 0, -67), new Vector3(4, 0, -75), new Vector3(-4, 0, -75));
            Sektor garage = WorldSector(world, "Garage", Room.Zero_Garadge, 20, -39, new Vector3(16, 0, -35), new Vector3(24, 0, -35), new Vector3(24, 0, -43), new Vector3(16, 0, -43));

            yard.crowSpot = WorldSpot("CrowSpot_Yard", yard.transform, 6, 1.5f, -36, -90);

            // The kitchen is the most difficult sector: the crow sits there. Its cupboard opens
            // when the clown stands at its first point; breaking its window raises its level,
            // which puts up its barricade at the next restart.
            kitchen.difficulty = 0.96f;
            kitchen.crowSpot = WorldSpot("CrowSpot_Kitchen", kitchen.transform, 7, 1.5f, -50, -90);
            GameObject cupboard = Make.Go("KitchenCupboard", world, -7.5f, 1, -51);
            Point cupboardPoint = kitchen.allRoutinesForSector[0].points[0];
            cupboardPoint.animationNameStart = "CupboardOpen";
            cupboardPoint.anim = cupboard.Add<Animation>(a => a.AddClip(Make.Anim("CupboardOpen", 1f), "CupboardOpen"));
            kitchen.levelObstacless = new[] { WorldObstacle("KitchenBarricade", kitchen.transform, 0, 1, -56) };
            kitchen.glass = new[] { WorldWindow(world) };

            // The garage starts at level 2: the camera and the trap (the things' builder adds them
            // in front of the barricade), the barricade waits for level 3.
            garage.difficulty = 0.7f;
            garage.sectorLevel = 2;
            garage.levelObstacless = new[] { WorldObstacle("Garage_Barricade", garage.transform, 20, 1, -33) };
            // The clown sweeps at the garage's last point, the one nearest the house (where it comes in).
            Point broomPoint = garage.allRoutinesForSector[0].points[3];
            broomPoint.duration = 3;
            broomPoint.animationNameOnClownExit = ClownAnimState.brooming;

            WorldGround(world, "GroundZone_Yard", 0, -38, 16, 15, Ground.grass);
            WorldGround(world, "GroundZone_Kitchen", 0, -55, 16, 13, Ground.wood);
            WorldGround(world, "GroundZone_Living", 0, -71, 16, 13, Ground.stone);
            WorldGround(world, "GroundZone_Garage", 20, -39, 16, 13, Ground.stone);

            WorldDoorsAndConnectors(world);
            WorldStreetAndLedge(world);
            WorldDoorbell(world, yard);

            // Scene 2: where the dinos' level starts (DinoStart does nothing).
            if (SceneManager.GetActiveScene().buildIndex == 2)
            {
                GameObject dinoStart = Make.Go("DinoStartZone", world, 0, 1.5f, -9.5f).OnLayer(2);
                dinoStart.Box(16, 3, 1, true);
                dinoStart.Add<DinoStart>();
            }
        }

        // ---- the level's parts: decoration only, switched by the zone triggers (AllModels indexes 0-3)

        static void WorldModels(Transform world)
        {
            GameObject models = Make.Go("AllModels", world);
            string[] names = { "Deco_Yard", "Deco_Kitchen", "Deco_Living", "Deco_Attic" };
            GameObject[] parts = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                parts[i] = Make.Go(names[i], models.transform);
                Make.Go(names[i] + "_Mesh", parts[i].transform).Add<MeshRenderer>();
            }
            AllModels allModels = models.Add<AllModels>(a => a.allModels = parts);
            Object.FindObjectOfType<GameManager>().allModels = allModels;
        }

        // ---- floors: one box for the safe zone, the street and the annex; tiles of about 4 m in the
        // sectors, so that a walking clown steps on a new tile (a step sound) every few metres. The
        // floors are roots, as there are many: the stand-in finds a world place through each parent.

        static void WorldFloors()
        {
            WorldFloor("Floor_Safe", 0, -1, 16, 18);
            WorldFloor("Floor_Street", 0, -20, 16, 20);
            WorldFloor("Floor_Annex", 20, 0, 16, 16);
            // The doorways between the sectors.
            WorldFloor("Floor_Door_Front", 0, -47, 16, 2);
            WorldFloor("Floor_Door_Locked", 0, -63, 16, 2);
            WorldFloor("Floor_Door_Garage", 10, -39, 4, 14);
            WorldTiles("Yard", -8, -46, 16);
            WorldTiles("Kitchen", -8, -62, 14);
            WorldTiles("Living", -8, -78, 14);
            WorldTiles("Garage", 12, -46, 14);
        }

        // A floor's top is at y 0.05.
        static void WorldFloor(string name, float x, float z, float sx, float sz)
        {
            Make.Go(name, null, x, -0.075f, z).Tagged("Podloga").Box(sx, 0.25f, sz);
        }

        // Four by four tiles over a sector 16 m wide and depth deep.
        static void WorldTiles(string region, float x0, float z0, float depth)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    WorldFloor("Floor_" + region + "_" + i + "_" + j, x0 + 2 + 4 * i, z0 + depth / 8 * (2 * j + 1), 4, depth / 4);
                }
            }
        }

        // ---- walls: 3 m high; they block the bots' sight and the Use ray.

        static void WorldWalls(Transform world)
        {
            WorldWall(world, "Wall_YK_W", -4.5f, -47, 7, 0.2f);
            WorldWall(world, "Wall_YK_E", 4.5f, -47, 7, 0.2f);
            WorldWall(world, "Wall_KL_W", -4.5f, -63, 7, 0.2f);
            WorldWall(world, "Wall_KL_E", 4.5f, -63, 7, 0.2f);
            WorldWall(world, "Wall_House_W", -8, -62.5f, 0.2f, 31);
            WorldWall(world, "Wall_House_E_N", 8, -50.25f, 0.2f, 6.5f);
            WorldWall(world, "Wall_House_E_S", 8, -67.25f, 0.2f, 21.5f);
            WorldWall(world, "Wall_House_S", 0, -78, 16, 0.2f);
            WorldWall(world, "Wall_YG_N", 10, -35, 0.2f, 6);
            WorldWall(world, "Wall_YG_S", 10, -43, 0.2f, 6);
            WorldWall(world, "Wall_Annex_E", 28.1f, 0, 0.2f, 16);
        }

        static void WorldWall(Transform parent, string name, float x, float z, float sx, float sz)
        {
            Make.Go(name, parent, x, 1.5f, z).Box(sx, 3, sz);
        }

        // ---- sectors: a Sektor with one routine of four points, 8 m apart, the clown walks in order

        static Sektor WorldSector(Transform world, string name, Room room, float x, float z, params Vector3[] places)
        {
            GameObject sector = Make.Go("Sektor_" + name, world, x, 0, z);
            GameObject routine = Make.Go("Routine_" + name, sector.transform);
            Point[] points = new Point[places.Length];
            for (int i = 0; i < places.Length; i++)
            {
                GameObject point = Make.Go(name + "_P" + i, routine.transform);
                point.transform.position = places[i];
                // Every other point is a stop of 2 s.
                float duration = i % 2 == 0 ? 2 : 0;
                points[i] = point.Add<Point>(p =>
                {
                    p.duration = duration;
                    p.animationNameStart = "";
                    p.animationNameOnDino = duration > 0 ? DinoAnim.idle : DinoAnim.none;
                });
            }
            Routine r = routine.Add<Routine>(t =>
            {
                t.myRoom = room;
                t.maximumDuration = 12;
                t.points = points;
            });
            return sector.Add<Sektor>(s =>
            {
                s.room = room;
                s.allRoutinesForSector = new[] { r };
                s.glass = new InteractableItem[0];
                s.levelObstacless = new Obstacle[0];
                s.increment = 0.05f;
            });
        }

        static Transform WorldSpot(string name, Transform parent, float x, float y, float z, float yaw)
        {
            Transform spot = Make.Go(name, parent).transform;
            spot.position = new Vector3(x, y, z);
            spot.rotation = Quaternion.Euler(0, yaw, 0);
            return spot;
        }

        // A barricade the sector shows from its level on.
        static Obstacle WorldObstacle(string name, Transform parent, float x, float y, float z)
        {
            GameObject obstacle = Make.Go(name, parent);
            obstacle.transform.position = new Vector3(x, y, z);
            obstacle.Box(4, 2, 0.3f);
            return obstacle.Add<Obstacle>(o => o.connInluence = new Connector[0]);
        }

        static void WorldGround(Transform world, string name, float x, float z, float sx, float sz, Ground ground)
        {
            GameObject zone = Make.Go(name, world, x, 1, z).OnLayer(2);
            zone.Box(sx, 2, sz, true);
            zone.Add<ChangeWalkingSoundEffect>(c =>
            {
                c.ground = ground;
                c.defaultGround = Ground.stone;
            });
        }

        // ---- the kitchen window: breaking it raises the kitchen's level and calls the clown; its
        // entrances tell inside from outside; the clown may climb through it (the link).

        static InteractableItem WorldWindow(Transform world)
        {
            GameObject window = Make.Go("Window_Kitchen", world, 8, 1.5f, -55);
            window.Box(0.1f, 2, 3);
            window.Add<MeshRenderer>();
            window.Add<AudioSource>();
            GameObject broken = Make.Go("Window_Kitchen_Broken", window.transform);
            GameObject shard = Make.Go("Shard_1", broken.transform, 0, 0.5f, 0);
            shard.Add<DefaultTransform>();
            shard.Body(false);
            shard.Box(0.1f, 0.1f, 0.02f);
            shard.Add<MeshRenderer>();
            broken.Off();
            GameObject walk = Make.Go("Window_Kitchen_Walk", window.transform).Off();
            GameObject inside = Make.Go("BreakInside", window.transform, -0.7f, -1.5f, 0);
            GameObject outside = Make.Go("BreakOutside", window.transform, 0.7f, -1.5f, 0);
            InteractableItem item = window.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Break;
                i.unityEvent = new UnityEvent();
                i.soundOnInteract = new AudioClip("GlassBreak", 1f);
                i.brokenWindow = broken;
                i.ObjectForWalk = walk;
                i.breakInside = inside;
                i.breakOutside = outside;
            });
            WorldEntrance(window.transform, "Entrance_Inside", -1, Enviroment.inside);
            WorldEntrance(window.transform, "Entrance_Outside", 1, Enviroment.outside);

            GameObject helper = Make.Go("BotHelper_Kitchen", world, 6.25f, 1.25f, -55).OnLayer(2);
            helper.Box(1, 2.5f, 3, true);
            helper.Add<BotHelper>(b => b.breakObject = window);

            // The clown's way through the window; it sleeps once the clown walks over its trigger.
            GameObject link = Make.Go("WindowLink_Kitchen", world, 4, 0, -55).OnLayer(2);
            link.Add<NavMeshLink>(l =>
            {
                l.startPoint = Vector3.zero;
                l.endPoint = new Vector3(4, 0, 0);
            });
            GameObject sleep = Make.Go("LinkSleepTrigger", link.transform, 0, 1, 0).OnLayer(2);
            sleep.Box(2, 2, 2, true);
            sleep.Add<WindowLinkSleep>();
            return item;
        }

        static void WorldEntrance(Transform window, string name, float x, Enviroment environment)
        {
            GameObject entrance = Make.Go(name, window, x, -0.25f, 0).OnLayer(2);
            entrance.Box(1.5f, 2.5f, 3, true);
            entrance.Add<WindowEntrance>(w => w.environment = environment);
        }

        // ---- doors and connectors: a connector on each side of a doorway; the player leaving one
        // enters its sector, the clown entering one opens the door in its way.

        static void WorldDoorsAndConnectors(Transform world)
        {
            InteractableItem front = WorldDoor(world, "Door_Front", new Vector3(0, 1.1f, -47), new Vector3(2, 2.2f, 0.1f), MovingObjectType.Translation);
            front.GetComponent<MovingInteractableItems>().endPosition = new Vector3(1.9f, 1.1f, -47);
            InteractableItem garage = WorldDoor(world, "Door_Garage", new Vector3(10, 1.1f, -39), new Vector3(0.1f, 2.2f, 2), MovingObjectType.Rotation);
            // The living room's door opens for the player with the kitchen key only (the clown opens it freely).
            InteractableItem locked = WorldDoor(world, "Door_Locked", new Vector3(0, 1.1f, -63), new Vector3(2, 2.2f, 0.1f), MovingObjectType.Rotation);
            locked.hasCondition = true;
            locked.requiredID = 8;

            Connector yardFront = WorldConnector(world, "Connector_Yard_Front", 0, -45.5f, 10, 2, Room.Outside_All, Room.Zero_Kitchen, front);
            Connector kitchenFront = WorldConnector(world, "Connector_Kitchen_Front", 0, -48.5f, 10, 2, Room.Zero_Kitchen, Room.Outside_All, front);
            WorldPair(yardFront, kitchenFront);
            Connector kitchenBack = WorldConnector(world, "Connector_Kitchen_Back", 0, -61.5f, 10, 2, Room.Zero_Kitchen, Room.Zero_LivingRoom, locked);
            Connector livingFront = WorldConnector(world, "Connector_Living_Front", 0, -64.5f, 10, 2, Room.Zero_LivingRoom, Room.Zero_Kitchen, locked);
            WorldPair(kitchenBack, livingFront);
            Connector yardGarage = WorldConnector(world, "Connector_Yard_Garage", 8.5f, -39, 2, 14, Room.Outside_All, Room.Zero_Garadge, garage);
            Connector garageYard = WorldConnector(world, "Connector_Garage_Yard", 11.5f, -39, 2, 14, Room.Zero_Garadge, Room.Outside_All, garage);
            WorldPair(yardGarage, garageYard);
        }

        // A door that slides or swings open on use, and shut on the next (pivot at its middle).
        static InteractableItem WorldDoor(Transform world, string name, Vector3 place, Vector3 size, MovingObjectType type)
        {
            GameObject door = Make.Go(name, world, place.x, place.y, place.z);
            door.Box(size.x, size.y, size.z);
            door.Add<AudioSource>();
            door.Add<MovingInteractableItems>(m =>
            {
                m.movingObjectType = type;
                m.startPosition = place;
                m.endPosition = place;
                m.startRotation = Vector3.zero;
                m.endRotation = new Vector3(0, 90, 0);
            });
            InteractableItem item = door.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Toggle;
                i.unityEvent = new UnityEvent();
                i.soundOnInteract = new AudioClip("DoorOpen", 1f);
            });
            item.unityEvent.AddPersistentListener(item, "ToggleMovingInteractableItem");
            return item;
        }

        static Connector WorldConnector(Transform world, string name, float x, float z, float sx, float sz, Room mine, Room other, InteractableItem door)
        {
            GameObject go = Make.Go(name, world, x, 1.25f, z).OnLayer(2);
            go.Box(sx, 2.5f, sz, true);
            return go.Add<Connector>(c =>
            {
                c.mySektor = mine;
                c.connecting = other;
                c.interact = door;
                c.isConnector = true;
                c.animationNameStart = "";
            });
        }

        static void WorldPair(Connector a, Connector b)
        {
            a.myConnectorPair = b;
            b.myConnectorPair = a;
        }

        // ---- where the bots cannot follow: the street (the clown waits at its edge) and the
        // kitchen ledge (jumping off it onto the ground below kills).

        static void WorldStreetAndLedge(Transform world)
        {
            GameObject streetSpot = Make.Go("StreetSpot", world, 0, 0, -32);
            GameObject street = Make.Go("StreetZone", world, 0, 1.5f, -20).OnLayer(2);
            street.Box(16, 3, 19, true);
            street.Add<NotAccesible>(n =>
            {
                n.onStreet = true;
                n.mySpot = streetSpot;
            });

            GameObject ledgeSpot = Make.Go("JumpLedgeSpot", world, -6, 0, -50);
            ledgeSpot.transform.rotation = Quaternion.Euler(0, 180, 0);
            GameObject ledge = Make.Go("JumpLedge", world, -6, 4, -52).OnLayer(2);
            ledge.Box(3, 2, 3, true);
            ledge.Add<NotAccesible>(n =>
            {
                n.jumpDeath = true;
                n.mySpot = ledgeSpot;
            });
            GameObject ground = Make.Go("DeathGround", world, -6, 0.5f, -57).OnLayer(2);
            ground.Box(3, 1, 3, true);
            ground.Add<GroundJump>();
        }

        // ---- the doorbell at the front door: it rings and calls the clown to the yard.

        static void WorldDoorbell(Transform world, Sektor yard)
        {
            GameObject bell = Make.Go("Doorbell", world, 6.5f, 1.4f, -46.85f);
            bell.Box(0.15f, 0.15f, 0.1f);
            bell.Add<AudioSource>();
            Doorbeall doorbeall = bell.Add<Doorbeall>(d =>
            {
                d.sektor = yard;
                d.destObj = yard.allRoutinesForSector[0].points[2].gameObject;
            });
            InteractableItem item = bell.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Show;
                i.unityEvent = new UnityEvent();
                i.soundOnInteract = new AudioClip("DoorBell", 1f);
            });
            item.unityEvent.AddPersistentListener(doorbeall, "DingDong");
        }
    }
}
