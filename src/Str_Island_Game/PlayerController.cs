using UnityEngine;

namespace Str_Island_Game
{
    /// <summary>
    /// The player: holds the weapon, the inventory and what the ray may hit, and runs its play
    /// state each frame.
    /// </summary>
    public class PlayerController : UnitBase
    {
        public Weapon weapon;
        public Transform raycastTransform;
        public LayerMask resourceMask;
        public LayerMask waterMask;
        public InventoryContainer inventory;

        private IBehaviourState _state;

        protected override void Awake()
        {
            base.Awake();
            _state = new PlayerPlayState(this);
            _state.OnEnterState(null);
        }

        void Update()
        {
            _state.StateUpdate();
        }

        void FixedUpdate()
        {
            _state.StateFixedUpdate();
        }

        void LateUpdate()
        {
            _state.StateLateUpdate();
        }

        /// <summary>
        /// Sent by the "Hit" animation event.
        /// </summary>
        public override void DoHit()
        {
            _state.DoHit();
        }
    }
}
