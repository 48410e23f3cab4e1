/*
 * Holds an Inspector-set placeholder name, a runtime Name and a hidden image field, and
 * PlaceholderImage fetches this object's Image on every get.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalreNor
{
    public class DynamicImage : MonoBehaviour
    {
        public string placeholderName;
        [HideInInspector]
        public Image image;

        public string Name { get; set; }

        public Image PlaceholderImage
        {
            get
            {
                return GetComponent<Image>();
            }
        }
    }
}
