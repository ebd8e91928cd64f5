/*
 * Picks and plays one-time guided message sequences at fixed points in the game flow, plus a daily
 * BioBits reward. Screen code calls the public Show...Tutorial methods. Each one reads the shared
 * shown-map and, where needed, PlayerManager.instance.completedRuns, then picks at most one entry
 * through an if/else-if chain. ShowTutorial marks that entry, raises onTutorialShownEvent when the
 * entry is newly marked, and starts its Part1 method. Each part passes the next part as the
 * notification's close callback, so a sequence advances one message per close. Saved flags are
 * merged into the shown-map when SaveManager finishes loading. GetTutorialStatus hands them back
 * with integer keys for saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {
    /// <summary>
    /// The integer values are what GetTutorialStatus writes to save data and what the load handler
    /// casts back to this enum. Renumbering an existing member would therefore make it read another
    /// tutorial's saved flag.
    /// </summary>
    public enum Tutorial {
        None = -1, //used by editor. 

        //00 - we've reached a cage. Hitting a cage damages it.
        StartGame = 0,

        //01 - your weapon is charging. fire it when you're ready to destroy the cage.
        BeastPower = 1,

        //the multiplier effect
        Combo = 2,

        //"the rampage effect."
        Rampage = 3,

        //#04
        //now you can apply mutation.
        MutationSelect = 4,
        

        //do you wanna go back to the laboratory / spend more BioBits?
        //Gameover #1
        GameOverDefeat = 5,

        //x wants you to spend your bioBits on mutationUpgrades
        MutationUpgrade = 6,

        //close the panel from the mutation shop
        ExitShop = 7,
        
        //press play to begin the level
        PressPlay = 8,  

        //you died but u have the BioBitz to unlock the mutation so you should keep going
        MutationUnlock = 9,
        

        BeastUnlock = 10,

        SerumUse = 11,

        SerumBuy = 12,

        Difficulty = 13,

        GoToShop = 14,
        
        GameOverVictory = 15,

        GameOverMutationUnlock = 16,
    }

    /// <summary>
    /// This is compared against completedRuns with &gt;=, so a value of 2 makes the MutationUnlock
    /// step eligible once completedRuns is 2 or more. The same test appears in both
    /// ShowBeastSelectTutorial and ShowMutationShopTutorial.
    /// </summary>
    const int Runs_Required_Mutation_Unlock = 2;
    /// <summary>
    /// ShowMutationSelectTutorial uses this as a floor for the serum walkthrough; with
    /// completedRuns at 1 it stays unavailable.
    /// </summary>
    const int Runs_Required_Serum_Use = 2;
    /// <summary>
    /// ShowDefeatTutorial offers the combo tip only once completedRuns reaches 4, and only after
    /// the defeat and unlock-related entries are settled.
    /// </summary>
    const int Runs_Required_Combo = 4;

    /// <summary>
    /// The event carries no argument, so listeners learn that some entry changed to shown but not
    /// which one. It is static, so subscribers need no reference to the instance.
    /// </summary>
    public delegate void TutorialEvent ();
    public static TutorialEvent onTutorialShownEvent;

    bool _shouldShowDifficultyUnlock = false;

    /// <summary>
    /// Holds one shown flag per tutorial. A missing key reads as not shown, and so does a stored
    /// false.
    /// </summary>
    Dictionary<Tutorial, bool> _wasTutorialShown;

    //when we unlock the difficulty, we need to delay the show of tutorial. 
    //disable only the beast search portion of tutorial.
    public bool shouldShowDifficultyUnlock {
        // ShowBeastSelectTutorial reads this flag. Difficulty_Part1 clears it as soon as the
        // unlock popup starts, so each time it is set true the popup is chosen at most once.
        get{ return _shouldShowDifficultyUnlock; }
        set{ _shouldShowDifficultyUnlock = value; }
    }

    //singleton

    static TutorialManager _instance;

    //////// public functions 

    public static TutorialManager instance {
        // This is null until some Awake has run; callers reach the manager only through this
        // static.
        get { return _instance; }
    }

    //singleton

    void Awake ()
    {
        // The assignment has no check, so a second TutorialManager that awakes later replaces the
        // first as instance.
        _instance = this;

        // The map starts empty, so every tutorial reads as not shown until the load handler merges
        // the saved flags.
        _wasTutorialShown = new Dictionary<Tutorial, bool> ();

        // The handler only runs if it is subscribed before SaveManager raises the event; a load
        // that completed earlier would not reach this map.
        SaveManager.onLoadSaveDataComplete += HandleEvent_SaveManager_LoadSaveDataComplete;
    }

    //happens after player picks beast

    public void ShowBeastSelectTutorial ()
    {
        // The shop hint is due once either game-over sequence has been marked while the shop
        // upgrade walkthrough is still unmarked.
        bool GoToShop = (HasSeenEndOfGame () && !WasTutorialShown (Tutorial.MutationUpgrade));
        // A second route leads to the same GoToShop hint: the upgrade walkthrough is done, the
        // unlock step is not, and completedRuns is at least Runs_Required_Mutation_Unlock.
        // ShowMutationShopTutorial uses this same unlock condition.
        bool GoToMutationUnlock = (WasTutorialShown (Tutorial.MutationUpgrade) && !WasTutorialShown (Tutorial.MutationUnlock) && (PlayerManager.instance.completedRuns >= Runs_Required_Mutation_Unlock));
        
        bool shouldShowShopTutorial = GoToMutationUnlock || GoToShop;

        bool shouldShowDailyReward = false;

        // When the session clock is not reported as usable, shouldShowDailyReward stays false and
        // no reward can be chosen.
        if (GameManager.instance.sessionTimeOK)
        {
            // The reward is due when at least one full day has passed since the last stamp. For
            // example, a stamp at 09:00 becomes eligible again at 09:00 the next day, but not at
            // 08:59.
            shouldShowDailyReward = (GameManager.instance.sessionDateTime - PlayerManager.instance.dailyRewardTime >= System.TimeSpan.FromDays(1));
        }

        // The order of priority is shop hint, then difficulty popup, then daily reward. Only one
        // of these appears per call, so a due reward waits for a call where neither of the others
        // applies.
        if (shouldShowShopTutorial) {
            ShowTutorial (Tutorial.GoToShop);
        } else if (shouldShowDifficultyUnlock) {
            ShowTutorial (Tutorial.Difficulty);
        } else if (shouldShowDailyReward) {
            ShowDailyReward ();
        }
    }

    public void ShowMutationShopTutorial ()
    {
        // The upgrade walkthrough comes first on a fresh save. The later steps depend on it having
        // been marked.
        bool ShowMutationUpgrade = (!WasTutorialShown (Tutorial.MutationUpgrade));
        bool ShowMutationUnlock = (WasTutorialShown (Tutorial.MutationUpgrade) && !WasTutorialShown (Tutorial.MutationUnlock) && (PlayerManager.instance.completedRuns >= Runs_Required_Mutation_Unlock));
        // Trace: on the first shop visit MutationUpgrade is shown. On the next visit with
        // completedRuns 1, the unlock step fails its run check, so ExitShop is shown. On a later
        // visit with completedRuns 2, MutationUnlock is shown.
        bool ShowExitShop = (WasTutorialShown (Tutorial.MutationUpgrade) && !WasTutorialShown (Tutorial.ExitShop));

        if (ShowMutationUpgrade) {
            ShowTutorial (Tutorial.MutationUpgrade);
        } else if (ShowMutationUnlock) {
            ShowTutorial (Tutorial.MutationUnlock);
        } else if (ShowExitShop) {
            ShowTutorial (Tutorial.ExitShop);
        }
    }

    public void ShowMutationSelectTutorial ()
    {
        bool ShowMutationSelect = (!WasTutorialShown (Tutorial.MutationSelect));
        // Because of the else-if, a first mutation screen reached with completedRuns already 2
        // shows only MutationSelect. The serum walkthrough waits for the next call.
        bool ShowSerumUse = (!WasTutorialShown (Tutorial.SerumUse) && (PlayerManager.instance.completedRuns >= Runs_Required_Serum_Use));

        if (ShowMutationSelect) {
            ShowTutorial (Tutorial.MutationSelect);
        } else if (ShowSerumUse) {
            ShowTutorial (Tutorial.SerumUse);
        }
    }

    public void ShowStartGameTutorial ()
    {
        // Only the very first game start enters here; later calls find StartGame marked and do
        // nothing.
        bool ShowStartGame = (!WasTutorialShown (Tutorial.StartGame));

        if (ShowStartGame) {
            
            //initialize the time of the reward.
            if (GameManager.instance.sessionTimeOK) 
            {
                // Stamping the reward clock at the first game start makes the first daily reward
                // in ShowBeastSelectTutorial come one day later, not right away. If the clock is
                // not usable, the stamp is left unchanged.
                PlayerManager.instance.dailyRewardTime = GameManager.instance.sessionDateTime;
                Debug.Log("INITIALIZE dailyRewardTime: " + PlayerManager.instance.dailyRewardTime);
            }

            ShowTutorial (Tutorial.StartGame);
        }
    }

    public void ShowBeastPowerTutorial ()
    {
        // This is a one-time hint: once BeastPower is marked, later calls do nothing.
        bool ShowBeastPower = (!WasTutorialShown (Tutorial.BeastPower));

        if (ShowBeastPower) {
            ShowTutorial (Tutorial.BeastPower);
        }
    }

    public void ShowDefeatTutorial ()
    {
        // The first defeat always gets the defeat sequence, unless the debug switch in
        // ShowTutorial suppresses it.
        bool ShowDefeat = (!WasTutorialShown (Tutorial.GameOverDefeat));

        // This test has no run count and no check of its own flag. ShowTutorial marks
        // GameOverMutationUnlock, not MutationUnlock, so this encouragement repeats on each defeat
        // until the shop's MutationUnlock step has run.
        bool ShowGameOverMutationUnlock = (WasTutorialShown (Tutorial.MutationUpgrade) && !WasTutorialShown (Tutorial.MutationUnlock));
        // The combo tip can only be reached on a defeat where both entries above are settled and
        // completedRuns is at least 4.
        bool ShowCombo = (!WasTutorialShown (Tutorial.Combo) && (PlayerManager.instance.completedRuns >= Runs_Required_Combo));

        if (ShowDefeat) {
            ShowTutorial (Tutorial.GameOverDefeat);
        } else if (ShowGameOverMutationUnlock) {
            ShowTutorial (Tutorial.GameOverMutationUnlock);
        } else if (ShowCombo) {
            ShowTutorial (Tutorial.Combo);
        }
    }

    public void ShowVictoryTutorial ()
    {
        // Like the defeat sequence, the victory sequence plays on the first victory only.
        bool ShowVictory = (!WasTutorialShown (Tutorial.GameOverVictory));
        if (ShowVictory) {
            ShowTutorial (Tutorial.GameOverVictory);
        }
    }

    //////// private functions

    //wrapper for when we need to use some code to show the dialog (instead of just showing it in unity editor

    void ShowTutorial (Tutorial tutorial)
    {
        // The debug switch skips both display and marking, so tutorials stay unseen and will play
        // once the switch is off.
        if (EpicDebug.Disable_Tutorial_Notifications) {
            return;
        }

        // Marking happens before the sequence starts, so a sequence that is closed partway is not
        // replayed. Re-showing an entry that is already marked still plays it, but
        // SetTutorialAsShown returns early and raises no event.
        SetTutorialAsShown (tutorial);

        // Only StartGame, MutationUpgrade, MutationUnlock and SerumUse also send an analytics
        // event. Enum values with no case here are marked but start no sequence.
        switch (tutorial) {
        case Tutorial.StartGame:
            SendTutorialAnalyticsEvent (tutorial);
            StartGame_Part1 ();

            break;

        case Tutorial.BeastPower:
            BeastPower_Part1 ();

            break;

        case Tutorial.GoToShop:
            GoToShop_Part1 ();

            break;
        case Tutorial.Difficulty:
            Difficulty_Part1 ();
            break;
        case Tutorial.MutationSelect:
            MutationSelect_Part1 ();
            break;

        case Tutorial.GameOverDefeat:
            Defeat_Part1 ();
            break;
            
        case Tutorial.GameOverVictory:
            Victory_Part1 ();

            break;
        case Tutorial.MutationUpgrade:
            SendTutorialAnalyticsEvent (tutorial);
            MutationUpgrade_Part1 ();
            break;

        case Tutorial.ExitShop:
            ExitShop_Part1 ();

            break;

        case Tutorial.GameOverMutationUnlock:
            GameOverMutationUnlock_Part1 ();
            break;
        case Tutorial.MutationUnlock:
            SendTutorialAnalyticsEvent (tutorial);
            MutationUnlock_Part1 ();
            break;

        case Tutorial.SerumUse:
            SendTutorialAnalyticsEvent (tutorial);
            SerumUse_Part1 ();
            break;

        case Tutorial.Combo:
            Combo_Part1 ();
            break;

        default:
            break;

        }
    }

    void SendTutorialAnalyticsEvent (Tutorial tutorial)
    {
        // Every tutorial reports under the same event name and is told apart by its enum name, for
        // example "SerumUse". Renaming a member changes the reported value.
        string eventName = "CompleteTutorial";

        var eventData = new Dictionary<string, object> ();
        eventData.Add ("Tutorial", tutorial.ToString ());

        UnityEngine.Analytics.Analytics.CustomEvent (eventName, eventData);
    }

    public void ShowDailyReward ()
    {
        //don't show unless the clock is okay
        if (!GameManager.instance.sessionTimeOK) {
            // Without a usable clock, the method neither stamps the time nor grants anything.
            return;
        }

        // The stamp restarts the one-day wait that ShowBeastSelectTutorial checks, measured from
        // this moment.
        PlayerManager.instance.dailyRewardTime = GameManager.instance.sessionDateTime;
        Debug.Log ("SHOW DAILY REWARD - set today last reward time: " + PlayerManager.instance.dailyRewardTime);

        // The amount comes from EpicRandom.Range with bounds 75 and 100. The same value goes into
        // the message text and into totalBioBits, so what is shown matches what is added.
        int dailyReward = EpicRandom.Range (75, 100);

        Layout_DailyReward_Params notificationLayoutParams = new Layout_DailyReward_Params ("Plink found " + dailyReward + " BioBits!", "Return tomorrow for more!");
        NotificationUIManager.instance.ShowNotification (0.88f, false, null, null, NotificationUIManager.ArrowStyle.None, NotificationUIManager.LayoutStyle.Style_DailyReward, notificationLayoutParams, null, NotificationUIManager.NotificationCloseMode.Click, true);
        // The BioBits are added as soon as the popup is requested, not when it is closed.
        PlayerManager.instance.totalBioBits += dailyReward;
    }

    //has this message been shown before?

    public bool WasTutorialShown (Tutorial tutorial)
    {
        bool wasShown;
        // A missing key and a stored false both fall through to false, so an entry loaded as false
        // behaves like one that was never shown.
        if (_wasTutorialShown.TryGetValue (tutorial, out wasShown)) {
            return wasShown;
        }

        return false;
    }

    //player has seen end of game. 

    public bool HasSeenEndOfGame ()
    {
        // This becomes true once either game-over sequence has been marked, whether the player won
        // or lost.
        return WasTutorialShown (Tutorial.GameOverDefeat) || WasTutorialShown (Tutorial.GameOverVictory);
    }

    void SetTutorialAsShown (Tutorial tutorial)
    {
        bool wasShown;

        // There are three cases. An entry already true returns at once, without the event. A
        // stored false is flipped to true. A missing key is added as true. Only the last two reach
        // the event below.
        if (_wasTutorialShown.TryGetValue (tutorial, out wasShown)) {
            if (wasShown) {
                return;
            } else {
                _wasTutorialShown [tutorial] = true;
            }
        } else {
            _wasTutorialShown.Add (tutorial, true);
        }

        // The null check covers the case where nothing has subscribed yet.
        if (onTutorialShownEvent != null) {
            onTutorialShownEvent ();
        }
    }

    //save / load function

    public Dictionary<int, bool> GetTutorialStatus ()
    {
        //don't just return one -- it needs to get recast

        Dictionary<int, bool> states = new Dictionary<int, bool> ();
        // A new dictionary is built, so changes the caller makes to the result do not touch the
        // live map. Each key is cast to its number; for example, Tutorial.SerumUse is stored as
        // 11.
        foreach (Tutorial key in _wasTutorialShown.Keys) {
            states.Add ((int)key, _wasTutorialShown [key]);
        }

        return states;
    }

    // event handling

    void HandleEvent_SaveManager_LoadSaveDataComplete (SaveBlob saveBlob)
    {
        // The loaded map comes straight from the save blob; each key is a number written by
        // GetTutorialStatus.
        Dictionary<int, bool> tutorialStatus = saveBlob.tutorialStatus;
        foreach (KeyValuePair<int, bool> kvp in tutorialStatus) {
            // Indexer assignment adds or overwrites, so a loaded value replaces any flag set
            // before loading. Numbers are cast back with no range check, so a saved number with no
            // enum member stays in the map as an unnamed key.
            _wasTutorialShown [(Tutorial)(kvp.Key)] = kvp.Value;
        }

        // SaveManager is notified only after every saved flag has been merged.
        SaveManager.instance.LoadOk ();
    }

    ////////// BEGIN TUTORIALS /////////////

    //1 - you've reached your cell.

    void StartGame_Part1 ()
    {
        string chatMessage;

        chatMessage = "Psst! Can you hear me? Can you <i>understand</i> me?";
        // The chain runs Part1, Part2, Part4, Part5, Part6. Each step passes the next one as its
        // close callback.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.01f), "Tap To Continue"),
            new NotificationUIManager.CallFunctionOnClose (StartGame_Part2)
        );
    }

    void StartGame_Part2 ()
    {
        string chatMessage;

        chatMessage = "Sorry, my Bot-2-Beast translator is a bit rusty.";
        // This hands off directly to StartGame_Part4; no Part3 exists in this chain.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Neutral, new Vector2 (0f, -0.01f), "Tap To Continue"),
            new NotificationUIManager.CallFunctionOnClose (StartGame_Part4)
        );
    }


    void StartGame_Part4 ()
    {
        string chatMessage;

        chatMessage = "I'm <color=orange>Plink</color>! I'm programmed to keep Beasts in this lab locked up...";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Happy, new Vector2 (0f, -0.01f), "Tap To Continue"),
            new NotificationUIManager.CallFunctionOnClose (StartGame_Part5)
        );
    }

    void StartGame_Part5 ()
    {
        string chatMessage;

        chatMessage = "But I hate the cruelty I've seen here, so I'm going to help you escape!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Angry, new Vector2 (0f, -0.01f), "Tap To Continue"),
            new NotificationUIManager.CallFunctionOnClose (StartGame_Part6)
        );
    }

    void StartGame_Part6 ()
    {
        string chatMessage = "I've lowered the electronic defense on your cell. Attack to weaken it!";
        // This last start step passes no callback, so the chain ends here. It points at
        // btnUpperLeft on the battle controls and uses the PointerDown close mode instead of
        // Click.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            BattleControlsUIManager.instance.btnUpperLeft.gameObject,
            BattleControlsUIManager.instance.btnUpperLeft,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Neutral, new Vector2 (0f, -0.01f)),
            null,
            NotificationUIManager.NotificationCloseMode.PointerDown,
            true
        );
    }

    //Tutorial 1 - You've done some damage.  Use your beast power to smash the sucker.

    void BeastPower_Part1 ()
    {
        string chatMessage;

        chatMessage = "Use your <color=orange>Beast Power</color> to destroy the cell, and get ready for more enemies!";

        // This is a single step with no callback, pointing at the beast power button on the battle
        // controls.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            BattleControlsUIManager.instance.btnBeastPower.gameObject,
            BattleControlsUIManager.instance.btnBeastPower,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Neutral, new Vector2 (0f, -0.01f)),
            null,
            NotificationUIManager.NotificationCloseMode.PointerDown,
            true
        );
    }

    //Tutorial 2 - go to the shop

    void GoToShop_Part1 ()
    {
        string chatMessage;

        chatMessage = "Hey, I have something to show you!";

        // This is a single step pointing at the shop button on the hub screen, reached from
        // ShowBeastSelectTutorial.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            GameHubUIManager.instance.btnShop.gameObject,
            GameHubUIManager.instance.btnShop,
            NotificationUIManager.ArrowStyle.Below,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f)),
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true

        );
    }

    void Difficulty_Part1 ()
    {
        // The flag is cleared before anything else, so the next ShowBeastSelectTutorial call does
        // not pick this popup again.
        shouldShowDifficultyUnlock = false;
        
        // All three values come from the beast currently selected in BeastSelectUIManager, so a
        // beast must be selected when this runs.
        string selectedBeastName = BeastSelectUIManager.instance.selectedBeastData.beastName;
        Sprite beastImage = BeastSelectUIManager.instance.selectedAvatar.colorHead;
        Constants.Difficulty unlockedDifficulty = BeastSelectUIManager.instance.selectedBeastData.difficultyUnlocked;
        
        string notificationMessage = selectedBeastName + "\n";
        string notificationBonusMessage = string.Empty;
        // Only Hard and Survival add text. Any other difficulty leaves the heading as the beast
        // name plus a newline, with an empty bonus text.
        if (unlockedDifficulty == Constants.Difficulty.Hard) {
            notificationMessage += "Hard Unlocked!";
            notificationBonusMessage += "1.5x Scrap and BioBits!\n";
            notificationBonusMessage += "New levels!\n";
            notificationBonusMessage += "New bots!\n";
            notificationBonusMessage += "Enemy Upgrades!\n";
        } else if (unlockedDifficulty == Constants.Difficulty.Survival) {
            notificationMessage += "Insane/Survival Unlocked!";
            notificationBonusMessage += "2x Scrap and BioBits!\n";
            notificationBonusMessage += "Randomized bots!\n";
            notificationBonusMessage += "Unlimited waves in Survival!\n";
            notificationBonusMessage += "Top the leaderboards!\n";
        }

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_DifficultyUnlocked,
            new Layout_DifficultyUnlocked_Params (beastImage, //beastImage
            notificationMessage, //message
            notificationBonusMessage), //bonus message
            null //closeFunction
        );
    }

    //Tutorial 6 - Mutation Selection

    void MutationSelect_Part1 ()
    {
        string chatMessage;

        chatMessage = "Between waves I'll bring you <color=orange>Mutations</color>, which grant new powers to help you escape!";

        // The chain runs Part1, Part2, Part3. The first step uses close mode None and points at
        // the mutation options panel. The later two use Click, and Part3 passes no callback,
        // ending the chain.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            WaveOverUIManager.instance.panelMutateOptions,
            null,
            NotificationUIManager.ArrowStyle.None,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Happy, new Vector2 (0f, -0.25f), "Tap To Continue"),
            MutationSelect_Part2,
            NotificationUIManager.NotificationCloseMode.None,
            false
        );
    }

    void MutationSelect_Part2 ()
    {
        string chatMessage;

        chatMessage = "You can choose <color=orange>one per wave</color>, and they will <color=orange>change</color> every time.";

        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            null,
            null,
            NotificationUIManager.ArrowStyle.None,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.25f)),
            MutationSelect_Part3,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void MutationSelect_Part3 ()
    {
        string chatMessage;

        chatMessage = "Pick a <color=orange>Mutation</color> before more bots show up!";

        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            null,
            null,
            NotificationUIManager.ArrowStyle.None,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.25f)),
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    //Tutorial 3 - Oh no.  You got caught.

    void Defeat_Part1 ()
    {
        string chatMessage;

        chatMessage = "Oh no! You've been recaptured!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Sad, new Vector2 (0f, -0.55f), "Tap To Continue"),
            new NotificationUIManager.CallFunctionOnClose (Defeat_Part2)

        );
    }

    void Defeat_Part2 ()
    {
        // Victory_Part3 to Part5 show the same BioBits and shop steps. Whichever game-over
        // sequence runs first shows them, and the other stops after its opening messages.
        if (WasTutorialShown (Tutorial.GameOverVictory)) {
            return;
        }

        string chatMessage;

        chatMessage = "Luckily I've turned all that useless <color=orange>Scrap</color> into spendable <color=orange>BioBits</color>!";

        // This step points at the BioBits text on the game-over screen, then continues to
        // Defeat_Part3 and Defeat_Part4.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            GameOverUIManager.instance.textBioBits.gameObject,
            null,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.55f), "Tap To Continue"),
            Defeat_Part3,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void Defeat_Part3 ()
    {
        string chatMessage;

        chatMessage = "Let me show you what to do with BioBits!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Neutral, new Vector2 (0f, -0.55f), "Tap To Continue"),
            new NotificationUIManager.CallFunctionOnClose (Defeat_Part4)
        );
    }

    void Defeat_Part4 ()
    {
        // No layout style and no chat parameters are passed; the call only gives the game-over
        // shop button as the arrow target.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            GameOverUIManager.instance.btnShop.gameObject,
            GameOverUIManager.instance.btnShop,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.None,
            null,
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    //Tutorial 4 - You escaped!

    void Victory_Part1 ()
    {
        string chatMessage;

        chatMessage = "Hurray!! You made it out!";
        // The chain runs Part1, Part2, Part3, Part4, Part5, but Part3 may stop it early, as the
        // check below shows.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f), "Tap To Continue"),
            Victory_Part2

        );
    }

    void Victory_Part2 ()
    {
        string chatMessage;

        chatMessage = "I'm sad to see you go, but I'm heading back to help more Beasts escape!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Sad, new Vector2 (0f, -0.5f), "Tap To Continue"),
            Victory_Part3
        );
    }

    void Victory_Part3 ()
    {
        // This mirrors the check in Defeat_Part2: once the defeat sequence has been marked, the
        // BioBits and shop steps are skipped here.
        if (WasTutorialShown (Tutorial.GameOverDefeat)) {
            return;
        }

        string chatMessage;

        chatMessage = "To help future Beasts, I turned that useless <color=orange>Scrap</color> into spendable <color=orange>BioBits</color>!";

        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            GameOverUIManager.instance.textBioBits.gameObject,
            null,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f), "Tap To Continue"),
            Victory_Part4,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void Victory_Part4 ()
    {
        string chatMessage;
        
        chatMessage = "I'll show the next Beast what to do with BioBits!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f), "Tap To Continue"),
            Victory_Part5
        );
    }

    void Victory_Part5 ()
    {
        // As in Defeat_Part4, only the arrow target is passed, with no layout or text.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            GameOverUIManager.instance.btnShop.gameObject,
            GameOverUIManager.instance.btnShop,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.None,
            null,
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    //Tutorial 5 - mutation upgrades

    void MutationUpgrade_Part1 ()
    {
        string chatMessage;

        chatMessage = "Welcome to my <color=orange>Mutations</color> shop!";

        // The chain runs Part1 through Part4, and Part4's callback is MutationUpgrade_Part5.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f), "Tap To Continue"),
            MutationUpgrade_Part2
        );
    }

    void MutationUpgrade_Part2 ()
    {
        string chatMessage;

        chatMessage = "I can use <color=orange>BioBits</color> to improve the Mutations you see here.";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Happy, new Vector2 (0f, -0.5f), "Tap To Continue"),
            MutationUpgrade_Part3
        );
    }

    void MutationUpgrade_Part3 ()
    {
        string chatMessage;

        chatMessage = "Here's <color=orange>50 BioBits</color> to cover your first upgrade!";

        // This step points at the hub currency text while the grant below is applied.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            GameHubUIManager.instance.textCurrency.gameObject,
            null,
            NotificationUIManager.ArrowStyle.None,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f), "Tap To Continue"),
            MutationUpgrade_Part4,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );

        // The 50 BioBits are added as the step opens, matching the amount in the message.
        // ShowMutationShopTutorial only picks this walkthrough while it is unmarked, so later shop
        // visits do not repeat the grant.
        PlayerManager.instance.totalBioBits += 50;
    }

    void MutationUpgrade_Part4 ()
    {
        string chatMessage;

        chatMessage = "Try upgrading this Mutation!";

        // The target is the buy button of the shop's first mutation list item, so that list must
        // exist before this step opens.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            MainShopUIManager.instance.firstListItemMutation.btnBuyMutation.gameObject,
            MainShopUIManager.instance.firstListItemMutation.btnBuyMutation,
            NotificationUIManager.ArrowStyle.Left,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.5f)),
            MutationUpgrade_Part5,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void MutationUpgrade_Part5 ()
    {
    }

    void ExitShop_Part1 ()
    {
        string chatMessage;

        chatMessage = "When you're done, tap Beasts to try another escape!";

        // This single step points at the hub Beasts button and ends with no callback.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            GameHubUIManager.instance.btnBeasts.gameObject,
            GameHubUIManager.instance.btnBeasts,
            NotificationUIManager.ArrowStyle.Below,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Happy, new Vector2 (0f, -0.5f), "Tap To Continue"),
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void GameOverMutationUnlock_Part1 ()
    {
        string chatMessage;

        chatMessage = "Those bots are tough! Don't give up, though!";

        // The chain runs Part1, Part2, Part3 and ends with an arrow at the game-over shop button.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Sad, new Vector2 (0f, -0.55f), "Tap To Continue"),
            GameOverMutationUnlock_Part2
        );
    }

    void GameOverMutationUnlock_Part2 ()
    {
        string chatMessage;

        chatMessage = "I have another way to help. Let's go back to my shop!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Excited, new Vector2 (0f, -0.55f), "Tap To Continue"),
            GameOverMutationUnlock_Part3
        );
    }

    void GameOverMutationUnlock_Part3 ()
    {
        // Only the arrow target is passed, with no layout or text; this closes the encouragement
        // sequence.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            GameOverUIManager.instance.btnShop.gameObject,
            GameOverUIManager.instance.btnShop,
            NotificationUIManager.ArrowStyle.Above,
            NotificationUIManager.LayoutStyle.None,
            null,
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void MutationUnlock_Part1 ()
    {
        // The tier 0 button is clicked in code before any message appears, so the shop is in that
        // button's state when the chain begins.
        MainShopUIManager.instance.btnTier0.SimulateClick();
        
        string chatMessage;
        
        chatMessage = "Only <color=orange>unlocked Mutations</color> will appear when escaping!";

        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.55f)),
            MutationUnlock_Part2
        );
    }

    void MutationUnlock_Part2 ()
    {
        string chatMessage;
        
        chatMessage = "Use BioBits to <color=orange>unlock Mutations</color>. Let's try that now.";

        // This step points at btnTier1 and moves on to Part3 when closed.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            MainShopUIManager.instance.btnTier1.gameObject,
            MainShopUIManager.instance.btnTier1,
            NotificationUIManager.ArrowStyle.Right,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Neutral, new Vector2 (0f, -0.55f)),

            MutationUnlock_Part3,
            NotificationUIManager.NotificationCloseMode.Click,
            true

        );
    }

    void MutationUnlock_Part3 ()
    {
        string chatMessage;

        chatMessage = "Take my last <color=orange>250 BioBits</color> to cover the cost.";

        NotificationUIManager.instance.ShowNotification (
            0.75f,
            true,
            GameHubUIManager.instance.textCurrency.gameObject,
            null,
            NotificationUIManager.ArrowStyle.None,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Happy, new Vector2 (0f, -0.55f), "Tap To Continue"),
            MutationUnlock_Part4,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );

        // The 250 BioBits are added as the step opens, matching the message. The unlock step is
        // only chosen while it is unmarked, so this grant is not repeated by the shop checks.
        PlayerManager.instance.totalBioBits += 250;
    }

    void MutationUnlock_Part4 ()
    {
        string chatMessage;

        chatMessage = "Try unlocking this Mutation!";

        // This again targets the first mutation list item's buy button, now after the tier 1 step.
        NotificationUIManager.instance.ShowNotification (
            0.75f,
            false,
            MainShopUIManager.instance.firstListItemMutation.btnBuyMutation.gameObject,
            MainShopUIManager.instance.firstListItemMutation.btnBuyMutation,
            NotificationUIManager.ArrowStyle.Left,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, Layout_PlinkChat.PlinkEmotion.Happy, new Vector2 (0f, -0.55f)),
            MutationUnlock_Part5,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void MutationUnlock_Part5 ()
    {
    }

    void SerumUse_Part1 ()
    {
        string chatMessage;

        chatMessage = "<color=orange>Serums</color> are powerful chemicals with immediate effects!";

        // Parts 1 to 4 use close mode None, each with the next part as callback. Part5 switches to
        // Click and passes no callback, which ends the chain.
        NotificationUIManager.instance.ShowNotification (
            0.32f,
            true,
            WaveOverUIManager.instance.btnSerumStrength.gameObject,
            null,
            NotificationUIManager.ArrowStyle.Left,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.01f)),
            SerumUse_Part2,
            NotificationUIManager.NotificationCloseMode.None,
            false
        );

        // The player receives three health, three strength and three reroll serums; for example,
        // an inventory of 1 health serum becomes 4. UpdateSerumPanel then refreshes the panel so
        // it shows the new counts.
        WaveOverUIManager.instance.btnSerumHealth.serum.inventoryCount += 3;
        WaveOverUIManager.instance.btnSerumStrength.serum.inventoryCount += 3;
        WaveOverUIManager.instance.btnSerumReroll.serum.inventoryCount += 3;
        WaveOverUIManager.instance.UpdateSerumPanel ();
    }

    void SerumUse_Part2 ()
    {
        string chatMessage;

        chatMessage = "<color=orange>Health Serums</color> restore 1 Health. Surprising.";

        // Each serum step points its arrow at the matching button on the wave-over panel.
        NotificationUIManager.instance.ShowNotification (
            0.32f,
            true,
            WaveOverUIManager.instance.btnSerumHealth.gameObject,
            null,
            NotificationUIManager.ArrowStyle.Left,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.01f)),

            SerumUse_Part3,
            NotificationUIManager.NotificationCloseMode.None,
            false
        );
	}

	void SerumUse_Part3 ()
    {
        string chatMessage;

        chatMessage = "<color=orange>Strength Serums</color> increase your Damage!";

        NotificationUIManager.instance.ShowNotification (
            0.32f,
            true,
            WaveOverUIManager.instance.btnSerumStrength.gameObject,
            null,
            NotificationUIManager.ArrowStyle.Left,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.01f)),
            SerumUse_Part4,
            NotificationUIManager.NotificationCloseMode.None,
            false
        );
    }

    void SerumUse_Part4 ()
    {
        string chatMessage;

        chatMessage = "<color=orange>Reroll Serums</color> shuffle the Mutations I brought.";

        NotificationUIManager.instance.ShowNotification (
            0.32f,
            true,
            WaveOverUIManager.instance.btnSerumReroll.gameObject,
            null,
            NotificationUIManager.ArrowStyle.Left,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage, new Vector2 (0f, -0.01f)),
            SerumUse_Part5,
            NotificationUIManager.NotificationCloseMode.None,
            false
        );
    }

    void SerumUse_Part5 ()
    {
        string chatMessage;

        chatMessage = "Use <color=orange>BioBits</color> to get more Serums before escaping!";

        // This closing step has no target object and no callback.
        NotificationUIManager.instance.ShowNotification (
            0.32f,
            true,
            null,
            null,
            NotificationUIManager.ArrowStyle.None,
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage ,new Vector2(0f, -0.01f)),
            null,
            NotificationUIManager.NotificationCloseMode.Click,
            true
        );
    }

    void Combo_Part1 ()
    {
        string chatMessage;

        chatMessage = "Oh! Here's a tip for getting more BioBits!";

        // The chain runs Part1, Part2, Part3, and Part3 passes null, so the tip ends there.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage , Layout_PlinkChat.PlinkEmotion.Excited, new Vector2(0f, -0.35f), "Tap To Continue"),
            Combo_Part2
        );
    }

    void Combo_Part2 ()
    {
        string chatMessage;

        chatMessage = "Get higher Combos by busting bots <color=orange>without taking damage</color> or <color=orange>missing attacks</color>.";

        // Unlike its neighbours, this step uses the shorter parameter form, with no emotion and no
        // button text.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage , new Vector2(0f, -0.35f)),
            Combo_Part3
        );
    }

    void Combo_Part3 ()
    {
        string chatMessage;

        chatMessage = "Higher Combo, more Scrap. More Scrap, more BioBits!";

        // This step passes no close callback, which ends the combo tip.
        NotificationUIManager.instance.ShowSimpleNotification (
            NotificationUIManager.LayoutStyle.Style_PlinkChat,
            new Layout_PlinkChat_Params (chatMessage , Layout_PlinkChat.PlinkEmotion.Excited, new Vector2(0f, -0.35f), "Tap To Continue"),
            null
        );
    }
}
