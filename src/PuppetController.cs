/*
 * Drives one controllable character. It stores input from its player, moves its Rigidbody2D in
 * Update, and passes facing and speed to the Animator. Each Update first samples the ground under
 * the puppet to choose a footstep clip, then moves the puppet unless it is frozen. Freezing
 * switches the body to kinematic and sets a lock that also blocks effect use. An equipped effect
 * supplies a sprite library that reskins the puppet and an action that runs on interact. Elevation
 * maps to bands of sprite sorting order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D.Animation;

namespace Taste
{
    public class PuppetController : MonoBehaviour
    {
        [field: SerializeField] public Animator Animator { get; private set; }
        [field: SerializeField] public Rigidbody2D Rigidbody2D { get; private set; }
        [field: SerializeField] public AudioSource PuppetAudio { get; private set; }
        [field: SerializeField] public SpriteLibrary SpriteLibrary { get; private set; }
        [field: SerializeField] public SpriteRenderer SpriteRenderer { get; private set; }
        [field: SerializeField] public AudioClip StepSound { get; private set; }
        [field: SerializeField] public Player Owner { get; private set; }
        [field: SerializeField] public bool IsPlayerOwned { get; private set; }
        [field: SerializeField] public List<YumeEffect> AvailableEffects { get; private set; } = new();
        [field: SerializeField] public YumeEffect EquippedEffect { get; private set; }
        [field: SerializeField] public Vector2 InputDirection { get; private set; }
        [field: SerializeField] public Vector2 FacingDirection {  get; set; }
        [field: SerializeField] public PuppetSettingsPack SettingsPack { get; private set; }
        [field: SerializeField] public PuppetSettings Settings { get; private set; }
        [field: SerializeField] public int Elevation { get; private set; }
        [field: SerializeField] public bool RunActive { get; private set; }
        [field: SerializeField] public bool IsLocked { get; private set; }
        [field: SerializeField] public bool CanMove { get; private set; }
        [field: SerializeField, Range(0f, 100f)] public float MovementSpeedAnimationMultiplier { get; private set; } = 1.5f;
        [field: SerializeField] public ContactFilter2D GroundingContactFilter { get; private set; }
        /// <summary>
        /// Reused across frames as the output list for the ground overlap query.
        /// </summary>
        private List<Collider2D> GroundCheckResults = new List<Collider2D>();

        /// <summary>
        /// Returns 1 when walking and Settings.RunSpeedMultiplier while running. With the defaults,
        /// 2.5 times 2 gives a run speed of 5 units per second.
        /// </summary>
        public float MoveSpeedMultiplier
        {
            get
            {
                var multiplier = 1f;
                if (RunActive)
                    multiplier = Settings.RunSpeedMultiplier;

                return multiplier;
            }
        }

        public void InputMovement(Vector2 direction)
        {
            // Only stores the direction; the next Move call applies it.
            InputDirection = direction;
        }

        /// <summary>
        /// Does nothing when no effect is equipped or while the puppet is frozen; otherwise runs
        /// the equipped effect asset's action.
        /// </summary>
        public void InputInteract()
        {
            if (!EquippedEffect)
                return;

            if (IsLocked)
                return;

            EquippedEffect.EffectAction.Action();
        }

        public void InputRun(bool active = true)
        {
            // RunActive only feeds MoveSpeedMultiplier, so the new speed takes effect on the next
            // Move.
            if (active)
                RunPressed();
            else if (!active)
                RunReleased();
        }

        private void RunPressed()
        {
            RunActive = true;
        }

        private void RunReleased()
        {
            RunActive = false;
        }

        public void ChangeToNextEffect()
        {
            // Not currently possible
        }

        public void ChangeToPreviousEffect()
        {
            // Not currently possible
        }

        /// <summary>
        /// Kinematic mode stops physics forces from moving the body. Zeroing the velocity and
        /// refreshing the animator drops the walk animation to speed 0 at once, and Update skips
        /// Move while IsLocked is set.
        /// </summary>
        public void FreezePuppet()
        {
            IsLocked = true;
            Rigidbody2D.isKinematic = true;
            Rigidbody2D.velocity = Vector3.zero;
            UpdateAnimation();
        }

        /// <summary>
        /// Velocity isn't restored here, since Move sets it again on the next Update.
        /// </summary>
        public void UnfreezePuppet()
        {
            IsLocked = false;
            Rigidbody2D.isKinematic = false;
        }

        void Start()
        {
            Setup();
        }

        /// <summary>
        /// Pushes the serialized facing into the Animator so the idle pose matches it before any
        /// input arrives.
        /// </summary>
        public void Setup()
        {
            ChangeFacingDirection(FacingDirection);
        }

        private void Update()
        {
            // Runs even while frozen, so the footstep clip keeps tracking the surface under the
            // puppet.
            CheckGrounding();

            if (!IsLocked)
                Move();
        }

        public void Move()
        {
            // Get the sign value -1, 0, 1 for direction control on the puppet so they don't move differently straighta nd diagonally.

            Vector2 directionSign = new Vector2(Mathf.RoundToInt(InputDirection.x), Mathf.RoundToInt(InputDirection.y));

            // With no input the facing is left alone, so the idle pose keeps pointing the last way
            // the puppet moved.
            if (directionSign != Vector2.zero)
                ChangeFacingDirection(directionSign);

            // Normalising the rounded signs keeps diagonal speed equal to straight speed. Input
            // (0.7, 0.7) rounds to (1, 1), which normalises to about (0.707, 0.707) and gives
            // speed 2.5. Input (0.4, 0) rounds to zero, and normalising a zero vector leaves it
            // zero, so the puppet stops.
            Rigidbody2D.velocity = directionSign.normalized * Settings.MoveSpeed * MoveSpeedMultiplier;
            UpdateAnimation();
        }

        /// <summary>
        /// The animation speed is actual speed divided by walk speed, times the multiplier. Walking
        /// at 2.5 with the 1.5 multiplier gives 1.5, and running at 5 gives 3. A MoveSpeed of 0
        /// leaves it at 0 and avoids dividing by zero.
        /// </summary>
        private void UpdateAnimation()
        {
            var animationSpeed = 0f;
            if (Settings.MoveSpeed != 0)
                animationSpeed = Rigidbody2D.velocity.magnitude / Settings.MoveSpeed * MovementSpeedAnimationMultiplier;
            Animator.SetFloat("Move Speed", animationSpeed);
        }

        /// <summary>
        /// Move passes rounded signs, so there Facing X and Facing Y are -1, 0 or 1. Setup passes
        /// the serialized vector as it is.
        /// </summary>
        public void ChangeFacingDirection(Vector2 direction)
        {
            FacingDirection = direction;
            Animator.SetFloat("Facing X", FacingDirection.x);
            Animator.SetFloat("Facing Y",  FacingDirection.y);
        }

        /// <summary>
        /// Plays whichever clip CheckGrounding last selected, replacing the clip currently on the
        /// puppet's audio source.
        /// </summary>
        public void PlayFootstep()
        {
            PuppetAudio.clip = StepSound;
            PuppetAudio.Play();
        }

        /// <summary>
        /// Equips the effect and swaps the sprite library in one step, so the look always matches
        /// the equipped effect after this call.
        /// </summary>
        public void ChangeEffect(YumeEffect effect)
        {
            EquippedEffect = effect;
            SpriteLibrary.spriteLibraryAsset = EquippedEffect.SpriteLibraryAsset;
        }

        /// <summary>
        /// Reapplies the equipped effect's sprite library without changing the effect; it needs
        /// EquippedEffect to be set.
        /// </summary>
        public void ChangeEffect()
        {
            SpriteLibrary.spriteLibraryAsset = EquippedEffect.SpriteLibraryAsset;
        }

        /// <summary>
        /// Each elevation owns a band of 100 sorting orders, with the sprite placed mid-band:
        /// elevation 2 gives 250 and elevation -1 gives -50. When the renderer is missing,
        /// Elevation is left unchanged.
        /// </summary>
        public void ChangeElevation(int elevation)
        {
            if (!SpriteRenderer)
            {
                TasteTools.LogError($"{name}'s Sprite Renderer is not assigned.");
                return;
            }

            SpriteRenderer.sortingOrder = (elevation * 100) + 50;
            Elevation = elevation;
        }

        private void CheckGrounding()
        {
            // Collects colliders at the puppet's pivot point that pass the grounding filter.
            Physics2D.OverlapPoint(transform.position, GroundingContactFilter, GroundCheckResults);

            // The first ground under the puppet sets the step sound; without one the last stays.
            foreach (var ground in GroundCheckResults)
            {
                var groundInfo = ground.GetComponent<GroundInfo>();
                if (groundInfo)
                {
                    StepSound = groundInfo.StepSound;
                    break;
                }
            }
        }
    }
}
