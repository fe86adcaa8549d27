/*
 * Touch area that feeds drag movement into CrossPlatformInputManager as virtual axes, named Mouse
 * X and Mouse Y by default. Enabling registers one axis for each direction chosen by axesToUse,
 * and disabling removes them. Each drag event sets the axes to the direction of that event's
 * pointer movement, and ending the drag sets them back to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace VelneTix.Input
{
    [RequireComponent(typeof(Image))]
    public class MobileTouchpad : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public enum AxisOption
        {
            Both,
            OnlyHorizontal,
            OnlyVertical
        }

        public AxisOption axesToUse = AxisOption.Both;
        public string horizontalAxisName = "Mouse X";
        public string verticalAxisName = "Mouse Y";

        private bool m_UseX;
        private bool m_UseY;
        private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
        private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

        private void OnEnable()
        {
            CreateVirtualAxes();
        }

        private void OnDisable()
        {
            // Only axes that were created get removed. m_UseX and m_UseY are fixed at enable time,
            // so changing axesToUse while enabled does not change what is removed here.
            if (m_UseX)
            {
                m_HorizontalVirtualAxis.Remove();
            }

            if (m_UseY)
            {
                m_VerticalVirtualAxis.Remove();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The delta is the pointer movement in screen pixels since the previous drag event.
            UpdateVirtualAxes(eventData.delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Without this reset, the axes would keep their last direction after the finger lifts.
            UpdateVirtualAxes(Vector3.zero);
        }

        private IEnumerator StopDrag()
        {
            yield return new WaitForEndOfFrame();
            UpdateVirtualAxes(Vector3.zero);
        }

        private void CreateVirtualAxes()
        {
            // Both turns on the two flags, and each Only option turns on just its own.
            m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
            m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

            if (m_UseX)
            {
                m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
            }

            if (m_UseY)
            {
                m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
            }
        }

        private void UpdateVirtualAxes(Vector3 value)
        {
            // Normalizing drops speed: a delta of (3, 4) becomes (0.6, 0.8), so each axis reports
            // from -1 to 1, and a zero vector stays zero.
            value = value.normalized;

            if (m_UseX)
            {
                m_HorizontalVirtualAxis.Update(value.x);
            }

            if (m_UseY)
            {
                m_VerticalVirtualAxis.Update(value.y);
            }
        }
    }
}
