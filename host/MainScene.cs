// The scene files' part, which the Unity editor would hold: the boot scene and the root objects of "Main",
// with the few inspector values that the code indexes. Everything else the scene would set is a blank
// placeholder (stubs/StandIn/Placeholders.cs).
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class MainScene
{
    public const string Boot = "Boot";
    public const string Main = "Main";

    // Resources paths whose last part names no class of the game: the beasts' battle prefabs.
    static readonly Dictionary<string, Type> PrefabComponents = new Dictionary<string, Type>
    {
        { "BeastBioHazard", typeof(BeastHazard) },
        { "BeastSalamancer", typeof(BeastSalamancer) },
        { "BeastBionicBunny", typeof(BeastBionicBunny) },
        { "BeastBabyYeti", typeof(BeastYeti) },
        { "BeastKartherax", typeof(BeastKartherax) },
        { "BeastToxicMantis", typeof(BeastMantis) },
        { "BeastCarnaxJr", typeof(BeastCarnaxJr) },
        { "EnemyTutorialUL", typeof(EnemyTutorial) },
        { "EnemyTutorialUR", typeof(EnemyTutorial) },
        { "EnemyTutorialLL", typeof(EnemyTutorial) },
        { "EnemyTutorialLR", typeof(EnemyTutorial) },
        { "EnemyTutorialDestroyed", typeof(EnemyTutorial) },
    };

    // The beast select's avatar button prefabs, and the beast each one's inspector names.
    static readonly Dictionary<string, BeastManager.BeastType> Avatars = new Dictionary<string, BeastManager.BeastType>
    {
        { "BtnAvatarHazard", BeastManager.BeastType.BioHazard },
        { "BtnAvatarSalamancer", BeastManager.BeastType.Salamancer },
        { "BtnAvatarBionicBunny", BeastManager.BeastType.BionicBunny },
        { "BtnAvatarYeti", BeastManager.BeastType.BabyYeti },
        { "BtnAvatarKartherax", BeastManager.BeastType.Kartherax },
        { "BtnAvatarMantis", BeastManager.BeastType.ToxicMantis },
        { "BtnAvatarCarnaxJr", BeastManager.BeastType.CarnaxJr },
    };

    // What the prefabs' designer set in the inspector: tags, and each enemy's own type and health bar.
    static void SetUpPrefab(GameObject prefab)
    {
        foreach (MonoBehaviour script in prefab.transform.GetComponents<MonoBehaviour>())
        {
            Enemy enemy = script as Enemy;
            if (enemy != null)
            {
                prefab.tag = Constants.ObjectTag.Enemy.ToString();
                enemy.enemyType = (EnemyManager.EnemyType)Enum.Parse(typeof(EnemyManager.EnemyType), prefab.name.Substring("Enemy".Length));
                if (enemy.enemyType == EnemyManager.EnemyType.FinalBoss) enemy.healthBarType = EnemyManager.HealthBarType.Boss;
            }
            if (script is Beast)
            {
                prefab.tag = Constants.ObjectTag.Beast.ToString();
                ((Beast)script).hitClips = new List<AudioClip> { new AudioClip() };
            }
            if (script is EpicButtonAvatar) ((EpicButtonAvatar)script).beastType = Avatars[prefab.name];
            if (script is StatusEffectBar) ((StatusEffectBar)script).statusEffectIconLoader = Resources.Load<GameObject>("statusEffectIcon");
            if (script is BeastWeapon) prefab.tag = Constants.ObjectTag.BeastWeapon.ToString();
            if (script is EnemyWeapon) prefab.tag = Constants.ObjectTag.EnemyWeapon.ToString();
        }
    }

    public static void Register()
    {
        foreach (var pair in PrefabComponents) Engine.PrefabComponents[pair.Key] = pair.Value;
        foreach (string avatar in Avatars.Keys) Engine.PrefabComponents[avatar] = typeof(EpicButtonAvatar);
        Engine.PrefabMade = SetUpPrefab;
        Engine.RegisterScene(Boot, () => new GameObject("SceneLoader").AddComponent<SceneLoader>());
        Engine.RegisterScene(Main, BuildMain);
    }

    // The root objects in the order the scene holds them: MapManager before WaveManager (both handle the
    // new-game load, and the map is reset first), GameOverUIManager before ChallengeManager (game over).
    static void BuildMain()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 5f;

        Add<GameManager>();
        Add<SaveManager>();
        Add<PlayerManager>();
        Add<PurchaseManager>();
        AudioManager audio = Add<AudioManager>(
            // music, pitch-free, effects, effects: AudioManager takes them in component order.
            go => { for (int i = 0; i < 4; i++) go.AddComponent<AudioSource>(); });
        audio.genericEnemyHitClips = new List<AudioClip> { new AudioClip() };
        CanvasManager canvases = Add<CanvasManager>();
        canvases.canvas1 = Canvas("canvas1"); canvases.canvas2 = Canvas("canvas2");
        canvases.canvas3 = Canvas("canvas3"); canvases.canvas4 = Canvas("canvas4");
        canvases.canvas5 = Canvas("canvas5"); canvases.canvas6 = Canvas("canvas6");
        canvases.canvas7 = Canvas("canvas7"); canvases.canvas8 = Canvas("canvas8");
        Add<GlobalSpriteManager>();
        Add<TutorialManager>();
        Add<BeastDataManager>();
        Add<BeastManager>();
        Add<MutationManager>();
        Add<SerumManager>();
        Add<SocialManager>();
        // The enemies' status bar is a prefab (its icon too: the bar empties its own children).
        Add<StatusEffectManager>().statusEffectBar = Resources.Load<GameObject>("StatusEffectBar");
        Add<WeaponManager>();
        Add<GameOverUIManager>();
        Add<ChallengeManager>();
        Add<AreaManager>();
        Add<MapManager>();
        Add<WaveManager>();
        Add<EnemyManager>();
        Add<GizmoManager>();
        Add<ParticleManager>();
        TitleUIManager title = Add<TitleUIManager>();
        // Play starts disabled, until the save has loaded.
        title.btnPlay = Child<EpicButton>(title, "btnPlay").GetComponent<EpicButton>();
        title.btnPlay.startDisabled = true;
        Add<LoadingDoorsUIManager>();
        Add<LoadingOverlayUIManager>();
        Add<GameHubUIManager>();
        BeastSelectUIManager beastSelect = Add<BeastSelectUIManager>();
        SerumButtons(beastSelect, out beastSelect.btnSerumHealth, out beastSelect.btnSerumStrength, out beastSelect.btnSerumReroll);
        // Close() hides the two halves, so the screen's content sits under them; stats and unlock under their panels.
        Under(beastSelect, "beastSelect_LOW", "panelContent_LOW", "backgroundPlatform", "loaderPlatform", "loaderParticles",
            "loaderBeastPreview", "loaderLockEffects");
        Under(beastSelect, "beastSelect_HIGH", "panelAvatarList_HIGH", "panelContent_HIGH");
        Under(beastSelect, "panelContent_HIGH", "btnPlay", "btnChallenges", "btnLeaders", "textBeastName", "textBeastPower",
            "panelBeastDetails", "panelLocked", "panelSerumHealth", "panelSerumStrength", "panelSerumReroll");
        Under(beastSelect, "panelBeastDetails", "textHighscore", "textBestCombo", "textEnemiesKilled", "textWins", "textWave");
        Under(beastSelect, "panelLocked", "textUnlockBeastName", "textUnlockPrice", "btnUnlock");
        Under(beastSelect, "panelSerumHealth", "btnSerumHealth", "textSerumHealth");
        Under(beastSelect, "panelSerumStrength", "btnSerumStrength", "textSerumStrength");
        Under(beastSelect, "panelSerumReroll", "btnSerumReroll", "textSerumReroll");
        PlayGameUIManager playGame = Add<PlayGameUIManager>();
        playGame.btnNormal = Difficulty("btnNormal", Constants.Difficulty.Normal, playGame);
        playGame.btnHard = Difficulty("btnHard", Constants.Difficulty.Hard, playGame);
        playGame.btnInsane = Difficulty("btnInsane", Constants.Difficulty.Insane, playGame);
        playGame.btnSurvival = Difficulty("btnSurvival", Constants.Difficulty.Survival, playGame);
        MainShopUIManager shop = Add<MainShopUIManager>();
        Under(shop, "panelLocked", "textLockedDetails");
        shop.textLockedDetails.gameObject.AddComponent<FontSizer_TMP>();
        // A mutation row shows its description and buy button only while open (SetOpen toggles panelDetails).
        shop.listItemMutationPrefab = Resources.Load<GameObject>("ListItemMutation");
        Under(shop.listItemMutationPrefab.GetComponent<ListItemMutation>(), "panelDetails", "textDescription", "btnBuyMutation");
        Add<CurrencyShopUIManager>();
        SettingsUIManager settings = Add<SettingsUIManager>();
        // The run-only part (Open shows it while a beast is alive).
        Under(settings, "panelBrabeDorly", "textWaveInfo", "btnContinueEscape", "btnGiveUp");
        Add<OptionsUIManager>();
        Add<ConfirmUIManager>();
        NotificationUIManager notifications = Add<NotificationUIManager>();
        notifications.layoutList = new List<GameObject>
        {   // indexed by LayoutStyle
            PlinkChat(notifications),
            Child<Layout_SystemInfo>(notifications, "Layout_SystemInfo"),
            Child<Layout_PlinkSad>(notifications, "Layout_PlinkSad"),
            Child<Layout_DifficultyUnlocked>(notifications, "Layout_DifficultyUnlocked"),
            Child<Layout_DailyReward>(notifications, "Layout_DailyReward"),
            Child<Layout_TitleImage>(notifications, "Layout_TitleImage"),
        };
        Add<PopupUIManager>();
        Add<BattleControlsUIManager>();
        Add<BattleControlsTutorialUIManager>();
        Add<HealthBarUIManager>();
        Add<ScrapUIManager>();
        Add<WaveProgressUIManager>();
        MutationBarUIManager mutationBar = Add<MutationBarUIManager>();
        // The icons stack on the bar's own object (ClearAllMutations empties it); the icon is a prefab.
        mutationBar.rectTransformActiveMutations = (RectTransform)mutationBar.transform;
        mutationBar.mutationBarIcon_Battle = Resources.Load<GameObject>("mutationBarIcon_Battle");
        WaveOverUIManager waveOver = Add<WaveOverUIManager>();
        SerumButtons(waveOver, out waveOver.btnSerumHealth, out waveOver.btnSerumStrength, out waveOver.btnSerumReroll);
        // The description's sizer sits on the description text (under the name).
        waveOver.textMutationName = Child<TMPro.TextMeshProUGUI>(waveOver, "textMutationName").GetComponent<TMPro.TextMeshProUGUI>();
        waveOver.textMutationDesc = Child<TMPro.TextMeshProUGUI>(waveOver, "textMutationDesc").GetComponent<TMPro.TextMeshProUGUI>();
        waveOver.textMutationDesc_Sizer = waveOver.textMutationDesc.gameObject.AddComponent<FontSizer_TMP>();
        ChallengesUIManager challenges = Add<ChallengesUIManager>();
        challenges.challengeIcons = new List<Sprite>();
        foreach (Challenge.Category category in Enum.GetValues(typeof(Challenge.Category)))
            challenges.challengeIcons.Add(new Sprite { name = "challengeIcon" + category });
        Add<ChallengeToastUIManager>();
        Add<ComboUIManager>();
        Add<DigitalRuby.ThunderAndLightning.LightningManager>();
    }

    static T Add<T>(Action<GameObject> before = null) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        if (typeof(T).Name.EndsWith("UIManager")) go.AddComponent<RectTransform>();
        if (before != null) before(go);
        return go.AddComponent<T>();
    }

    static GameObject Canvas(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>();
        return go;
    }

    static GameObject Child<T>(Component parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<T>();
        return go;
    }

    // Puts the objects of the manager's named inspector fields under the panel (also a field), as the scene's
    // hierarchy holds them, so that hiding the panel hides them. A field still unset gets a blank object.
    static void Under(Component manager, string panel, params string[] fields)
    {
        Transform parent = Field(manager, panel).transform;
        foreach (string field in fields) Field(manager, field).transform.SetParent(parent, false);
    }

    static GameObject Field(Component manager, string name)
    {
        System.Reflection.FieldInfo f = manager.GetType().GetField(name);
        UnityEngine.Object value = (UnityEngine.Object)f.GetValue(manager);
        if (value != null) return value is Component ? ((Component)value).gameObject : (GameObject)value;
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(manager.transform, false);
        if (f.FieldType == typeof(GameObject)) f.SetValue(manager, go);
        else f.SetValue(manager, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(go, null));
        return go;
    }

    // The chat's typewriter sits on the text it types out.
    static GameObject PlinkChat(Component parent)
    {
        GameObject layout = Child<Layout_PlinkChat>(parent, "Layout_PlinkChat");
        Layout_PlinkChat chat = layout.GetComponent<Layout_PlinkChat>();
        GameObject details = Child<TMPro.TextMeshProUGUI>(chat, "textDetails");
        chat.textDetails = details.GetComponent<TMPro.TextMeshProUGUI>();
        chat.typewriter = details.AddComponent<Typewriter>();
        return layout;
    }

    static void SerumButtons(Component parent, out EpicButtonSerum heal, out EpicButtonSerum strength, out EpicButtonSerum reroll)
    {
        heal = Child<EpicButtonSerum>(parent, "btnSerumHealth").GetComponent<EpicButtonSerum>();
        heal.serumId = Serum.SerumId.Heal;
        strength = Child<EpicButtonSerum>(parent, "btnSerumStrength").GetComponent<EpicButtonSerum>();
        strength.serumId = Serum.SerumId.Strength;
        reroll = Child<EpicButtonSerum>(parent, "btnSerumReroll").GetComponent<EpicButtonSerum>();
        reroll.serumId = Serum.SerumId.Reroll;
    }

    static EpicButtonDifficulty Difficulty(string name, Constants.Difficulty difficulty, Component parent)
    {
        EpicButtonDifficulty button = Child<EpicButtonDifficulty>(parent, name).GetComponent<EpicButtonDifficulty>();
        button.difficulty = difficulty;
        return button;
    }
}
