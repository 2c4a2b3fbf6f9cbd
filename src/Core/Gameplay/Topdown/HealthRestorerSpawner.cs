/*
 * Keeps at most one pooled health pickup around this spot, like the asteroid spawner but with
 * smaller clearances. Start settles once whether the spawner works and places the first pickup;
 * the pickup's release calls Respawn, which clears the reference and restarts the timer
 * FixedUpdate waits on.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Source.Patterns;
using Assets.Source.Patterns.ObjectPool;
using UnityEngine;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class HealthRestorerSpawner : MonoBehaviour
    {
        public float RespawnDelay = 5;
        public float SpawnRadius = 3;
        public float Chance = 1;

        private HealthRestorerTopdown _healthRestorer;
        private float _respawnDelayProgress;
        private bool _spawnDisabled;
        private List<Vector3> _positions;

        private void Start()
        {
            // With a SpawnRadius of 3, a planet within 6 units or an alien within 5 units disables
            // this spawner for the rest of its life.
            if (GameManagerTopdown.Instance.WorldMap.Planets.Any(planet => planet.transform.position.DistTo(transform.position) < SpawnRadius + 3))
            {
                _spawnDisabled = true;
                return;
            }
            if (GameManagerTopdown.Instance.WorldMap.Aliens.Any(alien => alien.transform.position.DistTo(transform.position) < SpawnRadius + 2))
            {
                _spawnDisabled = true;
                return;
            }
            // No return here: SpawnHealthRestorer checks the flag and yields null, and FixedUpdate
            // stops at it.
            if (UnityEngine.Random.value > Chance)
            {
                _spawnDisabled = true;
            }
            _healthRestorer = SpawnHealthRestorer();
        }

        private HealthRestorerTopdown SpawnHealthRestorer()
        {
            if (_spawnDisabled) return null;
            var healthRestorer = Get.CommonPrefabs.TopdownPrefabs.HealthRestorer.Spawn(transform.position);
            healthRestorer.transform.position += new Vector3(UnityEngine.Random.Range(-SpawnRadius, SpawnRadius), UnityEngine.Random.Range(-SpawnRadius, SpawnRadius));
            healthRestorer.AddOnReleaseHandler(Respawn);
            return healthRestorer;
        }

        private void Respawn(IPoolObject poolObject)
        {
            _healthRestorer = null;
            _respawnDelayProgress = 0;
        }

        private void FixedUpdate()
        {
            if (_spawnDisabled) return;

            _respawnDelayProgress += Time.fixedDeltaTime;

            var distToPlayer = GameManagerTopdown.Instance.Player.transform.position.DistTo(transform.position);

            // Progress restarts at release, so a new pickup needs over RespawnDelay seconds after
            // the last was taken and the player beyond 17 units.
            if (_respawnDelayProgress > RespawnDelay && _healthRestorer == null && distToPlayer > 17)
            {
                _healthRestorer = SpawnHealthRestorer();
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green.SetAlpha(0.33f);
            Gizmos.DrawSphere(transform.position, SpawnRadius);
        }
    }
}
