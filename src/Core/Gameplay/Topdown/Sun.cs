/*
 * Hazard that damages the player at fixed intervals while the ship is inside its trigger zone, and
 * turns the ship's danger warning on at entry and off at exit.
 */
using Assets.Source.Misc;
using DG.Tweening;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class Sun : MonoBehaviour, IDamager
    {
        [SerializeField] private float damageInterval = 1f;
        [SerializeField] private int damage = 1;

        public CollisionDetector PlayerDetector;
        private PlayerShipTopdown player;
        private bool inDangerZone;
        private float tickDanger;

        private void Awake()
        {
            // inDangerZone is assigned inside the call argument, so it changes on every enter or
            // exit even when no ship is found in the collider's parents.
            PlayerDetector.OnTEnter2D += c =>
            {
                player = c.GetComponentInParent<PlayerShipTopdown>();
                player?.SetDangerWarning(inDangerZone = true);
            };
            PlayerDetector.OnTExit2D += c =>
            {
                c.GetComponentInParent<PlayerShipTopdown>()?.SetDangerWarning(inDangerZone = false);
            };
        }

        private void Update()
        {
            if (inDangerZone)
            {
                // With damageInterval 1, one hit lands per second in the zone. The player's own 1
                // s damage cooldown still applies. tickDanger is not reset on exit, so partial
                // progress carries over to the next entry.
                tickDanger += Time.deltaTime;
                if(tickDanger >= damageInterval)
                {
                    tickDanger = 0f;
                    player?.TakeDamage(this, damage);
                }
            }
        }

        Transform IDamager.transform => transform;
        GameObject IDamager.gameObject => gameObject;
    }
}
