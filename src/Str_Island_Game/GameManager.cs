/*
 * Singleton that holds the game's paused flag and a message event. The Pause button or SwitchPause
 * flips the flag, and other components read it through IsPaused. PrintMessage passes its text to
 * the handlers attached to OnAddMessage and does nothing when none are attached.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

namespace Str_Island_Game
{
    public class GameManager : Singleton<GameManager>
    {
        [SerializeField] private bool _isPaused = false;

        [HideInInspector] public UnityAction<string> OnAddMessage;

        #region Properties

        public bool IsPaused
        {
            get
            {
                return _isPaused;
            }
            private set
            {
                _isPaused = value;
            }
        }

        #endregion

        /// <summary>
        /// The protected constructor stops code outside the class hierarchy from creating an
        /// instance with new.
        /// </summary>
        protected GameManager()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (CrossPlatformInputManager.GetButtonDown("Pause"))
            {
                IsPaused = !IsPaused;
            }
        }

        public void SwitchPause()
        {
            IsPaused = !IsPaused;
        }

        public void PrintMessage(string message)
        {
            // Without this check, invoking a delegate that has no handlers would throw.
            if (OnAddMessage != null)
            {
                OnAddMessage(message);
            }
        }

    }
}
