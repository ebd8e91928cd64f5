/*
 * Draws a centered row of status-effect icons above an enemy and keeps the row following that
 * enemy. Init attaches the bar to an owner that must carry an Enemy component, which Update reads
 * every frame for the spawner offset. DrawIcons rebuilds the icons from the enemy's current
 * effects. Reset detaches the bar and clears it, after which Update does nothing.
 */
using System.Linq;
using UnityEngine;

public class StatusEffectBar : MonoBehaviour
{
    public GameObject statusEffectIconLoader;

    private GameObject _owner;
    private Enemy _enemy;
    private float _xOffset;

    protected virtual void Update()
    {
        if (_owner == null)
        {
            return;
        }

        var localPosition = transform.localPosition;

        // Central shifts the bar 0.6 left, UpperRight shifts it 0.6 right, and every other spawner
        // leaves it centered over the owner; the bar always sits 1.7 above.
        if (_enemy.spawner == MapManager.Spawner.Central)
        {
            _xOffset = -0.6f;
        }
        else if (_enemy.spawner == MapManager.Spawner.UpperRight)
        {
            _xOffset = 0.6f;
        }
        else
        {
            _xOffset = 0f;
        }

        localPosition.x = _owner.transform.localPosition.x + _xOffset;
        localPosition.y = _owner.transform.localPosition.y + (1.7f);

        transform.localPosition = localPosition;
    }

    public void Init(GameObject owner)
    {
        Reset();

        _owner = owner;
        _enemy = owner.GetComponent<Enemy>();
    }

    public void DrawIcons()
    {
        // Clears old icons first so repeated calls do not stack them.
        EpicUtils.DestroyAllChildren(gameObject);

        // Only effects with an icon are drawn, so only they are counted.
        var totalIcons = _enemy.currentStatusEffects.Count(status => StatusEffectManager.instance.GetIconById(status) != null);
        if (totalIcons == 0)
        {
            return;
        }

        float stepLeft = 0;

        const float stepOver = 1.0f;
        var isEven = totalIcons % 2 == 0;

        // stepLeft is the first icon's x, chosen so the row centers on zero: 3 icons give -1, 0,
        // 1, and 4 icons give -1.5, -0.5, 0.5, 1.5.
        if (isEven)
        {
            stepLeft = -stepOver * (Mathf.FloorToInt( totalIcons / 2f) - 0.5f );
        }
        else
        {
            stepLeft = -stepOver * Mathf.FloorToInt(totalIcons / 2f);
        }

        var iconIndex = 0;
        foreach (var status in _enemy.currentStatusEffects)
        {
            var icon = StatusEffectManager.instance.GetIconById(status);
            // Skipped icons do not advance iconIndex and are not counted above, so the row closes up centered.
            if (icon == null)
            {
                continue;
            }

            var iconObj = Instantiate(statusEffectIconLoader);

            iconObj.GetComponent<SpriteRenderer>().sprite = icon;
            iconObj.transform.SetParent(gameObject.transform);
            iconObj.transform.localScale = Vector3.one;

            iconObj.transform.localPosition = new Vector3(stepLeft + iconIndex * stepOver, 0, 0);

            ++iconIndex;
        }
    }

    public void Reset()
    {
        _owner = null;
        _enemy = null;
        EpicUtils.DestroyAllChildren(gameObject);
    }
}
