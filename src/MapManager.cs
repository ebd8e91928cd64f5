/*
 * Owns the map's transform and the layer objects that other objects are parented under. Awake fits
 * the map to the camera's height and stores that base scale. Every later scale target is
 * multiplied by it. Enemy placement picks a spawner, adds a sideways lane offset to its spawn
 * point, and parents the enemy to the Unit layer. Shake only records parameters. Update then moves
 * the map around a stored rest position each frame until the duration ends. Handlers subscribed in
 * Awake reset the map, zoom it for the tutorial and game over, and trigger the loaded map's alarm.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class MapManager : MonoBehaviour
{
    /// <summary>
    /// Each name becomes part of the resource path that LoadMap builds, so a value must match a
    /// prefab's name exactly.
    /// </summary>
    public enum MapId
    {
        BeastBin,
        Dorms,
        Foundry,
        Reactor,
        Hive,
        Crates,
        Garden,
        Command,
        Roof,
        Frysteland,
        CentralStation
    }
    /// <summary>
    /// GetLoaderByMapLayer maps each value to one of the loader GameObject fields below.
    /// </summary>
    public enum MapLoader
    {
        HealthBar,
        Highest,
        HighPreview,
        High,
        Weapon,
        Unit,
        Gizmo,
        LowPreview,
        Low,
        Lowest,
        StatusEffectBar,
    }

    /// <summary>
    /// The four corner lanes are values 0 to 3. GetNextLaneSpawner, the random lane picks and
    /// GetRandomDifferentSpawner all rely on them coming before Central and Top.
    /// </summary>
    public enum Spawner
    {
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight,
        Central,
        Top,
    }

    /// <summary>
    /// None is 0 and the four walls are 1 to 4, which GetNextWall's arithmetic depends on.
    /// </summary>
    public enum Wall
    {
        None,
        Top,
        Right,
        Bottom,
        Left
    }

    // ------------------------------------ PUBLIC PROPERTIES ---------------------------------------
    bool isShaking
    {
        get { return _isShaking; }
        set
        {
            // Starting a shake restarts the timer, and the first one keeps the map's rest position.
            // Stopping one snaps the map back to it, so a shake never leaves a lasting offset.
            if (value)
            {
                if (!_isShaking)
                {
                    _startPosition = this.gameObject.transform.position;
                }
                _currentShakeTime = 0;
            }
            else
            {
                this.gameObject.transform.position = _startPosition;
            }

            _isShaking = value;
        }
    }

    /// <summary>
    /// World position the map returns to when a shake stops, and the centre the shake offsets are
    /// added to.
    /// </summary>
    Vector3 _startPosition;
    /// <summary>
    /// Base scale computed in Awake that fits the native map height into part of the screen. Scale
    /// and ScaleRoutine multiply their targets by it, so the scale constants below are relative to
    /// it.
    /// </summary>
    public Vector3 startLocalScale { get { return _startLocalScale; }}
    Vector3 _startLocalScale;
    /// <summary>
    /// Local y that ResetEverything moves the map to. GameOver_Y_Position is the target of the
    /// game-over move.
    /// </summary>
    const float Default_Y_Position = 1.664f;
    const float GameOver_Y_Position = 0.61f;
    

    public GameObject loaderLowest;
    public GameObject loaderLow;
    public GameObject loaderLowPreview;
    public GameObject loaderGizmo;
    public GameObject loaderUnit;
    public GameObject loaderWeapon;
    public GameObject loaderHigh;
    public GameObject loaderHighPreview;
    public GameObject loaderHighest;
    public GameObject loaderStatusEffectBar;
    public GameObject loaderHealthBar;
    /// <summary>
    /// Parent of the instantiated map prefab. DestroyMap empties it.
    /// </summary>
    public GameObject mapLoader;
    /// <summary>
    /// Shown and hidden by the damage flash and the alarm routine.
    /// </summary>
    public GameObject hurtGraphic;

    /// <summary>
    /// Reads only x. Every scale this class sets uses equal x and y, so x stands for both.
    /// </summary>
    public float particleScale { get { return this.gameObject.transform.localScale.x; } }
    // ------------------------------------ PRIVATE MEMBERS -----------------------------------------

    float _shakeStartDelay;
    /// <summary>
    /// Counts from the start of the shake, including the start delay. Update compares it against
    /// both the delay and the duration, so the duration includes the delay.
    /// </summary>
    float _currentShakeTime;
    bool _isShaking;
    /// <summary>
    /// Kept so a running flash can be stopped. ResetFlashDamage replaces it with a new enumerator
    /// because a finished one cannot be run again.
    /// </summary>
    IEnumerator _flashDamageRoutineReference;
    /// <summary>
    /// Instance under mapLoader. The tutorial handler reads its MapHelper, so it must be set before
    /// that event arrives.
    /// </summary>
    GameObject _loadedMap;

    // ------------------------------------ PUBLIC METHODS -------------------------------------------
    const float Max_Lane_Offset = .55f;
    /// <summary>
    /// Fraction of the screen height the map is sized to fill. Awake and unityUnitsPerPixel both
    /// use it.
    /// </summary>
    const float Map_Vertical_Percent_Of_Screen = .7f;
    const float GameOver_Zoom_Duration = 1;
    const float TutorialOver_Zoom_Duration = 1.5f;
    /// <summary>
    /// Multiplies Time.time so the noise input changes quickly and the shake jitters instead of
    /// drifting.
    /// </summary>
    const float Perlin_Scale = 50f;

    const float Duration_DefaultShake_Seconds = .35f;
    const float Default_Shake_Scale = 1.0f;
    const float Delay_DefaultShakeStart_Seconds = 0.0f;
    /// <summary>
    /// Offset per axis is Shake_Min * scale + noise * Shake_Max * scale. With noise near 0 to 1 and
    /// scale 1, x ranges about -0.2 to 0.1 and y about -0.15 to 0.2.
    /// </summary>
    readonly Vector3 Shake_Max = new Vector3(.3f, .35f, 0);
    readonly Vector3 Shake_Min = new Vector3(-.2f, -.15f, 0);
    float _shakeDuration = Duration_DefaultShake_Seconds;
    /// <summary>
    /// Keeps the scale of the last shake. Shake compares a new request against it only while a
    /// shake is running.
    /// </summary>
    float _shakeScale = Default_Shake_Scale;

    /// <summary>
    /// Set in Awake, so it is null before that and refers to the last MapManager to wake.
    /// </summary>
    public static MapManager instance { get { return _instance; } }
    static MapManager _instance;

    /// <summary>
    /// Multipliers on _startLocalScale, not absolute scales. GameOver_Scale zooms to 1.6 times the
    /// fitted size.
    /// </summary>
    readonly Vector3 Default_Map_Scale = Vector3.one;
    readonly Vector3 Tutorial_Scale = new Vector3(1.25f, 1.25f, 1f);
    readonly Vector3 GameOver_Scale = new Vector3(1.6f, 1.6f, 1f);

    /// <summary>
    /// Requires an Enemy component and moves the enemy to one of the other three corner lanes,
    /// chosen at random.
    /// </summary>
    public void PlaceEnemyAtDifferentRandomSpawner(GameObject enemyObj, bool useRandomOffset)
    {
        Enemy enemy = enemyObj.GetComponent<Enemy>();
        Spawner differentSpawnerChoice = GetRandomDifferentSpawner(enemy.spawner);
        PlaceEnemyAtSpawner(enemyObj, differentSpawnerChoice, useRandomOffset);
    }

    public void PlaceEnemyAtRandomSpawner(GameObject enemyObj, bool useRandomOffset)
    {
        // Picks among enum indices 0 to 3 through EpicRandom, which are the corner lanes.
        Spawner spawnerChoice = EpicRandom.GetRandomEnum<Spawner>(0, 3);
        PlaceEnemyAtSpawner(enemyObj, spawnerChoice, useRandomOffset);
    }

    /// <summary>
    /// Records the spawner on the enemy. When asked, and unless the enemy opts out, it draws a new
    /// lane offset; otherwise the enemy keeps its existing laneOffset. For example, UpperLeft with
    /// offset (0.3, 0.3) lands at (-9.94, 10.54), with z taken from startDepth cast to int.
    /// </summary>
    public void PlaceEnemyAtSpawner(GameObject enemyObj, Spawner spawner, bool useRandomOffset)
    {
        Enemy enemy = enemyObj.GetComponent<Enemy>();
        enemy.spawner = spawner;
        if (useRandomOffset && ! enemy.doesIgnoreOffset)
        {
            enemy.laneOffset = GetRandomLaneOffset(spawner);
        }

        Vector2 spawnLocalPosition = GetSpawnLocalPosition(spawner);
        Vector3 position = new Vector3(spawnLocalPosition.x, spawnLocalPosition.y, (int) enemy.startDepth) + (Vector3)enemy.laneOffset;

        // useLoaderZ is false here so the depth computed above is kept.
        ParentObjectToLoader(enemyObj, MapLoader.Unit, position, Quaternion.identity, false);
        // Enemies at the central spawner are not turned toward the beast.
        if (spawner != Spawner.Central)
        {
            enemyObj.FaceBeast(enemy.laneOffset);
        }
    }

    /// <summary>
    /// Uses the beast's local position as the local position under the chosen layer, with z forced
    /// to 0.
    /// </summary>
    public void ParentObjectToLoaderAtBeast(GameObject obj, MapLoader loader)
    {
        ParentObjectToLoader(obj, loader, GameManager.instance.activeBeastObject.transform.localPosition, Quaternion.identity, true, false);
    }

    /// <summary>
    /// Sets the object as a child of whatever map layer we specify, and sets the local position and rotation
    /// </summary>
    /// <param name="obj">The object to be parented</param>
    /// <param name="loader">The Map layer (Which itself is the parent) that should be used</param>
    /// <param name="localPosition">The local position to place the object</param>
    /// <param name="localRotation">The local rotation to place the object</param>
    public GameObject ParentObjectToLoader(GameObject obj, MapLoader loader, Vector3 localPosition, Quaternion localRotation, bool useLoaderZ = false, bool worldPositionStays = false)
    {
        GameObject loaderObj = GetLoaderByMapLayer(loader);
        if (loaderObj == null)
        {
            Debug.LogError("MapManager Loader not found");
            return null;
        }

        if (obj == null)
        {
            Debug.LogError("Attempting to place null object on Map!");
            return null;
        }

        obj.transform.SetParent(loaderObj.transform, worldPositionStays);

        if (useLoaderZ)
        {
            obj.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0); //Keep x and y, with z=0
        }
        else
        {
            obj.transform.localPosition = localPosition;
        }

        // Any previous scale on the object is discarded, so it takes only the map's and the
        // layer's scale.
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = localRotation;

        return obj;
    }

    public Spawner GetRandomLaneSpawner()
    {
        // Same corner-lane pick as PlaceEnemyAtRandomSpawner.
        return EpicRandom.GetRandomEnum<Spawner>(0, 3);
    }

    public Spawner GetNextLaneSpawner(Spawner spawner)
    {
        // Steps through the corner lanes and wraps LowerRight (3) back to UpperLeft (0). Central
        // (4) gives UpperRight, and Top (5) gives LowerLeft.
        return (Spawner) (((int) spawner + 1) % 4);
    }

    /// <summary>
    /// Builds the list of corner lanes minus the excluded one, which leaves three. If Central or
    /// Top is excluded, all four remain.
    /// </summary>
    public Spawner GetRandomDifferentSpawner(Spawner excludeSpawner)
    {
        List<Spawner> spawners = new List<Spawner>();

        IEnumerable<Spawner> allSpawners = EpicUtils.GetEnumValues<Spawner>();
        foreach (Spawner spawner in allSpawners)
        {
            if (spawner == Spawner.Central || spawner == Spawner.Top || spawner == excludeSpawner)
            {
                continue;
            }

            spawners.Add(spawner);
        }

        return EpicRandom.GetRandomElementOfList(spawners);
    }

    /// <summary>
    /// Corner points at 12 units per axis, beyond the 10.24 spawn points. Central, Top and any
    /// other value give the origin.
    /// </summary>
    public Vector2 GetExtendedSpawnLocalPosition(Spawner spawner)
    {
        switch (spawner)
        {
            case Spawner.UpperLeft:
                return new Vector2(-12, 12f);
            case Spawner.UpperRight:
                return new Vector2(12f, 12f);
            case Spawner.LowerLeft:
                return new Vector2(-12f, -12f);
            case Spawner.LowerRight:
                return new Vector2(12f, -12f);
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Corner spawns sit at 10.24 per axis, which is half of Map_Unity_Unit_Native_Width. Top is
    /// above the map at y 14.
    /// </summary>
    public Vector2 GetSpawnLocalPosition(Spawner spawner)
    {
        switch (spawner)
        {
            case Spawner.Central:
                return new Vector2(0, 0);
            case Spawner.UpperLeft:
                return new Vector2(-10.24f, 10.24f);
            case Spawner.UpperRight:
                return new Vector2(10.24f, 10.24f);
            case Spawner.LowerLeft:
                return new Vector2(-10.24f, -10.24f);
            case Spawner.LowerRight:
                return new Vector2(10.24f, -10.24f);
            case Spawner.Top:
                return new Vector2(0, 14);
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Unknown values return null, and ParentObjectToLoader logs that as a missing loader.
    /// </summary>
    public GameObject GetLoaderByMapLayer(MapLoader layer)
    {
        switch (layer)
        {
            case MapLoader.HealthBar:
                return loaderHealthBar;
            case MapLoader.StatusEffectBar:
                return loaderStatusEffectBar;
            case MapLoader.Highest:
                return loaderHighest;
            case MapLoader.HighPreview:
                return loaderHighPreview;
            case MapLoader.High:
                return loaderHigh;
            case MapLoader.Weapon:
                return loaderWeapon;
            case MapLoader.Unit:
                return loaderUnit;
            case MapLoader.Gizmo:
                return loaderGizmo;
            case MapLoader.Low:
                return loaderLow;
            case MapLoader.LowPreview:
                return loaderLowPreview;
            case MapLoader.Lowest:
                return loaderLowest;
            default:
                return null;
        }
    }

    /// <summary>
    /// The offset is the same amount on both axes, at most 0.55 each way. LowerLeft and UpperRight
    /// lie on the (1, 1) diagonal, so they get (o, -o) instead. Either way the shift is
    /// perpendicular to the enemy's diagonal, moving it sideways within its lane.
    /// </summary>
    public Vector2 GetRandomLaneOffset(Spawner spawner)
    {
        float offset = EpicRandom.Range(-Max_Lane_Offset, Max_Lane_Offset); //You can use any value you want, but this is "known" good!
        bool otherDirection = (spawner == Spawner.LowerLeft || spawner == Spawner.UpperRight);
        return otherDirection ? new Vector2(offset, -offset) : new Vector2(offset, offset);
    }


    /// <summary>
    /// Removes all children from the preview loaders. Should only be done after mutation choice
    /// </summary>
    public void RecyclePreviewLoaders()
    {
        EpicUtils.RecycleAllChildren(loaderLowPreview);
        EpicUtils.RecycleAllChildren(loaderHighPreview);
    }

    // ------------------------------------ COMPLEX PUBLIC  ------------------------------------------ 

    /// <summary>
    /// Sets the map class back to the default state
    /// </summary>
    public void ResetEverything()
    {
        isShaking = false;

        ResetFlashDamage();
        DestroyMap();

        Scale(Default_Map_Scale);
        SetPositionY(Default_Y_Position);
    }

    /// <summary>
    /// Stops any running flash and hides the graphic, then prepares a fresh enumerator for the next
    /// ShowDamage.
    /// </summary>
    void ResetFlashDamage()
    {
        if (_flashDamageRoutineReference != null)
        {
            StopCoroutine(_flashDamageRoutineReference);
        }

        hurtGraphic.SetActive(false);
        _flashDamageRoutineReference = FlashDamageRoutine();
    }

    // ------------------------------------ SCREEN FX ------------------------------------------------

    public void Shake()
    {
        Shake(Default_Shake_Scale, Duration_DefaultShake_Seconds, Delay_DefaultShakeStart_Seconds);
    }

    public void Shake(float scale)
    {
        Shake(scale, Duration_DefaultShake_Seconds, Delay_DefaultShakeStart_Seconds);
    }

    /// <summary>
    /// Ignored when scale is zero or negative, or when a shake of equal or larger scale is already
    /// running. A stronger request replaces the running one and restarts its timer through
    /// isShaking. For example, while shaking at 1.0, Shake(0.5) does nothing and Shake(1.5) takes
    /// over.
    /// </summary>
    public void Shake(float scale, float duration, float startDelay)
    {
        bool isBiggerEffectShaking = (isShaking && scale <= _shakeScale);
        if (isBiggerEffectShaking || scale <= 0)
        {
            return;
        }

        _shakeScale = scale;
        _shakeStartDelay = startDelay;
        _shakeDuration = duration;
        isShaking = true;
    }

    void ScreenShakeUpdate()
    {
        // Samples the noise along different axes for x and y so the two move independently.
        float perlinX = Mathf.PerlinNoise(Perlin_Scale * Time.time, 0);
        float perlinY = Mathf.PerlinNoise(0, Perlin_Scale * Time.time);

        Vector2 perlinVals = new Vector2(perlinX, perlinY);
        Vector3 shakeMaxVariation = Vector3.Scale(perlinVals, Shake_Max * _shakeScale);
        Vector3 newPosition = _startPosition + Shake_Min * _shakeScale + shakeMaxVariation;
        this.gameObject.transform.position = newPosition;
    }

    // ------------------------------------ MAP XFORMS -----------------------------------------------
    void Scale(Vector3 scaleVector)
    {
        // Relative to _startLocalScale, so it is only meaningful after Awake has computed that.
        this.gameObject.transform.localScale = Vector3.Scale(_startLocalScale, scaleVector);
    }

    void SetPositionY(float yPosition)
    {
        // Also zeroes local x and z.
        this.gameObject.transform.localPosition = new Vector3(0f, yPosition, 0);
    }


    /// <summary>
    /// The target is converted to an absolute scale first. Because Vector3.Lerp clamps its factor,
    /// the final frame sets the target scale exactly before the loop exits.
    /// </summary>
    IEnumerator ScaleRoutine(Vector3 endScale, float duration)
    {
        
        Vector3 startScale = this.gameObject.transform.localScale;
        endScale = Vector3.Scale(_startLocalScale, endScale);

        float startTime = Time.time; // Time.time contains current frame time, so remember starting point
        float elapsedTime = 0;
        float percent = 0;

        while (percent < 1) // until the duration has passed
        {
            elapsedTime = Time.time - startTime;
            percent = elapsedTime / duration;
            Vector3 newScale = Vector3.Lerp(startScale, endScale, percent);
            this.gameObject.transform.localScale = newScale;
            yield return null; // wait one frame
        }
    }

    /// <summary>
    /// Lerps local position from wherever the map is when started. It stops after the frame whose
    /// factor reaches 1, landing exactly on endPosition.
    /// </summary>
    IEnumerator MoveRoutine(Vector3 endPosition,  float duration = GameOver_Zoom_Duration)
    {
        Vector3 startPosition = this.gameObject.transform.localPosition;

        float startTime = Time.time; // Time.time contains current frame time, so remember starting point
        float elapsedTime = 0;
        float percent = 0;

        while (percent < 1) // until the duration has passed
        {
            elapsedTime = Time.time - startTime;
            percent = elapsedTime / duration;
            this.gameObject.transform.localPosition = Vector3.Lerp(startPosition, endPosition, percent);
            yield return null; // wait one frame
        }
    }

    // ------------------------------------ MAP VFX FUNCtIONS ---------------------------------------


    /// <summary>
    /// Whenever the player takes damage, this is called. This will flash the hurt graphic as a response.
    /// </summary>
    public void ShowDamage()
    {
        // Resetting first means a new hit restarts the flash timer instead of running two flashes
        // that hide the graphic at different times.
        ResetFlashDamage();
        StartCoroutine(_flashDamageRoutineReference);
    }

    // ------------------------------------ COROUTINES ----------------------------------------------

    IEnumerator FlashDamageRoutine()
    {
        hurtGraphic.SetActive(true);

        // The graphic stays visible for the active beast's hit invincibility time.
        yield return new WaitForSeconds(GameManager.instance.activeBeastClass.hitInvincibilityTime);

        hurtGraphic.SetActive(false);
    }

    IEnumerator AlarmsRoutine()
    {
        // Four cycles of 0.3 s hidden then 0.3 s shown, about 2.4 s in all, ending hidden.
        int flashes = 0;

        while (flashes < 4)
        {
            yield return new WaitForSeconds(0.3f);
            hurtGraphic.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            hurtGraphic.SetActive(false);
            flashes++;
        }
    }

    // ------------------------------------ PRIVATE FUNCTIONS ---------------------------------------
    void DestroyMap()
    {
        //The loadedMap can exist only as a child of this object, so we can destory all children safely
        EpicUtils.DestroyAllChildren(mapLoader);
        // Cleared so _loadedMap does not keep pointing at the destroyed map until the next
        // LoadMap.
        _loadedMap = null;
    }


    // ------------------------------------ LOADING FUNCTIONS ---------------------------------------
    // To add new maps, simply add a new MapId enum value and a matching "Maps/Map" prefab in Resources
    public void LoadMap(MapId mapId)
    {
        // Removes any previous map first, so only one is loaded. MapId.Dorms loads
        // "Maps/MapDorms".
        DestroyMap();
        GameObject prefab = Resources.Load<GameObject>("Maps/Map" + mapId.ToString());
        _loadedMap = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        // Parenting with false keeps the prefab's local transform, so the map sits at mapLoader's
        // origin.
        _loadedMap.transform.SetParent(mapLoader.transform, false); //Do not retain world position!
    }

    // ------------------------------------ UNITY CLASS FUNCTIONS -----------------------------------

    void Awake()
    {
        // Set before the subscriptions so handlers and other scripts can reach the instance.
        _instance = this;

        LoadingDoorsUIManager.onLoad_NewGame += HandleLoad_NewGame;
        WaveManager.onTutorialProgressChange += HandleEvent_WaveManager_TutorialProgressChange;
        GameManager.onEndGameCleanup += HandleEvent_GameManager_EndGameCleanup;
        GameManager.onGameOver += HandleEvent_GameManager_GameOver;

        // The rest position that a shake snaps back to, until a shake starts from a new one.
        _startPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);

        // orthographicSize is half the view height, hence the doubling. With size 5, the height is
        // 10, 7 is available, and the scale is 7 / 19.08 ≈ 0.367.
        float orthographicHeight = 2f * Camera.main.orthographicSize;
        float availableHeight = Map_Vertical_Percent_Of_Screen * orthographicHeight;
        float scale = availableHeight / Map_Unity_Unit_Native_Height;
        _startLocalScale = new Vector3(scale, scale, 1);
        this.gameObject.transform.localScale = _startLocalScale;

        Scale(Default_Map_Scale);
        SetPositionY(Default_Y_Position);
        ResetEverything();
    }

    void HandleEvent_GameManager_EndGameCleanup()
    {
        ResetEverything();
    }

    void HandleLoad_NewGame()
    {
        // A new game starts from the default state. The tutorial zoom applies only when the
        // breakout tutorial is not skipped and survival mode is off.
        ResetEverything();

        if (!EpicDebug.Skip_Breakout_Tutorial && ! GameManager.instance.isSurvivalMode)
        {
            Scale(Tutorial_Scale);
        }
    }

    void HandleEvent_GameManager_GameOver(bool didPlayerWin)
    {
        // Both routines run together over the same duration, whether the player won or lost.
        StartCoroutine(ScaleRoutine(GameOver_Scale,  GameOver_Zoom_Duration));
        StartCoroutine(MoveRoutine(new Vector3(0f, GameOver_Y_Position, 0f), GameOver_Zoom_Duration));
    }


    void HandleEvent_WaveManager_TutorialProgressChange(int deadEnemies)
    {

        // At 4 tutorial kills the loaded map's animator gets the Alarm trigger. At 9 the map zooms
        // back out from the tutorial scale over 1.5 s.
        if (deadEnemies == 4)
        {
            MapHelper helper = _loadedMap.GetComponent<MapHelper>();
            helper.animator.SetTrigger("Alarm");
        } 
        else if (deadEnemies == 9)
        {
            StartCoroutine(ScaleRoutine(Default_Map_Scale, TutorialOver_Zoom_Duration));
        }
    }

    void Update()
    {
        if (isShaking)
        {
            // With a 0.1 s delay and the default 0.35 s duration, the map holds still for 0.1 s
            // and then shakes until the timer passes 0.35 s. Setting isShaking to false then snaps
            // the map back.
            _currentShakeTime += Time.deltaTime;

            if (_currentShakeTime < _shakeStartDelay)
            {
                return;
            }

            ScreenShakeUpdate();

            if (_currentShakeTime > _shakeDuration)
            {
                isShaking = false;
            }
        }


    }

    public const float Min_Shake_Amount = .25f;
    public const float Max_Added_Shake_Amount = .75f;
    public const float Min_Shake_Duration = .2f;
    public const float Max_Added_Shake_Duration = .2f;

    /// <summary>
    /// Size of the map in world units before scaling. The height drives the fit in Awake and the
    /// boundaries below.
    /// </summary>
    public const float Map_Unity_Unit_Native_Width = 20.48f;
    public const float Map_Unity_Unit_Native_Height = 19.08f;
    public Vector3 beastLocalPosition
    {
        get
        {
            return Vector3.zero;
        }
    }
    public float unityUnitsPerPixel
    {
        get
        {
            // Map height divided by the pixel height the map occupies. On a 1000 px tall screen
            // that is 19.08 / 700 ≈ 0.0273.
            return Map_Unity_Unit_Native_Height / (Screen.height * Map_Vertical_Percent_Of_Screen);
        }
    }
    public float visibleMapWidth
    {
        get
        {
            // Full screen width converted to map units. A 1600 px wide screen with 1000 px height
            // gives about 43.6.
            return Screen.width * unityUnitsPerPixel;
        }
    }
    public float visibleMapHeight
    {
        get
        {
            return Map_Unity_Unit_Native_Height;
        }
    }

    /// <summary>
    /// Returns the centre point of each edge. y is half the native height, giving ±9.54. x is half
    /// the visible width, so it changes with the screen's aspect ratio. None gives the origin.
    /// </summary>
    public Vector2 GetWallBoundary(Wall wall)
    {
        float yBoundary = Map_Unity_Unit_Native_Height/2f;
        float xBoundary = visibleMapWidth / 2f;

        switch(wall)
        {
            case Wall.Top:
                return new Vector2(0, yBoundary);
            case Wall.Bottom:
                return new Vector2(0, -yBoundary);
            case Wall.Left:
                return new Vector2(-xBoundary, 0);
            case Wall.Right:
                return new Vector2(xBoundary, 0);
            default:
                return Vector2.zero;
        }
    }



    public Wall GetNextWall(Wall wall)
    {
        // Cycles Top, Right, Bottom, Left and back: Left (4) becomes 4 % 4 + 1 = Top. None also
        // gives Top, so the result is never None.
        int index = (((int)wall) % 4) + 1;
        return (Wall) index;
    }
}
