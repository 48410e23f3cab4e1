using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace JalreNor
{
    /// <summary>
    /// Start fetches the Button and adds the listener without a null check, so the component must
    /// be present.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class CloseAllTooltips : MonoBehaviour
    {
        private static UnityAction delCloseAll;

        private void Start()
        {
            var button = gameObject.GetComponent<Button>();

            // The listener is added on Start() to ensure the TooltipManager has been initialized
            button.onClick.AddListener(() => TooltipManager.Instance.CloseAll());
        }
    }
}
