// Level: the AudioManager and the canvas with GameManager, GUIManager, Inventory, CraftGUI and every
// HUD, menu, poster, notification, inventory and car panel; the spawn points, the house zone, the
// cinematic; the pick-ups and the things the player uses from the HUD (poster, wardrobe, keyhole,
// telescope, craft machine, music box), the kid and the click-to-collect part.
// Places follow the world's layout: the safe zone is x -8..8, z -10..8, floors at y 0.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

namespace Example
{
    internal static partial class LevelScene
    {
        static void Canvas()
        {
            // The level's own AudioManager (scene 0's is gone with the menu); the RC car's clips too.
            Make.Go("AudioManager", null).Add<AudioManager>(a => a.hasRCVehicle = true);

            GameObject canvas = Make.Ui("Canvas", null);
            RectTransform canvasRect = (RectTransform)canvas.transform;
            canvasRect.position = new Vector3(960, 540, 0);
            canvasRect.sizeDelta = new Vector2(1920, 1080);

            // The managers, direct children of the canvas (they find their panels through it).
            GameObject managers = Make.Ui("GameManager", canvas.transform);
            GameManager gameManager = managers.Add<GameManager>(g =>
            {
                g.leftLives = 4;
                g.canViewBehind = true;
                // The clown's first room; the world sets allModels.
                g.tmpIncreaseRoom = Room.Zero_LivingRoom;
            });
            managers.Add<CarGUI>();
            managers.Add<Map>();
            GameObject gui = Make.Ui("GUIManager", canvas.transform);
            gameManager.guiManager = gui.Add<GUIManager>();
            gui.Add<GoogleAds>();
            Make.Ui("Shop", canvas.transform).Add<Shop>();
            Make.Ui("Inventory", canvas.transform).Add<Inventory>(i =>
            {
                i.itemDatabase = Resources.Load<ItemDatabase>("itemDatabase");
                i.useSaveTriggerPart = true;
                i.itemsLength = 4;
            });
            CraftPanel(canvas.transform);

            PauseMenu(canvas.transform);
            Make.Image("Background", canvas.transform);
            Hud(canvas.transform);

            // The poster: clicking its frame closes it.
            Image posters = Make.Image("pnlPosters", canvas.transform);
            posters.gameObject.Add<CloseOnClickHelper>(c => c.objectToClose = posters.gameObject);
            Make.Image("imgPoster", posters.transform);
            Make.Label("lblPoster", posters.transform);

            Image global = Make.Image("pnlNotificationGlobal", canvas.transform);
            Make.Label("lblNotification", global.transform);
            // Where the music box's picture cinematic is shown.
            Make.Ui("pnlPictureCinematic", canvas.transform);
            // The RC car's big map; its button is the way back to the car HUD.
            Image map = Make.Image("pnlMap", canvas.transform);
            map.gameObject.Off();
            Make.Button("btnHudFromMap", map.transform, "HUD").onClick.AddPersistentListener(managers.GetComponent<Map>(), "ShowHideBigMap");
            // A mark placed at the top right corner by its helper.
            Make.Ui("CornerMark", canvas.transform).Add<CinematicStartingPosHelper>(c => c.startingPosition = StartingPosition.topRight);

            SpawnPoints();
            InventoryModels();
            gameManager.cinematicTrigger = Cinematic();
            House();
            Transform hammer = Pickups();
            Interactables();
            HardPositions(hammer);
            // The kid the player looks for, in the living room.
            GameObject kid = Make.Go("Kid", null, 6, 1, -76).OnLayer(2);
            kid.Box(1, 2, 1, true);
            kid.Add<KidController>();
            CollectPart();
        }

        // ---- the canvas

        static void CraftPanel(Transform canvas)
        {
            GameObject craft = Make.Ui("CraftGUI", canvas);
            Image panel = Make.Image("pnlCraft", craft.transform);
            Make.Button("btnCraft", panel.transform, "Craft");
            Make.Button("btnCancel", panel.transform, "Cancel");
            for (int i = 0; i < 3; i++)
            {
                Make.Image("craftSlot", panel.transform).gameObject.Add<SlotHelper>(s => s.index = -1);
            }
            craft.Add<CraftGUI>();
        }

