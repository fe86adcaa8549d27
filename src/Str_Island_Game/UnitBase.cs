/*
 * Base unit component that caches its Transform and Animator in Awake, taking the Animator from
 * its own object or, failing that, from a child. DoHit does nothing here and is left for
 * subclasses to override.
 */
using UnityEngine;

namespace Str_Island_Game
{

    public class UnitBase : MonoBehaviour
    {
        [HideInInspector] public Animator anim;
        [HideInInspector] public Transform myTransform;

        #region Unity Methods

        protected virtual void Awake()
        {
            myTransform = GetComponent<Transform>();

            anim = GetComponent<Animator>();
            if (anim == null)
            {
                anim = GetComponentInChildren<Animator>();
            }
        }

        #endregion

        public virtual void DoHit()
        {
        }
    }
}
