/*
 * Drives the first and second levels through scripted command strings and checks how the world,
 * the bots, the sectors and the restart respond. Every test begins with Play.Level, sends commands
 * through Do, and then reads scene objects by name through Play.Find and shared state through
 * GameManager.instance and AudioManager.instance. The static helpers wrap the common lookups, and
 * Until polls the game in quarter-second waits. Timings in the assertions count from the commands'
 * waits, so the order and length of each wait matter.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

namespace Game.Tests
{
    // Scenes 1 and 2: the level's world and its bots (jobs G20-G22, G31, G33, G38, G39, G42) and
    // the rules they rest on: the clown's sight, the street and ledge waits, sector difficulty and
    // the restart that applies a changed sector.
    public class WorldTests
    {
        /// <summary>
        /// The goto point is the same one G38 uses to stand on the kitchen side of this window. The
        /// 0.2 s wait lets the look settle before E is pressed.
        /// </summary>
        static readonly string[] BreakWindow = { "goto Window_Kitchen -1.6 -0.5 0", "look Window_Kitchen", "wait 0.2", "key E" };
        static readonly string[] RingDoorbell = { "goto Doorbell 0 -0.4 1.55", "look Doorbell", "wait 0.2", "key E" };
        static readonly string[] UseCrow = { "goto Crow(Clone) -1.5 -0.5 0", "look Crow(Clone)", "wait 0.2", "key E" };
        /// <summary>
        /// The yard connector has to be crossed before the kitchen one, with a 0.1 s wait after
        /// each, so that each trigger can record the crossing. The route ends one unit above
        /// Kitchen_P0, where G38 expects the room Zero_Kitchen.
        /// </summary>
        static readonly string[] IntoKitchen = { "goto Connector_Yard_Front 0 -0.25 0", "wait 0.1", "goto Connector_Kitchen_Front 0 -0.25 0", "wait 0.1", "goto Kitchen_P0 0 1 0" };
        /// <summary>
        /// The two ledge steps have to come before DeathGround:
        /// G33_TheGroundKillsOnlyRightAfterTheLedge shows that touching the ground without this
        /// lead-in costs no life.
        /// </summary>
        static readonly string[] FallFromLedge = { "goto JumpLedge 0 -0.5 0", "wait 0.1", "goto JumpLedge 0 0 -2.5", "wait 0.1", "goto DeathGround" };

        /// <summary>
        /// A cast, not an as, so the property throws InvalidCastException when the level's bot is
        /// not a BotClown. The level-2 test reads its BotDino bots by name for this reason.
        /// </summary>
        static BotClown Clown
        {
            get { return (BotClown)GameManager.instance.bot; }
        }

        static Transform Player
        {
            get { return GameManager.instance.player.transform; }
        }

        static Sektor Sector(string name)
        {
            return Play.Find(name).GetComponent<Sektor>();
        }

        static AudioSource Sound(string name)
        {
            return Play.Find(name).GetComponent<AudioSource>();
        }

        /// <summary>
        /// Distance on the x–z plane only, so height differences never count; for example (0,5,0)
        /// and (3,0,4) are 5 apart.
        /// </summary>
        static float Flat(Vector3 a, Vector3 b)
        {
            return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
        }

        static int ClownAnim()
        {
            // Reads the animator's AnimState integer, which the tests compare with ClownAnimState
            // values cast to int.
            return Clown.anim.GetInteger("AnimState");
        }

        // Lets the game run until the condition holds, for at most that many seconds.
        static bool Until(Play play, Func<bool> done, float seconds)
        {
            // The condition is checked before each 0.25 s wait, so it costs no wait if it already
            // holds. A 12 s limit allows at most 48 waits. The result re-evaluates the condition
            // once more, and the quarter-second steps widen the timing ranges the tests accept.
            for (float t = 0; t < seconds && !done(); t += 0.25f) play.Do("wait 0.25");
            return done();
        }

        [Fact]
        public void G20_BreakingAWindowBreaksItRaisesItsSectorAndTheClownMustCome()
        {
            Play play = Play.Level();
            play.Do(BreakWindow);
            GameObject window = Play.Find("Window_Kitchen");
            Assert.False(window.GetComponent<BoxCollider>().enabled);
            Assert.False(window.GetComponent<MeshRenderer>().enabled);
            Assert.False(window.GetComponent<InteractableItem>().canInteract);
            Assert.True(Play.Find("Window_Kitchen_Broken").activeInHierarchy);
            Assert.True(window.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("GlassBreak", window.GetComponent<AudioSource>().lastPlayed.name);
            Sektor kitchen = Sector("Sektor_Kitchen");
            // Compared to three decimals. The crow tests read 0.96 for this sector before an alarm
            // and 1.01 after one.
            Assert.Equal(1.01f, kitchen.difficulty, 3);
            Assert.Equal(1, kitchen.sectorLevel);
            Assert.True(kitchen.sectorChangedAndWaiting);
            Assert.Equal(Room.Zero_Kitchen, GameManager.instance.playerSector);
            Assert.Equal(StateOfClown.inAlarm, Clown.clownLogicState);
            Assert.Equal((int)ClownAnimState.run, ClownAnim());
            // The clown runs to the player's current spot, within 0.1 units on the x–z plane.
            Assert.True(Flat(Clown.agent.destination, Player.position) < 0.1f);
            float before = Flat(Clown.transform.position, Player.position);
            play.Do("wait 2");
            // Over 2 s the gap must shrink by more than 3 units, an average above 1.5 units per
            // second.
            Assert.True(Flat(Clown.transform.position, Player.position) < before - 3);
        }

        [Fact]
        public void G20_TheClownCatchesAtTheWindowAndTheRestartRepairsItAndRaisesTheSectorsObstacle()
        {
            Play play = Play.Level();
            play.Do(BreakWindow);
            // The barricade is inactive before the catch, so its activation below can only come
            // from the restart.
            Assert.False(Play.Find("KitchenBarricade").activeSelf);
            // The level starts with 4 lives, and the catch must take one within 12 s.
            Assert.True(Until(play, () => GameManager.instance.leftLives == 3, 12));
            Assert.True(Flat(Clown.transform.position, Player.position) < 1.2f);
            // G33 shows the restart comes between 4.8 s and 5.1 s after a death, so 5.2 s is past
            // it.
            play.Do("wait 5.2");
            GameObject window = Play.Find("Window_Kitchen");
            Assert.True(GameManager.instance.gameIsRuning);
            Assert.True(window.GetComponent<BoxCollider>().enabled);
            Assert.True(window.GetComponent<MeshRenderer>().enabled);
            Assert.True(window.GetComponent<InteractableItem>().canInteract);
            Assert.True(Play.Find("KitchenBarricade").activeInHierarchy);
            Sektor kitchen = Sector("Sektor_Kitchen");
            // After the restart the flag clears but sectorLevel stays 1: the restart applies the
            // waiting change instead of raising the level again.
            Assert.False(kitchen.sectorChangedAndWaiting);
            Assert.Equal(1, kitchen.sectorLevel);
            // The clown came through the window's link, which sleeps until the player walks there
            // once the clown has gone.
            NavMeshLink link = Play.Find("WindowLink_Kitchen").GetComponent<NavMeshLink>();
            Assert.False(link.isActiveAndEnabled);
            // Waits until the clown is more than 3 units (on the x–z plane) from the link, then
            // steps on the trigger.
            Assert.True(Until(play, () => Flat(Clown.transform.position, link.transform.position) > 3, 10));
            // "frames 1" gives the trigger one frame to wake the link before the check.
            play.Do("goto LinkSleepTrigger", "frames 1");
            Assert.True(link.isActiveAndEnabled);
        }

        [Fact]
        public void G21_AnUnfedCrowAsksForFoodAndRaisesTheAlarm15SecondsAfterThePlayerCame()
        {
            Play play = Play.Level();
            play.Do(UseCrow);
            Assert.Contains("pnlNotification/lblNotification = \"Feed crow or run!!!\"", play.Screen);
            // The crow's wait counts from the player's arrival: the 0.2 s wait in UseCrow plus
            // 14.45 s gives 14.65 s, below 15, so there is no alarm yet.
            play.Do("wait 14.45");
            Assert.NotEqual(StateOfClown.inAlarm, Clown.clownLogicState);
            Assert.Equal(0.96f, Sector("Sektor_Kitchen").difficulty, 3);
            // Another 0.6 s brings the total to 15.25 s, past the limit.
            play.Do("wait 0.6");
            AudioSource crow = Sound("Crow(Clone)");
            Assert.Equal("CrowAlarm", crow.clip.name);
            Assert.True(crow.isPlaying);
            Assert.Equal(StateOfClown.inAlarm, Clown.clownLogicState);
            Assert.Equal(Room.Zero_Kitchen, GameManager.instance.playerSector);
            // The alarm raises the kitchen from 0.96 to 1.01, the same value a broken window
            // gives.
            Assert.Equal(1.01f, Sector("Sektor_Kitchen").difficulty, 3);
        }

        [Fact]
        public void G21_FeedingTheCrowBeforeItsAlarmPlacesAGiftAndTheCrowLeavesSilently()
        {
            Play play = Play.Level();
            // Picks up the cookie first, so the crow can be fed.
            play.Do("goto Cookie 0 0.5 1.2", "look Cookie", "wait 0.2", "key E");
            // 13.5 s plus UseCrow's 0.2 s is 13.7 s, still before the 15 s alarm.
            play.Do("goto Crow(Clone) -1.5 -0.5 0", "wait 13.5");
            play.Do(UseCrow);
            GameObject gift = Play.Find("posteri_34(Clone)");
            Vector3 spawn = Play.Find("GiftSpawn").transform.position;
            Assert.True(gift.activeInHierarchy);
            // The gift lands at GiftSpawn on the x–z plane, at height 0.15 to two decimals.
            Assert.True(Flat(gift.transform.position, spawn) < 0.01f);
            Assert.Equal(0.15f, gift.transform.position.y, 2);
            AudioSource crow = Sound("Crow(Clone)");
            Assert.True(crow.isPlaying);
            Assert.Equal("CrowGift", crow.lastPlayed.name);
            Assert.DoesNotContain("Feed crow", play.Screen);
            // 3.1 s after the feeding the crow is inactive, and the sector has kept its pre-alarm
            // 0.96.
            play.Do("wait 3.1");
            Assert.False(Play.Find("Crow(Clone)").activeSelf);
            Assert.NotEqual(StateOfClown.inAlarm, Clown.clownLogicState);
            Assert.Equal(0.96f, Sector("Sektor_Kitchen").difficulty, 3);
        }

        [Fact]
        public void G22_TheDoorbellRingsAndTheClownComesToItsSpot()
        {
            Play play = Play.Level();
            play.Do(RingDoorbell);
            AudioSource bell = Sound("Doorbell");
            Assert.True(bell.isPlaying);
            Assert.Equal("DoorBell", bell.lastPlayed.name);
            // Ringing from outside puts the player in Outside_All, and the bell alone raises the
            // alarm.
            Assert.Equal(Room.Outside_All, GameManager.instance.playerSector);
            Assert.Equal(StateOfClown.inAlarm, Clown.clownLogicState);
            // Records the ringing spot before the player leaves, so the test checks that the clown
            // goes to the bell's spot rather than to the player.
            Vector3 spot = Player.position;
            play.Do("goto SpawnPosition");
            Assert.True(Until(play, () => Flat(Clown.transform.position, spot) < 0.5f, 15));
            play.Do("wait 1.5");
            // 1.5 s after arriving the clown is searching (inChaseDontSee) and has caught no one,
            // so the lives stay at 4.
            Assert.Equal(StateOfClown.inChaseDontSee, Clown.clownLogicState);
            Assert.True(Flat(Clown.transform.position, spot) < 0.5f);
            Assert.Equal(4, GameManager.instance.leftLives);
        }

        [Fact]
        public void G31_TheClownWalksItsRoutinePointsThenTakesAnotherSectorsRoutine()
        {
            Play play = Play.Level();
            BotClown clown = Clown;
            Assert.Equal(StateOfClown.inPoint, clown.clownLogicState);
            Assert.Equal("Sektor_Living", clown.CurrentSektor.name);
            Assert.Equal(0, clown.CurrentPoint);
            // After 2.5 s at point 0 the clown heads for point 1, walking at 1.3; the chase test
            // reads a speed of 2.
            play.Do("wait 2.5");
            Assert.Equal(StateOfClown.inMove, clown.clownLogicState);
            Assert.Equal(1, clown.CurrentPoint);
            Assert.True(Flat(clown.agent.destination, Play.Find("Living_P1").transform.position) < 0.01f);
            Assert.Equal(1.3f, clown.agent.speed);
            // Within 14 s it stands at point 2 and is inPoint, within 0.3 units of Living_P2.
            Assert.True(Until(play, () => clown.clownLogicState == StateOfClown.inPoint && clown.CurrentPoint == 2, 14));
            Assert.True(Flat(clown.transform.position, Play.Find("Living_P2").transform.position) < 0.3f);
            // After its last point it takes another sector's routine within 8 s and starts moving.
            Assert.True(Until(play, () => clown.CurrentSektor.name != "Sektor_Living", 8));
            Assert.Equal(StateOfClown.inMove, clown.clownLogicState);
        }

        [Fact]
        public void G31_TheClownFollowsThePlayersRoomOpeningTheDoorOnTheWay()
        {
            Play play = Play.Level();
            play.Do(IntoKitchen);
            play.Do("goto SpawnPosition");
            MovingInteractableItems door = Play.Find("Door_Locked").GetComponent<MovingInteractableItems>();
            // The clown follows the player into the kitchen sector within 11 s, while the door is
            // still closed.
            Assert.True(Until(play, () => Clown.CurrentSektor.room == Room.Zero_Kitchen, 11));
            Assert.False(door.open);
            Assert.True(Until(play, () => door.open, 8));
            // The door opens while the clown is still on the far side, below z -63.5. After 0.6 s
            // it stands at 90 degrees.
            Assert.True(Clown.transform.position.z < -63.5f);
            play.Do("wait 0.6");
            Assert.Equal(90f, door.transform.eulerAngles.y, 1);
            // It closes once the clown has passed above z -62, and 0.6 s later it is back at 0
            // degrees.
            Assert.True(Until(play, () => !door.open, 5));
            Assert.True(Clown.transform.position.z > -62f);
            play.Do("wait 0.6");
            Assert.Equal(0f, door.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void G31_TheClownSeesChasesLosesSightSearchesAndGivesUp()
        {
            Play play = Play.Level();
            play.Do("goto Living_P1 0 1 0");
            // The player stands one unit above Living_P1 in the clown's starting sector, and the
            // clown must start chasing within 3 s.
            Assert.True(Until(play, () => Clown.clownLogicState == StateOfClown.inChase, 3));
            Assert.True(Clown.pendrek.activeSelf);
            Assert.Equal((int)ClownAnimState.run, ClownAnim());
            Assert.Equal(2f, Clown.agent.speed);
            // The second AudioSource on the AudioManager carries the effects; the index needs at
            // least two such components.
            AudioSource effects = AudioManager.instance.GetComponents<AudioSource>()[1];
            Assert.Equal("Trci 1", effects.clip.name);
            Assert.True(effects.isPlaying);
            // Moving the player to SpawnPosition breaks sight: 0.2 s later the clown searches,
            // with canGo at seePlayer.
            play.Do("goto SpawnPosition", "wait 0.2");
            Assert.Equal(StateOfClown.inChaseDontSee, Clown.clownLogicState);
            Assert.Equal(CanGoInFunction.seePlayer, Clown.canGo);
            float lost = Time.timeSinceLevelLoad;
            // It still searches 15 s after losing sight. It then has at most 9 more seconds (a 24
            // s ceiling), and the range requires the switch to inMove between 21 s and 23 s.
            play.Do("wait 15");
            Assert.Equal(StateOfClown.inChaseDontSee, Clown.clownLogicState);
            Assert.True(Until(play, () => Clown.clownLogicState == StateOfClown.inMove, 9));
            Assert.InRange(Time.timeSinceLevelLoad - lost, 21f, 23f);
            Assert.False(Clown.pendrek.activeSelf);
            Assert.Equal(4, GameManager.instance.leftLives);
        }

        [Fact]
        public void G31_TheClownWaitsAtTheStreetSpotThenGoesBackToItsRoutine()
        {
            Play play = Play.Level();
            play.Do(RingDoorbell);
            // Runs to the street zone after the bell, so the clown ends at StreetSpot rather than
            // at the door.
            play.Do("goto StreetZone 0 -0.5 5");
            Vector3 spot = Play.Find("StreetSpot").transform.position;
            // A full 3D distance here, so height must match as well.
            Assert.True(Until(play, () => Vector3.Distance(Clown.transform.position, spot) < 0.2f, 25));
            float reached = Time.timeSinceLevelLoad;
            play.Do("wait 1");
            // 1 s after arriving the clown waits at the spot: inChase with stayAndDelayStreet and
            // the idleWthroughWindow animation.
            Assert.Equal(StateOfClown.inChase, Clown.clownLogicState);
            Assert.Equal(CanGoInFunction.stayAndDelayStreet, Clown.canGo);
            Assert.Equal((int)ClownAnimState.idleWthroughWindow, ClownAnim());
            // It holds the spot 13 s later, then goes back to its routine 15 s to 17.5 s after
            // arriving, allowing for Until's quarter-second steps.
            play.Do("wait 13");
            Assert.True(Vector3.Distance(Clown.transform.position, spot) < 0.2f);
            Assert.True(Until(play, () => Clown.clownLogicState == StateOfClown.inMove, 5));
            Assert.InRange(Time.timeSinceLevelLoad - reached, 15f, 17.5f);
            Assert.False(Clown.pendrek.activeSelf);
            Assert.Equal(4, GameManager.instance.leftLives);
        }

        [Fact]
        public void G31_TheClownWaitsBelowTheLedgeWhereItCannotReachThePlayer()
        {
            Play play = Play.Level();
            play.Do("goto Living_P1 0 1 0");
            Assert.True(Until(play, () => Clown.clownLogicState == StateOfClown.inChase, 3));
            // Once the chase starts, the player climbs the ledge, which the clown waits below.
            play.Do("goto JumpLedge 0 -0.5 0");
            Vector3 spot = Play.Find("JumpLedgeSpot").transform.position;
            Assert.True(Until(play, () => Flat(Clown.transform.position, spot) < 0.2f, 14));
            // After 3 s at JumpLedgeSpot the clown is still waiting, the game runs and no life has
            // been lost.
            play.Do("wait 3");
            Assert.True(Flat(Clown.transform.position, spot) < 0.2f);
            Assert.Equal((int)ClownAnimState.idleWthroughWindow, ClownAnim());
            Assert.True(GameManager.instance.gameIsRuning);
            Assert.Equal(4, GameManager.instance.leftLives);
        }

        [Fact]
        public void G31_SightStopsAtWallsAndOutsideTheFieldOfViewButNotCloseBehind()
        {
            Play play = Play.Level();
            // Kitchen_P3 is out of the clown's sight, so it stays at its point.
            play.Do("goto Kitchen_P3 0 1 0", "wait 1.5");
            Assert.Equal(StateOfClown.inPoint, Clown.clownLogicState);
            // At Living_P3 the clown keeps walking its routine even though it is less than 12
            // units from the player.
            play.Do("goto Living_P3 0 1 0", "wait 2.5");
            Assert.Equal(StateOfClown.inMove, Clown.clownLogicState);
            Assert.True(Vector3.Distance(Clown.transform.position, Player.position) < 12);
            // Standing 2.5 units off the clown on x and 0.6 up starts a chase within 0.1 s.
            play.Do("goto Clown(Clone) -2.5 0.6 0", "wait 0.1");
            Assert.Equal(StateOfClown.inChase, Clown.clownLogicState);
        }

        [Fact]
        public void G33_AFallFromTheLedgeCostsALifeAndRestartsAfterFiveSeconds()
        {
            Play play = Play.Level();
            play.Do(FallFromLedge);
            // All the death effects hold right after the fall: the death camera animates, one life
            // is lost, the game stops, the player cannot move, and the screen shows the blood
            // image and the catch music.
            GameObject camDeath = Play.Find("CamDeath");
            Assert.True(camDeath.activeInHierarchy);
            Assert.True(camDeath.GetComponent<Animation>().isPlaying);
            Assert.Equal(3, GameManager.instance.leftLives);
            Assert.False(GameManager.instance.gameIsRuning);
            Assert.False(Player.GetComponent<FirstPersonController>().m_canMove);
            Assert.Contains("image  Canvas/pnlHud/BloodScreen\n", play.Screen);
            Assert.Contains("music  HELLO IT SFX Klovn hvatanje 1\n", play.Screen);
            // At 4.8 s the game is still stopped, and at 5.1 s it has restarted. This bounds the
            // restart delay that the window test relies on.
            play.Do("wait 4.8");
            Assert.False(GameManager.instance.gameIsRuning);
            play.Do("wait 0.3");
            Assert.False(camDeath.activeSelf);
            Assert.True(GameManager.instance.gameIsRuning);
            Assert.True(Player.GetComponent<FirstPersonController>().m_canMove);
            // The player is placed exactly at SpawnPositionRestart, the lost life stays lost, and
            // the clown resumes moving.
            Assert.Equal(Play.Find("SpawnPositionRestart").transform.position, Player.position);
            Assert.Equal(3, GameManager.instance.leftLives);
            Assert.Equal(StateOfClown.inMove, Clown.clownLogicState);
            Assert.DoesNotContain("BloodScreen", play.Screen);
        }

        [Fact]
        public void G33_TheGroundKillsOnlyRightAfterTheLedge()
        {
            Play play = Play.Level();
            // Touching DeathGround without the ledge first costs nothing.
            play.Do("goto DeathGround", "wait 0.2");
            // The ledge is followed by a detour through the back connector and Kitchen_P3 before
            // the ground, so the ground is no longer right after the ledge, and no life is lost.
            play.Do("goto JumpLedge 0 -0.5 0", "wait 0.1", "goto Connector_Kitchen_Back 0 -0.25 0", "wait 0.1", "goto Kitchen_P3 0 1 0", "wait 0.1", "goto DeathGround", "wait 0.2");
            Assert.Equal(4, GameManager.instance.leftLives);
            Assert.True(GameManager.instance.gameIsRuning);
            Assert.False(Play.Find("CamDeath").activeInHierarchy);
        }

        [Fact]
        public void G38_ConnectorsRecordTheRoomAndWindowEntrancesSwitchInsideAndOutside()
        {
            Play play = Play.Level();
            play.Do(IntoKitchen);
            FirstPersonController walker = Player.GetComponent<FirstPersonController>();
            Assert.Equal(Room.Zero_Kitchen, GameManager.instance.playerSector);
            // The screen reports the player's position with the recorded room.
            Assert.Contains("player (-4.0, 1.0, -51.0), room Zero_Kitchen\n", play.Screen);
            // Entering the kitchen sets the kitchen to 1.01, and the yard reads 0.05.
            Assert.Equal(1.01f, Sector("Sektor_Kitchen").difficulty, 3);
            Assert.Equal(0.05f, Sector("Sektor_Yard").difficulty, 3);
            // Inside, the walk speed is 2.5 and the house music plays. Outside the window the
            // speed is 3.2 and the outdoor theme plays.
            Assert.Equal(2.5f, walker.m_WalkSpeed);
            Assert.Contains("music  Kuca klovna\n", play.Screen);
            play.Do("goto Window_Kitchen 1 -0.5 0");
            Assert.Equal(3.2f, walker.m_WalkSpeed);
            Assert.Contains("music  HELLO IT Level theme (outdoors)\n", play.Screen);
            // Returning to the inner side of the window switches both back.
            play.Do("goto Window_Kitchen -1.6 -0.5 0");
            Assert.Equal(2.5f, walker.m_WalkSpeed);
            Assert.Contains("music  Kuca klovna\n", play.Screen);
        }

        [Fact]
        public void G38_ARaiseBelowTheSectorsNextStepKeepsItsLevel()
        {
            Play play = Play.Level();
            play.Do("goto Connector_Yard_Garage 0 -0.25 0", "wait 0.1", "goto Connector_Garage_Yard 0 -0.25 0", "wait 0.1", "goto Garage_P0 0 1 0");
            Sektor garage = Sector("Sektor_Garage");
            Assert.Equal(Room.Zero_Garadge, GameManager.instance.playerSector);
            // The garage reads 0.75 yet stays at sectorLevel 2 with no change waiting, so entering
            // it raises nothing.
            Assert.Equal(0.75f, garage.difficulty, 3);
            Assert.Equal(2, garage.sectorLevel);
            Assert.False(garage.sectorChangedAndWaiting);
        }

        [Fact]
        public void G39_GroundZonesSetThePlayersGroundAndTheClownsStepSounds()
        {
            Play play = Play.Level();
            FirstPersonController walker = Player.GetComponent<FirstPersonController>();
            AudioSource foot = Clown.transform.Find("FootL").GetComponent<AudioSource>();
            // The clown's left foot starts with a clip whose name begins with "stone".
            Assert.StartsWith("stone", foot.clip.name);
            play.Do("goto Yard_P0 0 1 0", "wait 0.2");
            Assert.Equal(Ground.grass, walker.ground);
            play.Do(BreakWindow);
            // BreakWindow ends on the kitchen side of the window, which is wood ground.
            Assert.Equal(Ground.wood, walker.ground);
            play.Do("goto SpawnPosition", "wait 0.2");
            Assert.Equal(Ground.stone, walker.ground);
            // The clown, drawn by the broken window, reaches wood within 9 s. Its foot clip
            // changes within 4 more seconds, and it is past z -62, the same threshold as the door
            // test.
            Assert.True(Until(play, () => Clown.ground == Ground.wood, 9));
            Assert.True(Until(play, () => foot.clip.name.StartsWith("wood"), 4));
            Assert.True(Clown.transform.position.z > -62);
        }

        [Fact]
        public void G42_TwoDinosPatrolThenChaseAndCatch()
        {
            // Level 2 has two bots, both BotDino. Each starts one unit above its first point and
            // is inPoint.
            Play play = Play.Level(2);
            BotDino triceratops = Play.Find("Triceratops(Clone)").GetComponent<BotDino>();
            BotDino rex = Play.Find("Rex(Clone)").GetComponent<BotDino>();
            Assert.Equal(2, GameManager.instance.allBots.Count);
            Assert.Equal(Play.Find("Yard_P0").transform.position + Vector3.up, triceratops.transform.position);
            Assert.Equal(Play.Find("Kitchen_P0").transform.position + Vector3.up, rex.transform.position);
            Assert.Equal(StateOfClown.inPoint, triceratops.dinoState);
            Assert.Equal(StateOfClown.inPoint, rex.dinoState);
            // After 3.5 s both are moving, and the triceratops has passed x -3.5.
            play.Do("wait 3.5");
            Assert.Equal(StateOfClown.inMove, triceratops.dinoState);
            Assert.Equal(StateOfClown.inMove, rex.dinoState);
            Assert.True(triceratops.transform.position.x > -3.5f);
            // At the yard's end it may draw its last sector: it draws the garage and walks to the garage's nearest point.
            Assert.True(Until(play, () => triceratops.CurrentSektor.name == "Sektor_Garage", 20));
            // In the garage its point is 3, the nearest one.
            Assert.Equal(3, triceratops.CurrentPoint);
            // Standing at Yard_P2 starts a chase within 0.2 s.
            play.Do("goto Yard_P2 0 1 0", "wait 0.2");
            Assert.Equal(StateOfClown.inChase, triceratops.dinoState);
            // The catch within 8 s costs a life. The dino returns to inPoint with the bitte
            // animation, its end camera turns on, and the game stops.
            Assert.True(Until(play, () => GameManager.instance.leftLives == 3, 8));
            Assert.Equal(StateOfClown.inPoint, triceratops.dinoState);
            Assert.Equal((int)DinoAnim.bitte, triceratops.anim.GetInteger("AnimState"));
            Assert.True(Flat(triceratops.transform.position, Player.position) < 1.2f);
            Assert.True(triceratops.camForEnd.gameObject.activeSelf);
            Assert.Contains("image  Canvas/pnlHud/BloodScreen\n", play.Screen);
            Assert.False(GameManager.instance.gameIsRuning);
        }
    }
}