        // The menu over the game: its settings are the pause panel.
        static void PauseMenu(Transform canvas)
        {
            GameObject menu = Make.Ui("pnlMainMenu", canvas);
            GameObject main = Make.Ui("pnlMain", menu.transform);
            Make.Button("btnSettings", main.transform, "Settings");
            Make.Button("btnPlay", main.transform, "Play");
            Make.Button("btnBuy", main.transform, "Buy full game");
            Make.Button("btnRestore", main.transform, "Restore purchases");
            Make.Button("btnTips", main.transform, "Tips");
            GameObject settings = Make.Ui("pnlSettings", menu.transform);
            Make.Button("btnBack", settings.transform, "Back");
            Make.Button("btnBackToMain", settings.transform, "Main menu");
            Make.Label("lblSensitivity", settings.transform, "Sensitivity");
            Make.Slider("slSens", settings.transform, 0.1f, 2f, 0.2f);
            GameObject tips = Make.Ui("pnlTips", menu.transform).Off();
            Make.Button("btnBack", tips.transform, "Back");
            // The menu's camera place (no Camera: the player's is the main one in the level).
            Make.Ui("Camera", menu.transform);
        }

        static void Hud(Transform canvas)
        {
            Transform hud = Make.Ui("pnlHud", canvas).transform;
            Make.Image("Crosshair", hud);
            // Touch look on the right half of the screen; the move joystick at the lower left.
            Image touchpad = Make.Image("TurnAndLookTouchpad", hud).At(1440, 540, 960, 1080);
            Image thumb = Make.Image("Thumb", hud).At(200, 200, 300, 300);
            touchpad.gameObject.Add<CameraControl>(c =>
            {
                c.joystickRect = (RectTransform)thumb.transform;
                c.sensitivityTouch = 0.2f;
            });
            Make.Button("Jump", hud, "Jump");
            Make.Button("btnPause", hud, "Pause");
            // Their first child is the countdown label.
            Make.Button("btnSprint", hud, "");
            Make.Button("btnSilentMode", hud, "Silent");
            Make.Button("btnUse", hud, "Use");
            Make.Button("btnDrop", hud, "Drop").gameObject.Add<ForceSlider>();
            Make.Slider("forceSlider", hud);
            Make.Button("btnShoot", hud, "Shoot");
            Make.Label("lblThrowCounter", hud);
            Make.Label("lblTime", hud);
            Image clock = Make.Image("ClockBack", hud);
            Make.Image("Clock", clock.transform);
            Image heart = Make.Image("AdsHearthBack", hud);
            Make.Button("btnAds", heart.transform);
            Make.Button("btnBackFromKeyHole", hud, "Back").gameObject.Off();
            Make.Button("btnBackFromHide", hud, "Back").gameObject.Off();

            // Four slots, nothing else: each child of the panel is a slot, in filling order.
            Transform inventory = Make.Ui("pnlInventory", hud).transform;
            for (int i = 0; i < 4; i++)
            {
                int index = i;
                Image slot = Make.Image("slot", inventory);
                slot.gameObject.Add<SlotHelper>(s => s.index = index);
                GameObject icon = Make.Image("item" + i, slot.transform).gameObject;
                icon.Add<CanvasGroup>();
                icon.Add<InventorySlot>(s => s.slotIndex = index);
            }

            Image notification = Make.Image("pnlNotification", hud);
            Make.Label("lblNotification", notification.transform);
            Make.Image("BlackOut", hud).color = Color.black;
            Make.Image("BloodScreen", hud).color = new Color(0.6f, 0f, 0f, 0.6f);
            Make.Image("Vinning", hud);
            Make.Label("lblFPS", hud).gameObject.Add<HUDFPS>();
            CarHud(hud);
        }

        // The RC car's HUD; the car's builder points the sliders at its camera (PointerEvents.camControl).
        static void CarHud(Transform hud)
        {
            GameObject car = Make.Ui("pnlHudSlickpooCar", hud).Off();
            Make.Slider("sldSteering", car.transform, -1, 1, 0).gameObject.Add<PointerEvents>(p => p.steering = true);
            Make.Slider("sldGasBrake", car.transform, -1, 1, 0).gameObject.Add<PointerEvents>(p => p.steering = false);
            Make.Button("btnBrake", car.transform, "Brake").gameObject.Add<PointerEvents>(p => p.isButton = true);
            Make.Button("btnHorn", car.transform, "Horn");
            Make.Button("btnBigMap", car.transform, "Map");
            GameObject dashboard = Make.Ui("pnlDashBoard", car.transform);
            Make.Label("lblRPM", dashboard.transform);
            Make.Label("lblGear", dashboard.transform);
            Make.Label("lblKMH", dashboard.transform);
            Make.Slider("progressRPM", dashboard.transform);
        }

        // ---- places

        static void SpawnPoints()
        {
            Make.Go("SpawnPosition", null, 0, 1, 0).transform.rotation = Quaternion.Euler(0, 180, 0);
            Make.Go("SpawnPositionRestart", null, 0, 1, -3).transform.rotation = Quaternion.Euler(0, 180, 0);
            Make.Go("spawnDinoPosition", null, 2, 1, 0);
        }

