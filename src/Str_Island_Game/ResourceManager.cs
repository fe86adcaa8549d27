/*
 * Singleton that gives access to the player's controller. When none is assigned, it is looked up
 * from the object tagged Player on access and then cached.
 */
using UnityEngine;

namespace Str_Island_Game
{
    public class ResourceManager : Singleton<ResourceManager>
    {
        [SerializeField] private PlayerController _player;

        protected ResourceManager()
        {
        }

        public PlayerController Player
        {
            get
            {
                if(_player == null)
                {
                    _player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
                }

                return _player;
            }
        }
    }
}
