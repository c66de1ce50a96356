/*
 * Exercises the level scene's interactive objects through Play.Level, which starts scene 1 with
 * the intro marked watched and waits 5.1 s before the test acts. Helpers turn player actions into
 * command lines: Use walks to an offset from a named object, faces it and presses E; FallToDeath
 * walks off the ledge onto the death ground to cost a life and restart the level; Through steps
 * across a trigger zone along its z axis. Assertions read components found by name or path
 * (animator bools, collider and light switches, AudioSource clips), the printed screen and the
 * log. Waits are picked to land just before or just after a timed event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Scene 1: the level's things (jobs G8-G10, G16-G18, G23-G26, G37, G40, G41, G46).
    public class ThingsTests
    {
        const string Hud = "Canvas/pnlHud/";
        /// <summary>
        /// The car HUD panel path without a trailing slash; the panel line on screen and the
        /// DoesNotContain checks use it this way.
        /// </summary>
        const string CarHud = "Canvas/pnlHud/pnlHudSlickpooCar";
        const string Car = CarHud + "/";
        const string Dash = Car + "pnlDashBoard/";
        /// <summary>
        /// A screen line for a label has the form "text   path = value"; tests append the quoted
        /// notification text to this prefix.
        /// </summary>
        const string Notification = "text   Canvas/pnlHud/pnlNotification/lblNotification = ";
        // A player who has played before: the ghost's wall-clock pause (GhostsTrigger) is long over.
        const string AtDoor = "0 -0.1 1.4", AtSocket = "0 -0.2 1.3", AtGrate = "0 0.7 1.3", AtPhone = "0 0 1.3";
        /// <summary>
        /// The ghost test is the only one that uses this; IntroCinematicWatched keeps the intro
        /// off, as Play.Level's default prefs do.
        /// </summary>
        const string PlayedBefore = "{\"IntroCinematicWatched\":1,\"lastPlayed\":0}";

        // Walks up to the thing, faces it and uses it (key E).
        static void Use(Play play, string name, string offset = "0 0.5 1.2")
        {
            // Each step is its own command line and they run in order; the 0.2 s wait lets frames
            // run between facing the object and pressing E.
            play.Do("goto " + name + " " + offset, "look " + name, "wait 0.2", "key E");
        }

        // The fall from the ledge onto the death ground (G33): a life lost, the level restarted.
        static void FallToDeath(Play play, float wait = 5.1f)
        {
            // Standing at the ledge, stepping off behind it, then onto DeathGround triggers the
            // death. InvariantCulture keeps the wait as "4.9" on any machine locale, never "4,9".
            // The 5.1 s default covers the restart; G46 passes 4.9 to look just before it.
            play.Do("goto JumpLedge 0 -0.5 0", "wait 0.1", "goto JumpLedge 0 0 -2.5", "wait 0.1", "goto DeathGround",
                "wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The second AudioSource on the AudioManager is the effects source, the one whose volume
        /// SoundFX sets.
        /// </summary>
        static AudioSource Effects => AudioManager.instance.GetComponents<AudioSource>()[1];

        static string Label(string path) => Play.Find(path).GetComponent<Text>().text;

        static Vector3 PlayerAt => GameManager.instance.player.transform.position;

        /// <summary>
        /// activeSelf, not activeInHierarchy: an object under an inactive parent still counts as
        /// active here.
        /// </summary>
        static bool Active(string name) => Play.Find(name).activeSelf;

        static List<GameObject> FlyingDarts()
        {
            Transform pool = Play.Find("BearAmmoPool").transform;
            // Darts are children of BearAmmoPool. A dart in flight is an active child, and a
            // returned dart is deactivated, not destroyed.
            return Enumerable.Range(0, pool.childCount).Select(i => pool.GetChild(i).gameObject).Where(d => d.activeSelf).ToList();
        }

        // ---- G8 bear gun

        [Fact]
        public void G8_ShootFiresAPooledDartFromTheGunTipAndRestsOneSecond()
        {
            Play play = Play.Level();
            Use(play, "BearGun");
            play.Do("look Telephone", "key Q");
            List<GameObject> darts = FlyingDarts();
            Assert.Single(darts);
            Transform tip = GameManager.instance.gunVrh;
            // The single dart starts at the gun tip the GameManager holds as gunVrh.
            Assert.True(Vector3.Distance(tip.position, darts[0].transform.position) < 0.01f);
            Assert.Contains("button " + Hud + "btnShoot (disabled)\n", play.Screen);
            // A second Q 0.1 s later falls inside the one-second rest and must not add a dart.
            play.Do("wait 0.1", "key Q");
            Assert.Single(FlyingDarts());
            Vector3 flight = darts[0].GetComponent<Rigidbody>().velocity;
            // The dart flies along the tip's -right axis; a dot product above 0.9 allows about 25
            // degrees of drift.
            Assert.True(Vector3.Dot(flight.normalized, -tip.right) > 0.9f);
            play.Do("wait 1");
            Assert.Contains("button " + Hud + "btnShoot\n", play.Screen);
            play.Do("click " + Hud + "btnShoot");
            // Once the rest is over, the shoot button fires as Q does, so two darts are out.
            Assert.Equal(2, FlyingDarts().Count);
        }

        [Fact]
        public void G8_ADartThatHitsTheBearPutsItToSleep()
        {
            Play play = Play.Level();
            Use(play, "BearGun");
            // Standing behind the bear and facing its model, the 0.3 s wait gives the dart time to
            // hit.
            play.Do("goto Bear 0 1 -2", "look BearModel", "key Q", "wait 0.3");
            Assert.True(play.Logged("Uspavaj medveda"));
            Animator bear = Play.Find("BearModel").GetComponent<Animator>();
            Assert.True(bear.GetBool("Die"));
            // The hit returns the dart to the pool at once.
            Assert.Empty(FlyingDarts());
            Assert.True(bear.enabled);
            play.Do("wait 2");
            // The animator stays on long enough to play the fall and is off within 2 s, while Die
            // stays true.
            Assert.False(bear.enabled);
            Assert.True(bear.GetBool("Die"));
        }

        [Fact]
        public void G8_AMissedDartLeavesTheBearAwakeAndReturnsToThePoolAfterFiveSeconds()
        {
            Play play = Play.Level();
            Use(play, "BearGun");
            // At 4.8 s a dart that hit nothing is still out; 0.3 s later, past five seconds, it is
            // back in the pool.
            play.Do("look Telephone", "key Q", "wait 4.8");
            Assert.Single(FlyingDarts());
            play.Do("wait 0.3");
            Assert.Empty(FlyingDarts());
            Assert.False(Play.Find("BearModel").GetComponent<Animator>().GetBool("Die"));
            Assert.False(play.Logged("Uspavaj medveda"));
        }

        // ---- G9 RC car

        [Fact]
        public void G9_TheControllerShowsTheCarHudAndAnotherItemReturnsToThePlayer()
        {
            Play play = Play.Level();
            // The hammer is picked up first so it sits in inventory slot 0 for the switch back
            // below.
            Use(play, "Hammer");
            Use(play, "RCController");
            string screen = play.Screen;
            Assert.Contains("panel  " + CarHud + "\n", screen);
            Assert.Contains("panel  " + Car + "pnlDashBoard\n", screen);
            // Taking the controller hides at least one other screen element.
            Assert.Contains("(hidden)", screen);
            CarController car = Play.Find("RCCar").GetComponent<CarController>();
            Assert.True(car.canControl);
            // Driving renders through the car's roof camera as the main camera.
            Assert.Same(car.camOnRoof, Camera.main);
            play.Do("click " + Hud + "pnlInventory/slot[0]/item0");
            screen = play.Screen;
            // The hammer's item name is Hamer, and the screen prints it that way.
            Assert.Contains("in hand Hamer\n", screen);
            Assert.DoesNotContain("pnlHudSlickpooCar", screen);
            Assert.DoesNotContain("(hidden)", screen);
            Assert.False(car.canControl);
            // Switching items gives up control and turns the roof camera off, which also brings
            // back whatever was hidden.
            Assert.False(car.camOnRoof.gameObject.activeSelf);
        }

        [Fact]
        public void G9_GasDrivesSteeringSteersTheDashboardShowsItAndTheWheelsLayTrails()
        {
            Play play = Play.Level();
            Use(play, "RCController");
            Transform car = Play.Find("RCCar").transform;
            CarController controller = car.GetComponent<CarController>();
            // At the start an obstacle is seen on the right; driving forward clears it.
            Assert.True(controller.ObsticleRight);
            play.Do("slide " + Car + "sldGasBrake 1", "wait 1");
            // These exact dashboard strings are only reproducible because each Play starts from
            // the same prefs, statics and random seed.
            Assert.Equal("28", Label(Dash + "lblKMH"));
            Assert.Equal("3", Label(Dash + "lblGear"));
            Assert.Equal("5113", Label(Dash + "lblRPM"));
            Assert.True(car.position.z < -4.5f);
            Assert.False(controller.ObsticleRight);
            Assert.True(Play.Find("RCCar/Wheels/WheelFL/Trail(Clone)").GetComponent<ParticleSystem>().isPlaying);
            FieldInfo trails = typeof(Trails).GetField("trails", BindingFlags.NonPublic | BindingFlags.Instance);
            // The private trails collection is read by reflection; more than 100 entries after one
            // second of driving means the wheels kept adding marks.
            Assert.True(((ICollection)trails.GetValue(Play.Find("TrailsManager").GetComponent<Trails>())).Count > 100);
            // The roof camera is expected 9 units behind the car along its forward axis and 5 up.
            Vector3 behind = car.position - car.forward * 9 + Vector3.up * 5;
            Assert.True(Vector3.Distance(behind, controller.camOnRoof.transform.position) < 0.1f);
            play.Do("slide " + Car + "sldSteering 0.5", "wait 0.5");
            // Steering input eases toward the slider value of 0.5, so after half a second it is
            // near but not past it.
            Assert.InRange(controller.SteerInput, 0.45f, 0.5f);
            // The car heads toward -z (yaw 180), and steering right turns it to between 190 and
            // 200 degrees.
            Assert.InRange(car.eulerAngles.y, 190f, 200f);
        }

        [Fact]
        public void G9_HandbrakeAndBrakeStopTheCarTheHornPlaysAndTheMapSwapsWithTheHud()
        {
            Play play = Play.Level();
            Use(play, "RCController");
            Rigidbody body = Play.Find("RCCar").GetComponent<Rigidbody>();
            // Holding the brake down after a second of full gas stops the car, and the engine
            // falls back to 800 RPM.
            play.Do("slide " + Car + "sldGasBrake 1", "wait 1", "down " + Car + "btnBrake", "wait 0.2");
            Assert.Equal("0", Label(Dash + "lblKMH"));
            Assert.Equal("800", Label(Dash + "lblRPM"));
            play.Do("up " + Car + "btnBrake", "wait 0.5");
            // Gas is still at 1, so releasing the brake lets the car pick up speed again.
            Assert.True(body.velocity.magnitude > 2);
            play.Do("click " + Car + "btnBrake");
            // A click, press and release together, is enough to bring the car nearly to a stop.
            Assert.True(body.velocity.magnitude < 0.5f);
            play.Do("click " + Car + "btnHorn");
            AudioSource horn = Play.Find("RCCar").GetComponent<AudioSource>();
            Assert.Equal("HornTractorSmall", horn.lastPlayed.name);
            Assert.True(horn.isPlaying);
            play.Do("click " + Car + "btnBigMap");
            Assert.Contains("panel  Canvas/pnlMap\n", play.Screen);
            Assert.DoesNotContain("pnlHudSlickpooCar", play.Screen);
            play.Do("click Canvas/pnlMap/btnHudFromMap");
            Assert.Contains("panel  " + CarHud + "\n", play.Screen);
            Assert.DoesNotContain("pnlMap", play.Screen);
        }

        [Fact]
        public void G9_ReverseGoesAtHalfSpeedInGearR()
        {
            Play play = Play.Level();
            Use(play, "RCController");
            // Full reverse for 4 s: the gear reads R and the car moves toward +z, away from where
            // forward gas took it.
            play.Do("slide " + Car + "sldGasBrake -1", "wait 4");
            Assert.Equal("R", Label(Dash + "lblGear"));
            Assert.Equal("18", Label(Dash + "lblKMH"));
            Assert.True(Play.Find("RCCar").transform.position.z > 1);
        }

        [Fact]
        public void G9_ReleasedSteeringSpringsBackAndTheCarGoesStraight()
        {
            Play play = Play.Level();
            Use(play, "RCController");
            play.Do("down " + Car + "sldSteering", "slide " + Car + "sldSteering 1", "slide " + Car + "sldGasBrake 1", "wait 1",
                "up " + Car + "sldSteering", "wait 0.5");
            CarController controller = Play.Find("RCCar").GetComponent<CarController>();
            // Releasing the slider springs it back to 0, and the car's steer input follows at
            // once.
            Assert.Equal(0f, Play.Find(Car + "sldSteering").GetComponent<Slider>().value);
            Assert.Equal(0f, controller.SteerInput, 3);
            float heading = controller.transform.eulerAngles.y;
            play.Do("wait 0.3");
            // With no steer input the yaw stays the same to two decimals over 0.3 s of driving.
            Assert.Equal(heading, controller.transform.eulerAngles.y, 2);
        }

        // ---- G10 locked door

        [Fact]
        public void G10_WithoutItsKeyTheDoorSaysWhatIsNeededAndSoundsLocked()
        {
            Play play = Play.Level();
            Use(play, "Door_Locked", AtDoor);
            // Without the key, the notification names the key that is needed.
            Assert.Contains(Notification + "\"To open this you need to find Kitchen key\"", play.Screen);
            // The locked sound plays on the AudioManager's effects source, not on the door.
            Assert.Equal("DoorLocked", Effects.lastPlayed.name);
            play.Do("wait 0.6");
            Assert.False(Play.Find("Door_Locked").GetComponent<MovingInteractableItems>().open);
        }

        [Fact]
        public void G10_WithTheKeyTheDoorSwingsOpenAndShutsOnTheNextUse()
        {
            Play play = Play.Level();
            Use(play, "Key_Kitchen");
            Use(play, "Door_Locked", AtDoor);
            play.Do("wait 0.6");
            Transform door = Play.Find("Door_Locked").transform;
            Assert.Equal(90f, door.eulerAngles.y, 2);
            // Opening plays on the door's own AudioSource, and 0.6 s is enough for the full
            // 90-degree swing.
            Assert.Equal("DoorOpen", door.GetComponent<AudioSource>().lastPlayed.name);
            play.Do("key E", "wait 0.6");
            Assert.Equal(0f, door.eulerAngles.y, 2);
            Assert.False(door.GetComponent<MovingInteractableItems>().open);
            // The key only in the inventory, the hand empty: the door still opens.
            Use(play, "Hammer");
            // Key G leaves the hand empty while the kitchen key stays in the inventory.
            play.Do("key G");
            Use(play, "Door_Locked", AtDoor);
            play.Do("wait 0.6");
            Assert.Contains("inventory Kitchen key\nin hand nothing\n", play.Screen);
            // The door opens with the key only in the inventory, so the key is looked up there,
            // not only in the hand.
            Assert.True(door.GetComponent<MovingInteractableItems>().open);
        }

        [Fact]
        public void G10_AUseWhileTheDoorStillMovesIsIgnored()
        {
            Play play = Play.Level();
            Use(play, "Key_Kitchen");
            Use(play, "Door_Locked", AtDoor);
            // The second E arrives 0.2 s into the swing; had it been taken, the door would end
            // closed.
            play.Do("wait 0.2", "key E", "wait 0.6");
            MovingInteractableItems door = Play.Find("Door_Locked").GetComponent<MovingInteractableItems>();
            Assert.True(door.open);
            Assert.Equal(90f, door.transform.eulerAngles.y, 2);
        }

        // ---- G16 put in place

        [Fact]
        public void G16_TheWireInHandGoesIntoTheSocketAndTheGeneratorOpens()
        {
            Play play = Play.Level();
            Use(play, "GeneratorSocket", AtSocket);
            // The socket takes the Wire item; before it is picked up the socket only names it.
            Assert.Contains(Notification + "\"To open this you need to find Wire\"", play.Screen);
            Use(play, "Wire");
            Use(play, "GeneratorSocket", AtSocket);
            play.Do("wait 2.2");
            Transform wire = Play.Find("Wire").transform;
            // After 2.2 s the wire is detached from the player and sits at the socket.
            Assert.Null(wire.parent);
            Assert.True(Vector3.Distance(Play.Find("GeneratorSocket").transform.position, wire.position) < 0.05f);
            // An empty inventory prints as "inventory " followed straight by the newline.
            Assert.Contains("inventory \n", play.Screen);
            Assert.Contains("in hand nothing\n", play.Screen);
            Assert.True(Play.Find("Generator").GetComponent<Animator>().GetBool("isOpen"));
        }

        [Fact]
        public void G16_TheWireOnlyInTheInventoryIsNotPut()
        {
            Play play = Play.Level();
            Use(play, "Wire");
            // Picking up the hammer puts it in the hand and leaves the wire only in the inventory.
            Use(play, "Hammer");
            Use(play, "GeneratorSocket", AtSocket);
            Assert.Contains(Notification + "\"To open this you need to find Wire\"", play.Screen);
            play.Do("wait 2.2");
            Assert.Contains("inventory Wire, Hamer\n", play.Screen);
            // The wire keeps its parent, so it is still held and was never placed.
            Assert.NotNull(Play.Find("Wire").transform.parent);
            Assert.False(Play.Find("Generator").GetComponent<Animator>().GetBool("isOpen"));
        }

        // ---- G17 TNT

        [Fact]
        public void G17_WithoutTheTntTheGrateIsOnlyRead()
        {
            Play play = Play.Level();
            Use(play, "Grate", AtGrate);
            Assert.Contains(Notification + "\"Hm, what's written there?\"", play.Screen);
            Assert.Equal("GrateKnock", Play.Find("Grate").GetComponent<AudioSource>().lastPlayed.name);
            // 3.2 s is past the full TNT sequence, so no explosion shows that nothing was started.
            play.Do("wait 3.2");
            Assert.False(Active("Explosion"));
        }

        [Fact]
        public void G17_TheTntExplodesAfterTwoSecondsAndTheGrateBreaksASecondLater()
        {
            Play play = Play.Level();
            Use(play, "TntPack");
            Use(play, "Grate", AtGrate);
            // The TNT goes off at two seconds: not at 1.9 s, but by 2.1 s.
            play.Do("wait 1.9");
            Assert.False(Active("Explosion"));
            play.Do("wait 0.2");
            Assert.True(Active("Explosion"));
            // The explosion holder floats with gravity off until it is hidden.
            Assert.False(Play.Find("ExplosionHolder").GetComponent<Rigidbody>().useGravity);
            play.Do("wait 1.1");
            // About a second after the blast (3.2 s in), the whole grate is off, its collider too,
            // the broken grate is shown and the explosion is hidden again.
            Assert.False(Active("Grate"));
            Assert.False(Play.Find("Grate").GetComponent<BoxCollider>().enabled);
            Assert.True(Active("Grate_Broken"));
            Assert.False(Active("ExplosionHolder"));
        }

        // ---- G18 telephone

        [Fact]
        public void G18_ThePhonePlaysItsFirstMessageAndItsLightGoesOff()
        {
            Play play = Play.Level();
            MeshRenderer light = Play.Find("TelephoneLight").GetComponent<MeshRenderer>();
            // The phone's light is on from the start of the level.
            Assert.True(light.enabled);
            Use(play, "Telephone", AtPhone);
            Assert.False(light.enabled);
            Assert.Equal("Telephone message 1", Effects.clip.name);
            Assert.True(Effects.isPlaying);
        }

        [Fact]
        public void G18_OneMessageALightingAndTheNextOnceRelitAfterACatch()
        {
            Play play = Play.Level();
            Use(play, "Telephone", AtPhone);
            play.Do("wait 0.2", "key E");
            // A second E right after the first logs the light removal only once and keeps message
            // 1: one message for each time the light comes on.
            Assert.Single(play.Log, l => l.Contains("Remove shader from telephone gumb"));
            Assert.Equal("Telephone message 1", Effects.clip.name);
            FallToDeath(play);
            // The restart after the fall relights the phone, and the next use moves on to message
            // 2.
            Assert.True(play.Logged("You have 3 more lives!"));
            Assert.True(Play.Find("TelephoneLight").GetComponent<MeshRenderer>().enabled);
            Use(play, "Telephone", AtPhone);
            Assert.Equal("Telephone message 2", Effects.clip.name);
            Assert.False(Play.Find("TelephoneLight").GetComponent<MeshRenderer>().enabled);
        }

        // ---- G23 bear trap, G24 bowling pins

        [Fact]
        public void G23_TheTrapHoldsThePlayerFiveSecondsWithItsSoundAndCallsTheClown()
        {
            Play play = Play.Level();
            play.Do("goto BearTrap_Garage 0 1 0");
            Assert.True(play.Logged("AlarmMustCome"));
            Assert.Contains(" inAlarm\n", play.Screen);
            Assert.Equal("Zamka 1", Effects.clip.name);
            Animator trap = Play.Find("BearTrap_Garage").GetComponent<Animator>();
            Assert.True(trap.GetBool("BearTrap"));
            Vector3 caught = PlayerAt;
            // A second Player collider without a controller (a foot) steps in while he is held.
            GameObject foot = new GameObject("Foot") { tag = "Player" };
            foot.transform.SetParent(GameManager.instance.player.transform, false);
            foot.transform.localPosition = new Vector3(0, -0.8f, 0);
            foot.AddComponent<SphereCollider>();
            // Forward input for a full second must not move the player while the trap holds him.
            play.Do("axis Vertical 1", "wait 1");
            Assert.Equal(caught, PlayerAt);
            play.Do("wait 4.1");
            // After 5.1 s in total the trap lets go, and the forward input carries the player
            // toward -z.
            Assert.True(PlayerAt.z < caught.z - 0.2f);
            Assert.False(trap.GetBool("BearTrap"));
        }

        [Fact]
        public void G24_ThePinsRaiseTheAlarmOnceWithABowlingSound()
        {
            Play play = Play.Level();
            play.Do("goto BowlingPins 0 1 0");
            Assert.True(play.Logged("AlarmMustCome"));
            Assert.Contains(" inAlarm\n", play.Screen);
            // One of two bowling sounds is played, so either name is accepted.
            Assert.Contains(Effects.clip.name, new[] { "bowling1", "bowling2" });
            // The trigger's collider turns off after the first hit, so the alarm comes only once.
            Assert.False(Play.Find("PinsTrigger").GetComponent<BoxCollider>().enabled);
        }

        // ---- G25 light bulb, G26 nails

        [Fact]
        public void G25_TheBulbUnscrewsIntoTheHandAndScrewsBackIn()
        {
            Play play = Play.Level();
            // One mouse click on the mounted bulb and 1.1 s unscrew it into the Hand.
            play.Do("goto Grlo 0 -1.2 1", "look Bulb", "mouse", "wait 1.1");
            Transform bulb = Play.Find("Bulb").transform;
            Assert.Equal("Hand", bulb.parent.name);
            // The bulb's collider is off while it is held.
            Assert.False(bulb.GetComponent<CapsuleCollider>().enabled);
            Assert.Contains("in hand Bulb\n", play.Screen);
            // BulbMounted counts the mounted bulb as 1 and 0 when none is mounted.
            Assert.Equal(0, Play.Find("Grlo").GetComponent<BulbChanging>().BulbMounted);
            play.Do("look Grlo", "mouse", "wait 1.1");
            Assert.Equal("Grlo", bulb.parent.name);
            Assert.True(bulb.GetComponent<CapsuleCollider>().enabled);
            Assert.Equal(1, Play.Find("Grlo").GetComponent<BulbChanging>().BulbMounted);
            Assert.Contains("in hand nothing\n", play.Screen);
            // Screwing the bulb back in leaves the Hand at identity rotation.
            Assert.True(Play.Find("Hand").transform.localRotation == Quaternion.identity);
        }

        [Fact]
        public void G26_AClickPullsTheNailOff()
        {
            Play play = Play.Level();
            play.Do("goto Nail -1.2 -0.5 0", "look Nail", "mouse");
            Assert.False(Active("Nail"));
            // Contains on the log list needs a whole line equal to Nail, unlike Logged, which
            // matches any part of a line.
            Assert.Contains("Nail", play.Log);
        }

        // ---- G37 level parts, lights, music zones

        static void Through(Play play, string zone, params string[] offsets)
        {
            // Each offset is a point 0.5 below the zone's origin and z along its axis. Visiting
            // the offsets in order with 0.1 s each walks the player across the trigger.
            foreach (string z in offsets) play.Do("goto " + zone + " 0 -0.5 " + z, "wait 0.1");
        }

        [Fact]
        public void G37_ThePartsZoneSwapsLevelPartsEachWay()
        {
            Play play = Play.Level();
            Assert.False(Active("Deco_Living"));
            Assert.False(Active("Deco_Attic"));
            // Crossing from +3.7 to -3.6 hides the yard decor and shows the attic decor; crossing
            // back reverses the swap.
            Through(play, "PartsZone", "3.7", "2.25", "0", "-2.25", "-3.6");
            Assert.False(Active("Deco_Yard"));
            Assert.True(Active("Deco_Attic"));
            Through(play, "PartsZone", "-2.25", "0", "2.25", "3.7");
            Assert.True(Active("Deco_Yard"));
            Assert.False(Active("Deco_Attic"));
        }

        [Fact]
        public void G37_LeavingThePartsZoneSidewaysChangesNothing()
        {
            Play play = Play.Level();
            Through(play, "PartsZone", "3.7", "2.25", "0", "-2.25", "-3.6", "-2.25", "0");
            // After the crossing the player returns to the middle and leaves sideways at x 5. The
            // state stays as it was after the crossing, so only leaving through the far side swaps
            // the parts.
            play.Do("goto PartsZone 5 -0.5 0", "wait 0.1");
            Assert.False(Active("Deco_Yard"));
            Assert.True(Active("Deco_Attic"));
        }

        [Fact]
        public void G37_WalkingIntoTheRevealShowsItsPart()
        {
            Play play = Play.Level();
            // Entering the reveal's trigger is enough to show the living-room decor.
            Through(play, "AtticReveal", "0");
            Assert.True(Active("Deco_Living"));
        }

        [Fact]
        public void G37_SwitchZonesSwapPropsAndLampGroups()
        {
            Play play = Play.Level();
            Through(play, "SwitchZone", "0");
            Assert.True(Active("PropsA"));
            Assert.False(Active("PropsB"));
            Assert.True(Active("LightParent_A"));
            // Besides the lamp group being active, its lamp's Light component is switched on.
            Assert.True(Play.Find("Lamp_A1").GetComponent<Light>().enabled);
            Assert.False(Active("LightParent_B"));
            Through(play, "SwitchZoneBack", "0");
            Assert.False(Active("PropsA"));
            Assert.True(Active("PropsB"));
            Assert.False(Active("LightParent_A"));
            Assert.True(Active("LightParent_B"));
        }

        [Fact]
        public void G37_TheRoomLightIsOnWhileThePlayerIsInTheRoomAndTheLampFlickers()
        {
            Play play = Play.Level();
            Assert.False(Active("RoomLight"));
            Through(play, "RoomLightZone", "0");
            Assert.True(Active("RoomLight"));
            // At offset -4 the player is out of the room, and its light is off again.
            Through(play, "RoomLightZone", "-4");
            Assert.False(Active("RoomLight"));
            Light lamp = Play.Find("FlickerLamp").GetComponent<Light>();
            int on = 0;
            for (int i = 0; i < 200; i++)
            {
                play.Do("frames 1");
                if (lamp.enabled) on++;
            }
            // Over 200 frames the lamp must be on in 170 to 199 of them: it goes off at least once
            // but no more than 30 times.
            Assert.InRange(on, 170, 199);
        }

        [Fact]
        public void G37_TheMusicZoneChangesTheBackgroundMusicEachWay()
        {
            Play play = Play.Level();
            Through(play, "MusicZone", "3.7", "2.25", "0", "-2.25", "-3.6");
            Assert.Contains("music  MUSIC ", play.Screen);
            Through(play, "MusicZone", "-2.25", "0", "2.25", "3.7");
            // Crossing back restores the outdoor level theme as the music line.
            Assert.Contains("music  HELLO IT Level theme (outdoors)\n", play.Screen);
        }

        // ---- G40 ladder

        [Fact]
        public void G40_InTheLadderTheVerticalAxisClimbsUpAndDown()
        {
            Play play = Play.Level();
            // Setting the vertical axis back to 0 stops the climb before the height is checked.
            play.Do("goto Ladder 0 1 2.5", "look LadderTop", "axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.InRange(PlayerAt.y, 5.5f, 6.5f);
            play.Do("axis Vertical -1", "wait 0.5", "axis Vertical 0");
            // Half a second of climbing down takes the player from about 6 to between 3 and 4.
            Assert.InRange(PlayerAt.y, 3f, 4f);
        }

        // ---- G41 scares

        [Fact]
        public void G41_TheGhostWhispersThenTheShadowAttacksAndVanishes()
        {
            Play play = Play.Level(prefs: PlayedBefore);
            play.Do("goto GhostTrigger 0 -0.5 0", "look ShadowMark");
            // The whisper plays on the trigger's own AudioSource as soon as the player enters.
            Assert.Equal("Whisper", Play.Find("GhostTrigger").GetComponent<AudioSource>().lastPlayed.name);
            Assert.False(Active("Shadow"));
            play.Do("wait 1.3");
            GameObject shadow = Play.Find("Shadow");
            Assert.True(shadow.activeSelf);
            Assert.Equal("Scream", shadow.GetComponent<AudioSource>().lastPlayed.name);
            Assert.True(shadow.GetComponent<Animator>().GetBool("Attack"));
            // The shadow appears within 1.5 units of the player and plays its attack.
            Assert.True(Vector3.Distance(shadow.transform.position, PlayerAt) < 1.5f);
            play.Do("wait 3.3");
            // After 3.3 s more the shadow is hidden and its attack bool is cleared.
            Assert.False(shadow.activeSelf);
            Assert.False(shadow.GetComponent<Animator>().GetBool("Attack"));
        }

        [Fact]
        public void G41_ThePictureEyesFollowThePlayerInFrontAndStopWhenHeLeaves()
        {
            Play play = Play.Level();
            Transform eyes = Play.Find("PictureEyes").transform;
            Assert.Equal(Vector3.zero, eyes.localPosition);
            play.Do("goto EyePicture 0 -0.6 -2.4", "wait 0.5");
            Vector3 first = eyes.localPosition;
            play.Do("wait 0.5");
            Assert.NotEqual(first, eyes.localPosition);
            // While following, the eyes move only by a few hundredths along x.
            Assert.InRange(eyes.localPosition.x, -0.05f, 0.05f);
            // One frame gives the game time to register that the player left, so left is read
            // after the eyes stopped.
            play.Do("goto EyePicture 0 -0.6 -6", "frames 1");
            Vector3 left = eyes.localPosition;
            play.Do("wait 0.5");
            Assert.Equal(left, eyes.localPosition);
            // Back in front past the moment (26.7 s) the eyes reach the right bound: they go on.
            play.Do("goto EyePicture 0 -0.6 -2.4", "wait 21");
            left = eyes.localPosition;
            play.Do("wait 0.5");
            Assert.NotEqual(left, eyes.localPosition);
        }

        [Fact]
        public void G41_ASecurityCameraThatSeesThePlayerRaisesTheAlarm()
        {
            Play play = Play.Level();
            // 1.1 s in the camera's view is enough for it to raise the alarm.
            play.Do("goto Garage_P0 0 1 0", "wait 1.1");
            Assert.True(play.Logged("AlarmMustCome"));
            Assert.Contains(" inAlarm\n", play.Screen);
        }

        [Fact]
        public void G41_AHitCameraBreaksAndRaisesNoMoreAlarms()
        {
            Play play = Play.Level();
            Use(play, "Hammer");
            // With the hammer in hand, the shoot button is what strikes the camera.
            play.Do("goto SecurityCam_Garage -2 -1.5 0", "look SecurityCam", "click " + Hud + "btnShoot", "wait 0.3");
            // Full paths pick out the sparks and lens of this one camera in the garage sector.
            Assert.True(Play.Find("World/Sektor_Garage/SecurityCam_Garage/Sparks Subtle").GetComponent<ParticleSystem>().isPlaying);
            GameObject lens = Play.Find("World/Sektor_Garage/SecurityCam_Garage/SecurityCam");
            Assert.True(lens.GetComponent<SecurityCamera>().isDisabled);
            Assert.True(lens.GetComponent<Animator>().GetBool("isBroken"));
            play.Do("goto Garage_P0 0 1 0", "wait 1.1");
            int alarms = play.Log.Count(l => l.Contains("AlarmMustCome"));
            play.Do("wait 2");
            // The alarm count taken while the player stands in view must not grow over two more
            // seconds.
            Assert.Equal(alarms, play.Log.Count(l => l.Contains("AlarmMustCome")));
        }

        // ---- G46 smaller parts

        [Fact]
        public void G46_TheKeySaysUnlockInItsLockAndWrongKeyInAnother()
        {
            Play play = Play.Level();
            Use(play, "DemoKey");
            play.Do("goto DemoLock");
            // Walking with the key into its lock logs an Unlock line and no Wrong KEY line.
            Assert.Contains("Unlock", play.Log);
            Assert.DoesNotContain("Wrong KEY", play.Log);
            play.Do("goto DemoLockWrong");
            Assert.Contains("Wrong KEY", play.Log);
        }

        [Fact]
        public void G46_AClickSendsTheAgentToThePointWhichItReachesOverItsLinkOnAParabola()
        {
            Play play = Play.Level();
            play.Do("goto ClickAgent 1 1 3", "look ClickTarget", "mouse");
            NavMeshAgent agent = Play.Find("ClickAgent").GetComponent<NavMeshAgent>();
            // Clicking the target sets the agent's destination at once to this ground point.
            Assert.True(Vector3.Distance(new Vector3(25, 0.05f, -7.5f), agent.destination) < 0.1f);
            play.Do("wait 0.7");
            Assert.True(agent.isOnOffMeshLink);
            // After 0.7 s the agent is on its off-mesh link and has risen to the top part of the
            // jump's parabola.
            Assert.InRange(agent.transform.position.y, 1.5f, 2.1f);
            play.Do("wait 1.2");
            Assert.False(agent.isOnOffMeshLink);
            // 1.2 s later the agent is off the link and within 0.2 of the clicked point.
            Assert.True(Vector3.Distance(new Vector3(25, 0.05f, -7.5f), agent.transform.position) < 0.2f);
        }

        [Fact]
        public void G46_InteractableSwingsTheOldDoorOpenAndShut()
        {
            Play play = Play.Level();
            Use(play, "OldDoor", "0 -0.1 1.5");
            play.Do("wait 2.5");
            Transform leaf = Play.Find("OldDoor_Leaf").transform;
            // Precision 0 compares whole degrees: after 2.5 s the leaf has swung to 270.
            Assert.Equal(270f, leaf.localEulerAngles.y, 0);
            play.Do("wait 0.6", "key E", "wait 2.5");
            // Euler angles wrap at 360, so the closed leaf may read just under 360 or just over 0.
            Assert.True(leaf.localEulerAngles.y > 359 || leaf.localEulerAngles.y < 1);
        }

        [Fact]
        public void G46_ARestartPutsTheBrokenWindowsShardsBack()
        {
            Play play = Play.Level();
            Use(play, "Window_Kitchen", "-1.6 -0.5 0");
            play.Do("wait 0.5");
            // The window is broken and the shards are given half a second to fall. The fall waits
            // only 4.9 s, so the shards are checked before the restart.
            FallToDeath(play, 4.9f);
            Transform shard = Play.Find("Shard_1").transform;
            Assert.True(shard.localPosition.y < -1);
            play.Do("wait 0.2");
            Assert.True(play.Logged("You have 3 more lives!"));
            // 0.2 s more adds up to the 5.1 s restart, which puts the shard back near its place.
            Assert.InRange(shard.localPosition.y, 0.3f, 0.5f);
        }

        [Fact]
        public void G46_TheAtticDoorDressesTheClownInItsSecondOutfit()
        {
            Play play = Play.Level();
            Assert.False(Active("Clown(Clone)/Model/Hat"));
            Use(play, "SecondFloorKey");
            Use(play, "Door_Attic", "0 -0.1 -1.4");
            play.Do("wait 0.6");
            Assert.True(Play.Find("Door_Attic").GetComponent<MovingInteractableItems>().open);
            // Opening the attic door with its key shows the hat and hides the hair.
            Assert.True(Active("Clown(Clone)/Model/Hat"));
            Assert.False(Active("Clown(Clone)/Model/Hair"));
            Material[] dress = Play.Find("Clown(Clone)/Model/Body").GetComponent<SkinnedMeshRenderer>().materials;
            // Material slots 1 and 3 of the body are the ones that change for the second outfit.
            Assert.Equal(new[] { "outfit2", "feet2" }, new[] { dress[1].name, dress[3].name });
        }

        [Fact]
        public void G46_TheMatchboxLightIsOnOnlyWhileItsBodyRests()
        {
            Play play = Play.Level();
            Light light = Play.Find("SleepLight").GetComponent<Light>();
            Assert.True(light.enabled);
            // E picks up the matchbox and G drops it, so its body is moving 0.1 s later and the
            // light is off.
            play.Do("goto SleepBox -1.2 0.75 0", "look SleepBox", "wait 0.2", "key E", "key G", "wait 0.1");
            Assert.False(light.enabled);
            play.Do("wait 1");
            // A second later the body rests and the light is on again.
            Assert.True(light.enabled);
        }

        [Fact]
        public void G46_TheShakingCameraMovesAroundItsPlace()
        {
            Play play = Play.Level();
            Transform cam = Play.Find("ShakeCam").transform;
            // The shake is started by calling the component directly, not through gameplay.
            cam.GetComponent<CameraShake>().ShakeChange(true);
            Vector3 first = cam.localPosition;
            play.Do("wait 0.1");
            Assert.NotEqual(first, cam.localPosition);
            // While shaking, the camera stays within 0.05 of its rest position.
            Assert.True(Vector3.Distance(new Vector3(24.5f, 2.8f, -7.5f), cam.localPosition) <= 0.05f);
            play.Do("wait 1");
            // After another second the shake is over and the camera is exactly at its rest
            // position.
            Assert.Equal(new Vector3(24.5f, 2.8f, -7.5f), cam.localPosition);
        }

        [Fact]
        public void G46_TheHudShowsTheFrameRate()
        {
            // The FPS label prints the frame rate with two decimals followed by fps.
            Assert.Contains("text   " + Hud + "lblFPS = \"64.00 fps\"\n", Play.Level().Screen);
        }

        [Fact]
        public void G46_TheCornerMarkIsPlacedAtTheCanvasTopRight()
        {
            Play.Level();
            // The mark's world position has to equal the top-right corner of the canvas.
            Assert.Equal(new Vector3(2880, 1620, 0), Play.Find("Canvas/CornerMark").transform.position);
        }

        [Fact]
        public void G46_CollectReturnsTheTaggedMeshAndTerrain()
        {
            Play.Level();
            // The list starts with one stray entry; Collect takes it by ref, and exactly two
            // results show the entry is not kept.
            List<NavMeshBuildSource> sources = new List<NavMeshBuildSource> { new NavMeshBuildSource() };
            NavMeshSourceTag.Collect(ref sources);
            Assert.Equal(2, sources.Count);
            Assert.Equal(NavMeshBuildSourceShape.Mesh, sources[0].shape);
            Assert.Same(Play.Find("NavSource_Mesh").GetComponent<MeshFilter>().sharedMesh, sources[0].sourceObject);
            Assert.Equal(NavMeshBuildSourceShape.Terrain, sources[1].shape);
            Transform terrain = Play.Find("Ground_Terrain").transform;
            Assert.Same(terrain.GetComponent<Terrain>().terrainData, sources[1].sourceObject);
            // A terrain source keeps only the terrain's position, so its transform maps the origin
            // onto it.
            Assert.Equal(terrain.position, sources[1].transform.MultiplyPoint3x4(Vector3.zero));
        }
    }
}