        // The 3D models beside the inventory slots, far below the level: exactly four slots.
        static void InventoryModels()
        {
            GameObject container = Make.Go("inventoryItemsContainer", null, 0, -50, 0).OnLayer(8);
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = Make.Go("itemSlot" + i, container.transform, i, 0, 0).OnLayer(8);
                Make.Go("placeForModel", slot.transform).OnLayer(8).Add<InventoryItemHelper>();
            }
        }

        // The intro: its director, the trigger that plays it, and the trigger at the restart place.
        static CinematicTrigger Cinematic()
        {
            GameObject container = Make.Go("CinematicContainer", null);
            Make.Go("IntroDirector", container.transform).Add<PlayableDirector>(d => d.duration = 3);
            CinematicTrigger trigger = Make.Go("CinematicTrigger", container.transform).Add<CinematicTrigger>(c =>
            {
                c.cinematicType = CinematicTrigger.CinematicType.video;
                c.cinematicName = "Intro";
            });
            GameObject first = Make.Go("FirstTimeTrigger", container.transform, 0, 1, -3).OnLayer(2);
            first.Box(2, 2, 2, true);
            first.Add<FirstTimeTrigger>();
            // Walking in plays the intro again, for testing.
            GameObject test = Make.Go("CinematicTestTrigger", null, 4.5f, 1.5f, -1.5f).OnLayer(2);
            test.Box(1.5f, 3, 1.5f, true);
            test.Add<CinematicTriggerForTesting>(c => c.testCinematicHelperType = TestCinematicHelperType.Intro);
            return trigger;
        }

        // The house zone: items left in it are kept for the next game and placed again at the
        // SpawnPositionsForItems children (more of them than items kept).
        static void House()
        {
            GameObject zone = Make.Go("HouseZone", null, 0, 1.5f, 5).OnLayer(2);
            zone.Box(6, 3, 4, true);
            zone.Add<InventoryTrigger>();
            GameObject places = Make.Go("SpawnPositionsForItems", null);
            for (int i = 0; i < 5; i++)
            {
                Make.Go("Slot" + i, places.transform, -2.4f + 1.2f * i, 0.5f, 5);
            }
            // Just outside the zone, facing it: an item dropped from here lands inside.
            Make.Go("HouseDoorstep", null, 0, 1, 1.9f);
        }

        // Pick-ups are roots (the house zone reads the root), on layer 0.
        static Transform Pickups()
        {
            // The row the world's jobs use.
            Assets.Pickup("Key_Kitchen", Assets.ItemAsset(8), null, new Vector3(-6, 0.5f, -6));
            Assets.Pickup("SecondFloorKey", Assets.ItemAsset(10), null, new Vector3(-4, 0.5f, -6));
            Assets.Pickup("Wire", Assets.ItemAsset(6), null, new Vector3(-2, 0.5f, -6));
            Assets.Pickup("TntPack", Assets.ItemAsset(16), null, new Vector3(0, 0.5f, -6));
            Assets.Pickup("Cookie", Assets.ItemAsset(19), null, new Vector3(2, 0.5f, -6));
            Assets.Pickup("RCController", Assets.ItemAsset(21), null, new Vector3(4, 0.5f, -6))
                .GetComponent<InteractableItem>().interactableItemType = InteractableItemType.RCJoystick;
            GameObject hammer = Assets.Pickup("Hammer", Assets.ItemAsset(14), null, new Vector3(6, 0.5f, -6));
            // The HUD's row: one of each item type, a second doll head, a fifth item.
            string[] names = { "Flashlight", "DollHead", "DollHead2", "Toothbrush", "BearGun", "BearPoison", "Key" };
            int[] ids = { 1, 2, 2, 4, 11, 12, 0 };
            for (int i = 0; i < names.Length; i++)
            {
                Assets.Pickup(names[i], Assets.ItemAsset(ids[i]), null, new Vector3(-4.5f + 1.5f * i, 0.5f, -9));
            }
            return hammer.transform;
        }

