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
            if (script is Beast) prefab.tag = Constants.ObjectTag.Beast.ToString();
            if (script is BeastWeapon) prefab.tag = Constants.ObjectTag.BeastWeapon.ToString();
            if (script is EnemyWeapon) prefab.tag = Constants.ObjectTag.EnemyWeapon.ToString();
        }
    }

    public static void Register()
    {
        foreach (var pair in PrefabComponents) Engine.PrefabComponents[pair.Key] = pair.Value;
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
        Add<StatusEffectManager>();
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
        PlayGameUIManager playGame = Add<PlayGameUIManager>();
        playGame.btnNormal = Difficulty("btnNormal", Constants.Difficulty.Normal, playGame);
        playGame.btnHard = Difficulty("btnHard", Constants.Difficulty.Hard, playGame);
        playGame.btnInsane = Difficulty("btnInsane", Constants.Difficulty.Insane, playGame);
        playGame.btnSurvival = Difficulty("btnSurvival", Constants.Difficulty.Survival, playGame);
        Add<MainShopUIManager>();
        Add<CurrencyShopUIManager>();
        Add<SettingsUIManager>();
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
        Add<MutationBarUIManager>();
        WaveOverUIManager waveOver = Add<WaveOverUIManager>();
        SerumButtons(waveOver, out waveOver.btnSerumHealth, out waveOver.btnSerumStrength, out waveOver.btnSerumReroll);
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
