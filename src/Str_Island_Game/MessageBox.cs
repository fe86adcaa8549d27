/*
 * Turns each message sent through GameManager.PrintMessage into a new Message object parented
 * under this box.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Str_Island_Game
{
    public class MessageBox : MonoBehaviour
    {
        public Message messagePrefab;
        public RectTransform myRectTransform;

        private void Awake()
        {
            // Messages printed before this Awake runs have no box to reach.
            GameManager.Instance.OnAddMessage += AddMessage;
            myRectTransform = GetComponent<RectTransform>();
        }

        private void AddMessage(string msg)
        {
            var message = Instantiate<Message>(messagePrefab);
            message.message.text = msg;
            RectTransform rtMessage = message.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout values under the box instead of its
            // world position.
            rtMessage.SetParent(myRectTransform, false);
            // As first sibling, the newest message comes before older ones in the child order.
            rtMessage.SetAsFirstSibling();
        }
    }
}