        static InteractableItem Usable(string name, float x, float y, float z, float sx, float sy, float sz, string call)
        {
            GameObject go = Make.Go(name, null, x, y, z);
            go.Box(sx, sy, sz);
            InteractableItem item = go.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Show;
                i.unityEvent = new UnityEvent();
            });
            if (call != null) item.unityEvent.AddPersistentListener(item, call);
            return item;
        }

        static void Interactables()
        {
            InteractableItem poster = Usable("Poster_Safe", -7.9f, 1.6f, 0, 0.05f, 0.8f, 0.6f, "ShowPaper");
            poster.transform.rotation = Quaternion.Euler(0, 90, 0);
            poster.posterName = "poster_kid";
            poster.posterText = "Find Charlie";

            // The wardrobe hides the player; its first child is the view from inside.
            InteractableItem wardrobe = Usable("Wardrobe", 7, 1, -71, 1, 2, 0.6f, null);
            wardrobe.interactableItemType = InteractableItemType.Hide;
            Make.Go("HidingCamera", wardrobe.transform, 0, 0.6f, 0).Add<Camera>();
            wardrobe.gameObject.Add<HideMe>();

            // The view moves into the keyhole, to CamPos.
            InteractableItem keyhole = Usable("Keyhole", -7.5f, 1.2f, -4, 0.2f, 0.4f, 0.4f, "KeyHoleTrigger");
            Transform camPos = Make.Go("CamPos", Make.Go("keyhole", keyhole.transform).transform, -0.2f, 0, 0).transform;
            GameObject keyholeCamera = Make.Go("KeyHoleCamera", camPos).Off();
            keyholeCamera.Add<Camera>();
            keyholeCamera.Add<KeyHoleCameraRotation>();

            // The telescope's first child is its camera, active (its Start switches the Camera off).
            InteractableItem telescope = Usable("Telescope", 7, 1.2f, 0, 0.3f, 0.3f, 0.8f, "ShowTeleskopCamera");
            GameObject telescopeCamera = Make.Go("TelescopeCamera", telescope.transform, 0, 0.2f, 0);
            telescopeCamera.Add<Camera>(c => c.fieldOfView = 60);
            telescopeCamera.Add<SimpleMouseRotator>();
            telescopeCamera.Add<TeleskopCamera>();

            // The craft machine: three recipes, sparks, the reward's place in front of it.
            InteractableItem machine = Usable("CraftMachine", 7, 0.6f, -4.5f, 1, 1.2f, 1, "ToggleCraftMachinePanel");
            ParticleSystem sparks = Make.Go("Sparks", machine.transform, 0, 0.7f, 0).Add<ParticleSystem>();
            Transform rewardPlace = Make.Go("RewardPlace", machine.transform, -0.9f, 0.2f, 0).transform;
            machine.gameObject.Add<CraftController>(c =>
            {
                c.requiredItemsListOne.AddRange(new[] { 4, 6 });
                c.requiredItemsListTwo.AddRange(new[] { 11, 12 });
                c.requiredItemsListThree.AddRange(new[] { 14, 18 });
                c.particleList.Add(sparks);
                c.placeForRewardModel = rewardPlace;
            });

            // The music box plays the picture cinematic.
            InteractableItem musicBox = Usable("MusicBox", 7, 1, -9, 0.4f, 0.3f, 0.3f, "PlayMusicBoxAnimation");
            musicBox.gameObject.Add<Animator>(a => a.AddStateClip("Play", true, Make.Anim("MusicBoxPlay", 5f)));
        }

        // Hard difficulty: the hammer is moved to one of two other places.
        static void HardPositions(Transform hammer)
        {
            GameObject home = Make.Go("ItemPos_HammerHome", null, 6, 0.5f, -6);
            home.Add<ItemPositions>(p =>
            {
                p.isNormal = true;
                p.normalDiffItem = 14;
                p.ifNormalWhatObject = hammer;
                p.itemsCanBeStored = new[] { -1 };
                p.underObject = home.transform;
            });
            Place("ItemPos_A", -7, 1, 2);
            Place("ItemPos_B", 7, 1, -2);
        }

        static void Place(string name, float x, float y, float z)
        {
            GameObject place = Make.Go(name, null, x, y, z);
            Transform spot = Make.Go("Spot", place.transform).transform;
            place.Add<ItemPositions>(p =>
            {
                p.itemsCanBeStored = new[] { 14 };
                p.underObject = spot;
            });
        }

        // Click to collect (CollectStaf is on the player's hand): a Collectable with its highlight.
        static void CollectPart()
        {
            GameObject part = Make.Go("CollectPart", null, -5, 0, -1.5f);
            GameObject bushel = Make.Go("Bushel", part.transform, 0, 0.5f, 0).Tagged("Collectable");
            bushel.Body(true).useGravity = true;
            bushel.Box(0.3f, 0.3f, 0.3f);
            bushel.Add<InteractableItem>(i =>
            {
                i.interactableItemType = InteractableItemType.Pickup;
                i.item = Assets.ItemAsset(13);
                i.unityEvent = new UnityEvent();
            });
            bushel.Add<ItemPickup>(p => p.item = Assets.ItemAsset(13));
            Make.Go("Oreol", bushel.transform).Off();
        }
    }
}
