/*
 * Base for consumable serums kept in an inventory and usable at most once per wave. Subclasses
 * fill in id, name and description from the constructor through InitSerumProperties. They supply
 * the effect in CustomUse, an availability rule in IsAvailable and a reason in CustomShowError.
 * Use checks the wave flag, the count and availability; it then spends one, marks the wave, raises
 * onSerumUse and finally runs the effect. Failing any check shows an error instead.
 */
using UnityEngine.Analytics;

public abstract class Serum
{
    public delegate void SerumEvent(Serum serum);
    public static SerumEvent onSerumUse;

    public static SerumInventoryUpdate onInventoryUpdate;
    public delegate void SerumInventoryUpdate();

    public enum SerumId
    {
        Default = -1,
        Heal = 1,
        Strength = 2,
        Reroll = 3
    }
    /// <summary>
    /// Stays Default (-1) unless InitSerumProperties sets it.
    /// </summary>
    private SerumId _serumId = SerumId.Default;

    private string _name = "Needs name";
    private string _description = "Needs description";
    private int _price = 50;

    private bool _wasUsedThisWave;
    private int _inventoryCount;

    protected Serum()
    {
        InitSerumProperties();
        wasUsedThisWave = false;
    }

    protected abstract void InitSerumProperties();

    public SerumId serumId 
    {
        get { return _serumId; }

        protected set { _serumId = value; }
    }
    
    public string name
    {
        get { return _name; }

        protected set { _name = value; }
    }

    public string description
    {
        get { return _description; }

        protected set { _description = value; }
    }

    public int price
    {
        get { return _price; }

        protected set { _price = value; }
    }

    public bool wasUsedThisWave
    {
        get { return _wasUsedThisWave; }
        set { _wasUsedThisWave = value; }
    }

    public int inventoryCount
    {
        get { return _inventoryCount; }
        // Fires on every assignment, including Use's decrement and Purchase's increment, even when
        // the value is unchanged.
        set { _inventoryCount = value; if(onInventoryUpdate != null) { onInventoryUpdate(); } }
    }

    public bool CanBeUsed()
    {
        return !wasUsedThisWave && inventoryCount > 0 && IsAvailable();
    }

    public virtual bool IsAvailable()
    {
        return true;
    }

    public virtual bool CanBePurchased()
    {
        return PlayerManager.instance.totalBioBits >= price;
    }

    public void Use()
    {
        if (!CanBeUsed())
        {
            ShowError();
            return;
        }

        --inventoryCount;
        wasUsedThisWave = true;

        if (onSerumUse != null)
        {
            onSerumUse(this);
        }

        CustomUse();
    }

    public void Purchase()
    {
        inventoryCount++;
        AudioManager.instance.PlayUISound(AudioManager.UISoundTypes.Pour);

        Analytics.CustomEvent("BuySerum",
            new System.Collections.Generic.Dictionary<string, object>
            {
                {"serumId",serumId}
            });
    }

    public void ShowError()
    {
        // The once-per-wave message wins over the subclass reason. An empty inventory with no
        // subclass reason shows nothing.
        if (wasUsedThisWave)   
        {
            PopupUIManager.instance.CreateDisabledPopup("Serum already used this wave.");    
            return;
        }

        CustomShowError();
    }

    public abstract void CustomUse();

    protected virtual void CustomShowError() { }
}
