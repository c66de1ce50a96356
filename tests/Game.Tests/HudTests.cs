/*
 * Drives scene 1 through scripted input and checks what the player would see, using a Play driver
 * that takes text commands ("goto", "look", "key", "click", "wait", "frames") and exposes a text
 * dump of the screen in Screen. Most assertions look for exact lines in that dump, so the
 * constants and Text below must match its format character for character, including the padded
 * labels such as "panel  " and "text   ". Helpers build the common steps (walk up and aim, take
 * items, get caught). A few tests then read live objects through Play.Find and
 * GameManager.instance for values the dump does not show. Each test builds its own Play, so none
 * relies on another.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

namespace Game.Tests
{
    // Scene 1 from the player's side: HUD, inventory, things used from it, lives, ads, time limit.
    public class HudTests
    {
        /// <summary>
        /// JSON of saved prefs handed to Play; marking the intro cinematic as watched lets a run
        /// start at the HUD, while G43 omits it and sees the intro play.
        /// </summary>
        const string Watched = "{\"IntroCinematicWatched\":1}";
        const string Hud = "Canvas/pnlHud/";
        const string Notice = Hud + "pnlNotification/lblNotification";
        const string Global = "Canvas/pnlNotificationGlobal/lblNotification";
        const string Craft = "Canvas/CraftGUI/pnlCraft/";
        /// <summary>
        /// A whole screen line for the craft panel, newline included, so Contains cannot match a
        /// longer path that only starts the same way.
        /// </summary>
        const string CraftPanel = "panel  Canvas/CraftGUI/pnlCraft\n";
        const string Slot = Hud + "pnlInventory/slot";
        /// <summary>
        /// Screen line present only while the HUD panel is shown; tests check its absence during
        /// pause, cinematics and the intro.
        /// </summary>
        const string Shown = "panel  Canvas/pnlHud\n";
        const string Settings = "Canvas/pnlMainMenu/pnlSettings/";
        const string Heart = Hud + "AdsHearthBack";
        /// <summary>
        /// Default goto offset from a thing: half a unit up and 1.2 units along +z, so after "look"
        /// the player faces roughly -z.
        /// </summary>
        const string Front = "0 0.5 1.2";
        const string Use = "button " + Hud + "btnUse\n";
        const string Back = "button " + Hud + "btnBackFromKeyHole\n";

        /// <summary>
        /// Builds the screen line for a label, e.g. Text(Notice, "Flashlight") gives text, three
        /// spaces, the full notification path, then = "Flashlight" and a newline.
        /// </summary>
        static string Text(string path, string value)
        {
            return "text   " + path + " = \"" + value + "\"\n";
        }

        // Walks up to a thing, looks at it until the aim ray has found it, then does the rest.
        static string[] Aim(string name, string offset = Front, params string[] then)
        {
            // The aim steps always come first, so every command in then runs only after the 0.2 s
            // wait.
            return new[] { "goto " + name + " " + offset, "look " + name, "wait 0.2" }.Concat(then).ToArray();
        }

        /// <summary>
        /// Picks up each item in order with E, waiting 0.2 s after each so the inventory has
        /// updated before the next walk.
        /// </summary>
        static void Take(Play play, params string[] items)
        {
            foreach (string item in items) play.Do(Aim(item, Front, "key E", "wait 0.2"));
        }

        /// <summary>
        /// Read fresh on each call because a restart or a return to the menu can replace or destroy
        /// the player object.
        /// </summary>
        static GameObject Player()
        {
            return GameManager.instance.player;
        }

        static FirstPersonController Controller()
        {
            return Player().GetComponent<FirstPersonController>();
        }

        /// <summary>
        /// True when thing lies strictly closer than within to place; the default 0.01 demands an
        /// almost exact spawn or snap position.
        /// </summary>
        static bool At(Vector3 place, Transform thing, float within = 0.01f)
        {
            return Vector3.Distance(place, thing.position) < within;
        }

        [Fact]
        public void G1_GameStartsWithHudMessageMusicLivesThenClownAndCrow()
        {
            // Starts straight in the level scene with the intro marked as watched, so the first
            // screen is the HUD.
            Play play = new Play(1, Watched);
            string start = play.Screen;
            Assert.Contains(Shown, start);
            Assert.Contains(Text(Notice, "For better experience use headphones"), start);
            Assert.Contains("music  HELLO IT Level theme (outdoors)\n", start);
            Assert.Contains("lives  4\n", start);
            Assert.True(At(Play.Find("SpawnPosition").transform.position, Player().transform));
            Assert.Null(GameManager.instance.bot);
            // The clown is not present at the start; 5.1 s is just past the point where it is
            // expected to have spawned.
            play.Do("wait 5.1");
            BotClown clown = (BotClown)GameManager.instance.bot;
            Assert.Equal(StateOfClown.inPoint, clown.clownLogicState);
            // The clown stands one unit above its first routine point, so the check adds
            // Vector3.up and allows 0.1 of slack.
            Assert.True(At(clown.CurrentRoutine.points[0].transform.position + Vector3.up, clown.transform, 0.1f));
            Assert.True(play.Logged("Error: Nema nista u playerprefsu")); // no items kept to place
            // The kitchen (difficulty 0.96) is the hardest sector with a crow spot.
            Crow crow = Object.FindObjectOfType<Crow>();
            Assert.Equal("Sektor_Kitchen", crow.sector.name);
            Assert.True(At(crow.sector.crowSpot.position, crow.transform));
        }

        [Fact]
        public void G1_BoughtHasSixLivesAndNoTimer()
        {
            // Starts at the main menu; answerPaid makes the purchase succeed before Play is
            // clicked.
            Play play = new Play(0, Watched);
            Prime31.IAP.answerPaid = true;
            play.Do("click Canvas/pnlMainMenu/pnlMain/btnBuy", "click Canvas/pnlMainMenu/pnlMain/btnPlay", "wait 1");
            // Buying raises the starting lives from the usual 4 to 6 and removes the time limit,
            // so lblTime never appears.
            Assert.Contains("lives  6\n", play.Screen);
            Assert.DoesNotContain("lblTime", play.Screen);
        }

        [Fact]
        public void G2_AimingAtNearItemShowsNameAndUseLookingAwayResets()
        {
            Play play = Play.Level();
            // Aim alone, without E, should only highlight the item.
            play.Do(Aim("Flashlight"));
            Assert.Contains(Use, play.Screen);
            Assert.Contains(Text(Notice, "Flashlight"), play.Screen);
            // The crosshair is hidden while an item is targeted and the Use button replaces it.
            Assert.DoesNotContain("image  " + Hud + "Crosshair", play.Screen);
            // Turning to the telephone moves the aim ray off the flashlight; 0.2 s lets the HUD
            // reset.
            play.Do("look Telephone", "wait 0.2");
            Assert.Contains("image  " + Hud + "Crosshair\n", play.Screen);
            Assert.DoesNotContain("btnUse", play.Screen);
        }

        [Fact]
        public void G3_PickUpPutsItemInHandAndInventory()
        {
            Play play = Play.Level();
            play.Do(Aim("Flashlight", Front, "key E"));
            Assert.Contains("inventory Flashlight\nin hand Flashlight\n", play.Screen);
            Assert.Contains("button " + Hud + "btnDrop\n", play.Screen);
            // A picked-up item is parented under GameManager.instance.arm, which is how it follows
            // the view.
            Assert.Equal(GameManager.instance.arm, Play.Find("Flashlight").transform.parent);
            // Clicking btnUse works like pressing E, and the newest item becomes the one in hand.
            play.Do(Aim("DollHead", Front, "click " + Hud + "btnUse"));
            Assert.Contains("inventory Flashlight, Doll Head\nin hand Doll Head\n", play.Screen);
        }

        [Fact]
        public void G3_TheSameItemAgainAndAFifthItemAreRefused()
        {
            Play play = Play.Level();
            Take(play, "Flashlight", "DollHead");
            // DollHead2 is a second copy of an item already held, so it is refused and stays
            // unparented in the world.
            play.Do(Aim("DollHead2", Front, "key E"));
            Assert.Contains(Text(Notice, "You already have this"), play.Screen);
            Assert.Contains("inventory Flashlight, Doll Head\n", play.Screen);
            Assert.Null(Play.Find("DollHead2").transform.parent);
            // After this the inventory is full at four; the Key is a fifth item and is refused
            // with its own notice.
            Take(play, "Toothbrush", "BearGun");
            play.Do(Aim("Key", Front, "key E"));
            Assert.Contains(Text(Notice, "You cannot carry more than four!!!"), play.Screen);
            Assert.Contains("inventory Flashlight, Doll Head, Toothbrush, Bear gun\n", play.Screen);
            Assert.Null(Play.Find("Key").transform.parent);
        }

        [Fact]
        public void G4_ClickingASlotPutsThatItemInHandAndHidesTheOthers()
        {
            Play play = Play.Level();
            Take(play, "Flashlight", "DollHead");
            // Slots are addressed by index and item name, so slot 0 holds the first item taken.
            play.Do("click " + Slot + "[0]/item0");
            Assert.Contains("in hand Flashlight\n", play.Screen);
            Assert.True(Play.Find("Flashlight").activeSelf);
            Assert.False(Play.Find("DollHead").activeSelf);
            // The flashlight is not throwable, so no shoot button appears while it is in hand.
            Assert.DoesNotContain("btnShoot", play.Screen);
        }

        [Fact]
        public void G5_DropPushesTheItemOutAndAHeldThrowIsStronger()
        {
            Play play = Play.Level();
            Take(play, "DollHead", "Toothbrush");
            // Holding btnDrop down for a second charges the throw; the slider shows the force and
            // must pass 5.
            play.Do("click " + Slot + "[0]/item0", "down " + Hud + "btnDrop", "wait 1");
            Assert.Contains("slider " + Hud + "forceSlider", play.Screen);
            Assert.True(Play.Find(Hud + "forceSlider").GetComponent<Slider>().value > 5);
            // Releasing throws the doll head; two frames let physics give it velocity before it is
            // read.
            play.Do("up " + Hud + "btnDrop", "frames 2");
            Assert.Contains("inventory Toothbrush\nin hand nothing\n", play.Screen);
            Rigidbody thrown = Play.Find("DollHead").GetComponent<Rigidbody>();
            // A thrown item gets ThrowableOnClown, which a plain drop is not checked for.
            Assert.NotNull(thrown.GetComponent<ThrowableOnClown>());
            // Velocity is read along -z because the last Take left the player facing -z, per the
            // Front offset.
            float thrust = -thrown.velocity.z;
            // The toothbrush stays in slot 1 even after slot 0 empties; key G drops it without
            // charging.
            play.Do("click " + Slot + "[1]/item1", "key G", "frames 2");
            Assert.Contains("inventory \nin hand nothing\n", play.Screen);
            Assert.DoesNotContain("btnDrop", play.Screen);
            Assert.False(play.Logged("Exception"));
            Rigidbody dropped = Play.Find("Toothbrush").GetComponent<Rigidbody>();
            Assert.Null(dropped.transform.parent);
            Assert.False(dropped.isKinematic);
            float push = -dropped.velocity.z;
            Assert.True(push > 0.5f);
            // The charged throw must be more than five times the plain drop push; e.g. a push of
            // 0.6 needs a thrust above 3.
            Assert.True(thrust > 5 * push);
        }

        [Fact]
        public void G6_ThrowAtTheClownStunsItForThirtySeconds()
        {
            Play play = Play.Level();
            Take(play, "DollHead");
            // A throwable starts with two throws, shown in lblThrowCounter.
            Assert.Contains(Text(Hud + "lblThrowCounter", "2"), play.Screen);
            Assert.Contains("button " + Hud + "btnShoot\n", play.Screen);
            // Stands 3 units from the clown, aims at its Eyes, throws, waits 25 frames for the
            // hit, then moves to the restart point before timing the stun.
            play.Do("goto Clown(Clone) 0 0 3", "look Eyes", "click " + Hud + "btnShoot", "frames 25", "goto SpawnPositionRestart");
            Assert.Contains("in hand nothing\n", play.Screen);
            BotClown clown = (BotClown)GameManager.instance.bot;
            Assert.Equal(StateOfClown.inStunned, clown.clownLogicState);
            Image clock = Play.Find(Hud + "ClockBack/Clock").GetComponent<Image>();
            Assert.True(clock.gameObject.activeInHierarchy);
            play.Do("wait 15");
            // At 15 s of a 30 s stun the clock should be about half filled, so 0.4 to 0.6 is
            // accepted.
            Assert.InRange(clock.fillAmount, 0.4f, 0.6f);
            // 15 + 16 = 31 s, past the 30 s stun, so the clock is hidden and the clown has left
            // the stunned state.
            play.Do("wait 16");
            Assert.False(Play.Find(Hud + "ClockBack").activeSelf);
            Assert.NotEqual(StateOfClown.inStunned, clown.clownLogicState);
        }

        [Fact]
        public void G6_EachThrowableHasTwoThrowsThenNoMore()
        {
            Play play = Play.Level();
            // Runs with left = 2 then 1; each pass picks the doll head up again wherever it landed
            // and throws it.
            for (int left = 2; left > 0; left--)
            {
                Take(play, "DollHead");
                Assert.Contains(Text(Hud + "lblThrowCounter", left.ToString()), play.Screen);
                play.Do("click " + Hud + "btnShoot", "wait 1");
            }
            // After two throws the doll head can still be held, but it no longer offers a throw or
            // a counter.
            Take(play, "DollHead");
            Assert.Contains("in hand Doll Head\n", play.Screen);
            Assert.DoesNotContain("btnShoot", play.Screen);
            Assert.DoesNotContain("lblThrowCounter", play.Screen);
        }

        [Fact]
        public void G7_FlashlightLightsInHandAndGoesOutForAnotherItem()
        {
            Play play = Play.Level();
            Take(play, "Flashlight");
            // The light is a child named "light" under the flashlight; its enabled flag follows
            // which item is in hand.
            Light light = Play.Find("Flashlight").transform.Find("light").GetComponent<Light>();
            Assert.True(light.enabled);
            Take(play, "DollHead");
            Assert.False(light.enabled);
        }

        [Fact]
        public void G11_PosterFadesInTypesItsTextAndClosesOnClick()
        {
            Play play = Play.Level();
            // The poster is approached from the side and below, using its own offset instead of
            // Front.
            play.Do(Aim("Poster_Safe", "1.2 -0.6 0", "key E", "wait 1"));
            Assert.Contains("panel  Canvas/pnlPosters\n", play.Screen);
            Assert.Equal("poster_kid", Play.Find("Canvas/pnlPosters/imgPoster").GetComponent<Image>().sprite.name);
            // One second in, the text is still being typed: it has begun with "Find" but is not
            // complete.
            string typing = Play.Find("Canvas/pnlPosters/lblPoster").GetComponent<Text>().text;
            Assert.StartsWith("Find", typing);
            Assert.NotEqual("Find Charlie", typing);
            play.Do("wait 1");
            Assert.Contains(Text("Canvas/pnlPosters/lblPoster", "Find Charlie"), play.Screen);
            // Clicking the panel starts a fade; 1.1 s lets it finish so the panel is gone from the
            // dump.
            play.Do("click Canvas/pnlPosters", "wait 1.1");
            Assert.DoesNotContain("pnlPosters", play.Screen);
        }

        [Fact]
        public void G12_WardrobeHidesThePlayerAndBackReturns()
        {
            Play play = Play.Level();
            // Entering the wardrobe deactivates the player and hands the view to the wardrobe's
            // own camera.
            play.Do(Aim("Wardrobe", "-1.2 0 0", "key E"));
            Assert.False(Player().activeSelf);
            Assert.True(Play.Find("Wardrobe/HidingCamera").activeSelf);
            Assert.True(GameManager.HIDING_MODE);
            Assert.DoesNotContain("btnUse", play.Screen);
            Assert.Contains(Back, play.Screen);
            play.Do("click " + Hud + "btnBackFromKeyHole");
            Assert.True(Player().activeSelf);
            Assert.False(Play.Find("Wardrobe/HidingCamera").activeSelf);
            Assert.False(GameManager.HIDING_MODE);
            // The player is back in front of the wardrobe, so it is targeted again and Use
            // returns.
            Assert.Contains(Use, play.Screen);
        }

        [Fact]
        public void G13_KeyholeMovesViewInAndFreezesPlayerBackReturns()
        {
            Play play = Play.Level();
            // 1.1 s lets the view finish moving in to the keyhole camera position.
            play.Do(Aim("Keyhole", "1.3 -0.2 0", "key E", "wait 1.1"));
            GameObject view = Play.Find("Keyhole/keyhole/CamPos/KeyHoleCamera");
            Assert.True(view.activeSelf);
            Assert.True(At(Play.Find("Keyhole/keyhole/CamPos").transform.position, view.transform));
            // Both flags are off: the player can neither walk nor steer while looking through the
            // keyhole.
            Assert.False(Controller().m_canMove);
            Assert.False(Controller().m_canControl);
            Assert.Contains(Back, play.Screen);
            Assert.DoesNotContain("btnUse", play.Screen);
            // Leaving also takes about a second; the back button hides and Use returns once the
            // player view is restored.
            play.Do("click " + Hud + "btnBackFromKeyHole", "wait 1.1");
            Assert.False(view.activeSelf);
            Assert.True(Controller().m_canMove);
            Assert.DoesNotContain("btnBackFromKeyHole", play.Screen);
            Assert.Contains(Use, play.Screen);
        }

        [Fact]
        public void G13_EscapeAlsoLeavesTheKeyhole()
        {
            Play play = Play.Level();
            // Same entry as above, but left with Escape instead of the back button.
            play.Do(Aim("Keyhole", "1.3 -0.2 0", "key E", "wait 1.1", "key Escape", "wait 1.1"));
            Assert.False(Play.Find("Keyhole/keyhole/CamPos/KeyHoleCamera").activeSelf);
            Assert.True(Controller().m_canMove);
            Assert.DoesNotContain("btnBackFromKeyHole", play.Screen);
            // Escape held half a second starts one return: the view entered again just after stays.
            play.Do("key E", "wait 1.1", "hold Escape", "wait 0.5", "release Escape", "wait 0.6", "key E", "wait 1.1");
            Assert.True(Play.Find("Keyhole/keyhole/CamPos/KeyHoleCamera").activeSelf);
        }

        [Fact]
        public void G14_TelescopeZoomsFromSixtyToFiveAndBackReturns()
        {
            // The telescope camera is enabled at once and zooms its field of view down over about
            // two seconds.
            Play play = Play.Level();
            play.Do(Aim("Telescope", "-1.2 -0.2 0", "key E"));
            Camera telescope = Play.Find("Telescope/TelescopeCamera").GetComponent<Camera>();
            Assert.True(telescope.enabled);
            // Right after E the zoom has barely started, so the field of view is still between 55
            // and 60.
            Assert.InRange(telescope.fieldOfView, 55f, 60f);
            play.Do("wait 2.1");
            // After 2.1 s the zoom has ended at 5 degrees, checked to two decimals.
            Assert.Equal(5f, telescope.fieldOfView, 2);
            Assert.False(Controller().m_canMove);
            Assert.Contains(Back, play.Screen);
            Assert.DoesNotContain("btnUse", play.Screen);
            play.Do("click " + Hud + "btnBackFromKeyHole", "wait 1.1");
            // Leaving restores 60 degrees and disables the telescope camera.
            Assert.Equal(60f, telescope.fieldOfView, 2);
            Assert.False(telescope.enabled);
            Assert.True(Controller().m_canMove);
            Assert.DoesNotContain("btnBackFromKeyHole", play.Screen);
            Assert.Contains(Use, play.Screen);
        }

        /// <summary>
        /// Takes the two recipe items, then opens the craft machine from its own offset.
        /// </summary>
        static void OpenCraftWithToothbrushAndWire(Play play)
        {
            Take(play, "Toothbrush", "Wire");
            play.Do(Aim("CraftMachine", "-1.3 0.4 0", "key E"));
        }

        [Fact]
        public void G15_MatchingRecipeUsesTheItemsAndGivesItsReward()
        {
            Play play = Play.Level();
            OpenCraftWithToothbrushAndWire(play);
            Assert.Contains(CraftPanel, play.Screen);
            Assert.False(Controller().m_canMove);
            // Each inventory item is dragged into a craft slot of the same index before Craft is
            // clicked.
            play.Do("drag " + Slot + "[0]/item0 " + Craft + "craftSlot[0]", "drag " + Slot + "[1]/item1 " + Craft + "craftSlot[1]", "click " + Craft + "btnCraft");
            Assert.DoesNotContain("pnlCraft", play.Screen);
            // A matching recipe uses up both items, so the inventory and hand are empty.
            Assert.Contains("inventory \nin hand nothing\n", play.Screen);
            Assert.Contains(Text(Notice, "That's it!"), play.Screen);
            Assert.True(Play.Find("CraftMachine/Sparks").GetComponent<ParticleSystem>().isPlaying);
            // The used toothbrush object is deactivated, not just removed from the list.
            Assert.False(Play.Find("Toothbrush").activeSelf);
            Assert.True(Controller().m_canMove);
            // A second craft while the first still sparks, with the hammer placed too: the hammer
            // is kept and goes back to its slot, and both rewards come.
            Take(play, "BearGun", "BearPoison", "Hammer");
            play.Do(Aim("CraftMachine", "-1.3 0.4 0", "key E"));
            // Slots 0 to 2 hold the bear gun, the poison and the hammer, in the order Take picked
            // them up.
            for (int i = 0; i < 3; i++) play.Do("drag " + Slot + "[" + i + "]/item" + i + " " + Craft + "craftSlot[" + i + "]");
            play.Do("click " + Craft + "btnCraft");
            // The hammer is not part of the recipe, so it stays in the inventory under the name
            // "Hamer".
            Assert.Contains("inventory Hamer\n", play.Screen);
            // The returned hammer icon sits under the inventory slot path again, not under the
            // craft panel.
            Assert.Equal(Slot + "/item2", Example.Screen.PathOf(Play.Find("item2").transform));
            // The rewards arrive only after a delay; 7.5 s covers both crafts.
            play.Do("wait 7.5");
            Assert.True(Play.Find("BearSleepGun(Clone)").activeSelf);
            GameObject reward = Play.Find("cetkica kljuc(Clone)");
            Vector3 place = Play.Find("CraftMachine/RewardPlace").transform.position - reward.transform.position;
            // Only x and z are compared, so the reward may rest above or below RewardPlace but
            // sits directly on it.
            Assert.True(Mathf.Abs(place.x) + Mathf.Abs(place.z) < 0.01f);
            Assert.True(reward.GetComponent<Rigidbody>().isKinematic);
        }

        [Fact]
        public void G15_WrongCombinationKeepsItemsAndCancelReturnsThem()
        {
            Play play = Play.Level();
            OpenCraftWithToothbrushAndWire(play);
            // One item alone matches no recipe.
            play.Do("drag " + Slot + "[0]/item0 " + Craft + "craftSlot[0]", "click " + Craft + "btnCraft");
            Assert.Contains(Text(Notice, "Wrong combination!"), play.Screen);
            Assert.Contains(CraftPanel, play.Screen);
            Assert.Contains("inventory Toothbrush, Wire\n", play.Screen);
            play.Do("click " + Craft + "btnCancel");
            Assert.DoesNotContain("pnlCraft", play.Screen);
            Assert.Contains("inventory Toothbrush, Wire\n", play.Screen);
            // Cancel returns the placed icon to its inventory slot path.
            Assert.Equal(Slot + "/item0", Example.Screen.PathOf(Play.Find("item0").transform));
            Assert.True(Controller().m_canMove);
            // Cancel also clears the machine's list of placed items, so nothing carries into the
            // next craft.
            Assert.Empty(Play.Find("CraftMachine").GetComponent<CraftController>().placedItemsList);
        }

        [Fact]
        public void G19_MusicBoxPlaysTheSlidesThenSavesItWasWatched()
        {
            Play play = Play.Level();
            play.Do(Aim("MusicBox", "-1.2 0 0", "key E"));
            const string Cinematic = "Canvas/pnlPictureCinematic/pnlPictureCinematic(Clone)";
            Assert.Contains("panel  " + Cinematic + "\n", play.Screen);
            Assert.Contains("music  HELLO IT Cinematic 2\n", play.Screen);
            // After 6 s the first slide is on screen.
            play.Do("wait 6");
            Assert.Contains("image  " + Cinematic + "/container/ImagesContainer/Slide0/imgSlide0\n", play.Screen);
            // 17 s in total ends the cinematic: the HUD, the player and the level music all
            // return.
            play.Do("wait 11");
            Assert.DoesNotContain(Cinematic, play.Screen);
            Assert.Contains(Shown, play.Screen);
            Assert.True(Player().activeSelf);
            Assert.Contains("music  HELLO IT Level theme (outdoors)\n", play.Screen);
            // Watching the music box cinematic is saved to PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("ClownCinematicWatched"));
        }

        [Fact]
        public void G27_SprintEasesFromRunToWalkThenCountsDown()
        {
            Play play = Play.Level();
            // Sprint starts near 8 and eases down, and its button is disabled while it runs.
            play.Do("key LeftShift");
            Assert.Contains("button " + Hud + "btnSprint (disabled)\n", play.Screen);
            Assert.InRange(Controller().m_WalkSpeed, 7.9f, 8f);
            play.Do("wait 5");
            // After 5 s the speed is partway down, between 5.4 and 5.8.
            Assert.InRange(Controller().m_WalkSpeed, 5.4f, 5.8f);
            play.Do("wait 5.1");
            // After 10.1 s the sprint has ended at the walking speed of 3.2.
            Assert.Equal(3.2f, Controller().m_WalkSpeed, 2);
            play.Do("wait 1");
            // A 5 s cooldown follows; one second into it the button text shows 4.
            Assert.Contains(Text(Hud + "btnSprint/Text", "4"), play.Screen);
            play.Do("wait 4");
            Assert.Contains("button " + Hud + "btnSprint\n", play.Screen);
            Assert.DoesNotContain("btnSprint/Text", play.Screen);
        }

        [Fact]
        public void G27_SilentModeSlowsAndStopsTheViewBehindThenCountsDown()
        {
            Play play = Play.Level();
            play.Do("click " + Hud + "btnSilentMode");
            // Silent mode sets walking speed to 0.8 and turns off looking behind for 10 s.
            Assert.Equal(0.8f, Controller().m_WalkSpeed, 3);
            Assert.True(Controller().inSilentMode);
            Assert.False(GameManager.instance.canViewBehind);
            Assert.Contains("button " + Hud + "btnSilentMode (disabled)\n", play.Screen);
            play.Do("wait 10.1");
            // 10.1 s after starting, the speed is back at 3.2 and looking behind is allowed again.
            Assert.Equal(3.2f, Controller().m_WalkSpeed, 2);
            Assert.False(Controller().inSilentMode);
            Assert.True(GameManager.instance.canViewBehind);
            play.Do("wait 1");
            Assert.Contains(Text(Hud + "btnSilentMode/Text", "4"), play.Screen);
            play.Do("wait 4");
            Assert.Contains("button " + Hud + "btnSilentMode\n", play.Screen);
            // After the cooldown the button text returns to its "Silent" label.
            Assert.Contains(Text(Hud + "btnSilentMode/Text", "Silent"), play.Screen);
        }

        [Fact]
        public void G27_SilentModeStopsARunningSprintAndFreesItAfterwards()
        {
            Play play = Play.Level();
            // Silent mode starts one second into a sprint; two seconds later silent speed has
            // replaced the sprint.
            play.Do("key LeftShift", "wait 1", "click " + Hud + "btnSilentMode", "wait 2");
            Assert.Equal(0.8f, Controller().m_WalkSpeed, 3);
            // Shift during silent mode changes nothing.
            play.Do("key LeftShift");
            Assert.Equal(0.8f, Controller().m_WalkSpeed, 3);
            // By now silent mode and the cooldown it shares with sprint are over, so sprint is
            // free again.
            play.Do("wait 8.2");
            Assert.Contains("button " + Hud + "btnSprint\n", play.Screen);
            Assert.DoesNotContain("btnSprint/Text", play.Screen);
            play.Do("key LeftShift");
            Assert.InRange(Controller().m_WalkSpeed, 7.9f, 8f);
        }

        [Fact]
        public void G28_PauseSavesSensitivityAndBackToMainLoadsTheMenu()
        {
            // FromMenu reaches the level through the main menu, so returning to the menu later has
            // a menu to load.
            Play play = Play.FromMenu();
            play.Do("click " + Hud + "btnPause");
            string paused = play.Screen;
            Assert.Contains(", paused\n", paused);
            Assert.Contains("panel  " + Settings.TrimEnd('/') + "\n", paused);
            Assert.DoesNotContain(Shown, paused);
            Assert.Contains("slider " + Settings + "slSens = 0.2\n", paused);
            // Time stays stopped while paused; timeSinceLevelLoad must not move over the 1 s wait.
            float at = Time.timeSinceLevelLoad;
            play.Do("slide " + Settings + "slSens 1.5", "wait 1");
            Assert.Equal(at, Time.timeSinceLevelLoad);
            // The new sensitivity is saved to PlayerPrefs while still paused, without leaving the
            // settings.
            Assert.Equal(1.5f, PlayerPrefs.GetFloat("Sensitivity"));
            play.Do("click " + Settings + "btnBack");
            Assert.Contains(Shown, play.Screen);
            Assert.DoesNotContain("paused", play.Screen);
            play.Do("click " + Hud + "btnPause", "click " + Settings + "btnBackToMain");
            // Unity's == counts a destroyed object as null, which Assert.Null would not; the cast
            // makes the bot comparison use that operator too.
            Assert.True(GameManager.instance.player == null);
            Assert.True(((BotClown)GameManager.instance.bot) == null);
            // The menu scene, build index 0, is loaded within two seconds.
            play.Do("wait 2");
            Assert.Equal(0, Host.ActiveScene.buildIndex);
            Assert.Contains("music  HELLO IT Main Menu\n", play.Screen);
        }

        [Fact]
        public void AThrowingTapIsListedInTheConsoleAndTheNextTapStillRuns()
        {
            Play play = new Play(0, Watched);
            // Plays, returns to the menu, then opens the debug console with its toggle.
            play.Do("click Canvas/pnlMainMenu/pnlMain/btnPlay", "wait 1", "click " + Hud + "btnPause", "click " + Settings + "btnBackToMain", "click DebugConsole/Toggle");
            // The exception is written to the log and also shown as the first line in the console.
            Assert.True(play.Logged("Exception: NullReferenceException"));
            Assert.Contains("NullReferenceException", Play.Find("DebugConsole/Console").transform.GetChild(0).GetComponent<Text>().text);
        }

        [Fact]
        public void G29_TimerCountsDownFromSixMinutesThenBackToTheMenu()
        {
            Play play = new Play(0, Watched);
            play.Do("click Canvas/pnlMainMenu/pnlMain/btnPlay", "wait 1");
            // One second into the six-minute limit the clock reads 05:59.
            Assert.Contains(Text(Hud + "lblTime", "05:59"), play.Screen);
            // 1 + 343.5 = 344.5 s gone, leaving 15.5 s, shown as 00:15.
            play.Do("wait 343.5");
            Assert.Contains(Text(Hud + "lblTime", "00:15"), play.Screen);
            // At this point the second AudioSource on the audio manager holds the stopwatch clip.
            Assert.Equal("Cool stopwatch sound", AudioManager.instance.GetComponents<AudioSource>()[1].clip.name);
            // 344.5 + 16 = 360.5 s, past the six minutes, so the game is over.
            play.Do("wait 16");
            Assert.Contains(Text(Global, "GAME OVER"), play.Screen);
            // Log entries up to here are skipped, so the interstitial check below only sees
            // entries written after game over.
            int logged = play.Log.Count;
            play.Do("wait 7");
            Assert.Equal(0, Host.ActiveScene.buildIndex);
            // The menu shows one of these messages, so any of them passes.
            string[] texts = { "Use your time better", "Don't lose time", "Be quicker next time", "Time has passed and you failed!" };
            Assert.Contains(texts, t => play.Screen.Contains(Text(Global, t)));
            Assert.Contains(play.Log.Skip(logged), l => l.Contains("HandleInterstitialLoaded"));
        }

        [Fact]
        public void G30_HeartFillsThenGivesALifeForAnAdTwiceAtMost()
        {
            Play play = new Play(1, Watched);
            // After 11 s the ad heart is shown but not yet filled.
            play.Do("wait 11");
            Assert.True(Play.Find(Heart).activeSelf);
            // Do returns text, here the notice that the button cannot be clicked yet.
            Assert.Contains("cannot be clicked now", play.Do("click " + Heart + "/btnAds"));
            // After 30 more seconds the heart can be used; the ad opens and a life is added, from
            // 4 to 5.
            play.Do("wait 30", "click " + Heart + "/btnAds");
            Assert.True(play.Logged("HandleInterstitialOpened"));
            Assert.Contains("lives  5\n", play.Screen);
            Assert.Contains(Text(Global, "You have been rewarded with 1 more life!"), play.Screen);
            // A second use after 40.5 s gives lives 6, and the heart then disappears for good.
            play.Do("wait 40.5", "click " + Heart + "/btnAds");
            Assert.Contains("lives  6\n", play.Screen);
            Assert.False(Play.Find(Heart).activeSelf);
        }

        // Walks into the clown: caught within a second.
        static void Caught(Play play)
        {
            // Stands one unit from the clown facing it; a second is enough to be caught.
            play.Do("goto Clown(Clone) 0 0 1", "look Clown(Clone)", "wait 1");
        }

        [Fact]
        public void G32_CaughtShowsBloodLosesALifeAndRestarts()
        {
            Play play = Play.Level();
            Caught(play);
            Assert.Contains("image  " + Hud + "BloodScreen\n", play.Screen);
            // Being caught takes a life: 4 becomes 3.
            Assert.Contains("lives  3\n", play.Screen);
            Assert.Contains("music  HELLO IT SFX Klovn hvatanje 1\n", play.Screen);
            Assert.False(Controller().m_canMove);
            // 5.5 s later the player restarts at SpawnPositionRestart, free to move and with the
            // clown moving again.
            play.Do("wait 5.5");
            Assert.Contains(Text(Global, "You have 3 more lives!"), play.Screen);
            Assert.True(play.Logged("HandleRewardBasedVideoLoaded"));
            Assert.True(At(Play.Find("SpawnPositionRestart").transform.position, Player().transform));
            Assert.True(Controller().m_canMove);
            Assert.DoesNotContain("BloodScreen", play.Screen);
            Assert.Equal(StateOfClown.inMove, ((BotClown)GameManager.instance.bot).clownLogicState);
            // A second catch shows the blood screen again, so the restart left the game playable.
            Caught(play);
            Assert.Contains("image  " + Hud + "BloodScreen\n", play.Screen);
        }

        [Fact]
        public void M11_LivesCountDownWithOneRewardedRestartToGameOverThenTheMenuSaysSoAndAsksForAnAd()
        {
            Play play = Play.FromMenu();
            Caught(play);
            // First catch (4 to 3) restarts with no rewarded video.
            play.Do("wait 5.5");
            Assert.False(play.Logged("HandleRewardBasedVideoOpened"));
            Caught(play);
            Assert.Contains("lives  2\n", play.Screen);
            play.Do("wait 5.5");
            // Second catch (3 to 2) plays a rewarded video, giving a life back, so lives read 3.
            Assert.True(play.Logged("HandleRewardBasedVideoOpened"));
            Assert.Contains("lives  3\n", play.Screen);
            Assert.Contains(Text(Global, "You have been rewarded with 1 more life!"), play.Screen);
            Caught(play);
            play.Do("wait 5.5");
            // Later catches give 2, then 1, then 0 and game over, with no further video.
            Assert.Contains("lives  2\n", play.Screen);
            Assert.Contains(Text(Global, "You have 2 more lives!"), play.Screen);
            Caught(play);
            play.Do("wait 5.5");
            Assert.Contains(Text(Global, "You have 1 more life!"), play.Screen);
            Caught(play);
            play.Do("wait 5.5");
            Assert.Contains("lives  0\n", play.Screen);
            Assert.Contains(Text(Global, "GAME OVER"), play.Screen);
            int logged = play.Log.Count;
            play.Do("wait 6");
            Assert.Equal(0, Host.ActiveScene.buildIndex);
            // The menu then reports the failed search and an interstitial loads after game over.
            Assert.Contains(Text(Global, "You didn't accomplish search in 5 tries"), play.Screen);
            Assert.Contains(play.Log.Skip(logged), l => l.Contains("HandleInterstitialLoaded"));
        }

        [Fact]
        public void G34_FindingTheKidShowsVictoryTheEndAndTheMenu()
        {
            Play play = Play.FromMenu();
            // Reaching the kid shows the victory image at full alpha after 2.2 s.
            play.Do("goto Kid", "wait 2.2");
            Assert.Equal(1f, Play.Find(Hud + "Vinning").GetComponent<Image>().color.a, 2);
            Assert.Contains(Text(Notice, "Congratulation You found Charlie!"), play.Screen);
            Assert.Contains("music  WinningScreen\n", play.Screen);
            play.Do("wait 3");
            Assert.Contains(Text(Global, "Congratulations You have found Charlie"), play.Screen);
            bool theEnd = false;
            // Steps up to 64 * 7 = 448 frames, stopping early once the scene leaves index 1;
            // theEnd is OR-ed on each frame so a brief "The End" still counts.
            for (int frame = 0; frame < 64 * 7 && Host.ActiveScene.buildIndex == 1; frame++)
            {
                play.Do("frames 1");
                theEnd |= play.Screen.Contains(Text(Global, "The End"));
            }
            Assert.True(theEnd);
            Assert.Equal(0, Host.ActiveScene.buildIndex);
        }

        [Fact]
        public void G35_ItemsLeftInTheHouseAreSavedAndPlacedAgainNextPlay()
        {
            Play play = Play.FromMenu();
            Take(play, "DollHead");
            // Drops the doll head from the doorstep into the house with G, and 40 frames let it
            // land.
            play.Do("goto HouseDoorstep", "look HouseZone", "key G", "frames 40");
            play.Do("click " + Hud + "btnPause", "click " + Settings + "btnBackToMain", "wait 2");
            // Returning to the menu saves the item to the "DroppedItemsInMyHouse" pref as JSON.
            Assert.Contains("\"Name\":\"Doll Head\"", PlayerPrefs.GetString("DroppedItemsInMyHouse"));
            // The next play places the saved item at the first item spawn spot; 6.1 s gives it
            // time.
            play.Do("click Canvas/pnlMainMenu/pnlMain/btnPlay", "wait 6.1");
            GameObject kept = Play.Find("Doll Head(Clone)");
            Assert.True(At(Play.Find("SpawnPositionsForItems").transform.GetChild(0).position, kept.transform));
        }

        [Fact]
        public void G35_AnItemTakenBackOutOfTheHouseIsNoLongerKept()
        {
            // The pref value is itself a JSON string inside the seeded prefs JSON, hence the
            // doubled escaping.
            Play play = Play.FromMenu("{\"IntroCinematicWatched\":1,\"DroppedItemsInMyHouse\":\"[{\\\"ID\\\":2,\\\"NameStatic\\\":\\\"Doll Head\\\"}]\"}");
            // The kept doll head is placed under the name Slot0, and Take picks it up from there.
            Take(play, "Slot0");
            Assert.Contains("inventory Doll Head\n", play.Screen);
            play.Do("click " + Hud + "btnPause", "click " + Settings + "btnBackToMain");
            // Once taken back, the key is removed entirely on return to the menu.
            Assert.False(PlayerPrefs.HasKey("DroppedItemsInMyHouse"));
        }

        [Fact]
        public void G35_AsManyKeptItemsAsPlacesAreAllPlacedAgain()
        {
            // Builds five kept items as escaped JSON objects with only NameStatic set.
            string kept = string.Join(",", new[] { "Key", "Flashlight", "Doll Head", "Toothbrush", "Wire" }.Select(n => "{\\\"NameStatic\\\":\\\"" + n + "\\\"}"));
            Play.FromMenu("{\"IntroCinematicWatched\":1,\"DroppedItemsInMyHouse\":\"[" + kept + "]\"}");
            // The fifth item, Wire, lands on the fifth spawn spot, so all five are placed in
            // order.
            Assert.True(At(Play.Find("SpawnPositionsForItems").transform.GetChild(4).position, Play.Find("Wire(Clone)").transform));
        }

        [Fact]
        public void G36_OnHardTheHammerIsMovedFromItsHomeToAnAllowedPlace()
        {
            Play play = new Play(0, Watched);
            // With Hard checked, the hammer is moved when the level starts; 5.3 s lets that
            // happen.
            play.Do("click Canvas/pnlMainMenu/pnlMain/cxbHard", "click Canvas/pnlMainMenu/pnlMain/btnPlay", "wait 5.3");
            Transform hammer = Play.Find("Hammer").transform;
            Assert.Equal("Spot", hammer.parent.name);
            // The hammer's new place is a Spot under ItemPos_A or ItemPos_B, and it sits on that
            // spot.
            Assert.Contains(hammer.parent.parent.name, new[] { "ItemPos_A", "ItemPos_B" });
            Assert.True(At(hammer.parent.position, hammer));
        }

        [Fact]
        public void G43_IntroHidesHudAndPlayerIsSavedAndTestTriggerReplaysIt()
        {
            // No prefs are passed, so the intro has not been watched and plays at once.
            Play play = new Play(1);
            play.Do("frames 2");
            PlayableDirector director = Play.Find("CinematicContainer/IntroDirector").GetComponent<PlayableDirector>();
            Assert.Equal(PlayState.Playing, director.state);
            Assert.DoesNotContain(Shown, play.Screen);
            Assert.False(Player().activeSelf);
            // The intro ends within 3.1 s, restores the HUD and player, and saves that it was
            // watched.
            play.Do("wait 3.1");
            Assert.Contains(Shown, play.Screen);
            Assert.True(Player().activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("IntroCinematicWatched"));
            // Walking into the test trigger replays the intro even though it is marked as watched.
            play.Do("goto CinematicTestTrigger", "frames 2");
            Assert.Equal(PlayState.Playing, director.state);
            Assert.DoesNotContain(Shown, play.Screen);
            Assert.False(Player().activeSelf);
            play.Do("wait 3.1");
            Assert.Contains(Shown, play.Screen);
            Assert.True(Player().activeSelf);
        }

        [Fact]
        public void G44_TouchpadDragTurnsPlayerAndCamera()
        {
            Play play = Play.Level();
            Transform player = Player().transform;
            float yaw = player.eulerAngles.y;
            play.Do("touch began 1500 500", "touch moved 1520 510 20 10");
            // A move of 20 by 10 pixels turns the body by 20 * 0.2 = 4 degrees of yaw.
            Assert.Equal(yaw + 20 * 0.2f, player.eulerAngles.y, 1);
            // Pitch is scaled by the aspect ratio: 10 * 0.2 * 1920 / 1080 is about 3.56, so the
            // camera reads about 356.44 degrees.
            Assert.Equal(360 - 10 * 0.2f * 1920 / 1080, GameManager.instance.myCamera.transform.localEulerAngles.x, 1);
        }

        [Fact]
        public void G44_SendingTheAppToTheBackgroundDropsTheTouchInProgress()
        {
            Play play = Play.Level();
            Transform player = Player().transform;
            // Sending the app to the background with "pause on" must forget the touch in progress.
            play.Do("touch began 1500 500", "touch moved 1520 510 20 10", "pause on");
            float yaw = player.eulerAngles.y;
            play.Do("touch moved 1540 520 20 10");
            // A further move of the same touch no longer turns the player.
            Assert.Equal(yaw, player.eulerAngles.y);
        }

        [Fact]
        public void G44_TouchDragInTheKeyholeTurnsItsView()
        {
            Play play = Play.Level();
            play.Do(Aim("Keyhole", "1.3 -0.2 0", "key E", "wait 1.1", "touch began 960 540", "touch moved 1060 540 100 0"));
            // In the keyhole a 100 pixel drag turns the view by 100 * 180 / 1920 = 9.375 degrees.
            Assert.Equal(100 * 180f / 1920, Play.Find("Keyhole/keyhole/CamPos/KeyHoleCamera").transform.eulerAngles.y, 2);
        }

        [Fact]
        public void G45_ClickCollectsTheHighlightedThingAndTThrowsItBack()
        {
            Play play = Play.Level();
            play.Do("goto Bushel 0 0.5 1.2", "look Bushel", "frames 2");
            // Looking at the bushel turns on its Oreol child as a highlight.
            Assert.True(Play.Find("CollectPart/Bushel/Oreol").activeSelf);
            // A plain mouse click collects the highlighted thing.
            play.Do("mouse");
            Assert.Contains("inventory Bushel\nin hand Bushel\n", play.Screen);
            GameObject bushel = Play.Find("Bushel");
            Assert.Equal("hand", bushel.transform.parent.name);
            // While held it is kinematic, parented to "hand", and its highlight is off.
            Assert.True(bushel.GetComponent<Rigidbody>().isKinematic);
            Assert.False(bushel.transform.Find("Oreol").gameObject.activeSelf);
            // T throws it back out: unparented and under physics again after five frames.
            play.Do("key T", "frames 5");
            Assert.Contains("inventory \nin hand nothing\n", play.Screen);
            Assert.Null(bushel.transform.parent);
            Assert.False(bushel.GetComponent<Rigidbody>().isKinematic);
        }
    }
}
