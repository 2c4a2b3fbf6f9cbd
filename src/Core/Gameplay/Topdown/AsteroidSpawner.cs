/*
 * Keeps at most one pooled asteroid around this spot. Start decides once, from nearby planets and
 * aliens and a random roll, whether the spawner works at all, and places the first asteroid. When
 * that asteroid is released to its pool, Respawn clears the reference and restarts the timer that
 * FixedUpdate waits on before placing the next one.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class AsteroidSpawner : MonoBehaviour
    {
        public float RespawnDelay = 5;
        public float SpawnRadius = 3;
        public float Chance = 1;

        private AsteroidTopdown _asteroid;
        private float _respawnDelayProgress;
        private bool _spawnDisabled;
        private List<Vector3> _positions;

        private void Start()
        {
            // The margins are added to SpawnRadius: with a radius of 3, any planet within 7.5
            // units or alien within 6 units turns the spawner off for good.
            if (GameManagerTopdown.Instance.WorldMap.Planets.Any(planet => planet.transform.position.DistTo(transform.position) < SpawnRadius + 4.5f))
            {
                _spawnDisabled = true;
                return;
            }
            if (GameManagerTopdown.Instance.WorldMap.Aliens.Any(alien => alien.transform.position.DistTo(transform.position) < SpawnRadius + 3))
            {
                _spawnDisabled = true;
                return;
            }
            // Random.value lies in 0 to 1 inclusive, so a Chance of 1 never disables. No return
            // follows because SpawnAsteroid checks the flag itself.
            if (UnityEngine.Random.value > Chance)
            {
                _spawnDisabled = true;
            }
            _asteroid = SpawnAsteroid();
        }

        private AsteroidTopdown SpawnAsteroid()
        {
            if (_spawnDisabled) return null;
            var asteroid = Get.CommonPrefabs.TopdownPrefabs.Asteroids.GetRandom().Spawn(transform.position);
            // The offset is uniform in a square of half-width SpawnRadius, so with 3 a corner
            // lands about 4.24 units away.
            asteroid.transform.position += new Vector3(UnityEngine.Random.Range(-SpawnRadius, SpawnRadius), UnityEngine.Random.Range(-SpawnRadius, SpawnRadius));
            asteroid.AddOnReleaseHandler(Respawn);
            return asteroid;
        }

        private void Respawn(IPoolObject poolObject)
        {
            _asteroid = null;
            _respawnDelayProgress = 0;
        }

        private void FixedUpdate()
        {
            if (_spawnDisabled) return;

            _respawnDelayProgress += Time.fixedDeltaTime;

            var distToPlayer = GameManagerTopdown.Instance.Player.transform.position.DistTo(transform.position);

            // The timer restarts at release, so a new asteroid needs more than RespawnDelay
            // seconds since the last one went and the player more than 17 units off.
            if (_respawnDelayProgress > RespawnDelay && _asteroid == null && distToPlayer > 17)
            {
                _asteroid = SpawnAsteroid();
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red.SetAlpha(0.33f);
            Gizmos.DrawWireSphere(transform.position, SpawnRadius);
        }
    }
}
