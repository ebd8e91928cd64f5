/*
 * Two small payload classes that bundle an enemy with its scrap and killer flag on death, or with
 * a damage amount and popup flag on damage; every field is public and set once by the constructor.
 */
using UnityEngine;

public class DelegateParams {

    public class EnemyDeath
    {
        public int scrap;
        public Enemy enemy;
        public bool killedByBeast;
        public EnemyDeath(int scrap, Enemy enemy, bool killedByBeast)
        {
            this.scrap = scrap;
            this.enemy = enemy;
            this.killedByBeast = killedByBeast;
        }
    }

    public class EnemyDamage
    {
        public int damage;
        public Enemy enemy;
        public bool showDamagePopup;
        public EnemyDamage(int damage, Enemy enemy, bool showDamagePopup)
        {
            this.damage = damage;
            this.enemy = enemy;
            this.showDamagePopup = showDamagePopup;
        }
    }
}
