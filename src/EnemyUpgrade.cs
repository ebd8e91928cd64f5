/*
 * A fixed set of enemy modifiers, each pairing a tint, a score increase, a health factor and a
 * status effect.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class EnemyUpgrade
{
    /// <summary>
    /// Each constructor call adds itself here, so the list ends up holding the eight upgrades in
    /// declaration order from None to Rocket. Static initializers run in text order, so this list
    /// must stay declared above them or it would still be null when they run.
    /// </summary>
    public static List<EnemyUpgrade> allUpgrades = new List<EnemyUpgrade>();
	
	public Color tint;
	public float scoreIncrease;
	public float healthMultiple;
	
	public Enemy.StatusEffect statusEffect;
	
	/// <summary>
	/// The constructor is private, so the instances below are the only upgrades that can exist.
	/// </summary>
	private EnemyUpgrade(Color tint, float scoreIncrease, float healthMultiple, Enemy.StatusEffect statusEffect)
	{
		this.tint = tint;
		this.scoreIncrease = scoreIncrease;
		this.healthMultiple = healthMultiple;
		
		this.statusEffect = statusEffect;
		
        allUpgrades.Add(this);
	}
	
	public static EnemyUpgrade None = new EnemyUpgrade(Color.white,  0, 1.0f, Enemy.StatusEffect.None);
    public static EnemyUpgrade Health = new EnemyUpgrade(Color.green, 2, 3.50f, Enemy.StatusEffect.ExtraHp);
    public static EnemyUpgrade Bomb = new EnemyUpgrade(Color.blue, 2, 1.50f, Enemy.StatusEffect.Bomb);
    public static EnemyUpgrade Fast = new EnemyUpgrade(Color.yellow, 2, 1.25f, Enemy.StatusEffect.Fast);
	public static EnemyUpgrade LightWeight = new EnemyUpgrade(Color.gray, 2, 1.25f, Enemy.StatusEffect.Lightweight);
    public static EnemyUpgrade Heavy = new EnemyUpgrade(Color.cyan, 2, 2.0f, Enemy.StatusEffect.Heavy);
    /// <summary>
    /// Treasure shares yellow with Fast, and Rocket shares blue with Bomb, so tint alone does not
    /// tell these apart.
    /// </summary>
    public static EnemyUpgrade Treasure = new EnemyUpgrade(Color.yellow, 4, 2.0f, Enemy.StatusEffect.Treasure);
	
	public static EnemyUpgrade Rocket = new EnemyUpgrade(Color.blue, 2, 1.50f, Enemy.StatusEffect.Rocket);
}
