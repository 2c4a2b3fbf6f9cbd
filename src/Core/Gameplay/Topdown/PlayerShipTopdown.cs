/*
 * Top-down player ship. Update reads movement keys into a clamped input vector. It fires while the
 * left mouse button is held, unless the pointer is over a UI Image, a dialogue blocker is up, a
 * planet is being solved or input is disabled. FixedUpdate eases movement toward that input, turns
 * the ship, aims the turret at the cursor and pushes the ship back inside the map bounds. It also
 * advances the shooting and damage cooldowns that Shoot and TakeDamage check. A destination arrow
 * points to the nearest alien or, once an alien is seated, to that alien's planet.
 */
using Assets.Source.Content.UI.Topdown;
using Assets.Source.Core.Managers;
using Assets.Source.Misc;
using Assets.Source.Patterns;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Source.Core.Gameplay.Topdown
{
    public class PlayerShipTopdown : MonoDestroyTracker, IDamageable, IDamager
    {
        [Header("Movement")]
        public float MovementSpeed = 1f;
        public float MovementAccelerationLerp = 1f;
        public float RotationSpeed = 1f;
        public float BoundsForce = 1f;
        [Header("Shooting")]
        public float TurretAimingSpeed = 1f;
        /// <summary>
        /// Seconds between shots; Shoot and FixedUpdate turn it into a 0-to-1 progress value.
        /// </summary>
        public float ShootingCooldown = 0.2f;
        public float BulletInertiaFactor = 1f;
        public float DispersionAngle = 15f;
        [Header("General")]
        public int MaxHealth = 3;

        public Transform Turret;
        public Canvas UICanvas;
        public RectTransform UIDangerWarning;
        public UIDestinationArrow UIDestinationArrow;
        public Animator UiDangerWarningAnimator;

        public Vector2 CurrentMovement { get; private set; }

        private Vector2 _inputMovement;
        private bool _boundsDanger;
        /// <summary>
        /// Shooting readiness from 0 to 1; starting at 1 lets the first shot fire at once.
        /// </summary>
        private float _shootingCooldownValue = 1f;
        /// <summary>
        /// Seconds since the last accepted hit; TakeDamage ignores hits until this reaches 1.
        /// </summary>
        private float _takingDamageCooldownProgress;
        public int CurrentHealth;

        public AlienInfo SeatAlienInfo;
        public AlienTopdown SeatAlien;

        private void Awake()
        {
            UIDangerWarning.gameObject.SetActive(false);
            // Starting health is set here regardless of MaxHealth, which only caps Heal.
            CurrentHealth = 6;
        }

        private void Start()
        {
            SetNextDestination();
        }

        /// <summary>
        /// An explicit target wins; with none, the target is chosen from the world map.
        /// </summary>
        public void SetNextDestination(Transform target = null)
        {
            if (target != null)
            {
                UIDestinationArrow.Target = target;
                return;
            }

            Transform newTarget = null;
            if (SeatAlienInfo != null)
            {
                // If no planet has this alien's info, the arrow target becomes null and the arrow
                // stops updating.
                newTarget = Singleton<GameManagerTopdown>.Instance.WorldMap.Planets
                    .FirstOrDefault(planet => planet.OriginInfo == SeatAlienInfo)?.transform;
            }
            else
            {
                // Picks the alien closest to the ship, or null when the map has no aliens.
                newTarget = Singleton<GameManagerTopdown>.Instance.WorldMap.Aliens
                    .OrderBy(a => a.transform.position.DistTo(transform.position)).FirstOrDefault()?.transform;
            }
            UIDestinationArrow.Target = newTarget;
        }

        private void Update()
        {
            if (Singleton<GameManagerTopdown>.Instance.SolvingPlanet || !Singleton<GameManagerTopdown>.Instance.InputEnabled)
            {
                return;
            }

            _inputMovement = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // Keeps diagonal input from being faster: (1,1) has length about 1.41 and is scaled
            // down to length 1.
            _inputMovement = Vector2.ClampMagnitude(_inputMovement, 1);

            var mousePos =  Input.mousePosition;

            var raycastResults = new List<RaycastResult>();
            var pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = mousePos;
            EventSystem.current.RaycastAll(pointerEventData, raycastResults);

            // Any UI hit with an Image component under the cursor blocks firing, so clicks on
            // buttons or panels don't shoot.
            if (raycastResults.All(result => result.gameObject.GetComponent<Image>() == null) && !Get.MainUI.DialogueLayer.BlockerActive)
            {
                if (Input.GetMouseButton(0))
                {
                    Shoot();
                }
            }
        }

        private void FixedUpdate()
        {
            UpdateMovement();
            UpdateTurret();

            if (_shootingCooldownValue < 1)
            {
                // With a 0.2 s cooldown and a 0.02 s fixed step, each step adds 0.1, so the ship
                // can fire again after 10 steps.
                _shootingCooldownValue += Time.fixedDeltaTime / ShootingCooldown;
            }
            // Not capped; TakeDamage only checks whether it has reached 1.
            _takingDamageCooldownProgress += Time.fixedDeltaTime;
        }

        private void UpdateTurret()
        {
            // World-space direction from the turret to the cursor; the turret eases toward it at
            // TurretAimingSpeed instead of snapping.
            var diff = Singleton<CameraTopdown>.Instance.Camera.ScreenToWorldPoint(Input.mousePosition) - Turret.position;
            Turret.transform.rotation = Quaternion.Lerp(Turret.transform.rotation, 
                VectorExtensions.DirToRotation(diff), 
                Time.fixedDeltaTime * TurretAimingSpeed);
        }

        public void Shoot()
        {
            if (_shootingCooldownValue < 1)
            {
                return;
            }

            _shootingCooldownValue = 0;

            var angles = Turret.rotation.eulerAngles;

            // The bullet spawns 0.3 units along the turret's right axis, which is the direction it
            // faces.
            var bullet = Get.CommonPrefabs.TopdownPrefabs.Bullet
                .Spawn(Turret.position + Turret.right * 0.3f);
            // Every bullet is released after 3 seconds.
            bullet.After(3f, () => bullet.Release());

            // Adds a random spread of up to DispersionAngle either way around z.
            angles.z += Random.Range(-DispersionAngle, DispersionAngle);
            // Uses the raw input rather than the eased CurrentMovement, so bullets inherit the
            // ship's intended direction.
            bullet.ExtraVelocity += _inputMovement * BulletInertiaFactor;
            bullet.transform.rotation = Quaternion.Euler(angles);

            Singleton<AudioManager>.Instance.PlayShipShoot();
        }

        private void UpdateMovement()
        {
            // Engine volume follows input strength, which is 0 to 1 after clamping.
            Singleton<AudioManager>.Instance.UpdateShipEngineVolume(_inputMovement.magnitude);
            CurrentMovement = Vector2.Lerp(CurrentMovement, _inputMovement, Time.fixedDeltaTime * MovementAccelerationLerp);
            transform.position += (Vector3)CurrentMovement * Time.fixedDeltaTime * MovementSpeed;

            // Turns only while moving, so a stopped ship keeps its last heading.
            if (CurrentMovement.magnitude > 0)
            {
                var dir = CurrentMovement;
                var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(angle, Vector3.forward), Time.fixedDeltaTime * RotationSpeed);
            }

            var bounds = Singleton<GameManagerTopdown>.Instance.Bounds;
            // The push grows faster than the distance: 2 units outside, the step is about 2 × 2.1
            // = 4.2 × BoundsForce × fixedDeltaTime toward the nearest bounds point.
            if (!bounds.bounds.Contains(transform.position))
            {
                var diff = bounds.bounds.ClosestPoint(transform.position) - transform.position;
                var offset = diff.magnitude + 0.1f;
                transform.position += diff * offset * BoundsForce * Time.fixedDeltaTime;
            }
        }

        /// <summary>
        /// Counts overlapping danger sources: each activation adds 1 and each deactivation
        /// subtracts 1. The animator gets "Deactivate" only once the count falls to 0 or below.
        /// </summary>
        private int _dangerWarningStacks;
        public void SetDangerWarning(bool active)
        {
            _dangerWarningStacks += (active ? 1 : -1);
            if (active)
            {
                UIDangerWarning.gameObject.SetActiveSafe(true);
            }
            UiDangerWarningAnimator.SetTrigger(_dangerWarningStacks > 0 ? "Activate" : "Deactivate");
        }

        public void TakeDamage(IDamager damager, int damage)
        {
            // Damage is ignored under debug invulnerability, within 1 s of the last hit, while
            // solving a planet or with input disabled, and always from top-down bullets.
            if (Get.DebugSettings.Invul || _takingDamageCooldownProgress < 1 || Singleton<GameManagerTopdown>.Instance.SolvingPlanet || damager is BulletTopdown || !Singleton<GameManagerTopdown>.Instance.InputEnabled)
            {
                return;
            }

            _takingDamageCooldownProgress = 0f;
            CurrentHealth -= damage;
            // Clamped at 0 so a big hit doesn't make health negative.
            if (CurrentHealth < 0)
            {
                CurrentHealth = 0;
            }

            Singleton<CameraTopdown>.Instance.ShakePos(Get.Animations.Topdown.CamShakePlayerHit);
            if (CurrentHealth == 0)
            {
                // The defeat dialogue opens when health reaches exactly 0 after clamping.
                Get.MainUI.OpenDialogue<UIDefeatDialogue>();
            }
        }

        public void Heal(int amount)
        {
            CurrentHealth += amount;
            if (CurrentHealth > MaxHealth)
            {
                CurrentHealth = MaxHealth;
            }
        }
        /// <summary>
        /// Explicit interface implementations forward to the component's own transform and
        /// gameObject.
        /// </summary>
        Transform IDamager.transform => transform;
        GameObject IDamager.gameObject => gameObject;
    }
}
